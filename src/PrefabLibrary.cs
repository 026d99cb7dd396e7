using UnityEngine;

/// <summary>
/// Prefabs instantiated at run time by code that has no inspector reference of its own. The most
/// recently awakened instance becomes StaticInstance.
/// </summary>
public class PrefabLibrary : MonoBehaviour
{
	public static PrefabLibrary StaticInstance;

	public GameObject WinPanel;
	public GameObject WinLevelLockedPanel;
	public GameObject LoseLevelPanel;
	public GameObject PurchaseDoneScreen;

	void Awake()
	{
		StaticInstance = this;
	}
}
