/*
 * Gives the scene one access point to the active look, held in lookToUse. Awake stores this
 * component in the static instance and copies the look's font, backgrounds, effect objects, base
 * objects and level-button textures into the public new* fields, optionally putting whiteGameBG on
 * the menu backgrounds first. The static sound properties read straight through
 * instance.lookToUse, some returning SoundEffect data as stored and others resolving an entry to
 * an AudioClip through SoundProviderScriptCustom.GetSound. Because every static property
 * dereferences instance, reading one before Awake has run throws a NullReferenceException.
 */
using UnityEngine;

public class LookAndFeelController : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake; another copy's Awake would replace it.
    /// </summary>
    private static LookAndFeelController instance;
    [SerializeField]
    public LookAndFeel lookToUse;
    [SerializeField]
    private bool changeBG;
    [SerializeField]
    Texture whiteGameBG;

    #region Sprite Changes

    [HideInInspector]
    public UISprite newLoadingScreenBG;
    [HideInInspector]
    public UISprite newLoadingScreenBGGame;
    [HideInInspector]
    public UISprite newStoreBG;
    [HideInInspector]
    public UITexture newLevelSelectBG;
    [HideInInspector]
    public UISprite newSizeSprite;

    [HideInInspector]
    public GameObject newUnitDeath;
    [HideInInspector]
    public GameObject newUnitBirth;
    [HideInInspector]
    public GameObject newUnitWinkOut;
    [HideInInspector]
    public GameObject newBaseDeath;

    [HideInInspector]
    public GameObject newBlueBaseGrowth;
    [HideInInspector]
    public GameObject newRedBaseGrowth;
    [HideInInspector]
    public GameObject newGreenBaseGrowth;
    [HideInInspector]
    public GameObject newOrangeBaseGrowth;
    [HideInInspector]
    public GameObject newRedBaseMaterial;
    [HideInInspector]
    public GameObject newBlueBaseMaterial;
    [HideInInspector]
    public GameObject newGreenBaseMaterial;
    [HideInInspector]
    public GameObject newOrangeBaseMaterial;
    /// <summary>
    /// The nine level-button arrays are assigned by reference in Awake, so they are the very arrays
    /// held by lookToUse; changing an element here changes lookToUse's array too.
    /// </summary>
    [HideInInspector]
    public Texture[] newEasyButtons;
    [HideInInspector]
    public Texture[] newEasyButtonsLocked;
    [HideInInspector]
    public Texture[] newEasyCompleted;

    [HideInInspector]
    public Texture[] newMediumButtons;
    [HideInInspector]
    public Texture[] newMediumButtonsLocked;
    [HideInInspector]
    public Texture[] newMediumCompleted;

    [HideInInspector]
    public Texture[] newHardButtons;
    [HideInInspector]
    public Texture[] newHardButtonsLocked;
    [HideInInspector]
    public Texture[] newHardCompleted;

    [HideInInspector]
    public UIFont font;

    [HideInInspector]
    public OpenLevelButton buttonScript;
    [HideInInspector]
    public OpenStoreButton buyLevelButton;

    public UITexture loadingScreenBG;
    public UITexture settingsBG;
    public UITexture pauseBG;
    public UITexture creditsBG;
    public UITexture newBG;
    public UITexture helpBG;
    public UITexture buyscreen1BG;
    public UITexture buyscreen2BG;
    public UITexture tutorialBG;
    public UITexture levelSelectBG;
    public UITexture storeBG;

    public Material levelBG;

    #endregion

    /// <summary>
    /// Null until Awake runs.
    /// </summary>
    public static LookAndFeelController Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Returns the array stored in lookToUse, not a copy, as every SoundEffect array property below
    /// does.
    /// </summary>
    public static SoundEffect[] PlayerUnitBirthSoundsA
    {
        get { return instance.lookToUse.playerUnitBirthSoundGroupA; }
    }

    public static SoundEffect[] PlayerUnitBirthSoundsB
    {
        get { return instance.lookToUse.playerUnitBirthSoundGroupB; }
    }

    public static SoundEffect[] PlayerUnitBirthSoundsC
    {
        get { return instance.lookToUse.playerUnitBirthSoundGroupC; }
    }

    public static SoundEffect[] OpponentUnitBirthSoundsA
    {
        get { return instance.lookToUse.opponentUnitBirthSoundGroupA; }
    }

    public static SoundEffect[] OpponentUnitBirthSoundsB
    {
        get { return instance.lookToUse.opponentUnitBirthSoundGroupB; }
    }

    public static SoundEffect[] OpponentUnitBirthSoundsC
    {
        get { return instance.lookToUse.opponentUnitBirthSoundGroupC; }
    }

    public static SoundEffect[] UnitDeathSounds
    {
        get { return instance.lookToUse.unitDeathSound; }
    }

    public static SoundEffect[] BaseDamageSounds
    {
        get { return instance.lookToUse.baseDamageSound; }
    }

    public static SoundEffect[] BaseBarProgressSounds
    {
        get { return instance.lookToUse.baseBarProgressSound; }
    }

    /// <summary>
    /// Each read calls SoundProviderScriptCustom.GetSound again; nothing is cached here.
    /// </summary>
    public static AudioClip BaseGrowSound
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.baseGrowSound); }
    }

    public static AudioClip BaseShrinkSound
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.baseShrinkSound); }
    }

    /// <summary>
    /// A single looping entry rather than an array, returned without going through GetSound.
    /// </summary>
    public static SoundEffect PlayerAmbienceSound
    {
        get { return instance.lookToUse.playerLoopingAmbienceSound; }
    }

    public static SoundEffect OpponentAmbienceSound
    {
        get { return instance.lookToUse.opponentLoopingAmbienceSound; }
    }

    public static AudioClip LoseBaseSound
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.loseBaseSound); }
    }

    public static AudioClip TakeUpSound
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.takeUpSound); }
    }

    public static AudioClip PutDownSound
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.putDownSound); }
    }

    public static AudioClip NotClickableSound
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.notClickableSound); }
    }

    public static SoundEffect UITapSound
    {
        get { return instance.lookToUse.uiTapSound; }
    }

    /// <summary>
    /// Returned as the MusicClip entry itself, not resolved to an AudioClip.
    /// </summary>
    public static MusicClip MainMenuThemeMusic
    {
        get { return instance.lookToUse.mainMenuThemeMusic; }
    }

    public static AudioClip CaptureBaseMusic
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.captureBaseMusic); }
    }

    public static AudioClip LostBaseMusic
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.loseBaseMusic); }
    }

    public static AudioClip WinRoundMusic
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.winRoundMusic); }
    }

    public static AudioClip AttackStartSound
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.attackStartSound); }
    }

    public static AudioClip AttackLoopingSound
    {
        get { return SoundProviderScriptCustom.GetSound(instance.lookToUse.attackLoopingSound); }
    }

    void Awake()
    {
        // Set in Awake rather than Start, so other components reading Instance in their own Start
        // find it assigned.
        instance = this;

        font = lookToUse.font;
        buyLevelButton = lookToUse.buyButtonScript;
        newLevelSelectBG = lookToUse.levelSelectBG;
        newStoreBG = lookToUse.storeBG;
        newSizeSprite = lookToUse.sizeSprite;

        // ChangeBG only touches background textures, so running it before the remaining copies
        // does not affect them.
        if (changeBG)
        {
            ChangeBG(whiteGameBG);
        }

        newUnitDeath = lookToUse.unitDeath;
        newUnitBirth = lookToUse.unitBirth;
        newUnitWinkOut = lookToUse.unitWinkOut;

        newBaseDeath = lookToUse.baseDeath;

        newBlueBaseGrowth = lookToUse.blueBaseGrowth;
        newRedBaseGrowth = lookToUse.redBaseGrowth;
        newGreenBaseGrowth = lookToUse.greenBaseGrowth;
        newOrangeBaseGrowth = lookToUse.orangeBaseGrowth;


        newBlueBaseMaterial = lookToUse.blueBaseMaterial;
        newRedBaseMaterial = lookToUse.redBaseMaterial;
        newOrangeBaseMaterial = lookToUse.orangeBaseMaterial;
        newGreenBaseMaterial = lookToUse.greenBaseMaterial;

        //change the stars
        newEasyButtons = lookToUse.easyButtons;
        newEasyButtonsLocked = lookToUse.easyButtonsLocked;
        newEasyCompleted = lookToUse.easyCompleted;

        newMediumButtons = lookToUse.mediumButtons;
        newMediumButtonsLocked = lookToUse.mediumButtonsLocked;
        newMediumCompleted = lookToUse.mediumCompleted;

        newHardButtons = lookToUse.hardButtons;
        newHardButtonsLocked = lookToUse.hardButtonsLocked;
        newHardCompleted = lookToUse.hardCompeleted;
    }

    /// <summary>
    /// Copies atlas, sprite name, draw type and colour from newSprite onto changedSprite; size and
    /// position stay as they were, and newSprite is not modified.
    /// </summary>
    void ChangeSprites(UISprite changedSprite, UISprite newSprite)
    {
        changedSprite.atlas = newSprite.atlas;
        changedSprite.spriteName = newSprite.spriteName;
        changedSprite.type = newSprite.type;
        changedSprite.color = newSprite.color;
    }

    /// <summary>
    /// Puts one texture on six required backgrounds and on the two buy screens when they are
    /// assigned; settingsBG, newBG and tutorialBG are left unchanged. An unassigned required
    /// background throws a NullReferenceException.
    /// </summary>
    public void ChangeBG(Texture changeTo)
    {
        loadingScreenBG.mainTexture = changeTo;
        pauseBG.mainTexture = changeTo;
        creditsBG.mainTexture = changeTo;
        helpBG.mainTexture = changeTo;
        levelSelectBG.mainTexture = changeTo;
        storeBG.mainTexture = changeTo;
        // Unity's implicit bool check skips a buy screen that is null or destroyed.
        if (buyscreen1BG)
        {
            buyscreen1BG.mainTexture = changeTo;
        }
        if (buyscreen2BG)
        {
            buyscreen2BG.mainTexture = changeTo;
        }
    }

    /// <summary>
    /// A level starts: the loading screen takes the look of the game's loading.
    /// </summary>
    public void SetLoadingGameBG()
    {
        // Target first, source second: newLoadingScreenBG takes the atlas, sprite, type and colour
        // of newLoadingScreenBGGame.
        ChangeSprites(newLoadingScreenBG, newLoadingScreenBGGame);
    }
}
