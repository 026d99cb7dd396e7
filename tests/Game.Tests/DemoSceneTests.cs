// The Playblazer SDK's demo scenes (Welcome signs in, then Dashboard, Leaderboards, Matchmaking, CoreGame,
// Challenge) and the play-service demo, played through the host's builders and commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Playblazer;
using UnityEngine;
using Xunit;

public class DemoSceneTests {
	/// <summary>A fresh start at Welcome (signed in as the stand-in's Facebook user), then the commands.</summary>
	static string SignedIn(params string[] commands) {
		Play.Fresh();
		Debug.Lines.Clear();
		Runtime.LoadScene("Welcome");
		return Play.Commands(new[] { "wait 0.5" }.Concat(commands).ToArray());
	}

	/// <summary>The tic-tac-toe cells as drawn, 1..9 row-major.</summary>
	static string[] Board() {
		return GUI.Controls.Where(c => c.Kind == "Button").Select(c => c.Text).ToArray();
	}

	[Fact]
	public void WelcomeSignsInTheDashboardShowsTheUserAndTheLeaderboardsWhatTheyReceive() {
		string before = Environment.GetEnvironmentVariable("FACEBOOK_USER");
		Environment.SetEnvironmentVariable("FACEBOOK_USER", "Ann Smith");
		try {
			string shown = SignedIn("show");
			Assert.Contains("scene: Dashboard", shown);
			Assert.Contains("gui Label \"Ann S.\"", shown);
			Assert.Contains("gui Button \"Start Game\"", shown);
			Assert.Equal("Ann Smith", PBManager.User.id);
			Assert.Contains("scene: Leaderboards", Play.Commands("gui Show Leaderboards", "wait 0.3", "show"));
			Assert.Contains(Debug.Lines, l => l.StartsWith("Log: my rank: global => "));
			Assert.Contains(Debug.Lines, l => l.Contains("Global entry score"));
		} finally {
			Environment.SetEnvironmentVariable("FACEBOOK_USER", before);
		}
	}

	[Fact]
	public void AWonGameOpensChallengeWithTheTimeWhichIsPostedToTheOpponent() {
		SignedIn("gui Select Opponent", "wait 0.3", "gui Tomas Okafor", "wait 0.3", "gui Start Game", "wait 2");
		// X at 1, 9, 7 makes two lines at once; the AI blocks 8, X wins at 4.
		string shown = Play.Commands("gui #1", "gui #9", "gui #7", "gui #4", "wait 0.3", "show");
		Assert.Contains("scene: Challenge", shown);
		Assert.Contains("gui Label \"Your time: 00:00:02\"", shown);

		var received = new List<PBNotificationMessage>();
		Action<List<PBNotificationMessage>, string> inbox = (msgs, tag) => received.AddRange(msgs);
		Events.Notifications.OnNotificationMsgsReceived += inbox;
		try {
			Assert.Contains("Result sent to Tomas Okafor", Play.Commands("gui Challenge Tomas Okafor", "show"));
			PBManager.StartNotificationLoop(new PBUser("fb", "friend-2"));
			Play.Commands("wait 2.5");
		} finally {
			Events.Notifications.OnNotificationMsgsReceived -= inbox;
		}
		PBNotificationMessage challenge = received.Single();
		Assert.Equal(PBMsgType.MATCH_CHALLENGE, challenge.type);
		Assert.Equal("2", challenge.data["score"]);
	}

	/// <summary>Two starts on one store file, as two devices.</summary>
	[Fact]
	public void AChallengedTimeIsASessionTheOpponentPlaysAndAnswersOnTheirStart() {
		string file = System.IO.Path.GetTempFileName(), before = Environment.GetEnvironmentVariable("FACEBOOK_USER");
		string[] win = { "gui Start Game", "wait 2", "gui #1", "gui #9", "gui #7", "gui #4", "wait 0.3" };
		System.IO.File.Delete(file);
		try {
			PBManager.FilePath = file;
			SignedIn(new[] { "gui Select Opponent", "wait 0.3", "gui Tomas Okafor", "wait 0.3" }.Concat(win).Concat(new[] { "gui Challenge Tomas Okafor", "wait 0.3" }).ToArray());
			Environment.SetEnvironmentVariable("FACEBOOK_USER", "friend-2");
			Assert.Contains(", score to beat: 2\"", SignedIn("show"));
			string shown = Play.Commands(new[] { "gui #5" }.Concat(win).Concat(new[] { "gui Challenge local player", "wait 0.3", "gui Back to Dashboard", "wait 0.3", "show" }).ToArray());
			Assert.Contains("gui Label \"Current active sessions to reply:\"", shown);
			Assert.DoesNotContain("sess id", shown);
			// The answer reaches the game's PvP menu, whose challenge panel leaves a message that is no challenge alone.
			Environment.SetEnvironmentVariable("FACEBOOK_USER", before);
			Play.SignedIn("wait 2.5");
			Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
		} finally {
			Environment.SetEnvironmentVariable("FACEBOOK_USER", before);
			PBManager.FilePath = null;
			System.IO.File.Delete(file);
		}
	}

	[Fact]
	public void TheAIsReplyLandsInTheCellItChose() {
		SignedIn("gui Start Game", "wait 0.2");
		UnityEngine.Random.seed = 1;
		// O takes a corner against X in the centre; it then knows its corner and takes the next one.
		Play.Commands("gui #5");
		Assert.Equal(new[] { "O", "", "", "", "X", "", "", "", "" }, Board());
		Play.Commands("gui #9");
		Assert.Equal(new[] { "O", "", "O", "", "X", "", "", "", "X" }, Board());
	}

	[Fact]
	public void JSUseExampleConnectLogsTheConnectedEvent() {
		Play.Fresh();
		Debug.Lines.Clear();
		Runtime.LoadScene("JSUseExample");
		Play.Commands("wait 0.1", "gui Connect");
		Assert.Contains("Log: Player Connected Event received", Debug.Lines);
	}
}
