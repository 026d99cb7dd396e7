using UnityEngine;

/// <summary>
/// The info bubble of the level select. The first tap on a level button fills it and remembers the
/// button as buttonSelect; a second tap on that button, or a tap on the bubble, starts the level.
/// Its children are the bubble's contents; powersOb among them lists the power costs.
/// </summary>
public class UIAdvancedButton : MonoBehaviour
{
	public static UIAdvancedButton Instance;

	public OpenLevelButton buttonSelect;
	public UILabel levelNumberLabel;
	public UILabel setNameLabel;
	/// <summary>
	/// Shown when the level unlocks the change-powers board.
	/// </summary>
	public GameObject changeBoard;
	public GameObject powersOb;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// True while any child of the bubble is shown.
	/// </summary>
	public bool ChildrenVisible
	{
		get
		{
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf)
					return true;
			}
			return false;
		}
	}

	public void SetBubbleInfo(string levelNumber, string setName, OpenLevelButton button, bool changeBoardExists)
	{
		buttonSelect = button;
		levelNumberLabel.text = levelNumber;
		setNameLabel.text = setName;
		changeBoard.SetActive(changeBoardExists);
	}

	/// <summary>
	/// Shows every child; the change-powers board keeps the state SetBubbleInfo gave it.
	/// </summary>
	public void RevealChildren()
	{
		foreach (Transform child in transform)
		{
			if (child.gameObject != changeBoard)
				child.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Only hides the bubble; buttonSelect is kept.
	/// </summary>
	public void HideChildren()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A tap on the bubble counts as the second tap on its level button.
	/// </summary>
	void OnClick()
	{
		if (enabled && buttonSelect != null)
		{
			buttonSelect.OnClick();
		}
	}
}
