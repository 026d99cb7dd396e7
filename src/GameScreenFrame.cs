using UnityEngine;

/// <summary>
/// The frame of a GameScreen. GameScreen.ActivateScreen places it at the screen's anchor and scales
/// it by the screen's relative size; at size 1 it fills the screen whatever the anchor.
/// </summary>
public class GameScreenFrame : MonoBehaviour
{
	/// <summary>
	/// The frame is scaled by relativeSize and moved to the anchored edge, so the space left over
	/// (1 - relativeSize of the screen) lies on the opposite side. Sizes are in UIRoot units.
	/// </summary>
	public void SetFrame(GameScreen.Anchor anchor, float relativeSize)
	{
		UIRoot root = transform.root.GetComponent<UIRoot>();
		float height = (root != null) ? root.manualHeight : Screen.height;
		float width = height * Screen.width / Screen.height;
		float freeX = width * (1f - relativeSize) / 2f;
		float freeY = height * (1f - relativeSize) / 2f;

		Vector3 position = Vector3.zero;
		switch (anchor)
		{
			case GameScreen.Anchor.Top:
				position.y = freeY;
				break;
			case GameScreen.Anchor.Bottom:
				position.y = -freeY;
				break;
			case GameScreen.Anchor.Left:
				position.x = -freeX;
				break;
			case GameScreen.Anchor.Right:
				position.x = freeX;
				break;
		}
		transform.localPosition = position;
		transform.localScale = new Vector3(relativeSize, relativeSize, 1f);
	}
}
