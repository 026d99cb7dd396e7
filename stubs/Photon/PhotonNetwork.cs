// Stand-in for Photon PUN 1.x's PhotonNetwork (Photon's servers and client library are not available here): an in-process server and client whose answers arrive on later frames, as PUN's do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, AllViaServer }

public enum PeerState { PeerCreated, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnecting }

public enum DisconnectCause { ExceptionOnConnect }

/// <summary>The PhotonServerSettings asset; no asset exists here, so it holds no AppID.</summary>
public class ServerSettings
{
	public string AppID = string.Empty;
}

public class NetworkingPeer
{
	/// <summary>Destroys a GameObject made by PhotonNetwork.InstantiateSceneObject (localOnly: no event to the others).</summary>
	public void RemoveInstantiatedGO(GameObject go, bool localOnly)
	{
		if (go == null) { Debug.LogError("Failed to 'network-remove' GameObject because it's null."); return; }
		PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0) { Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + go.name); return; }
		if (views[0].instantiationId < 1) { Debug.LogError("Failed to 'network-remove' GameObject because it is missing a valid InstantiationId on view " + views[0].viewID + " of " + go.name + ". Not Destroying GameObject or PhotonViews!"); return; }
		PhotonNetwork.S.instantiated.Remove(go);
		UnityEngine.Object.Destroy(go);
	}
}

/// <summary>Drives the stand-in: runs the queued server answers once a frame, like PUN's PhotonHandler.</summary>
sealed class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update() { PhotonNetwork.Dispatch(); }
}

/// <summary>
/// Client and server in one process. Rooms live in a static list (a created room is listed, empty rooms close),
/// callbacks are sent as PUN sends them (SendMessage to every GameObject with a MonoBehaviour). There is no other
/// client: JoinFakePeer / LeaveFakePeer / FakePeerRPC act for a simulated remote player, and SimulateConnectFailure
/// makes connecting fail. Everything resets with Runtime.Reset.
/// </summary>
public static class PhotonNetwork
{
	internal sealed class State
	{
		public PeerState peerState = PeerState.PeerCreated;
		public string serverAddress = string.Empty;
		public PhotonPlayer player = new PhotonPlayer(-1, true, string.Empty);
		public Room room;
		public readonly List<Room> rooms = new List<Room>();
		public RoomInfo[] roomList = new RoomInfo[0];
		/// <summary>Answers with the frame they were asked in: each runs on a later frame.</summary>
		public List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
		public PhotonHandler handler;
		public int lastSceneViewID, lastInstantiationID;
		public readonly List<GameObject> instantiated = new List<GameObject>();
	}

	internal static State S = new State();

	/// <summary>The engine's reset (tests) ends this "process": a new server, a new client.</summary>
	static PhotonNetwork()
	{
		Runtime.Resetting += () => { S = new State(); SimulateConnectFailure = false; };
	}

	/// <summary>Stand-in switch (host/tests): while true, connecting fails with OnFailedToConnectToPhoton.</summary>
	public static bool SimulateConnectFailure;

	public static bool automaticallySyncScene;
	public static ServerSettings PhotonServerSettings = new ServerSettings();
	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

	public static PeerState connectionStateDetailed { get { return S.peerState; } }
	public static string ServerAddress { get { return S.serverAddress; } }

	public static bool connected
	{
		get { PeerState p = S.peerState; return p != PeerState.PeerCreated && p != PeerState.ConnectingToMasterserver && p != PeerState.Disconnecting; }
	}

	public static bool connecting { get { return S.peerState == PeerState.ConnectingToMasterserver; } }

	public static bool connectedAndReady
	{
		get { PeerState p = S.peerState; return p == PeerState.ConnectedToMaster || p == PeerState.JoinedLobby || p == PeerState.Joined; }
	}

	public static PhotonPlayer player { get { return S.player; } }
	public static string playerName { get { return S.player.name; } set { S.player.name = value; } }
	public static Room room { get { return S.room; } }
	public static bool isMasterClient { get { return S.room != null && S.room.master == S.player; } }

	/// <summary>Everyone in the current room, by actor number (empty outside a room).</summary>
	public static PhotonPlayer[] playerList
	{
		get { return S.room == null ? new PhotonPlayer[0] : S.room.players.OrderBy(p => p.ID).ToArray(); }
	}

	public static int countOfPlayers
	{
		get { State s = S; return s.rooms.Sum(r => r.playerCount) + (connected && s.room == null ? 1 : 0); }
	}

	public static int countOfRooms { get { return connected ? S.rooms.Count : 0; } }

