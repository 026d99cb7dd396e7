// Sound levels (AudioPlayback), the sounds of an attack on a base, and the shield power (PowerUpShieldHandler).
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundAndShieldTests {
	/// <summary>Sets the power values as the settings file does at start.</summary>
	class Values : PowersValues {
		public static void Set(int shieldHealth, float cannonDamageLvl1) { ShieldHealth = shieldHealth; CannonDamageByLevel = new[] { cannonDamageLvl1, 0f, 0f }; }
	}

	static void Start() {
		Runtime.Reset();
		new GameObject("Sounds").AddComponent<SoundProviderScriptCustom>().sounds = new[] { AudioClip.Create("tap", 4410, 1, 44100, false) };
		AudioPlayback.SoundFxLevel = AudioPlayback.newSndFxLevel = 1f; // as the volume slider does at start
	}

	static float LastVolume() { return AudioSource.Played.Last().Volume; }

	[Fact]
	public void EffectsFollowTheSavedLevelsAndTheVolumeSurvivesARestart() {
		PlayerPrefs.FilePath = null;                       // prefs in memory: kept across Runtime.Reset
		Start();
		var tap = new SoundEffect { audioClip = SoundProviderScriptCustom.GetSound("tap"), relativeVolume = 0.5f };
		AudioListener.volume = 0.4f;                       // the slider
		AudioPlayback.newSndFxLevel = 0.5f;
		AudioPlayback.PlaySoundEffect(tap);
		Assert.Equal(0.2f, LastVolume(), 3);               // the new level waits for the save
		AudioPlayback.SaveSettings();
		AudioPlayback.PlaySoundEffect(tap);
		Assert.Equal(0.1f, LastVolume(), 3);

		Start();                                           // a new launch
		Assert.Equal(0.4f, AudioListener.volume, 3);
		AudioPlayback.PlaySoundEffect(SoundProviderScriptCustom.GetSound("tap"));
		Assert.Equal(0.4f, LastVolume(), 3);
	}

	[Fact]
	public void AnAttackOnABaseStartsItsLoopAlsoInAThemeWithoutAStartSound() {
		Play.OpenLevel("Level 3", ("Level 3", 1));
		LookAndFeelController.Instance.lookToUse.attackStartSound = "none";
		Debug.Lines.Clear();
		Play.NewUnit(Play.BaseAt(6, 0), 3, -3, 0).SetMoveTarget(Play.BaseAt(-6, 0).transform.position);
		Assert.Contains("attackLoopingSound", Play.Commands("wait 3", "show"));
		Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
	}

	static (Base, GameObject, PowerUpShieldHandler) ShieldedBase() {
		Runtime.Reset();
		var baseObject = new GameObject("Blue Base");
		baseObject.SetActive(false);                       // no life cycle: only the shield's rules run
		Base b = baseObject.AddComponent<Base>();
		var icon = new GameObject("ShieldIconSprite");
		icon.transform.SetParent(baseObject.transform);
		var shield = icon.AddComponent<PowerUpShieldHandler>();
		shield.motherBase = b;
		b.shieldIcon = icon;
		b.baseLevel = 1;
		b.IsUsingShield = true;
		return (b, icon, shield);
	}

	[Fact]
	public void ShieldTakesHitsUpToItsHealthThenDrops() {
		Values.Set(3, 5f);
		var (b, icon, shield) = ShieldedBase();
		shield.Damage(false, false);
		shield.Damage(false, true);                        // a hit of no damage
		shield.Damage(false, false);
		Assert.True(b.IsUsingShield);
		Assert.True(icon.activeSelf);
		shield.Damage(false, false);
		Assert.False(b.IsUsingShield);
		Assert.False(icon.activeSelf);

		icon.SetActive(true);                              // raised again: whole
		b.IsUsingShield = true;
		shield.Damage(false, false);
		Assert.True(b.IsUsingShield);
		shield.Damage(true, false);                        // one shell of 5 breaks it
		Assert.False(b.IsUsingShield);
	}
}
