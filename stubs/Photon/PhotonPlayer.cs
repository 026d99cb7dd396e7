// Stand-in for Photon PUN 1.x's PhotonPlayer (Photon is not available here): a player of the in-process stand-in server.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	internal readonly bool isLocal;

	internal PhotonPlayer(int id, bool isLocal, string name)
	{
		ID = id;
		this.isLocal = isLocal;
		this.name = name;
	}

	/// <summary>Actor number in the current room (-1 outside a room).</summary>
	internal int ID { get; set; }

	public string name { get; internal set; }

	public Hashtable customProperties { get; } = new Hashtable();

	/// <summary>The master of a room is the player with the lowest actor number in it.</summary>
	internal bool isMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.room.master == this; } }

	/// <summary>Merges the string-keyed entries into customProperties; a null value removes its key.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		foreach (var kv in propertiesToSet)
		{
			if (!(kv.Key is string)) continue;
			if (kv.Value == null) customProperties.Remove(kv.Key);
			else customProperties[kv.Key] = kv.Value;
		}
	}

	public override string ToString()
	{
		if (string.IsNullOrEmpty(name)) return string.Format("#{0:00}{1}", ID, isMasterClient ? "(master)" : "");
		return string.Format("'{0}'{1}", name, isMasterClient ? "(master)" : "");
	}
}
