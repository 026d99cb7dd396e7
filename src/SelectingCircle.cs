/*
 * Draws the drag-selection circle: it follows ElementSelector's drag start, drag and hide events,
 * redraws at the drag position and size, and, when counterOn, turns the count labels with the drag
 * direction. AnimateFromOriginToDestination collapses the last drawn circle onto a point, then
 * fires the hide event. CreatePoints fills from, so Start must allocate it first.
 */
using UnityEngine;

public class SelectingCircle : MonoBehaviour {

	
	
	
	public int segments = 20;
	public LineRenderer _line;
	public float _radius = 20f;
	public static SelectingCircle instance;

	private Vector3 to;
	private Vector3[] from;
	public float counter = 0;
	public float duration;
	public float progress;
	public bool circleOn = false;

	

	void Start(){
		instance = this;
		

		ElementSelector.instance.dragSelectionHandler += UpdateSelectionCircle;
		ElementSelector.instance.dragStartHandler += RevealSelectionCircle;
		ElementSelector.instance.hideCircleHandler += HideSelectionCircle;
		

		_line = this.gameObject.GetComponent<LineRenderer>();
		_line.useWorldSpace = true;
		_line.SetVertexCount(segments + 1);
		from = new Vector3[segments + 1];
		CreatePoints();
	}
	
	/// <summary>
	/// With duration 0.5, after 0.25 s progress is 0.5 and each point sits halfway to the
	/// destination; Lerp clamps progress above 1, so the final frame draws every point on the
	/// destination.
	/// </summary>
	void Update(){
		if(circleOn){
			counter += Time.deltaTime;
			progress = (counter / duration);
			for(int i=0;i<segments+1; i++){
				Vector3 pos = Vector3.Lerp(from[i], to, progress);
				_line.SetPosition(i, pos);
			}

			if(progress>1f){
				circleOn = false;
				if(ElementSelector.instance.hideCircleHandler!=null)
				{
					ElementSelector.instance.hideCircleHandler();
				}
			}
		}
	}

	public void RevealSelectionCircle ()
	{
		if (GameController.GamePaused) {
			return;
		}
		_line.enabled = true;
	}
	
	public void HideSelectionCircle ()
	{
		_line.enabled = false;
	}
	
	public void UpdateSelectionCircle (Vector3 selectionPosition, float selectionRadius)
	{
		if (GameController.GamePaused) {
			return;
		}
		transform.position = selectionPosition;
		// The event carries a squared radius, as UnitSelection's handler names it: 400 gives a
		// radius of 20.
		_radius = Mathf.Sqrt (selectionRadius);
		CreatePoints ();
		if(GameController.Instance.counterOn){
			// Drag angle in degrees from +y toward +x: dragging from (0,0) to (1,0) gives Atan2(1,
			// 0) = 90, so the labels turn to 45 and the colour labels to -45.
			float dragDirection = Mathf.Atan2((ElementSelector.instance._dragStartPoint.x - selectionPosition.x)*-1,(ElementSelector.instance._dragStartPoint.y - selectionPosition.y)) * 180 / Mathf.PI;
			Vector3 angles = new Vector3(0, 0, dragDirection - 45);
			ElementSelector.instance.UnitsSelectedLabels.transform.localEulerAngles = angles;
			angles.z = angles.z * -1;
			ElementSelector.instance.redUnits.gameObject.transform.localEulerAngles = angles;
			ElementSelector.instance.blueUnits.gameObject.transform.localEulerAngles = angles;
			ElementSelector.instance.greenUnits.gameObject.transform.localEulerAngles = angles;
			ElementSelector.instance.orangeUnits.gameObject.transform.localEulerAngles = angles;
		}
	}
	
	void CreatePoints ()
	{
		const float lineZ = -1f;
		float x;
		float y;
		float angle = 20f;
		Vector3 pos = transform.position;
		
		for(int i = 0;i<segments+1;i++)
		{
			x = Mathf.Sin (Mathf.Deg2Rad * angle) * _radius;
			y = Mathf.Cos (Mathf.Deg2Rad * angle) * _radius;
			_line.SetPosition(i,pos + new Vector3(x,y,lineZ));
			angle += (360f / segments);
			from[i] = pos + new Vector3(x,y,lineZ);
		}
	}

	public void AnimateFromOriginToDestination(Vector3 destination){
		RevealSelectionCircle();
		counter = 0;
		circleOn = true;
		to = destination;
	}
}
