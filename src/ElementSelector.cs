/*
 * Turns NGUI mouse and touch events into unit selection, area selection by dragging, and a
 * press-hold-drag gesture that sets where a base sends its units. Start makes this object NGUI's
 * generic event handler, so OnPress, OnClick, OnDragStart, OnDrag and OnDragEnd receive input and
 * share the drag points, selectedBase and the _resetSpawnDestination and _settingSpawnDestination
 * flags. The destination gesture runs in order: OnPress on an own base starts
 * BaseDestinationDelay, the delay arms the target marker, OnDragStart enters setting mode, OnDrag
 * moves the marker, and OnDragEnd commits spawnDest. Hit testing and circle drawing are left to
 * the assignable delegates, while Vectrosity lines draw the route. The static instance exposes the
 * selection and the input position to other code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ElementSelector : MonoBehaviour
{
	public GameScreen							gameplayScreen;

    /// <summary>
    /// NGUICollisionCheck selects NGUI's hovered object by tag and converts input through
    /// UICamera.currentCamera. ReportSelectionArea forwards clicks to clickSelectionHandler and
    /// converts input through Camera.main.
    /// </summary>
    public enum SelectionStyle { NGUICollisionCheck, ReportSelectionArea }

	/// <summary>
	/// The bool result means something was hit. OnPress and OnClick read selectedBase only after a
	/// true result, and OnDragEnd reads it after calling this handler.
	/// </summary>
	public delegate bool ClickSelectionHandler 	(Vector3 selectionPoint, bool selectBase = false, bool sendCommand = false);
	public delegate void DragSelectionHandler 	(Vector3 selectionPoint, float selectionRadius);
	public delegate void DragStartHandler	 	();
	public delegate void DragEndHandler		 	();
	public delegate void SelectBase				();
	public delegate void HideCircleHandler		();
	public delegate void PowerupHandler			();

	/// <summary>
	/// Tags that NGUI-style selection accepts. With an empty list, click selection in that style
	/// does nothing and drag-end logs an error.
	/// </summary>
	public List<string> selectItemsWithTag;

	/// <summary>
	/// Replaced with a new array on each change rather than edited in place. It starts empty in
	/// Awake.
	/// </summary>
	public GameObject[] selectedObjects;
	
	public Base selectedBase;
	public Base lastSelectedBase;
    public GameObject UnitsSelectedLabels;
    public UILabel redUnits;
    public UILabel blueUnits;
	public UILabel greenUnits;
    public UILabel orangeUnits;

    /// <summary>
    /// The z rotations of the four unit-count labels, captured in Start.
    /// </summary>
    [HideInInspector]
    public float blueZ;
    [HideInInspector]
    public float redZ;
    [HideInInspector]
    public float greenZ;
    [HideInInspector]
    public float orangeZ;
    [HideInInspector]
    public Transform blueT;
    [HideInInspector]
    public Transform redT;
    [HideInInspector]
    public Transform greenT;
    [HideInInspector]
    public Transform orangeT;
	
	public SelectionStyle selectionStyle;
	public bool selectFromMainCamera;
	public bool tapToSelect = true;

	/// <summary>
	/// Decides whether InputPosition and LocalInputPosition read touch 0 or the mouse.
	/// </summary>
	private bool _onMobileDevice;
	private bool _ignoreInput;
	
	/// <summary>
	/// Set on press. Its midpoint with _currentDragPoint is the centre of the drag selection
	/// circle.
	/// </summary>
	public Vector3 _dragStartPoint;
	public Vector3 _currentDragPoint;
	/// <summary>
	/// The depth passed to ScreenToWorldPoint, so converted points land on the bases' plane. It
	/// keeps this value until SetCameraInputZValue finds a base.
	/// </summary>
	private float _cameraToTargetDistance = 50.0f;
	
	public GameController gamecontroller;

	public Transform selectionPositionIndicatorObject;

	public ClickSelectionHandler 	clickSelectionHandler;
	public SelectBase				selectBase;
	public DragSelectionHandler 	dragSelectionHandler;
	public DragStartHandler			dragStartHandler;
	public DragEndHandler			dragEndHandler;
	public HideCircleHandler		hideCircleHandler;
	/// <summary>
	/// Called in OnDragEnd instead of any other handling while a powerup is being dragged.
	/// </summary>
	public HideCircleHandler		powerupHandler;

	public GameObject moveDestinationParticle;
	public GameObject baseDestinationTarget;

	public static ElementSelector instance;

	/// <summary>
	/// True from the drag start on the armed target until the drag ends. While it is set, OnDrag
	/// moves the marker instead of the selection area.
	/// </summary>
	public bool _settingSpawnDestination;
	/// <summary>
	/// Set when BaseDestinationDelay has shown the target. The next drag start consumes it, or a
	/// click cancels the destination.
	/// </summary>
	private bool _resetSpawnDestination;
	
	/// <summary>
	/// Set when an own base is pressed. Update draws and rescales the route only while it is true.
	/// </summary>
	public bool baseMoveToSelection;
	/// <summary>
	/// Seconds a press must last before the target appears. OnClick, and a drag that starts
	/// earlier, stop the coroutine first.
	/// </summary>
	public float BaseDestinationDelayTime = 0.25f;

	public string playerColor;
	public Material defaultDestIcon;
	public Material blueDestIcon;
	public Material redDestIcon;
	public Material greenDestIcon;
	public Material orangeDestIcon;

	public Material lineMaterial;
	public Material lineMaterialNeutral;
	public Material lineMaterialOriginal;
	public Material baseCircleMaterial;

	public Material lineMaterialStreak;
	public Material lineMaterialStreakBlue;
	public Material lineMaterialStreakRed;
	public Material lineMaterialStreakGreen;
	public Material lineMaterialStreakOrange;

	public Material gunLineMaterial;

	public float lineAnimationSpeed = 5.0f;
	public float lineTextureScale = 1.0f;
	public float linePixelWidth = 20f;
	/// <summary>
	/// Shared by baseLine and baseStreak and passed to CreateLineStreak. Element 0 is the base
	/// position and element 1 is the pointer.
	/// </summary>
	public Vector3[] linePoints = new Vector3[2];
	/// <summary>
	/// The 40 points of the circle built in CreateBaseCircle.
	/// </summary>
	public Vector3[] baseCirclePoints = new Vector3[40];
	public Vectrosity.VectorLine baseLine;
	public Vectrosity.VectorLine baseStreak;
	public Vectrosity.VectorLine baseCircle;
	
	/// <summary>
	/// Cached half of the main camera's orthographic size, so the marker is rescaled only when the
	/// zoom changes.
	/// </summary>
	private float baseDestinationSize = 10.0f;

	/// <summary>
	/// The screen width at Start, used as the reference for scaling line width.
	/// </summary>
	private float screenWidth;
	private float screenWidthChange;


	/// <summary>
	/// Sets instance early so that other scripts' Start can use the static members. The selection
	/// starts empty, and the marker uses Blue until InitPvp runs.
	/// </summary>
	void Awake ()
	{
		instance = this;
		selectedObjects = new GameObject[] { };

		_onMobileDevice = Application.platform == RuntimePlatform.IPhonePlayer ||
						  Application.platform == RuntimePlatform.Android ||
						  Application.platform == RuntimePlatform.WP8Player;

		playerColor = "Blue";
		baseDestinationTarget.renderer.material = CheckPlayerColorReturnMaterial (playerColor);
	}

	/// <summary>
	/// Caches the label transforms, hooks up input and the destination-particle event, then builds
	/// the lines and hides them until a base is pressed.
	/// </summary>
	void Start ()
    {
       

        blueT = blueUnits.gameObject.transform;
        blueZ = blueT.localEulerAngles.z;
        redT = redUnits.gameObject.transform;
        redZ = redT.localEulerAngles.z;
        orangeT = orangeUnits.gameObject.transform;
        orangeZ = orangeT.localEulerAngles.z;
        greenT = greenUnits.gameObject.transform;
        greenZ = greenT.localEulerAngles.z;

		// NGUI sends its input events to this object, which is how the On* methods below are
		// called.
		UICamera.genericEventHandler = gameObject;
        gamecontroller.destinationParticleSpawn += DestinationParticleSpawn;

		screenWidth = Screen.width;
		screenWidthChange = screenWidth;

		CreateVectorLineObject ();
		// Order 6 puts the marker above the lines, which CreateVectorLineObject gives order 5.
		baseDestinationTarget.renderer.sortingOrder = 6;
		baseLine.active = false;
		baseStreak.active = false;
		baseDestinationTarget.renderer.enabled = false;
	}

	/// <summary>
	/// Maps player numbers 1 to 4 to a colour, a streak material and a route material; any other
	/// number keeps the current settings. Players 2 to 4 tint the one shared neutral material.
	/// OnPress reassigns baseLine.material, so the choice reaches the route line.
	/// </summary>
	public void InitPvp ()
	{
		if (PvpController.Instance.Player == 1)
		{
			playerColor = "Blue";
			lineMaterialStreak = lineMaterialStreakBlue;
			lineMaterial = lineMaterialOriginal;
		}
		else if (PvpController.Instance.Player == 2)
		{	
			playerColor = "Red";
			lineMaterialStreak = lineMaterialStreakRed;
			lineMaterialNeutral.color = Color.red;
			lineMaterial = lineMaterialNeutral;
		}
		else if (PvpController.Instance.Player == 3)
		{	
			playerColor = "Green";
			lineMaterialStreak = lineMaterialStreakGreen;
			lineMaterialNeutral.color = Color.green;
			lineMaterial = lineMaterialNeutral;
		}
		else if (PvpController.Instance.Player == 4)
		{	
			playerColor = "Orange";
			lineMaterialStreak = lineMaterialStreakOrange;
			lineMaterialNeutral.color = new Color (1.0f, 0.5f, 0.0f, 1.0f);
			lineMaterial = lineMaterialNeutral;
		}

		baseDestinationTarget.renderer.material = CheckPlayerColorReturnMaterial (playerColor);
	}



	void Update ()
	{
		// The route and the marker are maintained only during a base gesture. The streak below is
		// drawn whenever it is active.
		if (baseMoveToSelection)
		{
			if (baseLine.active)
			{
				baseLine.Draw3D ();
				// Scrolls the dashed texture. For example, at Time.time 1.3 with speed 5, -6.5 % 1
				// gives -0.5, because the C# remainder keeps the sign.
				baseLine.textureOffset = (-Time.time * lineAnimationSpeed) % 1;
				
				if (screenWidthChange != Screen.width)
				{
					// Scales width with the screen. For example, 20 × 1920 / 1280 gives 30 pixels.
					baseLine.lineWidth = linePixelWidth * Screen.width/screenWidth;
					screenWidthChange = Screen.width;
				}
			}

			if (baseDestinationSize !=  (Camera.main.orthographicSize / 2))
			{
				// For example, an orthographic size of 8 gives the marker a uniform scale of 4.
				baseDestinationSize = Camera.main.orthographicSize / 2;
				baseDestinationTarget.transform.localScale = new Vector3 (baseDestinationSize, baseDestinationSize, baseDestinationSize);

			}
		}

		if (baseStreak.active)
		{
			baseStreak.Draw3D ();
			baseStreak.ResetTextureScale ();
		}
	}

	/// <summary>
	/// Raised through gamecontroller. It places the particle at the pointer and replays its colour
	/// tween from the start.
	/// </summary>
	void DestinationParticleSpawn ()
	{
        moveDestinationParticle.transform.position = InputPosition;
		moveDestinationParticle.gameObject.SetActive (true);
        moveDestinationParticle.GetComponent<TweenColor>().ResetToBeginning();
		moveDestinationParticle.GetComponent<TweenColor>().PlayForward();
	}

	/// <summary>
	/// Ignores right-button or multi-touch clicks.
	/// </summary>
	public void OnClick ()
    {
		if (_ignoreInput || Input.GetMouseButton (1) || Input.touchCount > 1)
			return;

		// A release before BaseDestinationDelayTime cancels the pending delay, so a quick tap
		// never arms the destination marker.
		StopCoroutine ("BaseDestinationDelay");

		// A click while the marker is armed but not yet dragged cancels the route. spawnDest
		// returns to the base's own local position, and the streak is destroyed only if a separate
		// destination existed.
		if (selectedBase != null && _resetSpawnDestination)
		{
			if (selectedBase.spawnDest != selectedBase.gameObject.transform.localPosition)
			{
				selectedBase.DestroyLineStreak ();
			}

            selectedBase.spawnDest = selectedBase.gameObject.transform.localPosition;
            selectedBase = null;

			_resetSpawnDestination = false;
			_settingSpawnDestination = false;
			baseDestinationTarget.renderer.enabled = false;
			if (GameController.Instance.tutorialMessage.text == LocalizationManager.instance.languages [LocalizationManager.instance.currentLanguage] ["drag_to_target"])
			{
				GameController.Instance.tutorialMessage.text = string.Empty;
			}
		}

		// Refreshes the depth before any InputPosition read below.
		SetCameraInputZValue ();
	
		if (selectionStyle == SelectionStyle.NGUICollisionCheck)
		{
			if (selectItemsWithTag.Count > 0)
			{
				if ((_onMobileDevice && Input.touchCount == 1) || Input.GetMouseButtonUp (0))
				{	
					// A tagged hovered object becomes the only selection, and the early return
					// skips unit tapping. A click on anything else clears the selection.
					if (UICamera.hoveredObject && selectItemsWithTag.Contains (UICamera.hoveredObject.tag))
					{
						// if the click target is different from the current selected object, select the new one
						if (selectedObjects.Length != 1 || UICamera.hoveredObject != selectedObjects[0])
						{
							selectedObjects = new GameObject[] { UICamera.hoveredObject };
						}

						return;
					}
					else if (selectedObjects.Length > 0)
					{
						selectedObjects = new GameObject[] { };
					}
				}
			}
		}
		else if ((_onMobileDevice && Input.touchCount == 1) || Input.GetMouseButtonUp (0))
		{
            clickSelectionHandler(InputPosition);
		}

		// Finds the 2D colliders within 0.1 units of the click.
		Collider2D[] cols = Physics2D.OverlapCircleAll (InputPosition, .1f);
        if (tapToSelect)
        {
            List<BasicUnit> tappedUnits = new List<BasicUnit>();
            for (int i = 0; i < cols.Length; i++)
            {
                // Offline, and only with a level loaded, colliders named with "BlueUnit" count.
                // Online, the name must hold the local player's colour followed by "Unit". Units
                // with a power other than None are skipped.
                if (!GameController.Instance.onlineMode && GameController.Instance.currentLevel != null && cols[i].name.Contains("BlueUnit"))
                {
                    BasicUnit unit = cols[i].GetComponent<BasicUnit>();
                    if (unit.power == BasicUnit.Power.None)
                    {
                        tappedUnits.Add(unit);
                        GameController.Instance.UnitsSelected(tappedUnits);
                        GameController.Instance.UnitsSelectedForTutorial(1);
                        // Ends the loop after the first match, so a tap selects at most one unit.
                        i = cols.Length;
                    }
                }
                if (GameController.Instance.onlineMode && cols[i].name.Contains(PvpController.Instance.PlayerColor(PvpController.Instance.Player) + "Unit"))
                {
                    BasicUnit unit = cols[i].GetComponent<BasicUnit>();
                    if (unit.power == BasicUnit.Power.None)
                    {
                        tappedUnits.Add(unit);
                        GameController.Instance.UnitsSelected(tappedUnits);
                        GameController.Instance.UnitsSelectedForTutorial(1);
                        i = cols.Length;
                    }
                }
            }
        }
        // Asks the handler to select a base and send its command. selectedBase is read only when
        // the handler reports a hit.
        if (clickSelectionHandler(InputPosition, true, true) && selectedBase.Team == "Blue")
		{
			baseMoveToSelection = false;
		}
	}

	/// <summary>
	/// Reacts only to the press going down. It records the drag origin and, on an own base, starts
	/// arming the destination gesture.
	/// </summary>
	void OnPress (bool pressed)
	{
		if (_ignoreInput || Input.GetMouseButton (1) || Input.touchCount > 1 || !GameController.Instance.gameInProgress || PowerupInventory.Instance.draggingPowerup)
        {
			return;
        }

		if (pressed)
		{
			SetCameraInputZValue ();

			_currentDragPoint = _dragStartPoint = InputPosition;

			if (clickSelectionHandler(InputPosition, true, true))
			{
				if (!GameController.Instance.onlineMode)
				{
					// Offline, the player's bases are Blue. The base needs a level above 0 and
					// must not be Unaligned.
					if (selectedBase.Team == "Blue" && selectedBase.baseLevel > 0 && selectedBase.BaseState != Base.State.Unaligned)
					{
						baseMoveToSelection = true;
						if (baseMoveToSelection)
						{
							// The route runs from the base to the press point and stays hidden
							// until the drag starts.
							linePoints[0] = selectedBase.transform.position;
							linePoints[1] = InputPosition;
							baseLine.active = false;
							baseLine.material = lineMaterial;
						}
						// Started by name so that the string-based StopCoroutine calls in OnClick
						// and OnDragStart can cancel it.
						StartCoroutine ("BaseDestinationDelay");
						return;
					}
				}
				else if (GameController.Instance.onlineMode)
				{
					// The level and capture-state checks apply to every player's own base.
					if ((selectedBase.Team == "Blue" && PvpController.Instance.Player == 1
					    || selectedBase.Team == "Red" && PvpController.Instance.Player == 2
					    || selectedBase.Team == "Green" && PvpController.Instance.Player == 3
					    || selectedBase.Team == "Orange" && PvpController.Instance.Player == 4)
					    && selectedBase.baseLevel > 0 && selectedBase.BaseState != Base.State.Unaligned)
					{
						baseMoveToSelection = true;
						if (baseMoveToSelection)
						{
							linePoints[0] = selectedBase.transform.position;
							linePoints[1] = InputPosition;
							baseLine.active = false;
							baseLine.material = lineMaterial;
						}
						StartCoroutine ("BaseDestinationDelay");
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Besides the shared guards, any of the first five Level 1 tutorial panels blocks dragging.
	/// </summary>
	void OnDragStart ()
	{
		if (_ignoreInput || Input.GetMouseButton (1) || Input.touchCount > 1 || !GameController.Instance.gameInProgress || PowerupInventory.Instance.draggingPowerup)
        {
			return;
        }

        if (GameController.Instance.currentLevel != null && GameController.Instance.currentLevel.levelFileName == "Level 1")
        {
            if (GameController.Instance.tutorial1[0].activeSelf || GameController.Instance.tutorial1[1].activeSelf ||GameController.Instance.tutorial1[2].activeSelf || GameController.Instance.tutorial1[3].activeSelf || GameController.Instance.tutorial1[4].activeSelf)
            {
                return;
            }
        }

		// A drag that starts after the marker is armed becomes destination setting. Unit selection
		// is cleared, and the marker and route are shown.
		if (_resetSpawnDestination)
		{
			_resetSpawnDestination = false;
		
			GameController.Instance.ClearSelected();

			// Starting to drag on the target circle.
			baseDestinationTarget.renderer.enabled = true;
			baseLine.active = true;
			baseStreak.active = false;
			_settingSpawnDestination = true;

			return;
		}

		// A drag that starts before the delay ends cancels it, and the drag continues as area
		// selection.
		StopCoroutine ("BaseDestinationDelay");

        // Tutorial panels 0 and 2 of Level 6 block area selection.
        if (GameController.Instance.currentLevel != null && GameController.Instance.currentLevel.levelFileName == "Level 6")
        {
            if (GameController.Instance.tutorial2[0].activeSelf || GameController.Instance.tutorial2[2].activeSelf)
            {
                return;
            }
        }

        // Places the unit-count labels at the drag origin, reset to 0 and hidden.
        if (GameController.Instance.counterOn)
        {
            UnitsSelectedLabels.transform.localPosition = _dragStartPoint;
            redUnits.enabled = false;
            redUnits.text = "0";
            blueUnits.enabled = false;
            blueUnits.text = "0";
            greenUnits.enabled = false;
            greenUnits.text = "0";
            orangeUnits.enabled = false;
            orangeUnits.text = "0";
            UnitsSelectedLabels.SetActive(true);
        }

        GameController.Instance.ClearSelected();
		dragStartHandler();
	}

	void OnDrag (Vector2 delta)
	{		
		if (_ignoreInput || Input.GetMouseButton (1) || Input.GetMouseButtonUp (1) || Input.touchCount > 1 || !GameController.Instance.gameInProgress || PowerupInventory.Instance.draggingPowerup)
        {
			return;
        }

        if (GameController.Instance.currentLevel != null && GameController.Instance.currentLevel.levelFileName == "Level 1")
        {
            if (GameController.Instance.tutorial1[0].activeSelf || GameController.Instance.tutorial1[1].activeSelf || GameController.Instance.tutorial1[2].activeSelf || GameController.Instance.tutorial1[3].activeSelf || GameController.Instance.tutorial1[4].activeSelf)
            {
                return;
            }
        }

        // In destination mode the selection circle stays hidden, and the marker and route end
        // follow the pointer.
        if (_settingSpawnDestination)
        {
			hideCircleHandler ();
			if (baseMoveToSelection)
			{
				linePoints[1] = InputPosition;
			}
			baseDestinationTarget.transform.position = InputPosition;
			return;
		}

        if (GameController.Instance.currentLevel != null && GameController.Instance.currentLevel.levelFileName == "Level 6")
        {
            if (GameController.Instance.tutorial2[0].activeSelf || GameController.Instance.tutorial2[2].activeSelf)
            {
                return;
            }
        }

        _currentDragPoint = InputPosition;
		// The selection circle's centre is the midpoint of the drag, and the handler receives the
		// squared radius. For example, a start at (0,0) and a current point at (4,0) give a centre
		// of (2,0) and a value of 4.
		Vector3 selectionPoint = (_dragStartPoint + _currentDragPoint) / 2;
		dragSelectionHandler (selectionPoint, (selectionPoint - _currentDragPoint).sqrMagnitude);
        dragStartHandler();
	}

	/// <summary>
	/// Ends a powerup drag, a destination drag or an area selection, checked in that order.
	/// </summary>
	public void OnDragEnd ()
	{
		if (_ignoreInput || Input.GetMouseButton (1) || Input.GetMouseButtonUp (1) || Input.touchCount > 1 || !GameController.Instance.gameInProgress)
        {
			return;
        }

		if (PowerupInventory.Instance.draggingPowerup)
		{
			powerupHandler ();
			return;
		}

		// This is long so I separated it out into its own set of tests here at the top of the method specifically for moving Bases.
		// When you've dragged your finger around to create a target destination at a desired Base, that Base then displays a
		// dotted-line connection between itself and the target, to show the way along which released troops will travel.
		if (_settingSpawnDestination)
		{
			// Moves the routed base aside and clears selectedBase, so a non-null selectedBase
			// after the handler call means the release landed on a base.
			lastSelectedBase = selectedBase;
			selectedBase = null;

			clickSelectionHandler (InputPosition, true, false);

            // While tutorial panel 0 of Level 6 is shown, a release on a Blue base or on empty
            // space only shows the next panel and resets the gesture, leaving spawnDest unchanged.
            // A release on another team's base falls through.
            if (GameController.Instance.tutorial2[0].activeSelf)
            {
                if (selectedBase != null)
                {
                    if (selectedBase.Team == "Blue")
                    {
                        GameController.Instance.tutorial2[2].SetActive(true);
						baseMoveToSelection = false;
						lineTextureScale = 1;
						baseLine.active = false;
						AudioPlayback.PlaySoundEffect (LookAndFeelController.PutDownSound);
						baseDestinationTarget.transform.position = Vector3.zero;
						baseDestinationTarget.renderer.enabled = false;
						_settingSpawnDestination = false;
						return;
                    }
                }
                else
                {
                    GameController.Instance.tutorial2[2].SetActive(true);
					baseMoveToSelection = false;
					lineTextureScale = 1;
					baseLine.active = false;
					AudioPlayback.PlaySoundEffect (LookAndFeelController.PutDownSound);
					baseDestinationTarget.transform.position = Vector3.zero;
					baseDestinationTarget.renderer.enabled = false;
					_settingSpawnDestination = false;
					return;
                }
            }

			// A release on a base targets that base's position. Otherwise the raw release point is
			// used.
			if (selectedBase != null)
			{
				lastSelectedBase.spawnDest = selectedBase.transform.position;

                if (GameController.Instance.currentLevel != null && GameController.Instance.currentLevel.levelFileName == "Level 6")
                {
                    // The route is set: the route tutorial's last step goes.
                    GameController.Instance.ProgressTutorial(1, -1);
                    try 
                    {
                        foreach (Base b in gamecontroller.normalBases)
                        {
                            b.productionMode = Base.ProductionMode.Normal;
                            b.StartProductionRoutine();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.Log(ex.ToString());

                    }
                }
			}
			else
			{
				lastSelectedBase.spawnDest = InputPosition;
			}

			// Draws the streak from linePoints and removes it when the destination is the base
			// itself, as after a release on the same base.
			lastSelectedBase.CreateLineStreak (linePoints, lineMaterialStreak, linePixelWidth);

			if (lastSelectedBase.spawnDest == lastSelectedBase.transform.position)
			{
				lastSelectedBase.DestroyLineStreak ();
			}

			// Clears the hint only when it is exactly the drag_to_target text, so other tutorial
			// messages survive.
			if (GameController.Instance.tutorialMessage.text == LocalizationManager.instance.languages [LocalizationManager.instance.currentLanguage] ["drag_to_target"])
		    {
			    GameController.Instance.tutorialMessage.text = string.Empty;
            }
			_settingSpawnDestination = false;
			baseMoveToSelection = false;
			lineTextureScale = 1;
			baseLine.active = false;
			AudioPlayback.PlaySoundEffect (LookAndFeelController.PutDownSound);

            baseDestinationTarget.transform.position = Vector3.zero;
            baseDestinationTarget.renderer.enabled = false;

            lastSelectedBase.HideBaseCircle();

		    lastSelectedBase = null;
            selectedBase = null;
            return;
		}

        // Tutorial panels 0 and 2 of Level 6 block the end of area selection.
        if (GameController.Instance.currentLevel != null && GameController.Instance.currentLevel.levelFileName == "Level 6")
        {
            if (GameController.Instance.tutorial2[0].activeSelf || GameController.Instance.tutorial2[2].activeSelf)
            {
                return;
            }
        }

        if (GameController.Instance.counterOn)
        {
            UnitsSelectedLabels.transform.localPosition = InputPosition;
            UnitsSelectedLabels.SetActive(false);
        }

		dragEndHandler ();
		hideCircleHandler ();

		// NGUI style uses a 3D sphere whose radius is the real distance, unlike the squared value
		// passed in OnDrag.
		if (selectionStyle == SelectionStyle.NGUICollisionCheck)
		{
			// If no selectable game object tags have been set, notify the dev and then return.
			if (selectItemsWithTag.Count == 0)
			{
				Debug.LogError ("Items can't be selected until tag names are added to ElementSelector.selectItemsWithTag.");
				return;
			}

			// Get the center selection point from the middle of the drag area.
			Vector3 selectionPoint = (_dragStartPoint + _currentDragPoint) / 2;

			// find all the objects in the drag area
			Collider[] overlapColliders = Physics.OverlapSphere (selectionPoint, (selectionPoint - _currentDragPoint).magnitude);

			// if there are any objects to select...
			if (overlapColliders.Length > 0)
			{
				List<GameObject> selectedGameObjects = new List<GameObject> ();

				// Keep only the overlap colliders that are selectable items.
				for (int i = 0; i < overlapColliders.Length; i++)
				{
					if (selectItemsWithTag.Contains (overlapColliders[i].tag))
					{
						selectedGameObjects.Add (overlapColliders[i].gameObject);
					}
				}

				// If there's at least one selectable object in the area, select them all!
				if (selectedGameObjects.Count > 0)
				{
					// A selection containing only the tagged objects replaces the previous one.
					selectedObjects = new GameObject[selectedGameObjects.Count];
					selectedGameObjects.CopyTo (selectedObjects, 0);
	
					return;
				}
			}

			// If there are no selectable items in the area and there are items currently selected, deselect them.
			if (selectedObjects.Length > 0)
			{
				selectedObjects = new GameObject[] { };
			}

			// Plays the take-up sound only on this path, where no tagged object was found, and
			// only if GameController has units selected.
			if (GameController.Instance.GetSelected() > 0)
			{
				AudioPlayback.PlaySoundEffect (LookAndFeelController.TakeUpSound);
			}
		}
	}

    /// <summary>
    /// Aborts any base-route gesture: it hides the marker and lines, zeroes the route and clears
    /// the hint it owns.
    /// </summary>
    public void TurnOffMoveTo()
    {
        _settingSpawnDestination = false;
        baseMoveToSelection = false;
        linePoints[0] = Vector3.zero;
        linePoints[1] = Vector3.zero;
        baseLine.active = false;
        baseStreak.active = false;
        baseDestinationTarget.transform.position = Vector3.zero;
        baseDestinationTarget.renderer.enabled = false;
        selectedBase = null;
        if (GameController.Instance.tutorialMessage.text == LocalizationManager.instance.languages [LocalizationManager.instance.currentLanguage] ["drag_to_target"])
        {
            GameController.Instance.tutorialMessage.text = string.Empty;
        }
    }

	/// <summary>
	/// The depth is the absolute z distance between the camera and the first normal base. For
	/// example, a camera at -10 and a base at 0 give 10. With no bases, the old value stays.
	/// </summary>
	private void SetCameraInputZValue ()
	{
		if (GameController.Instance.NormalBases.Count > 0 && gamecontroller.NormalBases[0] != null)
		{
			float cameraZ = Camera.main.transform.position.z;
			float baseZ = GameController.Instance.NormalBases[0].transform.position.z;
			_cameraToTargetDistance = Mathf.Abs (cameraZ - baseZ);
		}
	}

	/// <summary>
	/// Uses touch 0 on mobile and the mouse elsewhere, at _cameraToTargetDistance depth, through
	/// the camera the selection style picks. On mobile it must be read only while a touch is
	/// active.
	/// </summary>
	public Vector3 InputPosition
	{
		get
		{
			if (_onMobileDevice)
			{
				Vector3 inputPosition = new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, _cameraToTargetDistance);

				if (selectionStyle == SelectionStyle.NGUICollisionCheck)
				{
					return UICamera.currentCamera.ScreenToWorldPoint (inputPosition);
				}
				else
				{
					return Camera.main.ScreenToWorldPoint (inputPosition);
				}
			}
			else
			{
				Vector3 inputPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, _cameraToTargetDistance);

				if (selectionStyle == SelectionStyle.NGUICollisionCheck)
				{				
					return UICamera.currentCamera.ScreenToWorldPoint (inputPosition);
				}
				else
				{
					return Camera.main.ScreenToWorldPoint (inputPosition);
				}
			}
		}
	}

	/// <summary>
	/// Converts the pointer at a fixed depth of -1 through UICamera.currentCamera in every branch.
	/// </summary>
	public Vector3 LocalInputPosition(Camera gameCamera)
	{
		if (_onMobileDevice)
		{
			Vector3 inputPosition = new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, -1.0f);

			if (selectionStyle == SelectionStyle.NGUICollisionCheck)
			{
				return UICamera.currentCamera.ScreenToWorldPoint (inputPosition);
			}
			else
			{
				return UICamera.currentCamera.ScreenToWorldPoint (inputPosition);
			}
		}
		else
		{
			Vector3 inputPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -1.0f);
			
			if (selectionStyle == SelectionStyle.NGUICollisionCheck)
			{				
				return  UICamera.currentCamera.ScreenToWorldPoint (inputPosition);
			}
			else
			{
				return UICamera.currentCamera.ScreenToWorldPoint (inputPosition);
			}
		}
	}

	/// <summary>
	/// Static access to the current selection through instance.
	/// </summary>
	public static GameObject[] SelectedObjects
	{
		get
		{
			return instance.selectedObjects;
		}
	}

	/// <summary>
	/// Collects component T from each selected object that has one. It returns null, not an empty
	/// array, when nothing matches, so callers must check for null.
	/// </summary>
	public static T[] GetSelected<T> () where T : Component
	{
		if (instance.selectedObjects.Length > 0)
		{
			List<T> selectedList = new List<T> ();
	
			foreach (GameObject go in instance.selectedObjects)
			{
				Component component = go.GetComponent (typeof (T));
				if (component != null)
				{
					selectedList.Add ((T)component);
				}
			}
			if (selectedList.Count > 0)
			{
				return selectedList.ToArray ();
			}
		}

		return null;
	}

	/// <summary>
	/// While true, every input handler returns at once.
	/// </summary>
	public bool IgnoreInput
	{
		get
		{
			return _ignoreInput;
		}
		set
		{
			_ignoreInput = value;
		}
	}

	/// <summary>
	/// Arms the destination marker once the press has lasted BaseDestinationDelayTime.
	/// </summary>
	private IEnumerator BaseDestinationDelay ()
	{
        // Parsed as (Level 1) or (Level 6 not Beaten and current level not Level 6). The marker
        // never arms in Level 1, or in other levels before Level 6 is beaten.
        if (GameController.Instance.currentLevel != null && (GameController.Instance.currentLevel.levelFileName == "Level 1" || PlayerPrefs.GetInt("Level 6") != (int)OpenLevelButton.State.Beaten && GameController.Instance.currentLevel.levelFileName != "Level 6"))
        {
            yield break;
        }

		yield return new WaitForSeconds (BaseDestinationDelayTime);

        if (GameController.Instance.tutorial2[0].activeSelf)
        {
            GameController.Instance.ProgressTutorial(1, 2);
        }

		_resetSpawnDestination = true;

        baseDestinationTarget.transform.position = InputPosition;
        baseDestinationTarget.renderer.enabled = true;
        // Shows the drag hint only when no message is showing and the level is not Level 6.
        if (GameController.Instance.currentLevel != null && GameController.Instance.tutorialMessage.text == string.Empty && GameController.Instance.currentLevel.levelFileName != "Level 6")
        {
            GameController.Instance.tutorialMessage.text = LocalizationManager.instance.languages[LocalizationManager.instance.currentLanguage]["drag_to_target"];
        }

		AudioPlayback.PlaySoundEffect (LookAndFeelController.UITapSound);
	}

	/// <summary>
	/// Both lines are built over the same linePoints array, so route updates reach both lines.
	/// </summary>
	public void CreateVectorLineObject ()
	{
		baseLine = new Vectrosity.VectorLine ("baseLine", linePoints, lineMaterial, linePixelWidth, Vectrosity.LineType.Continuous);
		baseLine.textureScale = lineTextureScale; 
		baseLine.sortingOrder = 5;
		baseStreak = new Vectrosity.VectorLine ("baseStreak", linePoints, lineMaterialStreak, linePixelWidth, Vectrosity.LineType.Continuous);
	}

	public void CreateBaseCircle ()
	{
		// A 20-pixel continuous loop with welded joins, so the circle has no seams at its corners.
		baseCircle = new Vectrosity.VectorLine ("baseCircle", baseCirclePoints, baseCircleMaterial, 20.0f, Vectrosity.LineType.Continuous);
        baseCircle.joins = Vectrosity.Joins.Weld;
        baseCircle.textureScale = 1;
		baseCircle.sortingOrder = 5;
	}

	public bool CheckIfMoveTo ()
	{
		return baseMoveToSelection;
	}

	/// <summary>
	/// Maps a colour name to its marker material. Any unknown name gets defaultDestIcon.
	/// </summary>
	public Material CheckPlayerColorReturnMaterial (string playercolor)
	{
		if (playercolor == "Blue")
		{
			return blueDestIcon;
		}
		else if (playercolor == "Red")
		{
			return redDestIcon;
		}
		else if (playercolor == "Green")
		{
			return greenDestIcon;
		}
		else if (playercolor == "Orange")
		{
			return orangeDestIcon;
		}
		else
		{
			return defaultDestIcon;
		}
	}

	/// <summary>
	/// Casts a ray up to 100 units from the pointer, along this object's forward axis. It returns
	/// null on a miss.
	/// </summary>
	public GameObject GetHitObject ()
	{
		GameObject hitObject = null;
		RaycastHit hit;
		Vector3 forward = transform.TransformDirection (Vector3.forward);
		if (Physics.Raycast (instance.LocalInputPosition (PowerupInventory.Instance.levelCam), forward, out hit, 100)) 
		{
			hitObject = hit.transform.gameObject;
		}
		return hitObject;
	}
}
