using UnityEngine;

/// <summary>
/// Plays the sound effects at the sound effects level, the main menu music and the ambience loops of
/// a match. Its audio sources sit on an object of its own that is made on first use.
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

	static GameObject player;
	static AudioSource effectSource;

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

	public static void PlaySoundEffect(AudioClip clip)
	{
		EffectSource.PlayOneShot(clip, sndFxLevel);
	}

	public static void PlaySoundEffect(SoundEffect snd)
	{
		EffectSource.PlayOneShot(snd.audioClip, snd.relativeVolume * sndFxLevel);
	}

	/// <summary>
	/// Starts the ambience loops of a match, set by the sides' strength.
	/// </summary>
	public static void SetAmbience()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public static void ClearAmbience()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public static void SaveSettings()
	{
		throw new System.NotImplementedException("issue 3");
	}

	/// <summary>
	/// A music track on its own looping audio source.
	/// </summary>
	public class Music
	{
		AudioSource source;

		AudioSource Source
		{
			get
			{
				if (source == null)
				{
					source = Player.AddComponent<AudioSource>();
					source.loop = true;
				}
				return source;
			}
		}

		public AudioClip Clip
		{
			get { return Source.clip; }
			set { Source.clip = value; }
		}

		public void FadeIn()
		{
			throw new System.NotImplementedException("issue 3");
		}

		public void FadeOut()
		{
			throw new System.NotImplementedException("issue 3");
		}
	}
}
