using UnityEngine;

/// <summary>
/// A button drawn by one UISprite (on the object or a child) whose sprite follows the button state:
/// default, hovered, pressed, and deactivated while the component is disabled.
/// </summary>
public class UITextureButton : MonoBehaviour
{
	[SerializeField]
	private string _defaultSpriteName;
	[SerializeField]
	private string _pressedSpriteName;
	[SerializeField]
	private string _hoverSpriteName;
	[SerializeField]
	private string _deactivatedSpriteName;

	private UISprite _buttonSprite;

	public string DefaultButtonTexture
	{
		get { return _defaultSpriteName; }
		set { _defaultSpriteName = value; }
	}

	public string PressedButtonTexture
	{
		get { return _pressedSpriteName; }
		set { _pressedSpriteName = value; }
	}

	public string HoverButtonTexture
	{
		get { return _hoverSpriteName; }
		set { _hoverSpriteName = value; }
	}

	public string DeactivatedButtonTexture
	{
		get { return _deactivatedSpriteName; }
		set { _deactivatedSpriteName = value; }
	}

	void OnEnable()
	{
		ShowSprite(_defaultSpriteName);
	}

	void OnDisable()
	{
		ShowSprite(_deactivatedSpriteName);
	}

	void OnHover(bool isOver)
	{
		if (!enabled) return;
		ShowSprite(isOver ? _hoverSpriteName : _defaultSpriteName);
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		ShowSprite(isPressed ? _pressedSpriteName : _defaultSpriteName);
	}

	/// <summary>
	/// An unset sprite name leaves the sprite as it is.
	/// </summary>
	void ShowSprite(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName)) return;
		if (_buttonSprite == null)
		{
			_buttonSprite = GetComponentInChildren<UISprite>();
		}
		_buttonSprite.spriteName = spriteName;
	}
}
