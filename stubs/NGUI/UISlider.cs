// Stand-in for NGUI's UISlider (NGUI is not available here): a progress bar the pointer drags along its widget's width; release runs onDragFinished.
using UnityEngine;

public class UISlider : UIProgressBar
{
	void OnPress(bool isPressed)
	{
		if (isPressed) SetFromPointer();
		else if (onDragFinished != null) onDragFinished();
	}

	void OnDrag(Vector2 delta) { SetFromPointer(); }

	// The value is where the pointer lies across the widget (centre pivot), measured through the event camera.
	void SetFromPointer()
	{
		UIWidget w = GetComponent<UIWidget>();
		Camera cam = UICamera.currentCamera;
		if (w == null || cam == null) return;
		Vector3 world = cam.ScreenToWorldPoint(Input.mousePosition);
		Vector3 local = transform.InverseTransformPoint(world);
		value = local.x / w.width + 0.5f;
	}
}
