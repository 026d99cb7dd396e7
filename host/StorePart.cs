// The store and its neighbours in FirstPlayable (issue 7): billing and analytics, the Buy screen and the store button,
// the paywall panel of pack levels, the free star for a video with its cooldown, the rate-me prompt, the secret codes.
using UnityEngine;

public static partial class Scenes {
	static void StorePart(GameParts g) {
		GameObject levelSelect = g.levelSelectScreen.gameObject;
		GameObject analytics = Obj("Analytics");
		analytics.AddComponent<Analytics>();
		analytics.AddComponent<UnityAnalyticsIntegration>();
		Obj("UnibillControl").AddComponent<UnibillControl>();
		LevelSelector levelSelector = UnityEngine.Object.FindObjectOfType<LevelSelector>();
		EventDelegate.Callback buyPack = () => levelSelector.PurchasePack(GameValues.STR_PURCHASE_NO_ADS_ID);

		// The store button (the look every store button copies) and the Buy screen: the pack and the way back.
		GameScreen buyScreen = ScreenObject("Buy GameScreen", false, false);
		OpenStoreButton store = ScreenButton("Store", levelSelect, buyScreen.name);
		UnityEngine.Object.FindObjectOfType<LookAndFeel>().buyButtonScript = store;
		Label("Pack", buyScreen.gameObject, "Pack 1 and no ads");
		InterfaceButton("Buy Pack", buyScreen.gameObject, buyPack);
		ScreenButton("Back", buyScreen.gameObject, levelSelect.name);

		// The paywall of a pack level not paid for, tapped on the level select.
		LevelLockedWithPaywallDisplay paywall = Obj("Paywall", levelSelect).AddComponent<LevelLockedWithPaywallDisplay>();
		paywall.panel = Obj("Paywall Panel", paywall.gameObject, false);
		Label("Paywall Text", paywall.panel, "Buy the pack to play its levels");
		InterfaceButton("Unlock Pack", paywall.panel, buyPack);
		Listeners(paywall.panel, paywall.panel.AddComponent<ToggleObject>(), "Close Paywall", "TurnOff");

		// The free star: a video, then the star flies in; the button waits minutesToWait and greys the store button.
		FreeStarsController freeStars = InterfaceButton("Free Star", levelSelect).AddComponent<FreeStarsController>();
		freeStars.minutesToWait = 10;
		freeStars.playButton = freeStars.GetComponent<UIButton>();
		freeStars.playButton.onClick.Add(new EventDelegate(freeStars, "WatchAd"));
		freeStars.starsMenuButton = store.GetComponent<UIButton>();
		freeStars.countdownText = Label("Free Star Label", levelSelect, "");
		FreeStarGranted granted = g.controller.freeStarGranted = Obj("Free Star Granted", levelSelect).AddComponent<FreeStarGranted>();
		granted.star = Obj("Star", granted.gameObject, false);
		granted.tweenPos = granted.star.AddComponent<TweenPosition>();
		granted.tweenScale = granted.star.AddComponent<TweenScale>();
		granted.label = Label("Star Granted", granted.gameObject, "+1 star").gameObject;
		granted.label.SetActive(false);
		granted.labelTween = granted.label.AddComponent<TweenAlpha>();
		granted.labelTween.from = 0f;
		granted.tweenPos.onFinished.Add(new EventDelegate(granted.labelTween, "PlayForward"));

		// The rate-me prompt over the shown screens: are you having fun, then a rating or a feedback question.
		GameScreen rateScreen = ScreenObject("Rate GameScreen", false, false);
		RateController rate = Obj("RateController").AddComponent<RateController>();
		Set(rate, "rateGameScreen", rateScreen);
		Set(rate, "packageName", "com.example.game");
		rate.areYouHavingFunScreens = new[] { Question(rateScreen, "Having Fun", "Are you having fun?", rate, "Yes", "OnUserClickedYesHavingFun", "No", "OnUserClickedNoHavingFun") };
		rate.askForRatingScreens = new[] { Question(rateScreen, "Rate Us", "Rate us in the store?", rate, "Sure", "Sure", "Maybe Later", "MaybeRateLater", "No Thanks", "NoThanks") };
		rate.askForFeedbackScreens = new[] { Question(rateScreen, "Feedback", "Tell us what to make better?", rate) };
		rate.feedbackButtons = Listeners(rateScreen.gameObject, rate, "Send Feedback", "YesSendFeedback", "No Feedback", "NoThanks");
		foreach (GameObject button in rate.feedbackButtons) button.SetActive(false);

		// The secret code field: typing and submitting a code checks it, the field's label answers.
		GameObject codeField = InterfaceButton("SecretCode", levelSelect);
		SecretCodeController codes = codeField.AddComponent<SecretCodeController>();
		UIInput input = codeField.AddComponent<UIInput>();
		input.label = Label("Secret Code Text", codeField, "");
		input.onSubmit.Add(new EventDelegate(codes, "CheckCode"));
		Set(codes, "codeInput", input.label);
		FramesPerSecond fps = Obj("Frames Per Second").AddComponent<FramesPerSecond>();
		fps.outputLabel = Label("FPS", fps.gameObject, "");
		fps.outputLabel.enabled = false;
		FPSToggle fpsToggle = codeField.AddComponent<FPSToggle>();
		fpsToggle.fpsController = fps;
		Set(codes, "toggleScript", fpsToggle);
		Set(codes, "pvpButton", UnityEngine.Object.FindObjectOfType<ResolutionSwitchController>().pvpButton);
	}

	/// <summary>A store button: it shows the screen of that name.</summary>
	static OpenStoreButton ScreenButton(string name, GameObject parent, string screen) {
		OpenStoreButton button = InterfaceButton(name, parent).AddComponent<OpenStoreButton>();
		button.targetScreenName = screen;
		return button;
	}

	/// <summary>A hidden question of the rate-me prompt with its text and answer buttons.</summary>
	static GameObject Question(GameScreen screen, string name, string text, MonoBehaviour target, params string[] buttons) {
		GameObject question = Obj(name, screen.gameObject, false);
		Label(name + " Text", question, text);
		Listeners(question, target, buttons);
		return question;
	}
}
