/*
 * Links the game to Playblazer through Facebook login and keeps the player's xp score, from which
 * rank and stars are derived. FBLogin leads to PlayblazerLogin, which logs in a new user; a
 * missing profile is created and login is retried, and a successful login refreshes the profile,
 * friends and leaderboards, then fires the PVP button's click handlers. Handlers registered in
 * Start store the leaderboard answer and push friend lists into the PVP menu. UpdateOwnScore
 * adjusts xp after a match and refreshes the menu.
 */
using System.Collections.Generic;
using Playblazer;
using UnityEngine;

public class PlayBlazerWrapper : MonoBehaviour
{
	#region Fields
	public delegate void Callback();
    public delegate void Callback<T>(T value);
		
	/// <summary>
	/// Set when PlayblazerLogin starts a new login and again when a login succeeds.
	/// </summary>
	public PBUser user;
	
	/// <summary>
	/// Kept so that HandleOnLoginFailed can create a profile for the same login.
	/// </summary>
	string mode;
	string uid;
    public GUIStyle headerStyle;
    List<PBFriend> friends;
    public PVPMenuView pvpMenu;
    public static PlayBlazerWrapper instance;
    bool friendsListAvailable;
    /// <summary>
    /// Replaced by the Facebook token in PlayblazerLogin, and passed to UpdateToken after the
    /// fetches.
    /// </summary>
    string access_token = "TEST_TOKEN";
    public ChallengeMenu challengeMenu;
    LBEntry user_lb_entry;
    PBLeaderboard global_board;
    PBLeaderboard friends_board;
    public UIButton buttonPVP;
    /// <summary>
    /// True only once the leaderboards have arrived with at least one friend entry.
    /// </summary>
    public bool FriendsListAvailable { get { return friends_board != null && friends_board.entries.Count > 0; } }
    #endregion


	#region Unity Callbacks
	void Start()
    {
        RegisterEventHandlers();
        enabled = true;
        // Other classes reach this object statically through instance.
        instance = this;
        FB.Init(OnFBInitialized, null);
	}
	#endregion

	

    void RegisterEventHandlers()
    {
        //For PBUser events
        Playblazer.Events.UserProfile.OnLoginFailed += HandleOnLoginFailed;
        Playblazer.Events.UserProfile.OnLoginSucceeded += HandleOnLoginSucceeded;
        Playblazer.Events.UserProfile.OnProfileRetrieved += HandleOnProfileRetrieved;
        Playblazer.Events.UserProfile.OnProfileCreated += HandleOnProfileCreated;
        Playblazer.Events.PBManager.OnNetworkError += HandleOnNetworkError;

        Playblazer.Events.PBManager.OnServerError += HandleOnServerError;

        //Social Events
        Playblazer.Events.Social.OnFriendListRetrieved += HandleOnFriendsRetrieved;
        Playblazer.Events.Leaderboards.OnUserLBRetrieved += OnLeaderboardsRetrieved;
        Playblazer.Events.Notifications.OnNotificationMsgsReceived += challengeMenu.OnChallengeNotificationReceived;
    }

	#region PB Platform Callbacks

    private void HandleOnServerError(PBException e, string TAG)
    {
        Debug.LogException(e);
    }

    private void HandleOnNetworkError(PBException e, string TAG)
    {
        Debug.LogException(e);
    }

    private void HandleOnProfileCreated(PBUser u, string TAG)
    {
        Debug.Log("Profile creation successful - trying to login again..");
        // The new profile gets the current Facebook token with a lifetime of 3600 seconds before
        // the second login attempt.
        u.UpdateToken(FB.AccessToken, 3600, null);
        u.Login();
    }

    void OnLeaderboardsRetrieved(LBEntry ownEntry, PBLeaderboard globalLB, PBLeaderboard friendsLB, string TAG)
    {
        user_lb_entry = ownEntry;
        global_board = globalLB;
        friends_board = friendsLB;
    }


    public int GetPlayerRank()
    {
        return GetUserRank(PBManager.User);
    }
    
    public int GetUserRank(PBUser user)
    {
        // Three points of xp make one rank, and the remainder is the star count: xp 7 gives rank 2
        // and 7 % 3 = 1 star.
        int score = (int)user.profile_scores.scores["xp"];
        int rank = score / 3;
        return rank;
    }

    public int GetPlayerStars()
    {
        return GetUserStars(PBManager.User);
    }

    public int GetUserStars(PBUser user)
    {
        int score = (int)user.profile_scores.scores["xp"];
        int stars = score % 3;
        return stars;
    }

    public int GetStarsByScore(int score)
    {
        // Same remainder rule applied to a given score; Adjust uses it for the score after a loss.
        int stars = score % 3;
        return stars;
    }

    void HandleOnProfileRetrieved(PBUser u, string TAG)
    {
        // Only profiles fetched with the FRIEND tag report an online status; other retrievals are
        // ignored here.
        if (TAG == "FRIEND")
        {
            string remarks = u.attribs["first_name"] + " " + u.attribs["last_name"];
            PvpController.Instance.OnFriendStatusRetrieved(u.login_status == "online",remarks);
        }
    }

