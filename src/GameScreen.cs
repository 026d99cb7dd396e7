/*
 * Shows or hides a logical screen by toggling its assigned camera, an NGUI UICamera found among
 * its children, its UIPanel depth and its gameObject's active state, and tells descendants about
 * each change through broadcast messages. Components are found lazily and cached on first use. The
 * background properties forward colors and sprite names to a GameScreenBackground found among the
 * children.
 */
using UnityEngine;

/// <summary>
/// A logical screen used to switch between game states using cameras.
/// </summary>
[ExecuteInEditMode]
public class GameScreen : MonoBehaviour
{
    /// <summary>
    /// Enabled and disabled together with the screen; its enabled flag is also what Visible
    /// reports.
    /// </summary>
    public Camera screenCamera;
    /// <summary>
    /// Where the screen frame is anchored.
    /// </summary>
    public enum Anchor
    {
        Center,
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// Passed to the frame, together with relativeSize, only when the screen is activated, so
    /// changes take effect on the next activation.
    /// </summary>
    public Anchor anchorPosition = Anchor.Center;
    /// <summary>
    /// If true, GameScreen does not deactivate it's gameObject.
    /// </summary>
    [Tooltip("GameScreen does not deactivate it's gameObject if set to true.")]
    public bool remainActive = false;
    /// <summary>
    /// Caches filled on first access by the lazy properties below.
    /// </summary>
    GameScreenBackground _background;
    GameScreenFrame _frame;
    UIPanel _uiPanel;
    UICamera _uiCamera;
    UIRoot _uiRoot;

    /// <summary>
    /// Makes the screen and its cameras active.
    /// </summary>
    public void ActivateScreen()
    {
        // The gameObject is activated first because Unity does not deliver messages to inactive
        // objects, so the broadcast at the end would otherwise be lost.
        gameObject.SetActive(true);
        screenCamera.enabled = true;
        _NguiCamera.enabled = true;
        // The active screen's panel gets depth 1 and inactive ones get 0, so NGUI draws the active
        // panel above the others.
        _Panel.depth = 1;
        _Frame.SetFrame(anchorPosition,relativeSize);
        ActivateScreenChildren();
    }

    /// <summary>
    /// Deactivates current screen.
    /// </summary>
    public void DeactivateScreen()
    {            
        _NguiCamera.enabled = false;
        _Panel.depth = 0;
        screenCamera.enabled = false;
        // Broadcast before the gameObject is deactivated, while children can still receive it.
        DeactivateScreenChildren();
        // With remainActive set, the cameras are still disabled but the object and its children
        // stay active.
        if (!remainActive)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sends a message to all child components.
    /// </summary>
    public void ActivateScreenChildren()
    {
        // DontRequireReceiver stops Unity from logging an error when no descendant implements the
        // method.
        BroadcastMessage("GameScreenActivated", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Sends a message to all child components.
    /// </summary>
    public void DeactivateScreenChildren()
    {
        BroadcastMessage("GameScreenDeactivated", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Searches again on every access while nothing has been found.
    /// </summary>
    GameScreenFrame _Frame
    {
        get
        {
            if (_frame == null)
            {
                _frame = GetComponentInChildren<GameScreenFrame>();
            }
            return _frame;
        }
    }

    UIPanel _Panel
    {
        get
        {
            if (_uiPanel == null)
            {
                _uiPanel = GetComponent<UIPanel>();
            }
            return _uiPanel;
        }
    }

    UICamera _NguiCamera
    {
        get
        {
            if (_uiCamera == null)
            {
                _uiCamera = GetComponentInChildren<UICamera>();
            }
            return _uiCamera;
        }
    }

    UIRoot _Root
    {
        get
        {
            if (_uiRoot == null)
            {
                _uiRoot = GetComponent<UIRoot>();
            }
            return _uiRoot;
        }
    }

    public bool Visible
    {
        // Reflects the camera rather than the gameObject, so a screen kept active by remainActive
        // still reads as hidden; setting true always runs ActivateScreen, even when the screen is
        // already visible.
        get { return screenCamera.enabled; }
        set
        {
            if (value)
                ActivateScreen();
            else
                DeactivateScreen();
        }
    }

    public GameScreenBackground Background
    {
        get
        {
            if (_background == null)
            {
                _background = GetComponentInChildren<GameScreenBackground>();
            }
            return _background;
        }
        // Assigning null makes the next get search the children again.
        set { _background = value; }
    }

    public Color BackgroundTileColor
    {
        // Each access goes through the lazy Background lookup.
        get { return Background.BackgroundTileColor; }
        set { Background.BackgroundTileColor = value; }
    }

    public Color BorderColor
    {
        get { return Background.BorderColor; }
        set { Background.BorderColor = value; }
    }
    
    public string BackgroundTile
    {
        // The getter reads the sprite field directly, while the setter goes through SetSprite with
        // the matching Segment.
        get { return Background.tile.spriteName; }
        set { Background.SetSprite(GameScreenBackground.Segment.BackgroundTile, value); }
    }

    public string TopBorder
    {
        get { return Background.topBorder.spriteName; }
        set { Background.SetSprite(GameScreenBackground.Segment.Top, value); }
    }

    public string BottomBorder
    {
        get { return Background.bottomBorder.spriteName; }
        set { Background.SetSprite(GameScreenBackground.Segment.Bottom, value); }
    }

    public string LeftBorder
    {
        get { return Background.leftBorder.spriteName; }
        set { Background.SetSprite(GameScreenBackground.Segment.Left, value); }
    }

    public string RightBorder
    {
        get { return Background.rightBorder.spriteName; }
        set { Background.SetSprite(GameScreenBackground.Segment.Right, value); }
    }

    public string TopLeftBorder
    {
        get { return Background.topLeftBorder.spriteName; }
        set { Background.SetSprite(GameScreenBackground.Segment.TopLeft, value); }
    }

    public string TopRightBorder
    {
        get { return Background.topRightBorder.spriteName; }
        set { Background.SetSprite(GameScreenBackground.Segment.TopRight, value); }
    }

    public string BottomLeftBorder
    {
        get { return Background.bottomLeftBorder.spriteName; }
        set { Background.SetSprite(GameScreenBackground.Segment.BottomLeft, value); }
    }

    public string BottomRightBorder
    {
        get { return Background.bottomRightBorder.spriteName; }
        set { Background.SetSprite(GameScreenBackground.Segment.BottomRight, value); }
    }

    /// <summary>
    /// Size passed to SetFrame on activation; it defaults to 1.0, and changes apply only on the
    /// next ActivateScreen.
    /// </summary>
    public float relativeSize = 1.0f;
}
