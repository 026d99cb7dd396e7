// Facebook and Playblazer in the game (issue 9) through the host's PvP menu and commands: the login with the profile
// made on a first start, rank, stars and friends; a challenge sent to a friend's notification loop; a friend's
// challenge rejected and accepted.
using System.Linq;
using Playblazer;
using Xunit;
using static Play;

public class SocialTests {
	[Fact]
	public void TheFirstLoginMakesTheProfileAndTheMenuShowsRankStarsAndFriends() {
		string shown = SignedIn("show");
		Assert.Contains("screens: PvP Menu GameScreen", shown);
		Assert.Contains("label Rank: Rank 0", shown);
		Assert.Contains("label User Name: local player", shown);
		Assert.Contains("stars PvP Menu: 0/3", shown);
		// First name first, as everywhere else; xp 22 is rank 7 with one star.
		Assert.Contains("label friendName: Tomas Okafor (score 22)\nlabel friendRank: Rank 7", shown);
		Assert.Equal(3, shown.Split('\n').Count(l => l == "stars Friend Entry(Clone): 1/3"));
		// The user made on the first login is the wrapper's user too: the room's player name comes from it.
		Assert.Same(PBManager.User, PlayBlazerWrapper.instance.user);
		Play.Commands("click Casual", "wait 1");
		Assert.Equal("local player", PhotonNetwork.playerName);
	}

	[Fact]
	public void AChallengeReachesTheFriendsLoopAndTheFriendWhoComesIsNotAStandIn() {
		string shown = SignedIn("click Mara Lindqvist", "wait 1", "friend Mara Lindqvist", "show");
		Assert.Contains("friend Mara Lindqvist received: I'm challenging you to a duel! (room FRIENDlocal-player, senderFBid local-player, name local player, invite yes)", shown);
		Assert.Contains("label Red Name: Mara Lindqvist", shown);
		Assert.Equal("FRIENDlocal-player", PhotonNetwork.room.name);
		// Online when the 4 s check comes: no stood-up window; she joins the room.
		Assert.DoesNotContain("Stood Up", Play.Commands("wait 4.5", "peer Mara Lindqvist", "show"));
		Assert.Equal(2, PhotonNetwork.playerList.Length);
	}

	[Fact]
	public void AFriendsChallengeRejectedTellsThemAndAcceptedJoinsTheirRoom() {
		string shown = SignedIn("friend Tomas Okafor challenge", "wait 2.5", "show");
		Assert.Contains("label Challenge Text: Tomas Okafor challenges you to a duel!", shown);
		Assert.Contains("friend Tomas Okafor received: Not now (senderFBid local-player, name local player, invite no)",
			Play.Commands("click Reject Challenge", "wait 0.5", "friend Tomas Okafor"));
		Assert.Null(PhotonNetwork.room);

		shown = Play.Commands("friend Tomas Okafor challenge", "wait 2.5", "click Accept Challenge", "wait 1", "show");
		Assert.Contains("screens: Level GameScreen", shown);
		Assert.Contains("label Blue Name: Tomas Okafor\nlabel Red Name: local player", shown);
		Assert.Equal("FRIENDfriend-2", PhotonNetwork.room.name);
		Assert.False(PhotonNetwork.isMasterClient);
	}
}
