/*
 * Holds the sprites of a screen's tiled background and its eight border pieces. Callers can
 * recolour the tile or the borders, or swap one piece's sprite by Segment. SetSprite finds the
 * piece through SpriteOf, and the BorderColor setter reaches every border through Borders.
 */
using UnityEngine;

/// <summary>
/// The tiled background and the eight border pieces of a GameScreen.
/// </summary>
public class GameScreenBackground : MonoBehaviour
{
	public enum Segment
	{
		BackgroundTile,
		Top,
		Bottom,
		Left,
		Right,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	public UISprite tile;
	public UISprite topBorder;
	public UISprite bottomBorder;
	public UISprite leftBorder;
	public UISprite rightBorder;
	public UISprite topLeftBorder;
	public UISprite topRightBorder;
	public UISprite bottomLeftBorder;
	public UISprite bottomRightBorder;

	public Color BackgroundTileColor
	{
		get { return tile.color; }
		set { tile.color = value; }
	}

	/// <summary>
	/// All eight border pieces share one colour; the top border's is read.
	/// </summary>
	public Color BorderColor
	{
		get { return topBorder.color; }
		set
		{
			foreach (UISprite border in Borders)
			{
				border.color = value;
			}
		}
	}

	public void SetSprite(Segment segment, string spriteName)
	{
		SpriteOf(segment).spriteName = spriteName;
	}

	UISprite SpriteOf(Segment segment)
	{
		switch (segment)
		{
			case Segment.Top: return topBorder;
			case Segment.Bottom: return bottomBorder;
			case Segment.Left: return leftBorder;
			case Segment.Right: return rightBorder;
			case Segment.TopLeft: return topLeftBorder;
			case Segment.TopRight: return topRightBorder;
			case Segment.BottomLeft: return bottomLeftBorder;
			case Segment.BottomRight: return bottomRightBorder;
			// Segment.BackgroundTile lands here, and so does any cast value outside the enum, so
			// such a value changes the tile.
			default: return tile;
		}
	}

	UISprite[] Borders
	{
		get
		{
			// A fresh array is built on each read, so writing to it changes no field.
			return new UISprite[] { topBorder, bottomBorder, leftBorder, rightBorder,
				topLeftBorder, topRightBorder, bottomLeftBorder, bottomRightBorder };
		}
	}
}
