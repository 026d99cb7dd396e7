// Stand-in for the Facebook Unity SDK's FB (pre-7.x; Facebook is not available here): Init calls back, Login signs in as the local user named by the FACEBOOK_USER setting, AppRequest answers with a request id.
using System;
using System.Linq;
using Facebook;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);
}

/// <summary>
/// Login signs in as the user named by the environment setting FACEBOOK_USER (default "local-player"), who is
/// both the user id and the name; FACEBOOK_USER set empty stands for a user who cancels the login dialog.
/// Callbacks run at once. Everything resets with Runtime.Reset.
/// </summary>
public sealed class FB
{
	const string UserSetting = "FACEBOOK_USER";
	const string DefaultUser = "local-player";

	/// <summary>Requests "sent" with AppRequest (no dialog or friends exist here: the recipients are those given).</summary>
	static int requestsSent;

	static bool initialized;

	/// <summary>The engine's reset (tests) ends this "process": nobody is logged in, nothing was sent.</summary>
	static FB()
	{
		UnityEngine.Runtime.Resetting += () =>
		{
			initialized = IsLoggedIn = false;
			UserId = AccessToken = string.Empty;
			AccessTokenExpiresAt = default(DateTime);
			requestsSent = 0;
		};
	}

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = string.Empty;
	public static string AccessToken { get; private set; } = string.Empty;
	public static DateTime AccessTokenExpiresAt { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		initialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>Issues a new access token valid for two hours.</summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (!initialized) { Answer(callback, null, "FB.Login() called before FB.Init()"); return; }
		string user = Environment.GetEnvironmentVariable(UserSetting) ?? DefaultUser;
		if (user.Length == 0)
		{
			Answer(callback, "{\"is_logged_in\":" + (IsLoggedIn ? "true" : "false") + "}", null);
			return;
		}
		IsLoggedIn = true;
		UserId = user;
		AccessToken = Guid.NewGuid().ToString("N");
		AccessTokenExpiresAt = DateTime.UtcNow.AddHours(2);
		Answer(callback, string.Format("{{\"is_logged_in\":true,\"user_id\":\"{0}\",\"access_token\":\"{1}\",\"access_token_expires_at\":\"{2:o}\"}}", UserId, AccessToken, AccessTokenExpiresAt), null);
	}

	public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (!IsLoggedIn) { Answer(callback, null, "not logged in"); return; }
		string[] recipients = (to ?? new string[0]).Where(t => excludeIds == null || !excludeIds.Contains(t)).Take(maxRecipients ?? int.MaxValue).ToArray();
		Answer(callback, "{\"request\":\"" + ++requestsSent + "\",\"to\":[" + string.Join(",", recipients.Select(r => "\"" + r + "\"")) + "]}", null);
	}

	static void Answer(FacebookDelegate callback, string text, string error)
	{
		if (callback != null) callback(new FBResult(text, error));
	}
}
