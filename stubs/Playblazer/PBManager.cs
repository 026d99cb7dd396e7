// Stand-in for the Playblazer SDK's PBManager and its server (the Playblazer service is not available here): an in-process store of users by mode and id, kept in a file, that answers through Playblazer.Events on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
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
		/// <summary>The open sessions this user plays in, by id; both users' profiles hold the same session.</summary>
		public readonly Dictionary<string, PBSession> sessions = new Dictionary<string, PBSession>();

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
	/// The store is read from FilePath at start and written there when it changes; before there is such a file it
	/// holds the users shipped in Playblazer/Users.txt, other "fb" users, the friends of whoever logs in. Everything
	/// else resets with Runtime.Reset.
	/// </summary>
	public class PBManager : MonoBehaviour
	{
		internal sealed class State
		{
			public PBManager host;
			public PBUser user, loopUser;
			public bool looping;
			public List<Action> pending = new List<Action>();
			public readonly List<PBProfile> profiles = new List<PBProfile>();
			/// <summary>The store as last read or written.</summary>
			string saved;

			/// <summary>
			/// The store's file: one record a line, tab-separated: "profile mode id [token]", then its "attrib key value",
			/// "score key value" and "message type senderMode senderId expiryTicks text" (with its "data key value"
			/// lines), and after the profiles "session id", each with its "player mode id state [score]" lines.
			/// </summary>
			public State()
			{
				string path = filePath != null && File.Exists(filePath) ? filePath : Path.Combine(AppContext.BaseDirectory, "Playblazer", "Users.txt");
				PBProfile p = null;
				PBNotificationMessage m = null;
				PBSession session = null;
				foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
				{
					string[] f = line.Split('\t').Select(PlayerPrefs.Unescape).ToArray();
					switch (f[0])
					{
						case "profile": profiles.Add(p = new PBProfile(f[1], f[2], null, 0) { token = f.Length > 3 ? f[3] : null }); break;
						case "attrib": p.attribs[f[1]] = f[2]; break;
						case "score": p.scores[f[1]] = double.Parse(f[2], CultureInfo.InvariantCulture); break;
						case "message":
							m = new PBNotificationMessage { type = (PBMsgType)Enum.Parse(typeof(PBMsgType), f[1]), sender = new PBUser(f[2], f[3]), message = f[5], data = new Dictionary<string, string>() };
							p.inbox.Add(new KeyValuePair<PBNotificationMessage, DateTime>(m, new DateTime(long.Parse(f[4], CultureInfo.InvariantCulture))));
							break;
						case "data": m.data[f[1]] = f[2]; break;
						case "session": session = new PBSession { id = f[1] }; break;
						case "player":
							PBProfile player = profiles.Find(o => o.mode == f[1] && o.id == f[2]);
							PBUser u = PBUser.FromProfile(player);
							session.users[u] = f[3];
							if (f.Length > 4) session.scores[u] = long.Parse(f[4], CultureInfo.InvariantCulture);
							player.sessions[session.id] = session;
							break;
					}
				}
				saved = Text();
			}

			string Text()
			{
				StringBuilder sb = new StringBuilder();
				foreach (PBProfile p in profiles)
				{
					Line(sb, "profile", p.mode, p.id, p.token);
					foreach (KeyValuePair<string, string> kv in p.attribs) Line(sb, "attrib", kv.Key, kv.Value);
					foreach (KeyValuePair<string, double> kv in p.scores) Line(sb, "score", kv.Key, kv.Value.ToString(CultureInfo.InvariantCulture));
					foreach (KeyValuePair<PBNotificationMessage, DateTime> e in p.inbox)
					{
						Line(sb, "message", e.Key.type.ToString(), e.Key.sender.mode, e.Key.sender.id, e.Value.Ticks.ToString(CultureInfo.InvariantCulture), e.Key.message);
						foreach (KeyValuePair<string, string> kv in e.Key.data) Line(sb, "data", kv.Key, kv.Value);
					}
				}
				foreach (PBSession session in profiles.SelectMany(o => o.sessions.Values).Distinct())
				{
					Line(sb, "session", session.id);
					foreach (KeyValuePair<PBUser, string> kv in session.users)
					{
						long score;
						Line(sb, "player", kv.Key.mode, kv.Key.id, kv.Value, session.scores.TryGetValue(kv.Key, out score) ? score.ToString(CultureInfo.InvariantCulture) : null);
					}
				}
				return sb.ToString();
			}

			/// <summary>The fields of one record; a last field that is null is left out.</summary>
			static void Line(StringBuilder sb, params string[] fields)
			{
				sb.Append(string.Join("\t", fields.Where(f => f != null).Select(PlayerPrefs.Escape))).Append('\n');
			}

			/// <summary>Writes the store to the file if it changed.</summary>
			public void Save()
			{
				string text = Text();
				if (filePath == null || text == saved) return;
				File.WriteAllText(filePath, text, new UTF8Encoding(false));
				saved = text;
			}
		}

		static string filePath;

		/// <summary>The file that keeps the server's store; null keeps it in memory only. Setting it reloads the store.</summary>
		public static string FilePath
		{
			get { return filePath; }
			set { filePath = value; S = new State(); }
		}

		internal static State S = new State();

		/// <summary>The engine's reset (tests) ends this "process": the server's store read again, nobody logged in.</summary>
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
			if (batch.Count > 0) s.Save();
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
			S.Save();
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
				string text;
				long score;
				if (msg.type == PBMsgType.MATCH_CHALLENGE && copy.TryGetValue("score", out text) && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out score)) OpenSession(sender, recipient, score);
				else if (msg.type == PBMsgType.MATCH_CHALLENGE_ACCEPT) CloseSession(sender, to);
			});
		}

		/// <summary>A challenge with the sender's round score opens a session: the sender waits, the recipient is to play.</summary>
		static void OpenSession(PBUser sender, PBProfile recipient, long score)
		{
			PBProfile own = Find(sender.mode, sender.id);
			PBUser from = PBUser.FromProfile(own);
			PBSession session = new PBSession { id = Guid.NewGuid().ToString("N").Substring(0, 8) };
			session.users[from] = "waiting";
			session.users[PBUser.FromProfile(recipient)] = "playing";
			session.scores[from] = score;
			own.sessions[session.id] = recipient.sessions[session.id] = sender.active_sessions[session.id] = session;
		}

		/// <summary>The recipient's answer (MATCH_CHALLENGE_ACCEPT) closes the session they were to play against its sender.</summary>
		static void CloseSession(PBUser sender, PBUser to)
		{
			PBProfile own = Find(sender.mode, sender.id);
			PBSession done = own.sessions.Values.FirstOrDefault(x => x.users.ContainsKey(to) && x.users.TryGetValue(sender, out string state) && state != "waiting");
			if (done == null) return;
			foreach (PBUser u in done.users.Keys) Find(u.mode, u.id).sessions.Remove(done.id);
			sender.active_sessions.Remove(done.id);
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
