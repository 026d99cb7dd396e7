using UnityEngine;

/// <summary>
/// Shows a base's life as a percentage over the base while its health bar fills, and a message when
/// a level is full. Base's HealthBar coroutines call Appear and SetLifePercentageLabel on every frame
/// of a bar's change; the label hides showTime seconds after the last call.
/// </summary>
public class BaseLifePercentageDisplay : MonoBehaviour
{
	public UILabel label;
	public float showTime = 1f;

	int maxLevel = 1;
	float hideTimer;

	void Update()
	{
		hideTimer -= Time.deltaTime;
		if (hideTimer <= 0f && label.enabled)
		{
			label.enabled = false;
		}
	}

	/// <summary>
	/// Shows the label for the base's size, maxLevel from 1 to 3.
	/// </summary>
	public void Appear(int maxLevel)
	{
		this.maxLevel = maxLevel;
		label.enabled = true;
		hideTimer = showTime;
	}

	/// <summary>
	/// life runs from 0 to 1; team gives the label's colour, the colour of that team's bar.
	/// </summary>
	public void SetLifePercentageLabel(float life, string team)
	{
		label.text = Mathf.RoundToInt(Mathf.Clamp01(life) * 100f).ToString() + "%";
		switch (team)
		{
			case "Blue":
				label.color = GameController.Instance.blueHealth[1];
				break;
			case "Red":
				label.color = GameController.Instance.redHealth[1];
				break;
			case "Green":
				label.color = GameController.Instance.greenHealth[1];
				break;
			case "Orange":
				label.color = GameController.Instance.orangeHealth[1];
				break;
		}
	}

	/// <summary>
	/// The bar of level is full: the base now is at that level, or at its largest.
	/// </summary>
	public void SetLifeFullMessage(int level)
	{
		label.text = level >= maxLevel ? "FULL" : "LEVEL " + level.ToString();
		label.enabled = true;
		hideTimer = showTime;
	}
}
