using UnityEngine;

/// <summary>
/// Plays the sound effects at the sound effects level, the main menu music and the ambience loops of
/// a match. Its audio sources sit on an object of its own that is made on first use. The master
/// volume (AudioListener.volume, set by the volume slider) is kept by SaveSettings and read back by
/// LoadSettings when the game starts.
/// </summary>
public static class AudioPlayback
{
	/// <summary>
	/// The level that sound effects play at, from 0 to 1.
	/// </summary>
	public static float sndFxLevel = 1f;
	/// <summary>
	/// The level chosen in the settings, applied when the settings are saved.
	/// </summary>
	public static float newSndFxLevel = 1f;
	public static readonly Music MainMenuMusic = new Music();

	/// <summary>
	/// Seconds that music takes to fade in or out, and the ambience to follow a change.
	/// </summary>
	const float FadeTime = 1f;

	static GameObject player;
	static AudioSource effectSource;
	static AudioFade playerAmbience;
	static AudioFade opponentAmbience;
	/// <summary>
	/// The player's share of the owned bases when SetAmbience last ran.
	/// </summary>
	static float ambienceShare;
	static bool ambienceOn;

	/// <summary>
	/// The same value as sndFxLevel.
	/// </summary>
	public static float SoundFxLevel
	{
		get { return sndFxLevel; }
		set { sndFxLevel = value; }
	}

	/// <summary>
	/// The object that carries the audio sources.
	/// </summary>
	static GameObject Player
	{
		get
		{
			if (player == null)
			{
				player = new GameObject("AudioPlayback");
				Object.DontDestroyOnLoad(player);
			}
			return player;
		}
	}

	static AudioSource EffectSource
	{
		get
		{
			if (effectSource == null)
			{
				effectSource = Player.AddComponent<AudioSource>();
			}
			return effectSource;
		}
	}

	/// <summary>
	/// A silent looping source with the fade that drives its volume.
	/// </summary>
	static AudioFade NewLoop()
	{
		AudioFade fade = Player.AddComponent<AudioFade>();
		fade.source = Player.AddComponent<AudioSource>();
		fade.source.loop = true;
		fade.source.volume = 0f;
		return fade;
	}

	public static void PlaySoundEffect(AudioClip clip)
	{
		EffectSource.PlayOneShot(clip, sndFxLevel);
	}

	public static void PlaySoundEffect(SoundEffect snd)
	{
		EffectSource.PlayOneShot(snd.audioClip, snd.relativeVolume * sndFxLevel);
	}

	/// <summary>
	/// Starts the ambience loops of a match, set by the sides' strength: the player's loop is as loud
	/// as the player's share of the owned bases, the opponents' loop as loud as the rest. Base.SetTeam
	/// calls it on every change of hands.
	/// </summary>
	public static void SetAmbience()
	{
		int own = 0;
		int opponents = 0;
		foreach (Base b in GameController.Instance.normalBases)
		{
			if (b.BaseState == Base.State.Unaligned)
			{
				continue;
			}
			if (b.Team == GameController.Instance.GetPlayerTeam)
			{
				own++;
			}
			else
			{
				opponents++;
			}
		}
		ambienceShare = own + opponents > 0 ? (float)own / (own + opponents) : 0f;
		ambienceOn = own + opponents > 0;
		LevelAmbience();
	}

	public static void ClearAmbience()
	{
		ambienceOn = false;
		LevelAmbience();
	}

	/// <summary>
	/// Brings both ambience loops to their level: the sides' share times the effects level.
	/// </summary>
	static void LevelAmbience()
	{
		if (playerAmbience == null)
		{
			if (!ambienceOn)
			{
				return;
			}
			playerAmbience = NewLoop();
			opponentAmbience = NewLoop();
		}
		FadeLoop(playerAmbience, ambienceOn ? LookAndFeelController.PlayerAmbienceSound : null, ambienceShare);
		FadeLoop(opponentAmbience, ambienceOn ? LookAndFeelController.OpponentAmbienceSound : null, 1f - ambienceShare);
	}

	static void FadeLoop(AudioFade loop, SoundEffect snd, float share)
	{
		float target = 0f;
		if (snd != null)
		{
			if (loop.source.clip != snd.audioClip)
			{
				loop.source.Stop();
				loop.source.clip = snd.audioClip;
			}
			target = snd.relativeVolume * sndFxLevel * share;
			if (target > 0f && !loop.source.isPlaying)
			{
				loop.source.volume = 0f;
				loop.source.Play();
			}
		}
		loop.FadeTo(target, FadeTime);
	}

	/// <summary>
	/// What the pause menu's settings keep: the chosen effects level becomes the one in use, and the
	/// master volume is saved for the next start.
	/// </summary>
	public static void SaveSettings()
	{
		sndFxLevel = newSndFxLevel;
		PlayerPrefs.SetFloat(PlayerPrefsKeys.VOLUME_LEVEL, AudioListener.volume);
		if (playerAmbience != null)
		{
			LevelAmbience();
		}
	}

	/// <summary>
	/// Sets the master volume saved by SaveSettings; SoundProviderScriptCustom calls it when the game
	/// scene wakes, before the volume slider reads AudioListener.volume.
	/// </summary>
	public static void LoadSettings()
	{
		AudioListener.volume = PlayerPrefs.GetFloat(PlayerPrefsKeys.VOLUME_LEVEL, AudioListener.volume);
	}

	/// <summary>
	/// A music track on its own looping audio source, faded in from silence and out to a stop.
	/// </summary>
	public class Music
	{
		AudioFade fade;

		AudioSource Source
		{
			get
			{
				if (fade == null)
				{
					fade = NewLoop();
				}
				return fade.source;
			}
		}

		/// <summary>
		/// Setting another clip stops the one that plays.
		/// </summary>
		public AudioClip Clip
		{
			get { return Source.clip; }
			set
			{
				if (Source.clip != value)
				{
					Source.Stop();
					Source.clip = value;
				}
			}
		}

		/// <summary>
		/// Starts the clip from silence, or carries on with it if it plays, and raises it to full
		/// volume.
		/// </summary>
		public void FadeIn()
		{
			if (!Source.isPlaying)
			{
				Source.volume = 0f;
				Source.Play();
			}
			fade.FadeTo(1f, FadeTime);
		}

		/// <summary>
		/// Lowers the music to silence, then stops it.
		/// </summary>
		public void FadeOut()
		{
			if (Source.isPlaying)
			{
				fade.FadeTo(0f, FadeTime);
			}
		}
	}
}