	/// <summary>The rooms of the last lobby list (visible, open, not full); error is set while not connected.</summary>
	public static RoomInfo[] GetRoomList(out bool errorDuringGetRoomInfo)
	{
		errorDuringGetRoomInfo = !connected;
		return S.roomList.ToArray();
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		State s = S;
		if (s.peerState != PeerState.PeerCreated)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'PeerCreated'. Current state: " + s.peerState);
			return false;
		}
		s.peerState = PeerState.ConnectingToMasterserver;
		s.serverAddress = "in-process stand-in server";
		Later(() =>
		{
			if (s.peerState != PeerState.ConnectingToMasterserver) return;
			if (SimulateConnectFailure)
			{
				s.peerState = PeerState.PeerCreated;
				Send("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				return;
			}
			s.peerState = PeerState.ConnectedToMaster;
			Send("OnConnectedToPhoton");
			JoinLobbyLater(s);
		});
		return true;
	}

	static void JoinLobbyLater(State s)
	{
		Later(() =>
		{
			if (s.peerState != PeerState.ConnectedToMaster) return;
			s.peerState = PeerState.JoinedLobby;
			Send("OnJoinedLobby");
			s.roomList = ListedRooms(s).Select(r => new RoomInfo(r)).ToArray();
			Send("OnReceivedRoomListUpdate");
		});
	}

	static IEnumerable<Room> ListedRooms(State s) { return s.rooms.Where(r => r.visible && r.CanJoin); }

	static bool CanCallOperation(string operation)
	{
		if (S.room == null && (S.peerState == PeerState.ConnectedToMaster || S.peerState == PeerState.JoinedLobby)) return true;
		Debug.LogError(operation + " aborted: Client is not on Master Server or not yet ready to call operations. Current state: " + S.peerState);
		return false;
	}

	/// <summary>An empty name makes the server choose one. The creator is the room's master.</summary>
	public static bool CreateRoom(string roomName)
	{
		if (!CanCallOperation("CreateRoom")) return false;
		State s = S;
		PeerState before = s.peerState;
		s.peerState = PeerState.Joining;
		Later(() =>
		{
			if (s.peerState != PeerState.Joining) return;
			if (!string.IsNullOrEmpty(roomName) && s.rooms.Any(r => r.name == roomName))
			{
				s.peerState = before;
				Send("OnPhotonCreateRoomFailed", (short)32766, "A game with the specified id already exist.");
				return;
			}
			Room room = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName);
			s.rooms.Add(room);
			Enter(s, room);
			Send("OnCreatedRoom");
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!CanCallOperation("JoinRoom")) return false;
		if (string.IsNullOrEmpty(roomName)) { Debug.LogError("JoinRoom aborted: You must specifiy a room name!"); return false; }
		State s = S;
		PeerState before = s.peerState;
		s.peerState = PeerState.Joining;
		Later(() =>
		{
			if (s.peerState != PeerState.Joining) return;
			Room room = s.rooms.Find(r => r.name == roomName);
			if (room == null || !room.CanJoin)
			{
				s.peerState = before;
				if (room == null) Send("OnPhotonJoinRoomFailed", (short)32758, "Game does not exist");
				else if (!room.open) Send("OnPhotonJoinRoomFailed", (short)32764, "Game closed");
				else Send("OnPhotonJoinRoomFailed", (short)32765, "Game full");
				return;
			}
			Enter(s, room);
			Send("OnJoinedRoom");
		});
		return true;
	}

	/// <summary>Joins the oldest listed room with a free place.</summary>
	public static bool JoinRandomRoom()
	{
		if (!CanCallOperation("JoinRandomRoom")) return false;
		State s = S;
		PeerState before = s.peerState;
		s.peerState = PeerState.Joining;
		Later(() =>
		{
			if (s.peerState != PeerState.Joining) return;
			Room room = ListedRooms(s).FirstOrDefault();
			if (room == null)
			{
				s.peerState = before;
				Send("OnPhotonRandomJoinFailed", (short)32760, "No match found");
				return;
			}
			Enter(s, room);
			Send("OnJoinedRoom");
		});
		return true;
	}

	static void Enter(State s, Room room)
	{
		s.player.ID = ++room.lastActorID;
		room.players.Add(s.player);
		s.room = room;
		s.peerState = PeerState.Joined;
	}

