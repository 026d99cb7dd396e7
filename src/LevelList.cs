using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level select's sets of level buttons. The level sets follow the key order of the levels
/// dictionary: the first key fills levelSets[0], and so on.
/// </summary>
public class LevelList : MonoBehaviour
{
	public LevelSet[] levelSets;

	/// <summary>
	/// Gives each level of each key one button of the matching set, in list order, with its file,
	/// state, paywall, set and next button. Missing buttons are copied from the set's first button;
	/// buttons beyond the list are hidden and dropped from the set.
	/// </summary>
	public void InitializeLevelList(Dictionary<string, List<LevelSelector.LevelInfo>> levels)
	{
		int setIndex = 0;
		foreach (KeyValuePair<string, List<LevelSelector.LevelInfo>> entry in levels)
		{
			FillSet(levelSets[setIndex], entry.Key, entry.Value);
			setIndex++;
		}
	}

	void FillSet(LevelSet levelSet, string setName, List<LevelSelector.LevelInfo> infos)
	{
		OpenLevelButton[] buttons = new OpenLevelButton[infos.Count];
		for (int i = 0; i < buttons.Length; i++)
		{
			if (i < levelSet.levelButtons.Length)
			{
				buttons[i] = levelSet.levelButtons[i];
			}
			else
			{
				Transform model = levelSet.levelButtons[0].transform;
				GameObject copy = Instantiate(model.gameObject) as GameObject;
				copy.name = infos[i].fileName;
				copy.transform.parent = model.parent;
				copy.transform.localScale = model.localScale;
				buttons[i] = copy.GetComponent<OpenLevelButton>();
			}
		}
		for (int i = buttons.Length; i < levelSet.levelButtons.Length; i++)
		{
			levelSet.levelButtons[i].gameObject.SetActive(false);
		}
		levelSet.levelButtons = buttons;

		for (int i = 0; i < buttons.Length; i++)
		{
			OpenLevelButton button = buttons[i];
			LevelSelector.LevelInfo info = infos[i];
			button.gameObject.SetActive(true);
			button.setName = setName;
			button.levelIndex = i;
			button.levelFileName = info.fileName;
			button.menuColumn = info.menuColumn;
			button.usesPaywall = info.hasPaywall;
			button.buttonState = info.stageState;
			button.levelSet = levelSet;
			button.nextLevel = (i + 1 < buttons.Length) ? buttons[i + 1].gameObject : null;
			// Refreshes the look for the new state.
			button.Activate();
		}

		levelSet.ScrollGrid.Reposition();
	}
}
