using UnityEngine;

/// <summary>
/// A sound clip with the volume it plays at relative to the sound effects level.
/// </summary>
[System.Serializable]
public class SoundEffect
{
	public AudioClip audioClip;
	public float relativeVolume = 1f;
}
