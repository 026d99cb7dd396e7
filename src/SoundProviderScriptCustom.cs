using UnityEngine;

/// <summary>
/// Gives the sound clips by name: LookAndFeel names each sound with a string and GetSound finds the
/// clip of that name among the clips of the provider in the scene. It sits in the game scene, so its
/// Awake also restores the saved volume (AudioPlayback.LoadSettings).
/// </summary>
public class SoundProviderScriptCustom : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the last provider to wake is the one asked.
	/// </summary>
	static SoundProviderScriptCustom instance;

	/// <summary>
	/// Each clip is named after its LookAndFeel key ("takeUpSound", "gunDeath", ...).
	/// </summary>
	public AudioClip[] sounds;

	void Awake()
	{
		instance = this;
		AudioPlayback.LoadSettings();
	}

	/// <summary>
	/// The clip named key, or null when there is none.
	/// </summary>
	public static AudioClip GetSound(string key)
	{
		foreach (AudioClip clip in instance.sounds)
		{
			if (clip.name == key)
			{
				return clip;
			}
		}
		return null;
	}
}
