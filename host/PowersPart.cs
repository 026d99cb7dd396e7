// The powers in FirstPlayable (issue 6). On the level select: the five powers in a level's info bubble (a locked one
// shows the level that unlocks it; an unlocked one is dragged into a loadout slot ItemSlot_1..3 below it, and its
// Info button opens the power info window), the inventory tab, and the change-powers tutorial. On the level screen:
// the energy bar, the tray that the loadout fills (Tray Slot 1..3, dragged onto a base with `dragobj Tray Slot N X Y`),
// the press-and-hold reinforcements, the unlock notes of a won level and the reinforcements tutorial. And what the
// guns need: the spill of a hit gun and the end of a laser shot.
using System;
using UnityEngine;

public static partial class Scenes {
	static void PowersPart(GameParts game) {
		GameController controller = game.controller;
		PowerupInventory inventory = UnityEngine.Object.FindObjectOfType<PowerupInventory>();
		UIAdvancedButton bubble = game.levelInfo.GetComponent<UIAdvancedButton>();
		inventory.gameObject.AddComponent<AudioSource>();
		game.mainCamera.gameObject.AddComponent<AudioSource>();
		inventory.gameCamera = inventory.levelCam = game.mainCamera;
		game.levelScreen.gameObject.AddComponent<UIRoot>();
		// Beating a level unlocks its powers; Level 3, opened before it is beaten, offers the change-powers tutorial.
		inventory.unlockReinforce = inventory.unlockShield = "Level 2";
		inventory.unlockBerserk = inventory.unlockLaser = "Level 3";
		inventory.unlockCannon = "Level 4";
		inventory.changePowerUnlock = "Level 3";
		inventory.changePowerOn = true; // the start restores it; meanwhile the change-powers board wakes and hides itself
		controller.reinforcementsDescription = "Drop it on your base: new units join it.";
		controller.berserkerDescription = "Drop it on your base: it sends out raging units.";

		// The energy bar and the tray's feed stay awake from the start (the level select's powers reach them); what
		// they show sits on the level screen.
		PowersInfoBarDisplay bar = controller.powersInfoBarDisplay = Obj("Powers Info Bar").AddComponent<PowersInfoBarDisplay>();
		bar.chargesLabel = Label("Energy", game.hud, "");
		bar.costLabel = Label("Energy Cost", game.hud, "");
		bar.costLabel.gameObject.SetActive(false);
		IngamePowersFeed feed = Obj("Ingame Powers Feed").AddComponent<IngamePowersFeed>();

		// The power info window, in place of the bubble's powers while it shows.
		GameObject window = Obj("Power Info", game.levelSelectScreen.gameObject, false);
		inventory.infoWindowName = Label("Power Info Name", window, "");
		inventory.infoWindowDescription = Label("Power Info Description", window, "");
		inventory.infoWindowInventoryAMT = Label("Power Info Amount", window, "");
		inventory.infoWindowIcon = Obj("Power Info Icon", window).AddComponent<UISprite>();
		inventory.infoWindowLock = Obj("Power Info Lock", window).AddComponent<UISprite>();
		InterfaceButton("Power Info Close", window, () => { inventory.ListenerHideInfoBtn(); inventory.ClearDescriptionBox(); });
		Set(inventory, "descriptionWindow", window);
		Set(inventory, "powersTransform", bubble.powersOb);
		Set(inventory, "transformPowers", bubble.powersOb.transform);
		inventory.PreLevelPowersHolder = bubble.powersOb;

		// The inventory in the bubble: its tab (its tween's end gives the panel back its collider and arrows), the
		// loadout slots, and the note shown while nothing is unlocked.
		GameObject panel = controller.prePowerHolder = Obj("Inventory", game.levelInfo, false);
		InvOpenController opener = inventory.invOpenScript = panel.AddComponent<InvOpenController>();
		GameObject dragArea = Obj("Inventory Drag Area", panel);
		dragArea.transform.localPosition = new Vector3(8, -3, 0);
		opener.invCollider = dragArea.AddComponent<BoxCollider>();
		Set(dragArea.AddComponent<DragOpenInventory>(), "controlScript", opener);
		GameObject arrowUp = Label("Arrow Up", panel, "^").gameObject;
		arrowUp.SetActive(false);
		Set(opener, "arrowUp", arrowUp);
		Set(opener, "arrowDown", Label("Arrow Down", panel, "v").gameObject);
		controller.mainButtonLevelLoad = Label("Play Hint", panel, "Tap the level again to play it").gameObject;
		controller.mainButtonLevelLoad.AddComponent<TweenAlpha>().enabled = false;
		controller.playToUnlock = Label("Play To Unlock", panel, "Win levels to unlock powers").gameObject;
		GameObject tab = inventory.invTab2 = InterfaceButton("Inventory Tab", panel);
		Set(inventory, "labelBtnShowPowers", Label("Inventory Tab Label", tab, "Select new Powers >"));
		TweenPosition slide = tab.AddComponent<TweenPosition>();
		slide.enabled = false;
		slide.from = tab.transform.localPosition = new Vector3(0, -4.2f, 0);
		slide.to = new Vector3(0, -3.9f, 0);
		slide.duration = .05f;
		slide.onFinished.Add(new EventDelegate(opener, "ColliderBackOn"));
		slide.onFinished.Add(new EventDelegate(opener, "SwitchArrow"));
		EventDelegate.Add(tab.GetComponent<UIButton>().onClick, () => { opener.InventoryClick(); inventory.ListenerBtnShowPowers(); slide.Play(opener.open); });

		// The change-powers tutorial on the bubble's board: it holds the bubble and its close button until a power is
		// put into a slot and Done is tapped.
		GameObject board = bubble.changeBoard;
		ChangePowersTutorial tutorial = board.AddComponent<ChangePowersTutorial>();
		tutorial.goButton = game.levelInfo;
		game.levelInfo.AddComponent<UIButton>();
		tutorial.closeButtonGo = InterfaceButton("Close Info", game.levelInfo, bubble.HideChildren);
		tutorial.changePowersButton = InterfaceButton("Change Powers Button", board, () => { opener.OpenInv(); tutorial.enteredInventory(); });
		tutorial.changePowersButton.AddComponent<TweenScale>().enabled = false;
		tutorial.changePowersDoneButton = InterfaceButton("Change Powers Done", board, tutorial.tutorialCompleted);
		tutorial.preSelectionGo = Label("Change Powers Intro", board, "New: choose the powers you take into a level.").gameObject;
		tutorial.tapHereGo = Label("Change Powers Tap", board, "Tap Change Powers Button.").gameObject;
		tutorial.arrow = Label("Change Powers Drag", board, "Drag a power into a slot, then tap Change Powers Done.").gameObject;
		board.SetActive(true);

		// The five powers (the bubble's, named as the cost setters find them): locked until their level is beaten.
		var powers = new (string name, DragAndDropPowerup.PowerupEnum kind, string field)[] {
			("reinforcements", DragAndDropPowerup.PowerupEnum.reinforcements, "reinforcements"), ("Shield", DragAndDropPowerup.PowerupEnum.shield, "shield"),
			("Berserker", DragAndDropPowerup.PowerupEnum.berserker, "berserker"), ("Laser", DragAndDropPowerup.PowerupEnum.laser, "laser"),
			("Cannon", DragAndDropPowerup.PowerupEnum.cannon, "cannon") };
		for (int i = 0; i < powers.Length; i++) {
			DragAndDropPowerup power = bubble.powersOb.transform.Find(powers[i].name).GetComponent<DragAndDropPowerup>();
			PowerButton(power, new Vector3(-6 + 3 * i, 1.5f, 0), power.powerupQuantity, true, DragAndDropPowerup.EnumPowerUpDisplayType.ToSelect, game, tutorial, opener, window);
			power.powerupEnum = powers[i].kind;
			power.appliesTo = DragAndDropPowerup.AppliesTo.FriendlyBases;
			power.version = UnityEngine.Object.FindObjectOfType<LookAndFeel>().version;
			typeof(PowerupInventory).GetField(powers[i].field).SetValue(inventory, power);
		}

		// The loadout slots and the tray they fill (the three slots the saved choices keep); the press-and-hold
		// reinforcements button beside the tray.
		GameObject tray = Obj("Tray", game.hud);
		inventory.itemSlot1 = new GameObject[3];
		inventory.itemSlot2 = new GameObject[3];
		feed.vDragAndDropPowerup = new DragAndDropPowerup[3];
		for (int i = 0; i < 3; i++) {
			DragAndDropPowerup icon = Obj("Tray Slot " + (i + 1), tray).AddComponent<DragAndDropPowerup>();
			PowerButton(icon, new Vector3(-7 + 2.5f * i, -4.2f, 0), null, false, DragAndDropPowerup.EnumPowerUpDisplayType.Ingame, game, tutorial, opener, window);
			TweenScale pulse = icon.gameObject.AddComponent<TweenScale>();
			pulse.from = Vector3.one * 1.2f;
			pulse.enabled = false;
			DragAndDropPowerup slot = Obj("ItemSlot_" + (i + 1), panel).AddComponent<DragAndDropPowerup>();
			Set(slot, "ingamePowerUpClone", icon);
			PowerButton(slot, new Vector3(-3 + 3 * i, -2, 0), null, false, DragAndDropPowerup.EnumPowerUpDisplayType.Selected, game, tutorial, opener, window);
			slot.prePowerUp = true;
			inventory.itemSlot1[i] = icon.gameObject;
			inventory.itemSlot2[i] = slot.gameObject;
			feed.vDragAndDropPowerup[i] = icon;
		}
		GameObject hold = InterfaceButton("Hold Reinforce", tray);
		hold.transform.localPosition = new Vector3(1, -4.2f, 0);
		Set(hold.AddComponent<PressHoldReinforc>(), "powerUpScript", inventory);

		// What a won level unlocked.
		controller.reinforceUnlockEndGame = Label("Reinforcements Unlocked", game.hud, "New power: Reinforcements").gameObject;
		controller.shieldUnlockEndGame = Label("Shield Unlocked", game.hud, "New power: Shield").gameObject;
		controller.berserkUnlockEndGame = Label("Berserker Unlocked", game.hud, "New power: Berserker").gameObject;
		controller.laserUnlockEndGame = Label("Laser Unlocked", game.hud, "New power: Laser").gameObject;
		controller.cannonUnlockEndGame = Label("Cannon Unlocked", game.hud, "New power: Cannon").gameObject;
		foreach (GameObject unlock in new[] { controller.reinforceUnlockEndGame, controller.shieldUnlockEndGame, controller.berserkUnlockEndGame, controller.laserUnlockEndGame, controller.cannonUnlockEndGame })
			unlock.SetActive(false);

		// The reinforcements tutorial: step 21 of the first tutorial's steps, a pointer from the tray to the base until
		// the first reinforcements are deployed.
		GameObject[] steps = controller.tutorial1;
		Array.Resize(ref steps, Math.Max(steps.Length, 22));
		GameObject step = steps[21] = Obj("Reinforcements Tutorial", game.hud, false);
		for (int i = 0; i < steps.Length; i++)
			if (steps[i] == null) steps[i] = Obj("Tutorial Step " + i, game.hud, false);
		controller.tutorial1 = steps;
		Label("Tutorial Text", step, "Drag the reinforcements from the tray onto your base.");
		inventory.forcedPurchaseTutorial = step.AddComponent<FirstTimePurchaseTutorial>();
		inventory.firstPurchaseTutorialShadow = Obj("Tutorial Shadow", step);
		ReinforcementsTutorial pointing = step.AddComponent<ReinforcementsTutorial>();
		pointing.pointer = Obj("Pointer", step);
		pointing.pointer.AddComponent<UISprite>();
		pointing.tweenAlpha = pointing.pointer.AddComponent<TweenAlpha>();
		pointing.tweenPosition = pointing.pointer.AddComponent<TweenPosition>();
		pointing.arrow = Obj("Pointer Arrow", step);

		// The guns: the cannon's turret turning with its tip, a solid core a shell hits (the shells are "Powerup", which
		// bases do not take for enemies), the spill of a hit gun, and a laser beam that fades, then gives the shot back
		// to its pool.
		Base basePrefab = controller.basePrefab.GetComponent<Base>();
		GameObject tip = Obj("Gun Tip", basePrefab.transform.Find("cannonSprite").gameObject);
		tip.transform.localPosition = new Vector3(0, 1.2f, 0);
		UnityEngine.Object.DestroyImmediate(basePrefab.transform.Find("cannonTip").gameObject, true);
		Set(basePrefab, "cannonTip", tip);
		basePrefab.gameObject.AddComponent<CircleCollider2D>().radius = .5f;
		foreach (var (icon, text) in new[] { ("CannonIcon", "cannon"), ("laserSprite/LaserIcon", "laser"), ("ShieldIconSprite", "shield") }) {
			GameObject shown = basePrefab.transform.Find(icon).gameObject;
			Label(shown.name + " Label", shown, text);
		}
		controller.bulletPrefab.tag = "Powerup";
		ParticleSystem spill = basePrefab.destroyedGunSpill.AddComponent<ParticleSystem>();
		spill.loop = false;
		basePrefab.spillingBulletsMaterials = new[] { spill.renderer.material };
		CannonBullet bullet = controller.bulletPrefab.GetComponent<CannonBullet>();
		GameObject beam = Obj("Laser Beam", bullet.gameObject, false);
		beam.AddComponent<UISprite>();
		foreach (GameObject faded in new[] { beam, bullet.transform.Find("Laser Zap").gameObject }) {
			TweenAlpha fade = faded.AddComponent<TweenAlpha>();
			fade.from = 1;
			fade.to = 0;
			fade.duration = .3f;
			fade.enabled = false;
		}
		beam.GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(bullet, "LaserFinished"));
		Set(bullet, "laserSprite", beam.GetComponent<UISprite>());
	}

	/// <summary>A power button: its name, description, prerequisite, Info button, lock and cost in the order the code
	/// reads them (child 3 shows and child 5 whitens on unlock), its icon, the sprite a drag carries and the cooldown.</summary>
	static void PowerButton(DragAndDropPowerup power, Vector3 position, UILabel cost, bool locked, DragAndDropPowerup.EnumPowerUpDisplayType display,
		GameParts game, ChangePowersTutorial tutorial, InvOpenController opener, GameObject window) {
		GameObject go = power.gameObject;
		string name = go.name;
		go.layer = UILayer;
		go.transform.localPosition = position;
		go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		power.powerupName = Label(name + " Name", go, "");
		power.powerDescription = Label(name + " Description", go, "");
		power.powerDescription.gameObject.SetActive(false);
		power.powerPrereq = Label(name + " Prereq", go, "");
		InterfaceButton(name + " Info", go, power.ListenerShowInfoBtn).SetActive(false);
		power.lockIcon = Obj(name + " Lock", go, locked).AddComponent<UISprite>();
		power.lockIconText = Label(name + " Lock Text", power.lockIcon.gameObject, "");
		power.powerupQuantity = cost != null ? cost : Label(name + " Cost", go, "");
		power.powerupQuantity.transform.SetParent(go.transform, false);
		power.powerupSprite = Obj(name + " Icon", go).AddComponent<UITexture>();
		power.dragSprite = Obj(name + " Drag", go, false);
		power.dragSprite.AddComponent<UITexture>();
		power.cooldownWipe = Obj(name + " Cooldown", go, false).AddComponent<UISprite>();
		Label(name + " Cooling", power.cooldownWipe.gameObject, "cooling down");
		power.prePowerUp = display == DragAndDropPowerup.EnumPowerUpDisplayType.ToSelect;
		Set(power, "currentDisplayType", display);
		Set(power, "gameCamera", game.mainCamera);
		Set(power, "powersTransform", game.levelInfo.GetComponent<UIAdvancedButton>().powersOb.transform);
		power.descriptionWindow = window;
		power.openInventoryScript = opener;
		power.changePowersFTUE = tutorial;
		Leave<DragAndDropPowerup>(power);
		Leave<DeployablePowerup>(power);
	}
}
