using UnityEngine;

/// <summary>
/// Gives the sound clips by name: LookAndFeel names each sound with a string and GetSound finds the
/// clip of that name among the clips of the provider in the scene.
/// </summary>
public class SoundProviderScriptCustom : MonoBehaviour
{
	/// <summary>
	/// Set in Awake.
	/// </summary>
	static SoundProviderScriptCustom instance;

	public AudioClip[] sounds;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The clip named key, or null when there is none.
	/// </summary>
	public static AudioClip GetSound(string key)
	{
		if (instance == null || instance.sounds == null)
		{
			return null;
		}
		foreach (AudioClip clip in instance.sounds)
		{
			if (clip != null && clip.name == key)
			{
				return clip;
			}
		}
		return null;
	}
}
