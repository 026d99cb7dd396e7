/*
 * Tints the current selection's renderers red and turns the previous selection's renderers black
 * whenever ElementSelector's selection changes.
 */
using UnityEngine;

public class SelectedItemHighlight : MonoBehaviour {
	private GameObject[] selectedObjects;
	private Renderer[] selectedRenderers;

	void Awake () {
	
	}

	void Start () {
		selectedObjects = ElementSelector.SelectedObjects;
	}

	void Update () {
		// Compares array references, so a change registers only when SelectedObjects hands back a
		// different array, not when one array's contents change.
		if (selectedObjects != ElementSelector.SelectedObjects)
		{
			//Old selected renderers switch to black.
			if (selectedRenderers != null)
			{
				foreach (Renderer r in selectedRenderers)
				{
					r.material.color = Color.black;
				}
			}
			
			selectedObjects = ElementSelector.SelectedObjects;
			selectedRenderers = ElementSelector.GetSelected<Renderer>();
			
			//For new selected renderers the color switches to red.
			if (selectedRenderers != null)
			{
				foreach (Renderer r in selectedRenderers)
				{
					r.material.color = Color.red;
				}
			}
		}
	}
}
