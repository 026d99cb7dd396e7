// Stand-in for Unity's audio (UnityEngine.AudioClip, AudioSource, AudioListener; engine not available here): nothing is heard; a source plays for its clip's length in game time, and what is played is recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		protected AudioClip() { }

		int samples;
		public int frequency { get; private set; } = 44100;
		/// <summary>Seconds: samples / frequency.</summary>
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	/// <summary>A sound scheduled by an AudioSource (stand-in record for tests and the host).</summary>
	public class PlayedSound
	{
		public AudioSource Source;
		public AudioClip Clip;
		public float Volume;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>The sounds scheduled so far, oldest first (the last 1000 are kept).</summary>
		public static readonly List<PlayedSound> Played = new List<PlayedSound>();

		static AudioSource() { Runtime.Resetting += () => Played.Clear(); }

		float startedAt = float.NegativeInfinity;
		bool scheduled;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		/// <summary>True from Play (or the start of PlayDelayed) until the clip's length has passed, unless it loops.</summary>
		public bool isPlaying { get { return scheduled && clip != null && (loop || Time.time - startedAt < clip.length); } }

		public void Play() { Begin(0f); }

		public void PlayDelayed(float delay) { Begin(Mathf.Max(delay, 0f)); }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Record(clip, volume * volumeScale); }

		public void Stop() { scheduled = false; }

		void Begin(float delay)
		{
			scheduled = true;
			startedAt = Time.time + delay;
			Record(clip, volume);
		}

		void Record(AudioClip c, float v)
		{
			if (c == null) return;
			if (Played.Count >= 1000) Played.RemoveAt(0);
			Played.Add(new PlayedSound { Source = this, Clip = c, Volume = v * AudioListener.volume });
		}
	}

	public class AudioListener : Behaviour
	{
		static float masterVolume = 1f;

		static AudioListener() { Runtime.Resetting += () => masterVolume = 1f; }

		/// <summary>Master volume, 0 to 1.</summary>
		public static float volume { get { return masterVolume; } set { masterVolume = Mathf.Clamp01(value); } }
	}
}
