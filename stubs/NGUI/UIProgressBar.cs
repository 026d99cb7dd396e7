// Stand-in for NGUI's UIProgressBar (NGUI is not available here): a 0..1 value that runs onChange (with `current` set) when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	/// <summary>The bar whose onChange delegates are running.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[System.NonSerialized] public OnDragFinished onDragFinished; // set by code, never by the scene
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (current != null) return; // no nested notification, as NGUI
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}

	/// <summary>NGUI redraws the foreground and thumb here; nothing is drawn.</summary>
	public void ForceUpdate() { }
}
