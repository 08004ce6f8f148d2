/*
 * Lays out screen-space GUI rectangles on a grid of equal-height rows centred on the screen.
 * Static helpers draw a label or texture in a given colour and then restore the colour they
 * changed.
 */
using UnityEngine;

[System.Serializable]

public class GUIGrid{

	public float height;
	public float width;
	public int rows;
	private float rowHeight;
	private float x;
	private float y;
	
	//Constructor
	public GUIGrid (float thisWidth, float thisHeight, int theseRows = 1)
	{
			height = thisHeight;
			width = thisWidth;
			rows = theseRows;
			rowHeight = height / rows;
			x = Screen.width / 2f - width / 2;
			y = Screen.height / 2f - height / 2;	
	}

	//Create rect on row
	public Rect RectOnRow (int row, int boxesOnRow = 1, int thisBox = 0)
	{
		float boxWidth = width / boxesOnRow;

		// Recomputed on every call so the grid stays centred if the screen size or the public
		// fields changed after construction.
		rowHeight = height / rows;
		x = Screen.width / 2f - width / 2;
		y = Screen.height / 2f - height / 2;

		// Example: width 300, height 200, rows 4 on an 800x600 screen gives x 250, y 200 and row
		// height 50; row 2, box 1 of 3 is Rect(350, 300, 100, 50).
		Rect retRect = new Rect(thisBox * boxWidth + x, row * rowHeight + y, boxWidth, rowHeight);

		return retRect;
	}

	public static void ColourLabel (Rect position, string text, Color colour, GUIStyle style)
	{
		Color oldStyleColour = style.normal.textColor;
		style.normal.textColor = colour;

		GUI.Label(position, text, style);

		style.normal.textColor = oldStyleColour;
	}

	public static void CenteredColourTexture (Vector2 textureCenter, Texture2D texture, Color colour)
	{
		Color colourHolder = GUI.color;

		GUI.color = colour;
		
		// Shifts by half the texture's pixel size so its middle lands on textureCenter.
		Rect drawRect = new Rect (textureCenter.x - texture.width / 2f, textureCenter.y - texture.height / 2f, texture.width, texture.height);

		GUI.DrawTexture(drawRect, texture);

		GUI.color = colourHolder;
	}
	
	
	
}
