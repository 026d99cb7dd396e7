/*
 * Draws a circle outline around this object's position with a LineRenderer; UpdateSelectionCircle
 * stores the radius and rebuilds the points.
 */
using UnityEngine;

public class DrawSelectionCircle : MonoBehaviour {

	
	
	
	public int segments = 20;
	public LineRenderer _line;
	
	private float _radius = 20f;
	
	void Awake(){
		_line.useWorldSpace = true;
		_line.SetVertexCount(segments + 1);
		_line.SetWidth(0.5f,0.5f);
	}
	
	
	public void RevealSelectionCircle ()
	{
		_line.enabled = true;
	}
	
	public void HideSelectionCircle ()
	{
		_line.enabled = false;
	}
	
	public void UpdateSelectionCircle (Vector2 selectionPosition, float selectionRadius)
	{
		_radius = selectionRadius;
		CreatePoints ();
	}
	
	void CreatePoints ()
	{
		const float lineZ = -1;
		float x;
		float y;
		float angle = 20f;
		Vector3 pos = transform.position;
		
		// segments + 1 points close the loop: 20 segments give 18-degree steps from 20 to 380
		// degrees, so the last point meets the first.
		for(int i = 0;i<segments+1;i++)
		{
			x = Mathf.Sin (Mathf.Deg2Rad * angle) * _radius;
			y = Mathf.Cos (Mathf.Deg2Rad * angle) * _radius;
			_line.SetPosition(i,pos + new Vector3(x,y,lineZ));
			angle += (360f / segments);
		}
	}
}
