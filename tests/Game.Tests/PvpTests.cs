// Online PvP (issue 8) through the host's PvP part and commands: into a room with the online button, room size and map,
// a second player and the match from the downloaded map, damage both ways through RPCs, the results with the counts
// kept over a restart, rematch, leaving, a failed connection, the way back from it and its retry; then the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PvpTests {
	/// <summary>Casual: connected and in a room, Bob joins and is ready, the match starts from the downloaded map.</summary>
	static string Matched() {
		SignedIn("click Casual", "wait 1");
		Play.Commands("peer Bob");
		Until(() => Game.normalBases.Count == 4 && Game.normalBases.All(b => b.name.Contains("Base at")));
		return Play.Commands("wait 0.5", "show");
	}

	[Fact]
	public void TheOnlineButtonMakesARoomWhereSizeMapAndAPeerStartTheMatch() {
		string shown = SignedIn("click Casual", "wait 1.5", "show");
		Assert.Contains("screens: Connecting GameScreen", shown);
		Assert.Contains("label Players Online: 1 user is online in 1 room.", shown);
		Assert.Contains("label Room Name: Room local-player", shown);
		Assert.Contains("selected: Blue Ready, 2 Players", shown);
		shown = Play.Commands("click 3 Players", "show");
		Assert.Contains("label Map Number: 2", shown);
		Assert.Equal(3, PhotonNetwork.room.maxPlayers);
		Assert.Contains("label Map Number: 1", Play.Commands("click 2 Players", "show"));

		// Not ready when Bob joins ready: no match yet; ready again, and it starts.
		shown = Play.Commands("click Blue Ready", "peer Bob", "show");
		Assert.Contains("selected: Red Ready, 2 Players", shown);
		Assert.Contains("label Players In Room: local player\nBob", shown);
		Play.Commands("click Blue Ready");
		Until(() => Game.normalBases.Count == 4 && Game.normalBases.All(b => b.name.Contains("Base at")));
		shown = Play.Commands("wait 0.5", "show");
		Assert.Contains("screens: Level GameScreen", shown);
		Assert.Contains("label Message: You are blue", shown);
		Assert.Contains("base Blue at (-6, 0): level 1/3", shown);
		Assert.Contains("base Red at (6, 0): level 1/3", shown);
		Assert.Contains("base Unaligned at (0, -2): level 0/2", shown);
		Assert.StartsWith("<Level>", PlayerPrefs.GetString("PVP 1"));  // unpacked from the server's .xml.gz
		Assert.False(PhotonNetwork.room.open);
		// The camera fits the widest layout: (6 - 0) / aspect 4:3 = 4.5 from the centre.
		Assert.Equal(24.5f, Game.cameraControlScript.zoomMaxScale, 3);
		// A route from our base, in a match that no level of the level select holds.
		Debug.Lines.Clear();
		Play.Commands("hold -6 0 0.5", "drag -6 0 0 2");
		Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
		Assert.Equal(new Vector3(0, 2, 0), BaseOf("Blue").spawnDest);
	}

	[Fact]
	public void DamageGoesThroughRpcsAndTheResultsCountWinsAndLossesOverARestart() {
		Matched();
		Base blue = BaseOf("Blue");
		// Our units are spent; Bob's game takes the blue base: its hit reaches us as an RPC.
		foreach (BasicUnit unit in Game.allCurrentUnits.Where(u => u.Team == "Blue").ToList()) unit.Death();
		PhotonNetwork.FakePeerRPC("Bob", PhotonView.Get(blue), "LowerHealth", PhotonTargets.AllViaServer, "Red", 30f, blue.transform.position, false);
		string shown = Play.Commands("wait 2", "show");
		Assert.Contains("screens: Level GameScreen, PvP Results GameScreen", shown);
		Assert.Contains("label PvP Result: You lost", shown);
		Assert.Contains("slider PvP Experience Game Over: 0.10", shown);

		shown = Play.Commands("click Rematch", "show");
		Assert.Contains("screens: Connecting GameScreen", shown);
		Assert.Contains("label Red Player: Bob", shown);
		Assert.DoesNotContain("base ", shown);
		Play.Commands("peer Bob");
		Until(() => Game.normalBases.Count == 4 && Game.gameInProgress);
		Play.Commands("wait 0.5");
		// Our unit reaches the red base; its damage comes back through the server a frame later.
		Game.CreateUnit(BaseOf("Blue"), BaseOf("Red").transform.position, 40);
		shown = Play.Commands("wait 10", "show");
		Assert.Contains("label PvP Result: You won!", shown);
		Assert.Equal(1, PlayerPrefs.GetInt("playerPvpWins"));
		PhotonNetwork.LeaveFakePeer("Bob");
		shown = Play.Commands("wait 0.5", "show");
		Assert.Contains("label Rematch Status: No players left for a rematch", shown);
		Assert.Null(GameObject.Find("Rematch"));

		Play.Relaunch();
		shown = Play.Commands("type SecretCode pvp", "click PvP Button", "show");
		Assert.Contains("label PvP Wins: 1", shown);
		Assert.Contains("label PvP Losses: 1", shown);
		Assert.Contains("label PvP Win Percent: 50%", shown);
		Assert.Contains("slider PvP Experience: 0.40", shown);
	}

	[Fact]
	public void LeavingGoesBackToTheLobbyWhichFindsTheNextRoom() {
		// The room after a bigger one left has the map of its size.
		string shown = SignedIn("click Casual", "wait 1", "click 4 Players", "click Leave Room", "wait 1.5",
			"click Blue Ready", "peer Bob", "click Leave Room", "wait 1.5", "show");
		Assert.Contains("screens: Connecting GameScreen", shown);
		Assert.Contains("label Map Number: 1", shown);
		Assert.Contains("label Players In Room: local player\n\n", shown);
		Assert.NotEqual("local-player", PhotonNetwork.room.name);  // Bob keeps the old room
		Assert.Contains("label Players Online: 2 users are online in 2 rooms.", shown);

		// A match left before its end through the pause menu counts as lost, and its map goes.
		Play.Commands("peer Ann");
		Until(() => Game.gameInProgress);
		shown = Play.Commands("click Pause", "click Leave Match", "wait 1.5", "show");
		Assert.DoesNotContain("base ", shown);
		Assert.DoesNotContain("PvP Result", shown);
		Assert.Equal(1, PlayerPrefs.GetInt("playerPvpLosses"));

		// A room left with an open spot is joined again, and shown.
		shown = Play.Commands("click 3 Players", "click Blue Ready", "peer Carol", "click Leave Room", "wait 1.5", "show");
		Assert.Contains("screens: Connecting GameScreen", shown);
		Assert.Contains("label Players In Room: Carol\nlocal player", shown);
		// Full and left, the next room is our own: its map is read from the map panel, hidden in Carol's room.
		Debug.Lines.Clear();
		Assert.Contains("label Map Number: 1", Play.Commands("peer Dan", "click Leave Room", "wait 1.5", "show"));
		Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<RoomPoolManager>().GetPooledObject(20));  // the lobby's 21st room row

		// The room's own way back to the PvP menu ends the connection; the online button connects again.
		Assert.Contains("screens: PvP Menu GameScreen", Play.Commands("click Room Back", "wait 1", "show"));
		Assert.False(PhotonNetwork.connected);
		Assert.Contains("screens: Connecting GameScreen", Play.Commands("click Casual", "wait 1", "show"));
	}

	[Fact]
	public void AFailedConnectionShowsRetryThatConnectsAgain() {
		string shown = SignedIn("network off", "click Ranked", "wait 1", "show");
		Assert.Contains("screens: Online Lobby GameScreen", shown);
		Assert.Contains("label Connection: Connection failed.", shown);
		Assert.Contains("label Retry Text: Retry", shown);
		Assert.Contains("screens: PvP Menu GameScreen", Play.Commands("click Lobby Back", "wait 1", "show"));
		Assert.False(PhotonNetwork.connected);
		shown = Play.Commands("click Ranked", "wait 1", "network on", "click Retry", "wait 1.5", "show");
		Assert.Contains("label Ranked Matchmaking Text: Looking for a ranked opponent...", shown);
		Assert.Contains("label Room Name: Room RANKEDlocal-player", shown);
		Assert.DoesNotContain("Retry", shown);
	}

	[Fact]
	public void TheRankedEndShowsTheRankTheNewStarsMake() {
		SignedIn("click Ranked", "wait 1", "peer Bob");
		var scores = Playblazer.PBManager.User.profile_scores.scores;
		scores["xp"] = 5;  // rank 1 with two stars: a win lights the third, which makes rank 2
		Until(() => Game.normalBases.Count == 4 && Game.gameInProgress);
		Play.Commands("wait 0.5");
		Game.CreateUnit(BaseOf("Blue"), BaseOf("Red").transform.position, 40);
		Until(() => Game.pvpResultLabel.text == "You won!");
		string shown = Play.Commands("wait 1.5", "show");
		Assert.Contains("label End Rank: Rank 2", shown);
		Assert.Contains("stars Rank Stars: 3/3", shown);
		Playblazer.PBUser stored = new Playblazer.PBUser("fb", "local-player");  // the server's score moved too
		stored.RefreshProfile();
		Play.Commands("wait 0.1");
		Assert.Equal(6, stored.profile_scores.scores["xp"]);
		Assert.Contains("stars Rank Stars: 0/3", Play.Commands("wait 2", "show"));  // the new rank starts with none
		scores["xp"] = 165;  // rank 55 with no star: a loss goes down to rank 54
		PlayBlazerWrapper.instance.UpdateOwnScore(false);
		Assert.Contains("label End Rank: Rank 54", Play.Commands("wait 2.5", "show"));

		// A casual match won after it: its results show no rank and no star.
		Play.Commands("click Back to Lobby", "wait 1.5", "click Room Back", "click Casual", "wait 1", "peer Bob");
		Until(() => Game.normalBases.Count == 4 && Game.gameInProgress);
		Play.Commands("wait 0.5");
		Game.CreateUnit(BaseOf("Blue"), BaseOf("Red").transform.position, 40);
		Until(() => !Game.gameInProgress);
		shown = Play.Commands("wait 1.5", "show");
		Assert.Contains("label PvP Result: You won!", shown);
		Assert.DoesNotContain("End Rank", shown);
		Assert.DoesNotContain("Rank Stars", shown);
	}
}
