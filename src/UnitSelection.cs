/*
 * Turns ElementSelector's drag events into unit selection. During a drag, the drag handler records
 * the circle's centre and squared radius, and FixedUpdate queries the 2D colliders inside that
 * circle each physics step, refreshes the four per-colour level labels and passes the player's
 * units to GameController. At drag end the query runs once more, splitting edge units above level
 * 1, and reports either a selection or nothing selected. Offline the player's units are blue;
 * online they follow the player number.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitSelection : MonoBehaviour
{	
	/// <summary>
	/// ElementSelector.instance must already exist when this runs, since the three drag handlers
	/// are attached here.
	/// </summary>
	void Start ()
	{
		ElementSelector.instance.dragStartHandler += SelectionDragStart;
		ElementSelector.instance.dragSelectionHandler += SelectionDrag;
		ElementSelector.instance.dragEndHandler += SelectionDragEnd;
	}
	
	
	/// <summary>
	/// Last circle centre and squared radius from the drag event; both the per-step update and the
	/// drag end rebuild the selection from these, so while paused they keep their last values.
	/// </summary>
	private Vector3 _selectionPoint;
	private float _sqrSelectionRadius;
	private bool dragging = false;
	private List<BasicUnit> selectedUnits;
	
	
	void FixedUpdate ()
	{
		// This check comes first because the next condition reads the instance.
		if(GameController.Instance == null)
		{
			return;
		}
		if (!GameController.Instance.gameInProgress || GameController.GamePaused || !dragging) 
		{
			return;
		}
		
		// The selection and every count are rebuilt from scratch on each physics step of a drag.
		selectedUnits = new List<BasicUnit>();
		
		
		// OverlapCircleAll needs a true radius, so the squared value is rooted: 25 becomes 5.
		float selectionRadius = Mathf.Sqrt (_sqrSelectionRadius);
		
		Collider2D[] colliders = Physics2D.OverlapCircleAll (_selectionPoint, selectionRadius);
        int ownUnitCount = 0;
        int greenUnitCount = 0;
        int redUnitCount = 0;
        int orangeUnitCount = 0;
        int totalBlueUnitCount = 0;
		for (int i = 0; i < colliders.Length; i++) {
			BasicUnit selection = colliders [i].GetComponent<BasicUnit> ();
			if (selection) {
                if (!GameController.Instance.onlineMode)
                {
                    if (selection.gameObject.tag == "BlueUnit")
                    {
                        // The blue label counts levels, including powered units. Only unpowered
                        // units join the selection, and ownUnitCount counts those units one each.
                        totalBlueUnitCount += selection.Level;
                        if (selection.power == BasicUnit.Power.None)
                        {
                            ownUnitCount++;
                            selectedUnits.Add(selection);
                        }
                    }

                    // Enemy colours add their levels to their own labels only; none of them joins
                    // the selection.
                    if (selection.gameObject.tag == "RedUnit")
                    {
                        redUnitCount += selection.Level;
                    }
                    if (selection.gameObject.tag == "GreenUnit")
                    {
                        greenUnitCount += selection.Level;
                    }
                    if (selection.gameObject.tag == "OrangeUnit")
                    {
                        orangeUnitCount += selection.Level;
                    }
                }
                else if(GameController.Instance.onlineMode)
                {
                    // Online, player numbers 1 to 4 map to blue, red, green and orange, and only
                    // unpowered units of the player's colour join. The label counters stay zero
                    // here, so online all four labels are hidden.
                    if (selection.gameObject.tag == "BlueUnit" && PvpController.Instance.Player == 1 && selection.power == BasicUnit.Power.None)
                    {
                        ownUnitCount++;
                        selectedUnits.Add(selection);
                    }
                    else if (selection.gameObject.tag == "RedUnit" && PvpController.Instance.Player == 2 && selection.power == BasicUnit.Power.None)
                    {
                        ownUnitCount++;
                        selectedUnits.Add(selection);
                    }
                    else if (selection.gameObject.tag == "GreenUnit" && PvpController.Instance.Player == 3 && selection.power == BasicUnit.Power.None)
                    {
                        ownUnitCount++;
                        selectedUnits.Add(selection);
                    }
                    else if (selection.gameObject.tag == "OrangeUnit" && PvpController.Instance.Player == 4 && selection.power == BasicUnit.Power.None)
                    {
                        ownUnitCount++;
                        selectedUnits.Add(selection);
                    }
                }
			}
		}

        // A label shows its level total only when above zero; blue units of level 3 and 2 show 5.
        if (totalBlueUnitCount > 0)
        {
            ElementSelector.instance.blueUnits.enabled = true;
            ElementSelector.instance.blueUnits.text = totalBlueUnitCount.ToString();
        }
        else
            ElementSelector.instance.blueUnits.enabled = false;

        if (greenUnitCount > 0)
        {
            ElementSelector.instance.greenUnits.enabled = true;
            ElementSelector.instance.greenUnits.text = greenUnitCount.ToString();
        }
        else
            ElementSelector.instance.greenUnits.enabled = false;

        if (redUnitCount > 0)
        {
            ElementSelector.instance.redUnits.enabled = true;
            ElementSelector.instance.redUnits.text = redUnitCount.ToString();
        }
        else
            ElementSelector.instance.redUnits.enabled = false;

        if (orangeUnitCount > 0)
        {
            ElementSelector.instance.orangeUnits.enabled = true;
            ElementSelector.instance.orangeUnits.text = orangeUnitCount.ToString();
        }
        else
            ElementSelector.instance.orangeUnits.enabled = false;
        
        // The second test also passes an empty list on when GameController's GetSelected returns
        // above zero.
        if (selectedUnits.Count > 0 || GameController.Instance.GetSelected() > 0)
        {
            GameController.Instance.UnitsSelected(selectedUnits);
        }
		
	}

	void SelectionDragStart(){
		dragging = true;
	}
	
	void SelectionDrag (Vector3 selectionPoint, float sqrSelectionRadius)
	{
		// Updates are ignored while no game runs or it is paused, leaving the last centre and
		// radius in place.
		if (!GameController.Instance.gameInProgress || GameController.GamePaused) 
		{
			return;
		}
		
		_selectionPoint = selectionPoint;
		_sqrSelectionRadius = sqrSelectionRadius;
	}
	
	void SelectionDragEnd ()
	{
		// Cleared before the early return so the per-step update stops even when the drag end is
		// otherwise ignored, as while a power-up is dragged.
		dragging = false;
		if (!GameController.Instance.gameInProgress || GameController.GamePaused || PowerupInventory.Instance.draggingPowerup) 
		{
			return;
		}
		
		// This local hides the field of the same name, so the field keeps what the last physics
		// step built.
		List<BasicUnit> selectedUnits = new List<BasicUnit> ();
		
		
		float selectionRadius = Mathf.Sqrt (_sqrSelectionRadius);
		
		Collider2D[] colliders = Physics2D.OverlapCircleAll (_selectionPoint, selectionRadius);
        int ownUnitCount = 0;
		for (int i = 0; i < colliders.Length; i++) {
			BasicUnit selection = colliders [i].GetComponent<BasicUnit> ();
			if (selection) {
				// Offline only unpowered blue units are taken; online, unpowered units of the
				// player's colour.
				if(selection.gameObject.tag == "BlueUnit" && !GameController.Instance.onlineMode && selection.power == BasicUnit.Power.None)
                {
                    ownUnitCount++;
                    Vector3 diff = (selection.transform.position - _selectionPoint);
                    float selectionUnitCenterDistance = Mathf.Sqrt(diff.sqrMagnitude);
                    // Splits level-above-1 units whose centre lies within half their x scale of
                    // the edge or beyond: with radius 10 and scale 2, a centre 9.5 away gives -0.5
                    // > -1 and splits, one 8 away gives -2 and does not. The unit is still added
                    // afterwards.
                    if ((selectionUnitCenterDistance - selectionRadius) > -selection.transform.localScale.x / 2 && selection.Level > 1)
                    {
                        selection.Split(_selectionPoint);
                    }
                    selectedUnits.Add(selection);
                }
                else if(GameController.Instance.onlineMode && selection.power == BasicUnit.Power.None)
                {
                    if (selection.gameObject.tag == "BlueUnit" && PvpController.Instance.Player == 1)
                    {
                        ownUnitCount++;
                        Vector3 diff = (selection.transform.position - _selectionPoint);
                        float selectionUnitCenterDistance = Mathf.Sqrt(diff.sqrMagnitude);
                        if ((selectionUnitCenterDistance - selectionRadius) > -selection.transform.localScale.x / 2 && selection.Level > 1)
                        {
                            selection.Split(_selectionPoint);
                        }
                        selectedUnits.Add(selection);
                    }
                    else if (selection.gameObject.tag == "RedUnit" && PvpController.Instance.Player == 2)
                    {
                        ownUnitCount++;
                        Vector3 diff = (selection.transform.position - _selectionPoint);
                        float selectionUnitCenterDistance = Mathf.Sqrt(diff.sqrMagnitude);
                        if ((selectionUnitCenterDistance - selectionRadius) > -selection.transform.localScale.x / 2 && selection.Level > 1)
                        {
                            selection.Split(_selectionPoint);
                        }
                        selectedUnits.Add(selection);
                    }
                    else if (selection.gameObject.tag == "GreenUnit" && PvpController.Instance.Player == 3)
                    {
                        ownUnitCount++;
                        Vector3 diff = (selection.transform.position - _selectionPoint);
                        float selectionUnitCenterDistance = Mathf.Sqrt(diff.sqrMagnitude);
                        if ((selectionUnitCenterDistance - selectionRadius) > -selection.transform.localScale.x / 2 && selection.Level > 1)
                        {
                            selection.Split(_selectionPoint);
                        }
                        selectedUnits.Add(selection);
                    }
                    else if (selection.gameObject.tag == "OrangeUnit" && PvpController.Instance.Player == 4)
                    {
                        ownUnitCount++;
                        Vector3 diff = (selection.transform.position - _selectionPoint);
                        float selectionUnitCenterDistance = Mathf.Sqrt(diff.sqrMagnitude);
                        if ((selectionUnitCenterDistance - selectionRadius) > -selection.transform.localScale.x / 2 && selection.Level > 1)
                        {
                            selection.Split(_selectionPoint);
                        }
                        selectedUnits.Add(selection);
                    }
                }
				
			}
		}

		// A non-empty result plays the pick-up sound and is reported as the selection and to the
		// tutorial as a count; an empty one is reported as nothing selected at the zero vector.
		if (selectedUnits.Count > 0) {
            AudioPlayback.PlaySoundEffect(LookAndFeelController.TakeUpSound);
            GameController.Instance.UnitsSelected(selectedUnits);
            GameController.Instance.UnitsSelectedForTutorial(selectedUnits.Count);
        }
        else
            GameController.Instance.NothingSelected(Vector3.zero);
        

		
	}
}
