/*
 * Holds per-game-version presentation settings assigned in the Inspector: a font, backgrounds,
 * particle prefabs, sounds, level-button textures, base and unit materials and AI tint colors. The
 * class defines no methods or Unity messages, so the ExecuteInEditMode attribute has nothing to
 * run here and the fields are data only. Some sounds are SoundEffect references, while others are
 * plain string names whose default values match their field names.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAndFeel : MonoBehaviour {
    /// <summary>
    /// Unity serializes this enum by its integer value (ColorSlam is 0, FoursomeTestAll is 7), so
    /// inserting or reordering members changes which version already saved scenes select.
    /// </summary>
    public enum GameVersion {
        ColorSlam,
        CandySlam,
        PixelSlam,
        FoursomeBlue,
        FoursomeRed,
        FoursomeGreen,
        FoursomeYellow,
        FoursomeTestAll
    }
    public string XMLPath;
    [Tooltip("Published version of the game")]
    public GameVersion version;
    [Tooltip("The font that will be used by the game")]
    public UIFont font;
    public OpenStoreButton buyButtonScript;
    [Tooltip("Changes the level select background to this")]
    public UITexture levelSelectBG;
    [Tooltip("Changes the store background to this")]
    public UISprite storeBG;
    [Tooltip("Changes the BG of the playable levels to this")]
    public Texture levelBG;
    [Tooltip("Changes the sprite used to show how big a base can potentially get")]
    public UISprite sizeSprite;
    [Tooltip("Controls the particle effect for units doing damage")]
    public GameObject unitDeath;
    [Tooltip("Controls the particle effect for units spawning at a base")]
    public GameObject unitBirth;
    [Tooltip("Controls the particle effect for units dying")]
    public GameObject unitWinkOut;
    [Tooltip("Controls the particle for bases dying")]
    public GameObject baseDeath;
    [Tooltip("Controls the particle for blue bases growing")]
    public GameObject blueBaseGrowth;
    [Tooltip("Controls the particle for red bases growing")]
    public GameObject redBaseGrowth;
    [Tooltip("Controls the particle for green bases growing")]
    public GameObject greenBaseGrowth;
    [Tooltip("Controls the particle for orange bases growing")]
    public GameObject orangeBaseGrowth;
    /// <summary>
    /// Spawn sounds are split by side, player and opponent, and into three tiers, A, B and C, for
    /// 1, 3 and 5 units per the tooltips; each tier is an array, so it can hold several SoundEffect
    /// variants.
    /// </summary>
    [Tooltip("Used when a player base spawns 1 unit")]
    public SoundEffect[] playerUnitBirthSoundGroupA;
    [Tooltip("Used when a player base spawns 3 units")]
    public SoundEffect[] playerUnitBirthSoundGroupB;
    [Tooltip("Used when a player base spawns 5 units")]
    public SoundEffect[] playerUnitBirthSoundGroupC;
    [Tooltip("Used when an opponent base spawns 1 unit")]
    public SoundEffect[] opponentUnitBirthSoundGroupA;
    [Tooltip("Used when an opponent base spawns 3 units")]
    public SoundEffect[] opponentUnitBirthSoundGroupB;
    [Tooltip("Used when an opponent base spawns 5 units")]
    public SoundEffect[] opponentUnitBirthSoundGroupC;
    /// <summary>
    /// These arrays hold several SoundEffect entries per event, unlike the single-reference fields
    /// further down such as uiTapSound and tearDownWallSound.
    /// </summary>
    [Tooltip("All the sounds that will be used when a unit dies")]
    public SoundEffect[] unitDeathSound;
    [Tooltip("All the soudns that will be used when a base receives damage")]
    public SoundEffect[] baseDamageSound;
    [Tooltip("Sounds played as a health/progress base's bar fills or empties")]
    public SoundEffect[] baseBarProgressSound;
    public SoundEffect[] CannonAttackedSound;
    [Tooltip("When a base grows, play this sound")]
    public string baseGrowSound = "baseGrowSound";
    [Tooltip("When a base shrinks, play this sound")]
    public string baseShrinkSound = "baseShrinkSound";
    [Tooltip("A tapping sound for menu buttons, etc.")]
    public SoundEffect uiTapSound;
    [Tooltip("Kicks off the attack looping sound")]
    public string attackStartSound = "attackStartSound";
    /// <summary>
    /// Paired with attackStartSound above, which the tooltips describe as kicking off this loop.
    /// </summary>
    [Tooltip("looping sound when the player color meets opponent color.")]
    public string attackLoopingSound = "attackLoopingSound";
    [Tooltip("Represents player color. Volume Increased/Decreased to indicate player strength")]
    public SoundEffect playerLoopingAmbienceSound;
    [Tooltip("Represents opponent color. Volume Increased/Decreaased to indicate opponent strength")]
    public SoundEffect opponentLoopingAmbienceSound;
    [Tooltip("When a user selects the player color")]
    public string takeUpSound = "takeUpSound";
    [Tooltip("When user taps a target to direct the unit to.")]
    public string putDownSound = "putDownSound";
    [Tooltip("when player attempts to select/target and gets no units")]
    public string notClickableSound = "notClickableSound";
    [Tooltip("Sequence of increasing tonal sounds")]
    public string captureBaseSound = "captureBaseSound";
    [Tooltip("Sequence of decreasing tonal sounds")]
    public string loseBaseSound = "loseBaseSound";
    [Tooltip("Sound when user drops a power")]
    public string powerDropSound = "powerDropSound";
    [Tooltip("Sound when user drops a reinforcement")]
    public string reinforcementsDrop = "reinforcementsDrop";
    [Tooltip("Sound when laser is turning")]
    public string laserTurnSound = "laserTurnSound";
    [Tooltip("Sound when laser is firing")]
    public string laserFireSound = "laserFireSound";
    [Tooltip("Sound when laser is played")]
    public string laserDrop = "laserDrop";
    [Tooltip("Sound when turret is played")]
    public string turretDrop = "turretDrop";
    [Tooltip("Sound when cannon is turning")]
    public string cannonTurnSound = "cannonTurnSound";
    [Tooltip("Sound when cannon is firing")]
    public string cannonFireSound = "cannonFireSound";
    [Tooltip("Sound when cannon is played")]
    public string cannonDrop = "cannonDrop";
    [Tooltip("Sound when berserker is activated")]
    public string berserkerActivate = "berserkerActivate";
    [Tooltip("Sound when berserker is birthed")]
    public string berserkerBirth = "berserkerBirth";
    [Tooltip("Sound when berserker is deactivated")]
    public string berserkerDeactivate = "berserkerDeactivate";
    [Tooltip("Sound when base wall is torn down")]
    public SoundEffect tearDownWallSound;
    /// <summary>
    /// The three stings and the menu theme follow the same split as the sounds: stings are string
    /// names, while the theme is a MusicClip reference.
    /// </summary>
    [Tooltip("musical sting (up to 5 seconds long)")]
    public string captureBaseMusic = "captureBaseMusic";
    [Tooltip("music sting (up to 5 seconds long)")]
    public string loseBaseMusic = "loseBaseMusic";
    [Tooltip("music sting (up to 5 seconds long)")]
    public string winRoundMusic = "winRoundMusic";
    [Tooltip("Main Theme for menu (30 seconds long)")]
    public MusicClip mainMenuThemeMusic;
    [Tooltip("Controls the particle for laser PFX blast after shooting")]
    public GameObject laserBlast;
    [Tooltip("Controls the particle for turret PFX blast after shooting")]
    public GameObject turretBlast;
    [Tooltip("Controls the particle for turret bullet hits")]
    public GameObject turretBulletHit;
    public GameObject laserImpactFlash;
    [Tooltip("Controls the particle for cannon PFX blast after shooting")]
    public GameObject cannonBlast;
    [Tooltip("Controls the particle for cannon bullet hits")]
    public GameObject cannonBulletHit;
    /// <summary>
    /// Button textures are grouped by difficulty: easy and medium each have button, star, locked
    /// and completed arrays, while the hard group adds starLocked. The field names, misspellings
    /// included, are the keys Unity serializes by, so renaming one loses its Inspector assignment
    /// unless FormerlySerializedAs keeps the old name.
    /// </summary>
    [Tooltip("array of easy buttons used for randoming")]
    public Texture[] easyButtons;
    [Tooltip("array of easy buttons used for randoming")]
    public Texture[] starEasy;
    [Tooltip("array of easy buttons used for randoming")]
    public Texture[] easyButtonsLocked;
    [Tooltip("array of easy buttons used for randoming")]
    public Texture[] easyCompleted;
    [Tooltip("array of medium buttons used for randoming")]
    public Texture[] mediumButtons;
    [Tooltip("array of medium buttons used for randoming")]
    public Texture[] starMedium;
    [Tooltip("array of medium buttons used for randoming")]
    public Texture[] mediumButtonsLocked;
    [Tooltip("array of medium buttons used for randoming")]
    public Texture[] mediumCompleted;
    [Tooltip("array of hard buttons used for randoming")]
    public Texture[] hardButtons;
    [Tooltip("array of hard buttons used for randoming")]
    public Texture[] starHard;
    [Tooltip("array of hard buttons used for randoming")]
    public Texture[] starLocked;
    [Tooltip("array of hard buttons used for randoming")]
    public Texture[] hardButtonsLocked;
    [Tooltip("array of hard buttons used for randoming")]
    public Texture[] hardCompeleted;
    public Texture[] splatTextures;
    /// <summary>
    /// Despite their names, these four base entries are GameObject references, while the unit
    /// entries below are Material assets, one regular and one selected per color.
    /// </summary>
    public GameObject redBaseMaterial;
    public GameObject blueBaseMaterial;
    public GameObject greenBaseMaterial;
    public GameObject orangeBaseMaterial;
    public Material blueUnitRegularMaterial;
    public Material blueUnitSelectedMaterial;
    public Material greenUnitRegularMaterial;
    public Material greenUnitSelectedMaterial;
    public Material orangeUnitRegularMaterial;
    public Material orangeUnitSelectedMaterial;
    public Material redUnitRegularMaterial;
    public Material redUnitSelectedMaterial;
    /// <summary>
    /// Color32 channels convert to Color by dividing by 255, so 74 becomes about 0.29 and 255
    /// becomes 1.0. Tints exist only for red, green and orange; there is no blue entry.
    /// </summary>
    public Color redTintAI = new Color32(255, 74, 27, 255);
    public Color greenTintAI = new Color32(163, 199, 1, 255);
    public Color orangeTintAI = new Color32(255, 168, 1, 255);
}
