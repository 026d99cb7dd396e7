// Stand-in for NGUI's UIButton (NGUI is not available here): runs its onClick EventDelegates when clicked, tints its widget by state, and can be disabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] string mNormalSprite;

	bool mInit;
	Color mDefaultColor = Color.white;

	/// <summary>The widget's colour when idle; read from the widget on first use, as NGUI does.</summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; if (isEnabled) Tint(value); }
	}

	/// <summary>The sprite shown when idle, put on the UISprite of this object.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sp = GetComponent<UISprite>();
			if (sp != null) sp.spriteName = value;
		}
	}

	/// <summary>
	/// Enabled component and an enabled collider. A button carrying no collider at all counts as enabled
	/// (scenes here are built without art); setting false then disables the component.
	/// </summary>
	public bool isEnabled
	{
		get { return enabled && UICamera.CollidersEnabled(gameObject); }
		set
		{
			if (isEnabled == value) return;
			Collider c = GetComponent<Collider>();
			Collider2D c2 = GetComponent<Collider2D>();
			if (c == null && c2 == null) enabled = value;
			if (c != null) c.enabled = value;
			if (c2 != null) c2.enabled = value;
			Tint(value ? defaultColor : disabledColor);
		}
	}

	void Init()
	{
		if (mInit) return;
		mInit = true;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) mDefaultColor = w.color;
	}

	void Tint(Color c)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = c;
	}

	void OnPress(bool isPressed)
	{
		if (isEnabled) Tint(isPressed ? pressed : defaultColor);
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
