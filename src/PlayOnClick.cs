/*
 * Plays the UI tap sound when this object receives a click.
 */
using UnityEngine;

public class PlayOnClick : MonoBehaviour
{
    void OnClick() 
    {
        AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
    }
}
