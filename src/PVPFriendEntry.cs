/*
 * Fills one row of the PVP friend list with the friend's name, rank and stars derived from their
 * xp, and StartSession starts a friend match with that friend.
 */
using UnityEngine;

public class PVPFriendEntry : MonoBehaviour
{
    public UILabel friendName;
    public UITexture friendPhoto;
    public UIDragScrollView dragScript;
    private Playblazer.PBFriend friendPB;
    public UISprite[] starIcons;
    public UILabel friendRank;

    public void SetView(string name, UIScrollView scrollview, Playblazer.PBFriend fpb)
    {
        friendName.text = name;
        dragScript.scrollView = scrollview;
        friendPB = fpb;

        int fstars = PlayBlazerWrapper.instance.GetUserStars(fpb.user);
        // Icon i is full only when the friend holds more than i stars: with two stars, icons 0 and
        // 1 are full and icon 2 is dimmed.
        for (int i = 0; i < 3; i++)
        {
            float alpha = fstars <= i ? 0.3f : 1f;
            starIcons[i].alpha = alpha;
        }

        friendRank.text = "Rank " + PlayBlazerWrapper.instance.GetUserRank(fpb.user);
    }

    public void StartSession()
    {
        PvpController.Instance.SetMatchFriend(friendPB);
    }
}
