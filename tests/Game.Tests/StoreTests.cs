// The store and its neighbours (issue 7): buying the pack (unpaid here; a purchase completed through the stand-in's own
// call), the paywall and the win panel's video, the free star and its cooldown, the secret codes, the banner and the
// rate-me prompt.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class StoreTests {
	[Fact]
	public void ABuyFailsUnpaidAndACompletedOneUnlocksThePackAndKeepsNoAdsAfterARestart() {
		LevelSelect();
		Assert.Contains("screens: Buy GameScreen", Play.Commands("click Store", "show"));
		Play.Commands("click Buy Pack", "click Back");
		// Buying the pack without billing fails: the unavailable-billing message shows up in
		// Debug.Lines, and Pack 1 still opens to its paywall instead of its level list.
		Assert.Contains(Debug.Lines, l => l.Contains(Unibiller.BillingUnavailable));
		string shown = Play.Commands("click Pack 1", "show");
		Assert.Contains("label Paywall Text", shown);
		Assert.DoesNotContain("label Level Number", shown);
		// Unlock Pack from the paywall does not buy anything here, so the paywall stays on and no
		// PurchaseNoAds key is saved.
		Play.Commands("click Unlock Pack");
		Assert.True(GameSettings.HasPaywall);
		Assert.False(PlayerPrefs.HasKey("PurchaseNoAds"));

		// Completing the no-ads purchase is what lifts the paywall. The thank-you title appears,
		// analytics log both the pack purchase and the per-platform action, and the transaction
		// carries the product id.
		Unibiller.CompletePurchaseForTest(GameValues.STR_PURCHASE_NO_ADS_ID);
		shown = Play.Commands("show");
		Assert.Contains("label Title: Thank you: all levels are open", shown);
		Assert.DoesNotContain("label Paywall Text", shown);
		Assert.False(GameSettings.HasPaywall);
		Assert.Contains(GoogleUniversalAnalytics.Hits, h => h.Contains("action=Pack Purchase"));
		Assert.Contains(GoogleUniversalAnalytics.Hits, h => h.Contains("action=Pack 1_Purchased_Android"));
		Assert.Contains(UnityAnalyticsIntegration.Transactions, t => t.Contains(GameValues.STR_PURCHASE_NO_ADS_ID));
		// The thank-you title is timed and is gone after three seconds.
		Assert.DoesNotContain("Thank you", Play.Commands("wait 3", "show"));

		// After a relaunch the purchase is read back from saved prefs, so the pack stays unlocked.
		// The first click on Pack 1 opens its level list and the second click starts the level.
		shown = Relaunch();
		Assert.False(GameSettings.HasPaywall);
		Assert.Contains("level Pack 1: Unlocked", shown);
		Assert.Contains("label Level Number", Play.Commands("click Pack 1", "show"));
		Assert.Contains("screens: Level GameScreen", Play.Commands("click Pack 1", "wait 1", "show"));
	}

	[Fact]
	public void TheWinPanelsVideoPaysForTheNextPackLevelOnlyOnceWatched() {
		LevelSelect(("Level 10", 1));
		// The commands open Level 10, drag a route from (-7, -2) to (-3, 2), tap and wait eight
		// seconds. Then they choose Unlock Levels and Watch Video on the win panel.
		string shown = Play.Commands("click Level 10", "click Level 10", "wait 1", "drag -7 -2 -3 2", "tap 0 2", "wait 8",
			"click Unlock Levels", "click Watch Video", "show");
		Assert.Contains("label Panel Level: Level 10", shown);
		Assert.Contains(Debug.Lines, l => l.Contains("rewarded video shown"));
		// Showing the video is not enough: Pack 1 counts as paid only once the rewarded video
		// reports completion.
		Assert.False(LevelLockedWithPaywallDisplay.IsLevelPaidFor("Pack 1"));
		Assert.True(GameSettings.HasPaywall);

		// Completion returns to the level select and marks Pack 1 as paid, so its level list opens
		// without the paywall.
		Supersonic.CompleteRewardedVideoForTest();
		Assert.Contains("screens: Level Select GameScreen", Play.Commands("show"));
		Assert.True(LevelLockedWithPaywallDisplay.IsLevelPaidFor("Pack 1"));
		Assert.Contains("label Level Number", Play.Commands("click Pack 1", "show"));
	}

	[Fact]
	public void TheFreeStarsVideoGrantsTheStarAndItsCooldownLastsAcrossARestartUntilItEnds() {
		LevelSelect();
		// Starting the video begins the ten-minute cooldown at once, shown as 09:ss, and the
		// button refuses clicks while it runs. The star itself waits for the video to complete.
		string shown = Play.Commands("click Free Star", "show");
		Assert.Matches("label Free Star Label: Watch again in 09:[0-9]{2}!", shown);
		Assert.DoesNotContain("Star Granted", shown);
		Assert.Contains("cannot click Free Star", Play.Commands("click Free Star"));
		Supersonic.CompleteRewardedVideoForTest();
		Assert.Contains("label Star Granted: +1 star", Play.Commands("wait 1", "show"));

		// The cooldown's end is saved under watchedad, so it survives a relaunch.
		shown = Relaunch();
		Assert.Matches("label Free Star Label: Watch again in 09:[0-9]{2}!", shown);
		// Writing watchedad as a UTC time one second in the past makes the next launch find it
		// expired. The label offers a free star again and the key is removed.
		PlayerPrefs.SetString("watchedad", DateTime.Now.ToUniversalTime().AddSeconds(-1).ToString());
		Assert.Contains("label Free Star Label: Watch for a free star!", Relaunch());
		Assert.False(PlayerPrefs.HasKey("watchedad"));
	}

	[Fact]
	public void SecretCodesShowTheFpsUnlockTheLevelsButNotThePaywallAndResetAll() {
		LevelSelect();
		string shown = Play.Commands("type SecretCode FPS Test", "wait 1", "show");
		Assert.Contains("label Secret Code Text: FPS turned on", shown);
		Assert.Matches("label FPS: [0-9.]+ FPS", shown);
		// An unknown code gets the no-code message.
		Assert.Contains("label Secret Code Text: No code found :(", Play.Commands("type SecretCode open sesame", "show"));
		// This code unlocks levels, yet Pack 2 still shows its paywall, so the unlock stops short
		// of paid packs.
		shown = Play.Commands("type SecretCode for tester9340", "show");
		Assert.Contains("label Secret Code Text: Levels Unlocked", shown);
		Assert.Contains("level Level 4: Unlocked", shown);
		Assert.Contains("label Paywall Text", Play.Commands("click Pack 2", "show"));
		// reset all wipes saved progress: Level 4 is locked again and its prefs key is gone.
		shown = Play.Commands("click Close Paywall", "type SecretCode reset all", "show");
		Assert.Contains("label Secret Code Text: Data Reset", shown);
		Assert.Contains("level Level 4: Locked", shown);
		Assert.False(PlayerPrefs.HasKey("Level 4"));
	}

	[Fact]
	public void AfterEnoughWinsTheBannerThenTheRatePromptShowAndEachAnswerClosesItAndIsKept() {
		LevelSelect(("Level 10", 1), ("Level 10BT", 30));
		Runtime.Run(1500, 1f);
		// Four wins from Level 10 in a row: the banner is online only right after the third win,
		// and after the fourth win the rate prompt is showing.
		for (int win = 1; win <= 4; win++) {
			Play.Commands(win > 1 ? "click Main Menu" : "wait 0", "click Level 10", "click Level 10", "wait 1");
			GameController.Instance.PlayerWon();
			Assert.Equal(win == 3, UIAdManager.IsBannerOnline);
		}
		string shown = Play.Commands("show");
		Assert.Contains("screens: Rate GameScreen", shown);
		Assert.Contains("label Having Fun Text: Are you having fun?", shown);
		Assert.Contains("label Rate Us Text", Play.Commands("click Yes", "show"));
		// Maybe Later goes back to the level's win panel and is remembered as
		// HasEverPostponedRate.
		shown = Play.Commands("click Maybe Later", "show");
		Assert.Contains("screens: Level GameScreen", shown);
		Assert.Contains("label Panel Level: Level 10", shown);
		Assert.True(RateController.instance.HasEverPostponedRate);

		// No, then No Feedback, counts as rated; once AlreadyRated holds, asking for the prompt
		// again shows nothing.
		RateController.instance.ShowAreYouHavingFunPrompt();
		Assert.Contains("label Feedback Text", Play.Commands("click No", "show"));
		Assert.Contains("screens: Level GameScreen", Play.Commands("click No Feedback", "show"));
		Assert.True(RateController.instance.AlreadyRated);
		RateController.instance.ShowAreYouHavingFunPrompt();
		Assert.DoesNotContain("Rate GameScreen", Play.Commands("show"));

		// Deleting the rated key lets the prompt show again. Yes then Sure opens the store page
		// and marks it rated once more.
		PlayerPrefs.DeleteKey("rated");
		RateController.instance.ShowAreYouHavingFunPrompt();
		Assert.Contains("screens: Level GameScreen", Play.Commands("click Yes", "click Sure", "show"));
		Assert.Contains("market://details?id=com.example.game", Application.OpenedURLs);
		Assert.True(RateController.instance.AlreadyRated);
	}
}
