using UnityEngine;
using Playblazer;
using Events = Playblazer.Events;

/// <summary>
/// The Playblazer demo's "Welcome" scene: signs in with Facebook, then into Playblazer (creating the
/// profile when it is missing), and loads the Dashboard.
/// </summary>
public class WelcomeScene : MonoBehaviour {

	private string status = "Signing in..";

	// Use this for initialization
	void Start () {
		Events.UserProfile.OnLoginSucceeded += HandleOnLoginSucceeded;
		Events.UserProfile.OnLoginFailed += HandleOnLoginFailed;
		Events.UserProfile.OnProfileCreated += HandleOnProfileCreated;
		FB.Init(OnFBInitialized);
	}

	/// <summary>
	/// The events are static, so the handlers go with this scene's object.
	/// </summary>
	void OnDestroy () {
		Events.UserProfile.OnLoginSucceeded -= HandleOnLoginSucceeded;
		Events.UserProfile.OnLoginFailed -= HandleOnLoginFailed;
		Events.UserProfile.OnProfileCreated -= HandleOnProfileCreated;
	}

	void OnFBInitialized () {
		FB.Login("public_profile,user_friends", delegate(FBResult result) {
			if (result.Error != null)
			{
				status = "Facebook login failed: " + result.Error;
			}
			else if (string.IsNullOrEmpty(FB.UserId))
			{
				status = "Facebook login cancelled";
			}
			else
			{
				new PBUser("fb", FB.UserId).Login();
			}
		});
	}

	void HandleOnLoginFailed (PBException err, string TAG)
	{
		if (err.err_str == "E_NO_PROFILE")
		{
			PBUser.Create("fb", FB.UserId);
		}
		else
		{
			status = "Playblazer login failed: " + err.err_str;
		}
	}

	void HandleOnProfileCreated (PBUser u, string TAG)
	{
		u.Login();
	}

	void HandleOnLoginSucceeded (PBUser u, string TAG)
	{
		u.UpdateToken(FB.AccessToken, (long)(FB.AccessTokenExpiresAt - System.DateTime.UtcNow).TotalSeconds);
		PBManager.StartNotificationLoop(u);
		Application.LoadLevel("Dashboard");
	}

	void OnGUI() {
		GUI.Label(new Rect(100, 50, Screen.width/2, 30), status);
	}
}
