// Stand-in for the Playblazer SDK's Events (the Playblazer service is not available here): the answers of the in-process stand-in server are raised here, each on a later frame.
using System;
using System.Collections.Generic;

namespace Playblazer
{
	/// <summary>Every handler gets the answer and the TAG its request was made with (null if none).</summary>
	public static class Events
	{
		public static class UserProfile
		{
			/// <summary>The engine's reset (tests) ends this "process": no handler stays subscribed.</summary>
			static UserProfile() { UnityEngine.Runtime.Resetting += () => { OnLoginFailed = null; OnLoginSucceeded = OnProfileRetrieved = OnProfileCreated = null; }; }

			public static Action<PBException, string> OnLoginFailed;
			public static Action<PBUser, string> OnLoginSucceeded;
			public static Action<PBUser, string> OnProfileRetrieved;
			public static Action<PBUser, string> OnProfileCreated;
		}

		public static class PBManager
		{
			static PBManager() { UnityEngine.Runtime.Resetting += () => OnNetworkError = OnServerError = null; }

			/// <summary>Never raised: the stand-in server is in this process, so there is no network to fail.</summary>
			public static Action<PBException, string> OnNetworkError;
			public static Action<PBException, string> OnServerError;
		}

		public static class Social
		{
			static Social() { UnityEngine.Runtime.Resetting += () => OnFriendListRetrieved = null; }

			public static Action<List<PBFriend>, string> OnFriendListRetrieved;
		}

		public static class Leaderboards
		{
			static Leaderboards() { UnityEngine.Runtime.Resetting += () => { OnUserLBRetrieved = null; OnGlobalLBRetrieved = null; }; }

			/// <summary>The user's own entry, the global board and the board of the user and friends.</summary>
			public static Action<LBEntry, PBLeaderboard, PBLeaderboard, string> OnUserLBRetrieved;
			public static Action<PBLeaderboard, string> OnGlobalLBRetrieved;
		}

		public static class Notifications
		{
			static Notifications() { UnityEngine.Runtime.Resetting += () => OnNotificationMsgsReceived = null; }

			public static Action<List<PBNotificationMessage>, string> OnNotificationMsgsReceived;
		}
	}
}
