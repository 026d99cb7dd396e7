using UnityEngine;

/// <summary>
/// A piece of music, such as the main menu theme.
/// </summary>
[System.Serializable]
public class MusicClip
{
	public AudioClip audioClip;
}
