/*
 * Guides the player through using a reinforcements powerup with a tutorial pointer and arrow. When
 * enabled, it places both next to an inventory slot that holds a powerup and saves that spot as
 * the tween's start. It also picks a blue base as the drag target. Each frame, the pointer blinks
 * in place if the player can afford the powerup and is not dragging, slides toward the base while
 * dragging, and is hidden otherwise.
 */
using UnityEngine;

public class ReinforcementsTutorial : MonoBehaviour
{
    public GameObject pointer;
    public GameObject arrow;

    public TweenAlpha tweenAlpha;
    public TweenPosition tweenPosition;

    Transform targetBase;

	void OnEnable()
	{
        // The loop never breaks, so the last slot that holds a powerup decides the position. If
        // every slot is empty, the pointer and arrow keep their current positions.
        foreach (GameObject itemSlot in PowerupInventory.Instance.itemSlot1)
        {
            if (itemSlot.GetComponent<DragAndDropPowerup>().powerupEnum != DragAndDropPowerup.PowerupEnum.none)
            {
                pointer.transform.position = itemSlot.transform.position;
                // The world position is copied first and then offset in local units: the pointer
                // moves 10 left and 10 down, and the arrow moves 120 left and 10 down.
                pointer.transform.localPosition = new Vector3(pointer.transform.localPosition.x - 10,
                                                              pointer.transform.localPosition.y - 10,
                                                              0);
                arrow.transform.position = itemSlot.transform.position;
                arrow.transform.localPosition = new Vector3(arrow.transform.localPosition.x - 120,
                                                              arrow.transform.localPosition.y - 10,
                                                              0);
            }
        }

        // This start point is reused by Update to put the pointer back whenever the slide tween is
        // turned off.
        tweenPosition.from = pointer.transform.localPosition;

        foreach (Base normalBase in GameController.Instance.normalBases)
        {
            // If several bases are blue, the last one in the list becomes the target.
            if (normalBase.Team == "Blue")
            {
                targetBase = normalBase.transform;
            }
        }
	}

	// Update is called once per frame
	void Update ()
    {	
        bool showClickingFingerAnimation = ShouldShowClickingFingerAnimation();
        bool showDraggingAnimation = ShouldShowDraggingAnimation();

        if (showClickingFingerAnimation && !showDraggingAnimation)
        {
            tweenAlpha.enabled = true;
            tweenPosition.enabled = false;
            pointer.transform.localPosition = tweenPosition.from;
        }
        else
        {
            float screenHeight = UnityEngine.Screen.height;
            float manualHeight = transform.root.GetComponent<UIRoot>().manualHeight;
            // The factor converts screen pixels to UI units. For example, a manualHeight of 720 on
            // a 1080-pixel screen gives 0.667.
            float factor = manualHeight / screenHeight;

            Vector3 vec = PowerupInventory.Instance.gameCamera.WorldToScreenPoint(targetBase.transform.position) * factor;
            // Subtracting half the scaled screen size moves the origin from the bottom-left corner
            // to the centre of the screen.
            vec.x -= Screen.width / 2 * factor;
            vec.y -= Screen.height / 2 * factor;

            tweenPosition.to = vec;

            if (showDraggingAnimation)
            {
                tweenAlpha.enabled = false;
                pointer.GetComponent<UISprite>().alpha = 1.0f;
                tweenPosition.enabled = true;
            }
            else
            {
                tweenAlpha.enabled = false;
                tweenPosition.enabled = false;
                pointer.GetComponent<UISprite>().alpha = 0.0f;
                pointer.transform.localPosition = tweenPosition.from;
            }
        }
	}

    bool ShouldShowClickingFingerAnimation()
    {
        bool show;

        try
        {
            // The blink needs funds for twice the reinforcements cost. Any exception from the
            // check counts as false.
            show = PowersInfoBarDisplay.StaticInstance.checkIfCanBuyThisAmount(PowersValues.ReinforcementsCost * 2);
        }
        catch
        {
            show = false;
        }

        return show;
    }

    bool ShouldShowDraggingAnimation()
    {
        return PowerupInventory.Instance.draggingPowerup;
    }
}
