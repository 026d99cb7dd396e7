/*
 * Tracks whether the inventory panel is open and reacts to clicks, drags and direct open or close
 * requests, with the open flag as the state every method reads. Offline, each change only disables
 * invCollider and flips the flag, leaving the collider off until ColliderBackOn re-enables it.
 * Online, opening plays bigTweenPos forward, but only while no game is in progress, and switches
 * on GameController's prePowerHolder; closing plays the tween in reverse. SwitchArrow then brings
 * the arrows and related objects in line with the flag.
 */
using UnityEngine;

public class InvOpenController : MonoBehaviour
{
    [SerializeField]
    private TweenPosition tweenPos;
    [SerializeField]
    private TweenPosition bigTweenPos;
    public BoxCollider invCollider;
    public bool open;
    [HideInInspector]
    public Vector2 dragStart;
    private Vector2 dragPos;

    [SerializeField]
    private GameObject arrowUp;
    [SerializeField]
    private GameObject arrowDown;

    public void InventoryClick()
    {
        if (!GameController.Instance.onlineMode)
        {
            // Only one of these two branches runs per call, because open is not changed until
            // after both.
            if (!open)
            {
                invCollider.enabled = false;
            }

            if (open)
            {
                invCollider.enabled = false;
            }
        }
        else
        {
            if (!open)
            {
                if (bigTweenPos != null)
                {
                    if (!GameController.Instance.gameInProgress)
                    {
                        bigTweenPos.PlayForward();
                        
                        //Turn on stuff like the future store button and power stats
                        GameController.Instance.prePowerHolder.SetActive(true);
                        TogglePrePowerObsOff();
                    }
                }
            }
            else
            {
                if (bigTweenPos != null
                    && !GameController.Instance.gameInProgress)
                {
                    bigTweenPos.PlayReverse();
                }
            }
        }

        // The flag flips whether or not a tween played, so it also changes while a game is in
        // progress or when bigTweenPos is unset.
        open = !open;
    }

    public void InventoryDrag(Vector2 drag)
    {
        if (!GameController.Instance.onlineMode)
        {
            // Example: with dragStart.x at 200, a drag.x of 150 while closed opens the panel; the
            // next check then fails because 150 is not above 200, so one call never opens and
            // closes. Equal x values change nothing.
            if (!open && drag.x < dragStart.x)
            {
                invCollider.enabled = false;
                open = !open;
            }

            if (open && drag.x > dragStart.x)
            {
                invCollider.enabled = false;
                open = !open;
            }
        }
        else
        {
            // Online, the collider stays enabled and the flag flips even when the tween is
            // skipped.
            if (!open && drag.x < dragStart.x)
            {
                if (bigTweenPos != null)
                {
                    if (!GameController.Instance.gameInProgress)
                    {
                        bigTweenPos.PlayForward();
                        
                        //Turn on stuff like the future power button and power stats
                        GameController.Instance.prePowerHolder.SetActive(true);
                        TogglePrePowerObsOff();
                    }
                }

                open = !open;
            }

            if (open && drag.x > dragStart.x)
            {
                if (bigTweenPos != null)
                {
                    if (!GameController.Instance.gameInProgress)
                    {
                        bigTweenPos.PlayReverse();
                    }
                }

                open = !open;
            }
        }
    }

    public void OpenInv()
    {
        if (!GameController.Instance.onlineMode)
        {
            // Requiring an enabled collider means a call made after an offline toggle, before
            // ColliderBackOn runs, does nothing.
            if (!open && invCollider.enabled)
            {
                open = true;
                invCollider.enabled = false;
            }
        }
        else
        {
            if (!open && invCollider.enabled)
            {
                open = true;
                if (bigTweenPos != null)
                {
                    if (!GameController.Instance.gameInProgress)
                    {
                        bigTweenPos.PlayForward();

                        //Turn on stuff like the future power button and power stats
                        GameController.Instance.prePowerHolder.SetActive(true);
                        TogglePrePowerObsOff();
                    }
                }
            }
        }
    }

    public void CloseInv()
    {
        if (!GameController.Instance.onlineMode)
        {
            if (open && invCollider.enabled)
            {
                open = false;
                invCollider.enabled = false;
            }
        }
        else
        {
            if (open && invCollider.enabled)
            {
                open = false;
                // Reverse is skipped when the tween already sits at its from position, the end it
                // reverses to.
                if (bigTweenPos != null && bigTweenPos.transform.localPosition != bigTweenPos.from)
                {
                    bigTweenPos.PlayReverse();
                }
            }
        }
    }

    /// <summary>
    /// Re-enables input on the panel after the offline paths switched the collider off; nothing
    /// else in this class turns it back on.
    /// </summary>
    public void ColliderBackOn()
    {
        invCollider.enabled = true;
    }

    /// <summary>
    /// Matches the arrows to the open flag, so call it after the flag has changed.
    /// </summary>
    public void SwitchArrow()
    {
        if (open)
        {
            if (!GameController.Instance.onlineMode)
            {
                // Resetting before PlayForward makes the fade start from its first value each time
                // the panel opens offline.
                GameController.Instance.mainButtonLevelLoad.GetComponent<TweenAlpha>().ResetToBeginning();
                GameController.Instance.mainButtonLevelLoad.GetComponent<TweenAlpha>().PlayForward();
                GameController.Instance.mainButtonLevelLoad.SetActive(true);
            }

            arrowUp.SetActive(true);
            arrowDown.SetActive(false);

        }

        if (!open)
        {
            arrowDown.SetActive(true);
            arrowUp.SetActive(false);

            if (GameController.Instance.onlineMode)
            {
                // Hides the holder that the online opening paths switched on.
                GameController.Instance.prePowerHolder.SetActive(false);
            }
            else
            {
                // Only for the level whose file name is exactly Level 1 is the parent object of
                // invTab2 hidden.
                if (GameController.Instance.currentLevel.levelFileName == "Level 1")
                {
                    PowerupInventory.Instance.invTab2.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Looks only at direct children of prePowerHolder and hides those named exactly
    /// MainStoreScreen, EnemyAIPowers or PanelShift; every other child keeps its current state.
    /// Callers activate the holder just before this.
    /// </summary>
    private void TogglePrePowerObsOff()
    {
        foreach (Transform child in GameController.Instance.prePowerHolder.transform)
        {


            switch (child.gameObject.name)
            {
                case "MainStoreScreen":
                    child.gameObject.SetActive(false);
                    break;
                case "EnemyAIPowers":
                    child.gameObject.SetActive(false);
                    break;
                case "PanelShift":
                    child.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }


        }
    }
}
