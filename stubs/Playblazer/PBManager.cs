// Stand-in for the Playblazer SDK's PBManager and its server (the Playblazer service is not available here): an in-process store of users by mode and id that answers through Playblazer.Events on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Playblazer
{
	/// <summary>A stored profile on the stand-in server.</summary>
	internal sealed class PBProfile
	{
		public string mode, id, token;
		public string login_status = "offline";
		public readonly Dictionary<string, string> attribs = new Dictionary<string, string>();
		public readonly Dictionary<string, double> scores = new Dictionary<string, double>();
		public readonly Dictionary<string, float> currencies = new Dictionary<string, float>();
		public readonly List<KeyValuePair<PBNotificationMessage, DateTime>> inbox = new List<KeyValuePair<PBNotificationMessage, DateTime>>();

		/// <summary>Names come from the service's profile (for "fb" the Facebook name, here the user id): "Ann Smith" gives Ann / Smith, "local-player" local / player.</summary>
		public PBProfile(string mode, string id, string fullName, double xp)
		{
			this.mode = mode;
			this.id = id;
			string[] parts = (fullName ?? string.Empty).Split(new[] { ' ', '-', '_', '.' }, 2, StringSplitOptions.RemoveEmptyEntries);
			attribs["first_name"] = parts.Length > 0 ? parts[0] : string.Empty;
			attribs["last_name"] = parts.Length > 1 ? parts[1] : string.Empty;
			attribs[mode + "_id"] = id;
			scores["xp"] = xp;
		}

		public double xp { get { double v; return scores.TryGetValue("xp", out v) ? v : 0; } }
	}

	/// <summary>
	/// The SDK's manager object. Its host GameObject is made on first use (or is the one a scene holds) and kept
	/// across scene loads; it runs the server's answers one frame after each request and the notification loop.
	/// The store starts with a few other "fb" users, the friends of whoever logs in. Everything resets with Runtime.Reset.
	/// </summary>
	public class PBManager : MonoBehaviour
	{
		internal sealed class State
		{
			public PBManager host;
			public PBUser user, loopUser;
			public bool looping;
			public List<Action> pending = new List<Action>();
			public readonly List<PBProfile> profiles = new List<PBProfile>
			{
				new PBProfile("fb", "friend-1", "Mara Lindqvist", 7),
				new PBProfile("fb", "friend-2", "Tomas Okafor", 22),
				new PBProfile("fb", "friend-3", "Ines Carvalho", 58),
			};
		}

		internal static State S = new State();

		/// <summary>The engine's reset (tests) ends this "process": a new server store, nobody logged in.</summary>
		static PBManager()
		{
			Runtime.Resetting += () => S = new State();
		}

		/// <summary>Seconds between two polls of the notification loop.</summary>
		internal const float NotificationPollSeconds = 2f;

		/// <summary>The Facebook SDK (its stand-in) is part of this build.</summary>
		public static bool has_fb_sdk = true;

		public static PBManager instance { get { return S.host; } }

		/// <summary>The logged-in user (set by a successful Login, cleared by Logout).</summary>
		public static PBUser User { get { return S.user; } internal set { S.user = value; } }

		void Awake()
		{
			State s = S;
			if (s.host != null && s.host != this) { Destroy(this); return; }
			s.host = this;
			DontDestroyOnLoad(gameObject);
		}

		void Update()
		{
			State s = S;
			if (s.host != this) return;
			List<Action> batch = s.pending;
			s.pending = new List<Action>();
			foreach (Action answer in batch)
			{
				try { answer(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		/// <summary>Polls the server for the user's notifications and raises them with OnNotificationMsgsReceived.</summary>
		public static void StartNotificationLoop(PBUser user)
		{
			if (user == null) { Debug.LogWarning("PBManager.StartNotificationLoop: no user."); return; }
			State s = S;
			s.loopUser = user;
			PBManager host = Host();
			if (!s.looping) host.StartCoroutine(NotificationLoop(s));
		}

		static IEnumerator NotificationLoop(State s)
		{
			s.looping = true;
			while (s.loopUser != null && S == s)
			{
				yield return new WaitForSeconds(NotificationPollSeconds);
				PBUser user = s.loopUser;
				PBProfile p = user == null ? null : Find(user.mode, user.id);
				if (p == null || p.inbox.Count == 0) continue;
				List<PBNotificationMessage> msgs = Deliver(p);
				if (msgs.Count > 0 && Events.Notifications.OnNotificationMsgsReceived != null)
				{
					try { Events.Notifications.OnNotificationMsgsReceived(msgs, null); }
					catch (Exception e) { Debug.LogException(e); }
				}
			}
			s.looping = false;
		}

		/// <summary>Empties the inbox: the messages still alive.</summary>
		static List<PBNotificationMessage> Deliver(PBProfile p)
		{
			DateTime now = DateTime.UtcNow;
			List<PBNotificationMessage> msgs = p.inbox.Where(e => e.Value > now).Select(e => e.Key).ToList();
			p.inbox.Clear();
			return msgs;
		}

		public static void FetchGlobalLeaderboards(LBType type, int offset, int count)
		{
			Later(() =>
			{
				PBLeaderboard global = Board(type, S.profiles, offset, count);
				if (Events.Leaderboards.OnGlobalLBRetrieved != null) Events.Leaderboards.OnGlobalLBRetrieved(global, null);
			});
		}

		/// <summary>
		/// Stores a notification from the logged-in user in the recipient's inbox; the recipient's notification loop
		/// delivers it (type null: a USER_MESSAGE; ttl in seconds, -1 for none). No device or banner exists here, so
		/// title and push have no effect.
		/// </summary>
		public static void PostNotification(PBUser to, string message, Dictionary<string, string> data, PBMsgType? type, string title, int ttl, bool push, string TAG)
		{
			Post(User, to, message, data, type, ttl, TAG);
		}

		static void Post(PBUser sender, PBUser to, string message, Dictionary<string, string> data, PBMsgType? type, int ttl, string TAG)
		{
			Dictionary<string, string> copy = data == null ? new Dictionary<string, string>() : new Dictionary<string, string>(data);
			Later(() =>
			{
				PBProfile recipient = to == null ? null : Find(to.mode, to.id);
				if (sender == null) { ServerError("E_NOT_LOGGED_IN", TAG); return; }
				if (recipient == null) { ServerError("E_NO_PROFILE", TAG); return; }
				PBNotificationMessage msg = new PBNotificationMessage { type = type ?? PBMsgType.USER_MESSAGE, message = message, data = copy, sender = sender };
				recipient.inbox.Add(new KeyValuePair<PBNotificationMessage, DateTime>(msg, ttl > 0 ? DateTime.UtcNow.AddSeconds(ttl) : DateTime.MaxValue));
			});
		}

		/// <summary>
		/// Stand-in calls (the host's `friend NAME`): another stored user, found by id or by "first last" name, uses
		/// the game on a simulated device of their own: FakeFriend signs them in (online; null for nobody of that
		/// name), FakeFriendNotifications is one poll of their notification loop, FakeFriendPost posts as them.
		/// </summary>
		public static PBUser FakeFriend(string idOrName)
		{
			PBProfile p = S.profiles.Find(o => o.id == idOrName || o.attribs["first_name"] + " " + o.attribs["last_name"] == idOrName);
			if (p == null) return null;
			p.login_status = "online";
			return PBUser.FromProfile(p);
		}

		public static List<PBNotificationMessage> FakeFriendNotifications(PBUser friend)
		{
			return Deliver(Find(friend.mode, friend.id));
		}

		public static void FakeFriendPost(PBUser friend, PBUser to, string message, Dictionary<string, string> data)
		{
			Post(friend, to, message, data, null, -1, null);
		}

		static PBManager Host()
		{
			State s = S;
			if (s.host == null)
			{
				GameObject go = new GameObject("PBManager");
				PBManager host = go.AddComponent<PBManager>();
				s.host = host;
				DontDestroyOnLoad(go);
			}
			return s.host;
		}

		/// <summary>Runs a server answer on a later frame.</summary>
		internal static void Later(Action answer)
		{
			Host();
			S.pending.Add(answer);
		}

		internal static PBProfile Find(string mode, string id)
		{
			return S.profiles.Find(p => p.mode == mode && p.id == id);
		}

		internal static void ServerError(string err, string TAG)
		{
			if (Events.PBManager.OnServerError != null) Events.PBManager.OnServerError(new PBException(err), TAG);
		}

		/// <summary>Highest xp first (ties by id).</summary>
		internal static List<PBProfile> Ranked(IEnumerable<PBProfile> profiles)
		{
			return profiles.OrderByDescending(p => p.xp).ThenBy(p => p.id, StringComparer.Ordinal).ToList();
		}

		internal static PBLeaderboard Board(LBType type, IEnumerable<PBProfile> profiles, int offset, int count)
		{
			List<PBProfile> ranked = Ranked(profiles);
			PBLeaderboard board = new PBLeaderboard { type = type };
			for (int i = Math.Max(0, offset); i < ranked.Count && board.entries.Count < count; i++)
				board.entries.Add(new LBEntry { score = ranked[i].xp, rank = i + 1 });
			return board;
		}
	}
}
