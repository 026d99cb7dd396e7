/*
 * Clicking this object deactivates its parent, which hides the whole panel the button sits in.
 */
using UnityEngine;

public class ClickHelpOff : MonoBehaviour
{
    [SerializeField]
    private UIGameSpeedSlider timeSlider;
 
    void OnClick() {
        transform.parent.gameObject.SetActive(false);
    }
}
