// Facebook and Playblazer in FirstPlayable (issue 9): the PvP part builds the login, the menu with rank, stars and
// friends, and the challenge panel; here is the host's `friend NAME`, a friend using the game on a device of their own.
using System.Collections.Generic;
using System.Linq;
using Playblazer;

public static partial class Scenes {
	/// <summary>The host's `friend NAME` (an id or "first last"): that friend is signed in to Playblazer and their
	/// notification loop delivers what was sent to them (returned as lines); with " challenge" after the name they
	/// also do what PvpController.SetMatchFriend does: they make the room "FRIEND"+id and send the local user the invite.</summary>
	public static IEnumerable<string> Friend(string rest) {
		bool challenge = rest.EndsWith(" challenge");
		string name = challenge ? rest.Substring(0, rest.Length - " challenge".Length).Trim() : rest;
		PBUser friend = PBManager.FakeFriend(name);
		if (friend == null) return new[] { "no friend named " + name };
		string fullName = friend.attribs["first_name"] + " " + friend.attribs["last_name"];
		List<string> lines = PBManager.FakeFriendNotifications(friend).Select(m => "friend " + fullName + " received: " + m.message
			+ " (" + string.Join(", ", m.data.Select(kv => kv.Key + " " + kv.Value)) + ")").ToList();
		if (lines.Count == 0) lines.Add("friend " + fullName + " received nothing");
		if (challenge && PBManager.User == null) lines.Add("nobody is signed in for " + fullName + " to challenge");
		else if (challenge) {
			PhotonNetwork.FakePeerCreateRoom(fullName, "FRIEND" + friend.id);
			PBManager.FakeFriendPost(friend, PBManager.User, "I'm challenging you to a duel!", new Dictionary<string, string> {
				{ "room", "FRIEND" + friend.id }, { "senderFBid", friend.id }, { "name", fullName }, { "invite", "yes" } });
		}
		return lines;
	}
}
