/*
 * Shows the player's rank, stars and name in the PVP menu and fills the friend list once.
 * PlayBlazerWrapper calls UpdateView after friends are fetched and after each score update, and
 * GameController's online mode stays on while this menu is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPMenuView : MonoBehaviour
{
    public PlayBlazerWrapper wrapper;
    public UISprite star1;
    public UISprite star2;
    public UISprite star3;
    public UILabel rankLabel;
    public UILabel userNameLabel;
    public static PVPMenuView instance;
    public UIScrollView scrollview;
    public UIGrid friendsList;
    public GameObject friendEntryPrefab;
    

    void Awake()
    {
        // Set in Awake so that other code can reach the menu through instance.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateView(List<Playblazer.PBFriend> friendsLB, Playblazer.LBEntry playerEntry)
    {
        int rank = wrapper.GetPlayerRank();
        int stars = wrapper.GetPlayerStars();

        rankLabel.text = "Rank " + rank;
        userNameLabel.text = Playblazer.PBManager.User.attribs["first_name"] + " " + Playblazer.PBManager.User.attribs["last_name"];

        star1.alpha = stars <= 0 ? 0.2f : 255f;
        star2.alpha = stars <= 1 ? 0.2f : 255f;
        star3.alpha = stars <= 2 ? 0.2f : 255f;

        // Friend rows are built only while the grid is empty, so later calls refresh the header
        // but not the friend names or scores.
        if (friendsList.transform.childCount == 0)
        {
            foreach( Playblazer.PBFriend f in friendsLB)
            {
                GameObject friendEntry = Instantiate(friendEntryPrefab) as GameObject;
                friendEntry.transform.SetParent(friendsList.transform, false);
                // Each row shows the friend's name with their raw xp, e.g. "(score 7)".
                string remarks = f.user.attribs["first_name"] + " " + f.user.attribs["last_name"] + " (score " + f.user.profile_scores.scores["xp"] + ")";
                friendEntry.GetComponent<PVPFriendEntry>().SetView(remarks,scrollview,f);
            }
        }
    }

    private void OnEnable()
    {
        GameController.Instance.onlineMode = true;
    }

    private void OnDisable()
    {
        GameController.Instance.onlineMode = false;
    }
}
