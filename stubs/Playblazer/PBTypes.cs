// Stand-in for the Playblazer SDK's data types (the Playblazer service is not available here): leaderboards, sessions, notifications and errors of the in-process stand-in server.
using System;
using System.Collections.Generic;

namespace Playblazer
{
	public enum LBType { CURRENT }

	public class LBEntry
	{
		public double score;
		/// <summary>1-based place on the global board and among the user and friends.</summary>
		public int rank;
		public int rank_friends;
	}

	public class PBLeaderboard
	{
		public LBType type;
		public List<LBEntry> entries = new List<LBEntry>();
	}

	public class PBFriend
	{
		public PBUser user;
	}

	public class RoundScore
	{
		public long score;
	}

	/// <summary>A turn-based match: each user's state ("waiting" for the other, "playing" to play) and round score.</summary>
	public class PBSession
	{
		internal string id;
		public Dictionary<PBUser, string> users = new Dictionary<PBUser, string>();
		internal readonly Dictionary<PBUser, long> scores = new Dictionary<PBUser, long>();

		/// <summary>Null when that user has posted no score in this session.</summary>
		public RoundScore getRoundScoreForUser(PBUser user)
		{
			long score;
			return scores.TryGetValue(user, out score) ? new RoundScore { score = score } : null;
		}
	}

	public enum PBMsgType { USER_MESSAGE, MATCH_CHALLENGE, MATCH_CHALLENGE_ACCEPT }

	public class PBNotificationMessage
	{
		public PBMsgType type;
		public string message;
		public Dictionary<string, string> data;
		/// <summary>The user who posted it.</summary>
		public PBUser sender;
	}

	public class PBException : Exception
	{
		/// <summary>The server's error code, e.g. "E_NO_PROFILE".</summary>
		public readonly string err_str;

		public PBException(string err_str, string message = null) : base(message ?? err_str) { this.err_str = err_str; }
	}
}
