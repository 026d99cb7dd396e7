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
			public static Action<PBException, string> OnLoginFailed;
			public static Action<PBUser, string> OnLoginSucceeded;
			public static Action<PBUser, string> OnProfileRetrieved;
			public static Action<PBUser, string> OnProfileCreated;
		}

		public static class PBManager
		{
			/// <summary>Never raised: the stand-in server is in this process, so there is no network to fail.</summary>
			public static Action<PBException, string> OnNetworkError;
			public static Action<PBException, string> OnServerError;
		}

		public static class Social
		{
			public static Action<List<PBFriend>, string> OnFriendListRetrieved;
		}

		public static class Leaderboards
		{
			/// <summary>The user's own entry, the global board and the board of the user and friends.</summary>
			public static Action<LBEntry, PBLeaderboard, PBLeaderboard, string> OnUserLBRetrieved;
			public static Action<PBLeaderboard, string> OnGlobalLBRetrieved;
		}

		public static class Notifications
		{
			public static Action<List<PBNotificationMessage>, string> OnNotificationMsgsReceived;
		}
	}
}
