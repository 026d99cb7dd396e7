// Stand-in for the Playblazer SDK's PBUser (the Playblazer service is not available here): a user of the in-process stand-in server; each request is answered through Playblazer.Events on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Playblazer
{
	public class PBScores
	{
		internal PBUser owner;
		public Dictionary<string, double> scores = new Dictionary<string, double>();

		/// <summary>Sends the new values (numbers as text) to the server, where the leaderboards rank them.</summary>
		public void UpdateScores(Dictionary<string, string> new_scores)
		{
			Dictionary<string, double> parsed = new Dictionary<string, double>();
			foreach (KeyValuePair<string, string> kv in new_scores)
			{
				double v;
				if (double.TryParse(kv.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) || double.TryParse(kv.Value, out v)) parsed[kv.Key] = v;
				else Debug.LogWarning("PBScores.UpdateScores: " + kv.Key + " is not a number: " + kv.Value);
			}
			foreach (KeyValuePair<string, double> kv in parsed) scores[kv.Key] = kv.Value;
			owner.Request(null, p =>
			{
				foreach (KeyValuePair<string, double> kv in parsed) p.scores[kv.Key] = kv.Value;
			});
		}
	}

	public class PBWallet
	{
		public Dictionary<string, float> currencies = new Dictionary<string, float>();
	}

	/// <summary>A user known by service mode ("fb") and that service's id; two PBUser objects of the same mode and id are equal.</summary>
	public class PBUser
	{
		/// <summary>Attribute keys that hold a service id ("fb_id" is the "fb" id).</summary>
		public static readonly List<string> ID_ATTRS = new List<string> { "fb_id" };

		public string mode;
		public string id;
		public Dictionary<string, string> attribs = new Dictionary<string, string>();
		public string login_status = "offline";
		public PBScores profile_scores;
		public PBWallet wallet = new PBWallet();
		public Texture2D picture;
		public Dictionary<string, PBSession> active_sessions = new Dictionary<string, PBSession>();
		bool pictureRequested;

		public PBUser(string mode, string uid)
		{
			this.mode = mode;
			id = uid;
			profile_scores = new PBScores { owner = this };
		}

		/// <summary>The service of an ID attribute: "fb_id" gives "fb".</summary>
		public static string getServiceForMode(string idAttr)
		{
			return idAttr != null && idAttr.EndsWith("_id") ? idAttr.Substring(0, idAttr.Length - 3) : idAttr;
		}

		/// <summary>Makes the profile (OnProfileCreated), or answers OnServerError "E_PROFILE_EXISTS".</summary>
		public static void Create(string mode, string uid)
		{
			PBManager.Later(() =>
			{
				if (PBManager.Find(mode, uid) != null) { PBManager.ServerError("E_PROFILE_EXISTS", null); return; }
				PBProfile p = new PBProfile(mode, uid, uid, 0);
				PBManager.S.profiles.Add(p);
				PBUser u = FromProfile(p);
				if (Events.UserProfile.OnProfileCreated != null) Events.UserProfile.OnProfileCreated(u, null);
			});
		}

		/// <summary>OnLoginSucceeded with this user as PBManager.User, or OnLoginFailed "E_NO_PROFILE".</summary>
		public void Login()
		{
			PBManager.Later(() =>
			{
				PBProfile p = PBManager.Find(mode, id);
				if (p == null)
				{
					if (Events.UserProfile.OnLoginFailed != null) Events.UserProfile.OnLoginFailed(new PBException("E_NO_PROFILE"), null);
					return;
				}
				p.login_status = "online";
				Load(p);
				PBManager.User = this;
				if (Events.UserProfile.OnLoginSucceeded != null) Events.UserProfile.OnLoginSucceeded(this, null);
			});
		}

		public void Logout()
		{
			PBProfile p = PBManager.Find(mode, id);
			if (p != null) p.login_status = "offline";
			login_status = "offline";
			PBManager.State s = PBManager.S;
			if (Equals(s.loopUser)) s.loopUser = null;
			if (Equals(s.user)) s.user = null;
		}

		/// <summary>Stores the service's access token (expiry in seconds) with the profile.</summary>
		public void UpdateToken(string token, long expires_in, string TAG = null)
		{
			Request(TAG, p => p.token = token);
		}

		/// <summary>Reloads attribs, scores, wallet and login status; OnProfileRetrieved with the TAG.</summary>
		public void RefreshProfile(string TAG = null)
		{
			Request(TAG, p =>
			{
				Load(p);
				if (Events.UserProfile.OnProfileRetrieved != null) Events.UserProfile.OnProfileRetrieved(this, TAG);
			});
		}

		/// <summary>The friends are the other stored users of the same service; OnFriendListRetrieved.</summary>
		public void FetchFriends()
		{
			Request(null, p =>
			{
				List<PBFriend> friends = Friends(p).Select(f => new PBFriend { user = FromProfile(f) }).ToList();
				if (Events.Social.OnFriendListRetrieved != null) Events.Social.OnFriendListRetrieved(friends, null);
			});
		}

		/// <summary>OnUserLBRetrieved: own entry, the global board and the board of the user and friends, ranked by xp.</summary>
		public void FetchLeaderboards(LBType type = LBType.CURRENT, int offset = 0, int count = 100)
		{
			Request(null, p =>
			{
				List<PBProfile> all = PBManager.S.profiles;
				List<PBProfile> circle = Friends(p).Concat(new[] { p }).ToList();
				LBEntry own = new LBEntry
				{
					score = p.xp,
					rank = PBManager.Ranked(all).IndexOf(p) + 1,
					rank_friends = PBManager.Ranked(circle).IndexOf(p) + 1,
				};
				PBLeaderboard global = PBManager.Board(type, all, offset, count);
				PBLeaderboard friends = PBManager.Board(type, circle, offset, count);
				if (Events.Leaderboards.OnUserLBRetrieved != null) Events.Leaderboards.OnUserLBRetrieved(own, global, friends, null);
			});
		}

		/// <summary>No picture service exists here: the picture arrives on a later frame as a blank texture.</summary>
		public void LoadPicture()
		{
			if (picture != null || pictureRequested) return;
			pictureRequested = true;
			PBManager.Later(() => picture = new BlankPicture());
		}

		sealed class BlankPicture : Texture2D { }

		internal void Request(string TAG, Action<PBProfile> answer)
		{
			string mode = this.mode, id = this.id;
			PBManager.Later(() =>
			{
				PBProfile p = PBManager.Find(mode, id);
				if (p == null) PBManager.ServerError("E_NO_PROFILE", TAG);
				else answer(p);
			});
		}

		static IEnumerable<PBProfile> Friends(PBProfile p)
		{
			return PBManager.S.profiles.Where(o => o != p && o.mode == p.mode);
		}

		internal static PBUser FromProfile(PBProfile p)
		{
			PBUser u = new PBUser(p.mode, p.id);
			u.Load(p);
			return u;
		}

		internal void Load(PBProfile p)
		{
			attribs = new Dictionary<string, string>(p.attribs);
			profile_scores.scores = new Dictionary<string, double>(p.scores);
			wallet.currencies = new Dictionary<string, float>(p.currencies);
			login_status = p.login_status;
			active_sessions = new Dictionary<string, PBSession>(p.sessions);
		}

		public override bool Equals(object obj)
		{
			PBUser other = obj as PBUser;
			return other != null && other.mode == mode && other.id == id;
		}

		public override int GetHashCode()
		{
			return (mode ?? string.Empty).GetHashCode() ^ (id ?? string.Empty).GetHashCode();
		}
	}
}
