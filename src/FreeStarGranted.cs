/*
 * Shows the free-star reward by activating the star and label, waiting one frame, then playing a
 * scale tween and a position tween aimed at the label's position.
 */
using System.Collections;
using UnityEngine;

public class FreeStarGranted : MonoBehaviour
{
    public TweenPosition tweenPos;
    public TweenScale tweenScale;
    public GameObject star;
    public GameObject label;
    public TweenAlpha labelTween;

    public void PlayStarAnim()
    {
        StartCoroutine("PlayerStarAnimRoutine");
    }

    IEnumerator PlayerStarAnimRoutine()
    {
        star.SetActive(true);
        label.SetActive(true);
        label.GetComponent<UILabel>().alpha = 0;

        //wait for labels to setup
        yield return null;
        tweenPos.to = label.transform.localPosition;

        // Resetting first lets repeated calls replay from the start rather than the finished
        // state.
        tweenPos.ResetToBeginning();
        tweenScale.ResetToBeginning();

        tweenScale.PlayForward();
        tweenPos.PlayForward();
    }
}