    //Updates remote score and also the leaderboard entry for the user
    public void UpdateOwnScore(bool userWon)
    {
        double score = PBManager.User.profile_scores.scores["xp"];
        // The endgame stars are adjusted with the score from before the change. A win adds one; a
        // loss subtracts one only above 54, so 55 becomes 54 but 54 stays 54.
        if (userWon == true)
        {
                PvpController.Instance.AdjustEndgameStars(true, (int)score);
                score = score + 1f;
        }
        else
        {
            PvpController.Instance.AdjustEndgameStars(false, (int)score);
            if (score > 54f)
                score -= 1f;
        }
        PBManager.User.profile_scores.scores["xp"] = score;
        // The leaderboard entry comes with the leaderboards' answer, which may not have arrived yet.
        if (user_lb_entry != null)
            user_lb_entry.score = score;
        Dictionary<string, string> new_scores = new Dictionary<string, string>();
        // Sent to the server as a string, e.g. xp 8 as "8".
        new_scores.Add("xp", score.ToString());
        PBManager.User.profile_scores.UpdateScores(new_scores);
        // Refreshes rank and stars in the menu; its friend rows are not rebuilt once present.
        pvpMenu.UpdateView(friends, user_lb_entry);
    }

    void HandleOnFriendsRetrieved(List<PBFriend> friends, string TAG)
    {
        this.friends = friends;
        pvpMenu.UpdateView(friends, user_lb_entry);
    }

    void OnFBInitialized()
    {
        Debug.Log("FB initialized");
    }

    void HandleOnLoginSucceeded(PBUser u, string TAG)
    {
        Debug.Log("Login to Playblazer successful..");
        Debug.Log("user login mode was " + u.mode);
        user = u;
        PBManager.StartNotificationLoop(PBManager.User);
        if (u.mode == "fb")
        {
            long expires = 3600;
            // The lifetime passed on is the seconds left on the Facebook token, e.g. 7200 for a
            // token expiring in two hours; otherwise it stays 3600.
            if (FB.AccessTokenExpiresAt > System.DateTime.UtcNow)
            {
                System.DateTime expDate = FB.AccessTokenExpiresAt.ToUniversalTime();
                System.TimeSpan span = expDate - System.DateTime.UtcNow;
                expires = (long)span.TotalSeconds;
            }
            u.UpdateToken(FB.AccessToken, expires);

            PBManager.User.RefreshProfile();

            PBManager.User.FetchFriends();
            PBManager.User.FetchLeaderboards();
            // After the fetches the token is set to access_token, which PlayblazerLogin copied
            // from Facebook.
            u.UpdateToken(access_token, 3600);
            // Runs each click handler of the PVP button once login completes, but only for
            // Facebook logins.
            foreach (EventDelegate c in this.buttonPVP.onClick)
            {
                c.Execute();
            }
        }
    }

    public void PullDataAgain()
    {
        PBManager.StartNotificationLoop(PBManager.User);
        PBManager.User.RefreshProfile();
        PBManager.User.FetchFriends();
        PBManager.User.FetchLeaderboards();
    }

    void HandleOnLoginFailed(PBException err, string TAG)
    {
        // Only a missing profile leads to creation, using the mode and uid that PlayblazerLogin
        // saved; HandleOnProfileCreated then logs in again.
        if (err.err_str == "E_NO_PROFILE")
        {
            Debug.Log("Profile not found - needs to be created..");
            PBUser.Create(mode, uid);
        }
        else
        {
            Debug.LogError("Playblazer login error: " + err.err_str);
        }
    }
	#endregion

	#region Login Button Click Handler
	public void FBLogin()
	{
		if(PBManager.has_fb_sdk)
		{
			Debug.Log("Logging in with FB using the FB sdk..");
			FB.Login("public_profile,email,user_friends,publish_actions,user_games_activity", delegate(FBResult result) {
				if(result.Error==null)
				{
					// An empty user id after a callback without error is treated as a cancelled
					// login.
					if(string.IsNullOrEmpty(FB.UserId))
					{
						Debug.Log("User cancelled the login - skipping Playblazer login..");
						return;
					}
					PlayblazerLogin();
				}
				else
				{
					Debug.LogError("FB Login error: " + result.Error);
				}
			});
		}
		else
		{
			Debug.LogWarning("FB Unity SDK not installed - you may have to login into FB in some other way");
		}
	}
	#endregion

    public void PlayblazerLogin()
    {
        access_token = FB.AccessToken;
        // A first login creates and logs in the user; with a user already present, this only
        // refreshes the token, profile, friends and leaderboards.
        if (FB.IsLoggedIn && PBManager.User == null)
        {
            Debug.Log("FB login successful - now, logging into Playblazer platform..");
            mode = "fb";
            uid = FB.UserId;
            user = new PBUser(mode, uid);
            user.Login();
        }
        else if (PBManager.User != null)
        {
            PBManager.User.UpdateToken(FB.AccessToken, 3600);
            PBManager.User.RefreshProfile();
            PBManager.User.FetchFriends();
            PBManager.User.FetchLeaderboards();
            PBManager.User.UpdateToken(access_token, 3600);
        }
    }

    private void OnApplicationQuit()
    {
        // Let's reject the challenge if user is still connected to a challenger
        if( challengeMenu.gameObject.activeSelf )
            challengeMenu.RejectChallenge();

        if (PBManager.User != null)
        {
            PBManager.User.Logout();
        }
    }

}
