// Stand-in for NGUI's UIInput (NGUI is not available here): a text field whose value shows on its label; onChange and onSubmit run with `current` set.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose delegates are running.</summary>
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (label != null) label.text = value;
			if (value == mValue) return;
			mValue = value;
			Run(onChange);
		}
	}

	/// <summary>What pressing Return in the field does: runs onSubmit.</summary>
	public void Submit() { Run(onSubmit); }

	void Run(List<EventDelegate> list)
	{
		UIInput prev = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = prev; }
	}
}
