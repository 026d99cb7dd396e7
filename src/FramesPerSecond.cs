using UnityEngine;

/// <summary>
/// Shows the frame rate, measured over updateInterval seconds of real time, on outputLabel.
/// </summary>
public class FramesPerSecond : MonoBehaviour
{
	public UILabel outputLabel;
	public float updateInterval = 0.5f;

	int _frames;
	float _intervalStart;

	/// <summary>
	/// Whether the label is drawn; the rate is measured either way.
	/// </summary>
	public bool outputLabelVisible
	{
		get { return outputLabel.enabled; }
		set { outputLabel.enabled = value; }
	}

	void Update()
	{
		_frames++;
		float now = Time.realtimeSinceStartup;
		float elapsed = now - _intervalStart;
		if (elapsed >= updateInterval)
		{
			outputLabel.text = (_frames / elapsed).ToString("F1") + " FPS";
			_frames = 0;
			_intervalStart = now;
		}
	}
}
