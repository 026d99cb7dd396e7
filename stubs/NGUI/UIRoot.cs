// Stand-in for NGUI's UIRoot (NGUI is not available here): the virtual screen height the game scales screen pixels by.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