	/// <summary>Leaves the room (OnLeftRoom) and goes back to the lobby (OnJoinedLobby, OnReceivedRoomListUpdate).</summary>
	public static bool LeaveRoom()
	{
		State s = S;
		if (s.room == null || s.peerState != PeerState.Joined)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + s.peerState);
			return false;
		}
		s.peerState = PeerState.Leaving;
		Later(() =>
		{
			if (s.peerState != PeerState.Leaving) return;
			LeftRoomCleanup(s);
			s.peerState = PeerState.ConnectedToMaster;
			Send("OnLeftRoom");
			JoinLobbyLater(s);
		});
		return true;
	}

	/// <summary>The local player leaves the server's room (which closes when empty); what was network-instantiated is destroyed locally.</summary>
	static void LeftRoomCleanup(State s)
	{
		Room room = s.room;
		room.players.Remove(s.player);
		if (room.players.Count == 0) s.rooms.Remove(room);
		s.room = null;
		s.player.ID = -1;
		s.roomList = new RoomInfo[0];
		foreach (GameObject go in s.instantiated)
			if (go != null) UnityEngine.Object.Destroy(go);
		s.instantiated.Clear();
	}

	/// <summary>Leaves any room (OnLeftRoom) and disconnects (OnDisconnectedFromPhoton).</summary>
	public static void Disconnect()
	{
		State s = S;
		if (s.peerState == PeerState.PeerCreated || s.peerState == PeerState.Disconnecting) return;
		s.peerState = PeerState.Disconnecting;
		Later(() =>
		{
			if (s.peerState != PeerState.Disconnecting) return;
			bool wasInRoom = s.room != null;
			if (wasInRoom) LeftRoomCleanup(s);
			s.roomList = new RoomInfo[0];
			s.peerState = PeerState.PeerCreated;
			if (wasInRoom) Send("OnLeftRoom");
			Send("OnDisconnectedFromPhoton");
		});
	}

	/// <summary>Only the master client may; the clone of the registered prefab (Resources.Load) belongs to the room and gets new view IDs.</summary>
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		State s = S;
		if (s.room == null || !isMasterClient)
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in a room. Current connectionStateDetailed: " + s.peerState);
			return null;
		}
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0)
		{
			Debug.LogError("Failed to Instantiate prefab:" + prefabName + ". Prefab must have a PhotonView component.");
			return null;
		}
		int instantiationId = ++s.lastInstantiationID;
		int[] ids = views.Select(v => AllocateSceneViewID()).ToArray();
		// As PUN does, the IDs are put on the prefab while it is cloned, so the clone's Awake already has them.
		for (int i = 0; i < views.Length; i++) views[i].SetIDs(ids[i], instantiationId);
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		for (int i = 0; i < views.Length; i++) views[i].SetIDs(0, 0);
		PhotonView[] clones = go.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < clones.Length && i < ids.Length; i++) clones[i].SetIDs(ids[i], instantiationId);
		s.instantiated.Add(go);
		return go;
	}

	/// <summary>Scene view IDs (owner 0) run from 1.</summary>
	internal static int AllocateSceneViewID() { return ++S.lastSceneViewID; }

	/// <summary>
	/// All/AllBuffered run on this client at once, AllViaServer when the server echoes it (next frame),
	/// MasterClient at once if this client is the master; Others reach only remote players (none run here).
	/// </summary>
	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		State s = S;
		if (s.room == null)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped. (" + methodName + ")");
			return;
		}
		object[] args = parameters ?? new object[0];
		switch (target)
		{
			case PhotonTargets.All:
			case PhotonTargets.AllBuffered:
				ExecuteRPC(view, methodName, args, true);
				break;
			case PhotonTargets.MasterClient:
				if (isMasterClient) ExecuteRPC(view, methodName, args, true);
				break;
			case PhotonTargets.AllViaServer:
				Room room = s.room;
				Later(() => { if (s.room == room) ExecuteRPC(view, methodName, args, false); });
				break;
		}
	}

	/// <summary>Runs every [RPC] method of that name whose parameters take the arguments, on each MonoBehaviour of the view's GameObject; coroutines are started.</summary>
	static void ExecuteRPC(PhotonView view, string methodName, object[] args, bool rethrow)
	{
		if (view == null) { Debug.LogError("Received RPC \"" + methodName + "\" for a PhotonView that does not exist."); return; }
		int receivers = 0;
		foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(UnityEngine.RPC), true)) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length) continue;
				bool match = true;
				for (int i = 0; i < ps.Length && match; i++)
				{
					Type t = ps[i].ParameterType;
					match = args[i] == null ? (!t.IsValueType || Nullable.GetUnderlyingType(t) != null) : t.IsAssignableFrom(args[i].GetType());
				}
				if (!match) continue;
				receivers++;
				object result;
				try { result = m.Invoke(mb, args); }
				catch (TargetInvocationException e)
				{
					if (rethrow) ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					Debug.LogException(e.InnerException);
					continue;
				}
				IEnumerator routine = result as IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
		}
		if (receivers == 0)
			Debug.LogError("PhotonView with ID " + view.viewID + " on " + view.gameObject.name + " has no method \"" + methodName + "\" marked with the [RPC] property that takes " + args.Length + " argument(s) of these types: " + string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)));
	}

	/// <summary>Stand-in call (the host's `peer NAME`): a simulated remote player joins the current room; OnPhotonPlayerConnected follows. Null if not in a room or it is closed or full.</summary>
	public static PhotonPlayer JoinFakePeer(string name)
	{
		State s = S;
		Room room = s.room;
		if (room == null || s.peerState != PeerState.Joined) { Debug.LogWarning("JoinFakePeer(" + name + "): the local player is in no room."); return null; }
		if (!room.CanJoin) { Debug.LogWarning("JoinFakePeer(" + name + "): room " + room.name + " is closed or full."); return null; }
		PhotonPlayer peer = new PhotonPlayer(++room.lastActorID, false, name);
		room.players.Add(peer);
		Later(() => { if (s.room == room && room.players.Contains(peer)) Send("OnPhotonPlayerConnected", peer); });
		return peer;
	}

	/// <summary>Stand-in call (the host's `friend NAME challenge`): a simulated remote player makes a room of that name on the server, as its master, without this client; false if the name is taken.</summary>
	public static bool FakePeerCreateRoom(string peerName, string roomName)
	{
		State s = S;
		if (s.rooms.Any(r => r.name == roomName)) return false;
		Room room = new Room(roomName);
		room.players.Add(new PhotonPlayer(++room.lastActorID, false, peerName));
		s.rooms.Add(room);
		return true;
	}

	/// <summary>Stand-in call: the simulated player of that name leaves; OnMasterClientSwitched (if it was master) and OnPhotonPlayerDisconnected follow.</summary>
	public static bool LeaveFakePeer(string name)
	{
		State s = S;
		Room room = s.room;
		PhotonPlayer peer = FindFakePeer(name);
		if (peer == null) return false;
		bool wasMaster = room.master == peer;
		room.players.Remove(peer);
		Later(() =>
		{
			if (s.room != room) return;
			if (wasMaster) Send("OnMasterClientSwitched", room.master);
			Send("OnPhotonPlayerDisconnected", peer);
		});
		return true;
	}

	/// <summary>Stand-in call: the simulated player sends an RPC on that view; it reaches this client on the next frame if the target includes it.</summary>
	public static void FakePeerRPC(string peerName, PhotonView view, string methodName, PhotonTargets target, params object[] parameters)
	{
		State s = S;
		PhotonPlayer peer = FindFakePeer(peerName);
		if (peer == null || (target == PhotonTargets.MasterClient && !isMasterClient)) return;
		object[] args = parameters ?? new object[0];
		Room room = s.room;
		Later(() => { if (s.room == room && room.players.Contains(peer)) ExecuteRPC(view, methodName, args, false); });
	}

	static PhotonPlayer FindFakePeer(string name)
	{
		PhotonPlayer peer = S.room == null ? null : S.room.players.Find(p => !p.isLocal && p.name == name);
		if (peer == null) Debug.LogWarning("No simulated player named " + name + " in the current room.");
		return peer;
	}

	/// <summary>Sends a PUN callback to every GameObject that has a MonoBehaviour (one argument as is, several as object[]).</summary>
	static void Send(string methodName, params object[] parameters)
	{
		HashSet<GameObject> targets = new HashSet<GameObject>();
		foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
			targets.Add(mb.gameObject);
		object value = parameters.Length == 1 ? parameters[0] : parameters;
		foreach (GameObject go in targets)
		{
			if (go == null) continue;
			if (parameters.Length == 0) go.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	static void Later(Action answer)
	{
		State s = S;
		if (s.handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			s.handler = go.AddComponent<PhotonHandler>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		s.pending.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
	}

	internal static void Dispatch()
	{
		State s = S;
		List<KeyValuePair<int, Action>> batch = s.pending.FindAll(p => p.Key < Time.frameCount);
		s.pending.RemoveAll(p => p.Key < Time.frameCount);
		foreach (Action answer in batch.Select(p => p.Value))
		{
			try { answer(); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
		}
	}
}
