/*
 * Animates the ranked-mode star row on the end screen. Adjust resets the stars to the player's
 * current state, then runs an adding or removing coroutine that fades one star and updates the
 * rank label. Rank and stars both come from the xp score at three stars per rank, so a third star
 * rolls over into the next rank.
 */
using UnityEngine;
using System.Collections;

public class PVPEndgameStarAnimatior : MonoBehaviour 
{
    public UISprite star1;
    public UISprite star2;
    public UISprite star3;
    int oldStarCount = 0;
    int newStarCount = 0;
    public UILabel endgameRankLabel;

    public void Adjust(int oldStars, bool playerWon)
    {
        // ShowInitialState replaces this value with the profile's star count, so the coroutines
        // work from that value.
        oldStarCount = oldStars;

        ShowInitialState();

        gameObject.SetActive(true);
        if (playerWon)
        {
            newStarCount = oldStars + 1;
            StartCoroutine(ShowAddingAnimation());
        }
        else
        {
            // Read from xp minus one: with xp 7, the result is 6 % 3 = 0 stars.
            newStarCount = PlayBlazerWrapper.instance.GetStarsByScore((int)Playblazer.PBManager.User.profile_scores.scores["xp"]-1);
            StartCoroutine(ShowRemovingAnimation());
        }
    }

    IEnumerator ShowAddingAnimation()
    {
        int starToAnimate = oldStarCount;
        // Fades in the star being earned: with one star held, star2 fades in.
        switch (starToAnimate)
        {
            case 0: star1.GetComponent<TweenAlpha>().PlayForward(); break;
            case 1: star2.GetComponent<TweenAlpha>().PlayForward(); break;
            case 2: star3.GetComponent<TweenAlpha>().PlayForward(); break;
        }
        // The score is raised after this runs: the rank rises only with the third star.
        endgameRankLabel.text = "Rank " + (PlayBlazerWrapper.instance.GetPlayerRank() + (oldStarCount == 2 ? 1 : 0));
        yield return new WaitForSeconds(2.1f);
        // A win from two stars fades all three back out after the wait, because the next rank
        // starts at zero, e.g. xp 8 (rank 2, two stars) becomes 9 (rank 3, zero stars).
        if (oldStarCount == 2)
        {
            Debug.Log("FIRING STARS RESET ANIMATION");
            star1.GetComponent<TweenAlpha>().PlayReverse();
            star2.GetComponent<TweenAlpha>().PlayReverse();
            star3.GetComponent<TweenAlpha>().PlayReverse();
        }
    }

    IEnumerator ShowRemovingAnimation()
    {
        int starToAnimate = oldStarCount;
        // Fades out the highest held star; zero stars has no case here and is handled after the
        // wait.
        switch (starToAnimate)
        {
            case 1: star1.GetComponent<TweenAlpha>().PlayReverse(); break;
            case 2: star2.GetComponent<TweenAlpha>().PlayReverse(); break;
        }

        yield return new WaitForSeconds(2f);
        // By now the score has been lowered.
        endgameRankLabel.text = "Rank " + PlayBlazerWrapper.instance.GetPlayerRank();
        // A loss at zero stars falls back to the previous rank's two stars: the first two are
        // shown full and star3 fades.
        if (oldStarCount == 0)
        {
            star1.alpha = 1f;
            star2.alpha = 1f;
            star3.GetComponent<TweenAlpha>().PlayReverse();
        }
    }

    public void ShowInitialState()
    {
        oldStarCount = PlayBlazerWrapper.instance.GetPlayerStars();
        if (PvpController.Instance.GetCurrentMatchMode == PvpController.MatchType.MATCH_RANKED)
        {
            endgameRankLabel.enabled = true;
            endgameRankLabel.text = "Rank " + PlayBlazerWrapper.instance.GetPlayerRank();
            // Held stars show at full alpha and the rest are dimmed; star3 always starts dim
            // because a third star rolls over into a rank.
            star1.alpha = oldStarCount <= 0 ? 0.2f : 1f;
            star2.alpha = oldStarCount <= 1 ? 0.2f : 1f;
            star3.alpha = 0.2f;
        }
        else
        {
            endgameRankLabel.enabled = false;
            star1.alpha = 0f;
            star2.alpha = 0f;
            star3.alpha = 0f;
        }
    }
}
