/*
 * Turns a click point into a base selection. Start registers SelectionAt with ElementSelector's
 * click handler. SelectionAt picks the nearest "SelectBase" collider near the point. For that base
 * it either reports it to GameController or makes it the selector's current base and shows its
 * circle. When no base is hit, it raycasts from the input position and clears the selection unless
 * the hit was an inventory or pause object.
 */
using UnityEngine;

public class BaseSelection : MonoBehaviour {
	
	
	public BaseSelection()
	{
	}
	
	/// <summary>
	/// True while element 12 of GameController's tutorial1 array is active; SelectionAt then
	/// rejects every click.
	/// </summary>
	public bool doesAnythingPreventBasesFromSelecting{
		get{
			return GameController.Instance.tutorial1[12].activeSelf;
		}
	}
	
	
	
	void Start () 
	{
		// Nothing here removes this subscription.
		ElementSelector.instance.clickSelectionHandler += this.SelectionAt;
		
	}
	
	private bool SelectionAt(Vector3 selectionPoint, bool selectBase = false, bool sendCommand = false)
	{
		if(!GameController.Instance.gameInProgress || GameController.GamePaused){
			return false;
		}
		 
		if(doesAnythingPreventBasesFromSelecting){
			return false;
		}
		
		// Gathers every 2D collider within 0.2 world units of the point.
		Collider2D[] colliders = Physics2D.OverlapCircleAll(selectionPoint, 0.2f);
		
		// iMin stays int.MaxValue if no collider is named "SelectBase"; the check below relies on
		// that. For hits at distances 0.15 and 0.05, the second wins.
		int iMin = int.MaxValue;
		float minDist = float.MaxValue;
			
		for(int i = 0; i < colliders.Length; ++i)
		{
			if(colliders[i].name == "SelectBase")
			{
				float dist = Vector3.Distance(selectionPoint, colliders[i].transform.position);
				if(dist < minDist)
				{
					iMin = i;
					minDist = dist;
				}
			}
		}
		
		if(iMin < int.MaxValue)
		{
			// The Base component sits on the parent of the SelectBase collider; if the parent has
			// none, b is null and control falls through to the raycast.
			Base b = colliders[iMin].transform.parent.GetComponent<Base>();
			if(b && !selectBase)
			{
				GameController.Instance.BaseSelected(b);
				return true;
			}
			else if(b)
			{
				// With selectBase set, the previous base's circle is hidden before the new base
				// replaces it.
				if(ElementSelector.instance.lastSelectedBase != null)
				ElementSelector.instance.lastSelectedBase.HideBaseCircle();
				
				ElementSelector.instance.selectedBase = b;
				
				
				
				// The circle is shown only for the local side: Blue offline, or online the team
				// matching PvpController's Player 1 to 4. The method returns true even when no
				// circle is shown.
				if(b.Team == "Blue" && !GameController.Instance.onlineMode) {
					b.ShowBaseCircle();
				} else if (GameController.Instance.onlineMode) {
					
					if(b.Team == "Blue" && PvpController.Instance.Player == 1) {
						b.ShowBaseCircle();
					} else if(b.Team == "Red" && PvpController.Instance.Player == 2) {
						b.ShowBaseCircle();
					} else if(b.Team == "Green" && PvpController.Instance.Player == 3) {
						b.ShowBaseCircle();
					} else if(b.Team == "Orange" && PvpController.Instance.Player == 4) {
						b.ShowBaseCircle();
					} 
				}
				
				
				
				return true;
			}
		}
		
		
		RaycastHit hit;
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		// Casts along this object's forward axis for up to 100 units. A hit on InventoryObject or
		// PausePanel sets sendCommand, which keeps the current selection.
		if (Physics.Raycast(ElementSelector.instance.LocalInputPosition(PowerupInventory.Instance.levelCam), fwd, out hit, 100)){
			if(hit.transform.gameObject.name == "InventoryObject" || hit.transform.gameObject.name == "PausePanel"){
				sendCommand = true;
			}

		}
		
		if(!sendCommand)
		{
			// Clears the selection only if something is selected; the method still returns false.
			if(GameController.Instance.GetSelected() > 0)
			{
				GameController.Instance.NothingSelected(selectionPoint);
			}
		}
		
		return false;
	}
}
