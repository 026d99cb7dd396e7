/*
 * Passes each click to the icon handler, stepping forward or backward by cycleForward.
 */
using UnityEngine;

public class CycleImageButton : MonoBehaviour {

	public PlayerIconHandler iconScript;
	public bool cycleForward = true;
	public void OnClick(){
		iconScript.MoveIcon(cycleForward);
	}
}
