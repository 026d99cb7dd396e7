using UnityEngine;

/// <summary>
/// Moves an audio source's volume to a target over real time, so that AudioPlayback's music and
/// ambience fade also while the game is paused or sped up. A source faded to silence is stopped.
/// </summary>
public class AudioFade : MonoBehaviour
{
	public AudioSource source;
	public float targetVolume;
	/// <summary>
	/// Volume change per second.
	/// </summary>
	public float speed = 1f;

	/// <summary>
	/// Goes from the source's present volume to volume in the given seconds.
	/// </summary>
	public void FadeTo(float volume, float seconds)
	{
		targetVolume = volume;
		speed = Mathf.Abs(volume - source.volume) / Mathf.Max(seconds, 0.01f);
		enabled = true;
	}

	void Update()
	{
		float step = speed * Time.unscaledDeltaTime;
		if (source.volume < targetVolume)
		{
			source.volume = Mathf.Min(source.volume + step, targetVolume);
		}
		else
		{
			source.volume = Mathf.Max(source.volume - step, targetVolume);
		}
		if (source.volume == targetVolume)
		{
			if (targetVolume <= 0f)
			{
				source.Stop();
			}
			enabled = false;
		}
	}
}
