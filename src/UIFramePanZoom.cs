/*
 * Pans and zooms either the main camera or a UIScrollView frame, chosen by inputTargetType. Start
 * maps the runtime platform to an input mode and applies the start zoom. Update then sends each
 * frame's input to touch, or to mouse and keyboard handlers. It skips this when there is no
 * GameController, when the game is paused, or when the level file is "Level 1". Zoom paths write
 * the shared _currentScale and pass it to UpdateZoom. Most pan paths go through UpdatePan. Two
 * coroutines provide a timed zoom ease and a noise-based camera shake.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIFramePanZoom : MonoBehaviour 
{
	public UIScrollView target;
	public TargetType inputTargetType;
	
	public enum InputPlatform
	{
		Mobile,
		Web,
		Desktop
	}
	
	public enum TargetType
	{
		MainCamera,
		UIFrame
	}
	
	public float panSpeed = 1;
	private float _panSpeedMod;
	
	public float zoomSpeed = 1;
	public float zoomMinScale = 5;
	public float zoomMaxScale = 40;
	public float zoomStartScale = 20;
	public float scrollWheelIncrement = 5;
	
	/// <summary>
	/// Shared zoom value: orthographic size, field of view or frame scale, depending on target and
	/// camera.
	/// </summary>
	private float _currentScale = 1;
	
	private Vector2 _prevPosition = Vector2.zero;
	private Vector2 _currPosition = Vector2.zero;
	
	[SerializeField] private GameScreen loadScreen;
	
	public bool cameraShake;
	public AnimationCurve cameraShakeCurve;
	public float cameraShakeGain;
	public float cameraShakeFrequency;
	public GameObject cameraShakeObject;
	
	public Camera _mainCamera;
	public Camera healthCamera;
 	public Camera restCamera;
	
	private InputPlatform _platform;
	private Vector3 _initPosition;
	
	void Start()
	{		
		switch(Application.platform)
		{
			case RuntimePlatform.Android:
			// On Android, pan and zoom speeds are doubled once at start.
			panSpeed *= 2;
			zoomSpeed *= 2;
			_platform = InputPlatform.Mobile;
			break;
			
			case RuntimePlatform.IPhonePlayer:
			_platform = InputPlatform.Mobile;
			break;
			
			case RuntimePlatform.WP8Player:
			_platform = InputPlatform.Mobile;
			break;
			
			case RuntimePlatform.WindowsWebPlayer:
			_platform = InputPlatform.Web;
			break;
			
			case RuntimePlatform.OSXWebPlayer:
			_platform = InputPlatform.Web;
			break;
			
			default:
			_platform = InputPlatform.Desktop;
			break;
		}
		
		_currentScale = zoomStartScale;
		// Overwrites any camera set in the inspector. The start position is recorded after the
		// first zoom, for SetToDefaultPosition.
		_mainCamera = Camera.main;
		UpdateZoom(_currentScale);
		_initPosition = _mainCamera.transform.position;
	}
	
	void Update() 
	{
		
		if(GameController.Instance == null)
			return;
		
		if(GameController.GamePaused)
			return;
		
		if(GameController.Instance.currentLevel != null && GameController.Instance.currentLevel.levelFileName == "Level 1")
			return;

		switch(_platform)
		{
			case InputPlatform.Mobile:
				// Touch input is handled only with exactly two fingers down.
				if(Input.touchCount == 2)
				{
					MobileZoom();
					MobilePan();
				}
				break;
				
			case InputPlatform.Web:
			
				MousePan();
				KeyboardPan();
				MouseZoom();
				KeyboardZoom();
				break;
				
			case InputPlatform.Desktop:
			
				MousePan();
				KeyboardPan();
				MouseZoom();
				KeyboardZoom();
				break;
		}
	}
	
	private void MouseZoom()
	{
		if(Input.GetAxis("Mouse ScrollWheel") != 0 && MouseInBounds())
		{
			// Scrolling up gives a positive axis, which lowers the scale and zooms in. Axis 0.1,
			// zoomSpeed 1 and increment 5 take 20 to 19.5, clamped to 5..40.
			_currentScale = Mathf.Clamp(_currentScale + (-Input.GetAxis("Mouse ScrollWheel") * zoomSpeed * scrollWheelIncrement), zoomMinScale, zoomMaxScale);
			UpdateZoom(_currentScale);
		}
	}
	
	private void MousePan()
	{
		if(Input.GetMouseButton(1)) //right mouse down
		{
			// Resetting on the press frame keeps the first drag frame from jumping.
			if(Input.GetMouseButtonDown(1))
			{
				_prevPosition = Input.mousePosition;
			}
			
			_currPosition = Input.mousePosition;
			// Dragging moves the camera against the mouse. Multiplying by orthographic size pans
			// further in world units when zoomed out.
			UpdatePan((_prevPosition - _currPosition) * _mainCamera.orthographicSize);
			_prevPosition = _currPosition;
		}
	}
	
	private bool MouseInBounds()
	{
		// Both values are in viewport coordinates, so the check respects a camera covering only
		// part of the screen.
		return _mainCamera.rect.Contains(_mainCamera.ScreenToViewportPoint(Input.mousePosition));
	}
	
	private void KeyboardZoom()
	{
		if(Input.GetKey(KeyCode.Plus) || Input.GetKey(KeyCode.Equals) || Input.GetKey(KeyCode.KeypadPlus))
		{
			// Changes by zoomSpeed each frame the key is held, not scaled by frame time.
			_currentScale = Mathf.Clamp(_currentScale - zoomSpeed, zoomMinScale, zoomMaxScale);
			UpdateZoom(_currentScale);
		}
		else if(Input.GetKey(KeyCode.Minus) || Input.GetKey(KeyCode.KeypadMinus))
		{
			_currentScale = Mathf.Clamp(_currentScale + zoomSpeed, zoomMinScale, zoomMaxScale);
			UpdateZoom(_currentScale);
		}
	}	
	
	private void KeyboardPan()
	{		
		_panSpeedMod += Time.deltaTime;
		
		Vector3 delta = Vector3.zero;
	
		if(Input.GetKey(KeyCode.UpArrow))
		{
			// Keyboard pan translates the camera directly by panSpeed per frame. It does not go
			// through UpdatePan, so it neither cancels a move-to nor affects a UIFrame target.
			delta += Vector3.up * panSpeed;
		}
		
		if(Input.GetKey(KeyCode.DownArrow))
		{
			delta += Vector3.down * panSpeed;
		}
		
		if(Input.GetKey(KeyCode.RightArrow))
		{
			delta += Vector3.right * panSpeed;
		}
		
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			delta += Vector3.left * panSpeed;
		}
		
		if(delta == Vector3.zero)
		{
			_panSpeedMod = 0;
		}
		else
		{
			_mainCamera.transform.Translate(delta);
		}
	}
	
	private bool KeyDownDetected()
	{
		return Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow);
	}
	
	
	void MobileZoom()
	{
		if(Input.touchCount == 2)
		{
			// Both touches must be in the Moved phase for zoom or pan to apply.
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				if(Input.GetTouch(1).phase == TouchPhase.Moved)
				{
					Touch touch0 = Input.GetTouch(0);
					Touch touch1 = Input.GetTouch(1);
					
					Vector2 currPos = touch0.position - touch1.position;
					// Rebuilds last frame's finger separation by subtracting each touch's delta. A
					// pinch from 200 to 180 pixels gives diff 20; with zoomSpeed 1 and size 20,
					// the scale rises by 1 (zoom out).
					Vector2 prevPos = touch0.position - touch0.deltaPosition - (touch1.position - touch1.deltaPosition);
					
					float diff = prevPos.magnitude - currPos.magnitude;
					
					_currentScale += diff * (zoomSpeed / _mainCamera.orthographicSize);
					_currentScale = Mathf.Clamp(_currentScale, zoomMinScale, zoomMaxScale);
					UpdateZoom(_currentScale);
					
					// The two-finger pan moves by the sum of both fingers' deltas.
					Vector2 totalDelta = touch0.deltaPosition + touch1.deltaPosition;
					UpdatePan(-totalDelta * _mainCamera.orthographicSize);
				}
			}
		}
	}
	
	void MobilePan()
	{
		
	}
	
	/// <summary>
	/// After 0.6 seconds, jumps the zoom by amount and eases back to the original size. With
	/// original 20 and amount 5, it jumps to 25 and lerps back. The loop ends when the size rounds
	/// to 20.00. An amount of 0 skips both loops.
	/// </summary>
	public IEnumerator ZoomStart(float amount)
	{
		yield return new WaitForSeconds(0.6f);
		
		
		float i = 0;
		float zoom = 0;
		
		float originalZoom = _mainCamera.orthographicSize;
		float zoomAdjust = originalZoom + amount;
		UpdateZoom(zoomAdjust);
		
		if(amount > 0)
		{
			while(Math.Round(_mainCamera.orthographicSize, 2) > Math.Round(zoomAdjust - amount, 2))
			{
				// i/1.5 reaches 1 after 1.5 seconds; Lerp clamps there to exactly the original
				// size, which ends the loop.
				zoom = Mathf.Lerp(zoomAdjust, originalZoom, i/1.5f);
				
				UpdateZoom(zoom);
				i += Time.deltaTime;
				yield return null;
			}
		}
		
		if(amount < 0)
		{
			// Amount is negative here, so the camera eases back up to the original size, rounded as
			// above.
			while(Math.Round(_mainCamera.orthographicSize, 2) < Math.Round(zoomAdjust - amount, 2))
			{
				zoom = Mathf.Lerp(zoomAdjust, originalZoom, i/1.5f);
				
				UpdateZoom(zoom);
				i += Time.deltaTime;
				yield return null;
			}
		}
		
		// Syncs the shared scale so later input continues from the eased size.
		_currentScale = _mainCamera.orthographicSize;
	}
	
	private void UpdateZoom(float amt)
	{
		switch(inputTargetType) 
		{
			case TargetType.MainCamera:
				// Orthographic cameras keep the health and rest cameras at the same size.
				// Perspective cameras get amt as the main camera's field of view only.
				if(_mainCamera.isOrthoGraphic)
				{
					healthCamera.orthographicSize = amt;
					restCamera.orthographicSize = amt;
					_mainCamera.orthographicSize = amt;
				}
				else
				{
					_mainCamera.fieldOfView = amt;
				}
				break;
				
			case TargetType.UIFrame:
				target.transform.localScale = Vector3.one * amt;
				break;
		}
	}
	
	public void UpdatePan(Vector2 delta)
	{
		switch(inputTargetType) 
		{ 
		case TargetType.MainCamera:
			// Any pan through here cancels an active move-to in ElementSelector.
			if(ElementSelector.instance.CheckIfMoveTo())
				ElementSelector.instance.TurnOffMoveTo();
			
			// Uses a fixed factor rather than Time.deltaTime, so each call moves the same distance
			// whatever the frame time.
			_mainCamera.transform.Translate(delta * panSpeed * .0166f);
			break;
			
		case TargetType.UIFrame:
			// Divides by the root's x scale to turn the delta into the frame's own units.
			target.MoveRelative(delta / transform.root.localScale.x);
			break;
		}
	}
	
	public void SetToDefaultZoom()
	{
		_currentScale = zoomStartScale;
		UpdateZoom(zoomStartScale);
	}
	
	public void SetToDefaultPosition()
	{
		_mainCamera.transform.position = _initPosition;
	}
	
	private Vector2 GetTouchCurrentPosition(int touchIndex)
	{
        return UICamera.currentCamera.ScreenToWorldPoint(Input.GetTouch(touchIndex).position);
	}
	
	private Vector2 GetTouchPreviousPosition(int touchIndex)
	{
        return UICamera.currentCamera.ScreenToWorldPoint(Input.GetTouch(touchIndex).position - Input.GetTouch(touchIndex).deltaPosition);
	}
	
	private float GetTouchSpeed(int touchIndex)
	{
		Touch t = Input.GetTouch(touchIndex);
		// Pixels per second; a zero deltaTime gives infinity or NaN.
		return t.deltaPosition.magnitude / Input.GetTouch(touchIndex).deltaTime;
	}
	
	
    private Vector2 InputPosition
	{
        get
		{
			if(inputTargetType == TargetType.MainCamera)	
			{
				// Mobile returns the midpoint of two touches and needs both touches present, or
				// GetTouch fails.
				if(_platform == InputPlatform.Mobile)
				{
					Vector2 pos0 = _mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
					Vector2 pos1 = _mainCamera.ScreenToWorldPoint(Input.GetTouch(1).position);
					return (pos0 + pos1) / 2;
				}
				else
				{
					// A depth of 1 is given because ScreenToWorldPoint uses z as the distance from
					// the camera.
					return _mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
				}
			}
			else
			{
				if(_platform == InputPlatform.Mobile)
				{
		            Vector2 pos0 = UICamera.currentCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
		            Vector2 pos1 = UICamera.currentCamera.ScreenToWorldPoint(Input.GetTouch(1).position);
					return (pos0 + pos1) / 2;
				}
				else
				{
					return UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
				}
				
			}
		}
	}
    
	
	
	
	//camera shake
	public void ScreenShake()
	{
		// Stopping by name first restarts the shake rather than stacking two.
		StopCoroutine("CameraShake");
		StartCoroutine("CameraShake");
	}
	
	IEnumerator CameraShake()
	{
		Vector3 offset = Vector3.zero;
		
		// i advances by frame time until it reaches the curve's length, which for an
		// AnimationCurve is its key count.
		for(float i = 0; i < cameraShakeCurve.length; i += Time.deltaTime)
		{
			// Both axes sample the same noise, so the offset moves along a diagonal. Each value
			// maps from 0..1 to -1..1 and is scaled by gain times the curve at i.
			offset.x = Mathf.PerlinNoise(Time.time * cameraShakeFrequency, 0);
			offset.y = Mathf.PerlinNoise(Time.time * cameraShakeFrequency, 0);
			
			offset.x = offset.x * 2 - 1;
			offset.y = offset.y * 2 - 1;
			
			offset.x = offset.x * (cameraShakeGain * cameraShakeCurve.Evaluate(i));
			offset.y = offset.y * (cameraShakeGain * cameraShakeCurve.Evaluate(i));
			
			cameraShakeObject.transform.localPosition = offset;
			yield return null;
		}
	}
}
