// Stand-in for Photon PUN 1.x's RoomInfo and Room (Photon is not available here): rooms of the in-process stand-in server.
using System.Collections.Generic;
using System.Linq;

/// <summary>A room as listed in the lobby: a copy taken when the list arrived.</summary>
public class RoomInfo
{
	protected int maxPlayersField;
	protected bool openField = true;
	readonly int playerCountField;

	internal RoomInfo(string name) { this.name = name; }

	internal RoomInfo(Room room) : this(room.name)
	{
		playerCountField = room.playerCount;
		maxPlayersField = room.maxPlayers;
		openField = room.open;
	}

	public string name { get; private set; }
	public int playerCount { get { return playerCountField; } }
	/// <summary>0 means no limit.</summary>
	public int maxPlayers { get { return maxPlayersField; } }
	public bool open { get { return openField; } }
}

/// <summary>The room the local player is in; the setters change it on the (in-process) server.</summary>
public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int lastActorID;

	internal Room(string name) : base(name) { }

	public new int playerCount { get { return players.Count; } }
	public new int maxPlayers { get { return maxPlayersField; } set { maxPlayersField = System.Math.Max(0, System.Math.Min(255, value)); } }
	public new bool open { get { return openField; } set { openField = value; } }
	public bool visible { get; set; } = true;

	internal PhotonPlayer master { get { return players.OrderBy(p => p.ID).FirstOrDefault(); } }
	internal bool CanJoin { get { return open && (maxPlayers == 0 || players.Count < maxPlayers); } }
}
