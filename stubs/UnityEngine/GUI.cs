// A stand-in for the Unity engine: the immediate-mode GUI. Nothing is drawn; labels' texts and
// textures' names go to Host.drawing, and text is measured with a fixed-width estimate.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		GUIStyleState normalState = new GUIStyleState();
		public GUIStyleState normal { get { return normalState; } set { normalState = value ?? new GUIStyleState(); } }
		public Font font;
		public int fontSize;
		public TextAnchor alignment;

		float Size { get { return fontSize > 0 ? fontSize : 16; } }

		// A character is 0.6 of the font size wide and a line 1.2 of it high.
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content == null || content.text == null ? string.Empty : content.text).Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = System.Math.Max(longest, line.Length);
			return new Vector2(longest * 0.6f * Size, lines.Length * 1.2f * Size);
		}

		public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }
	}

	public static class GUI
	{
		public static Color color = Color.white;

		public static void Label(Rect position, string text) { Host.drawing.Add(text ?? string.Empty); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Label(position, content != null ? content.text : null); }

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null)
				return;
			Host.drawing.Add(string.IsNullOrEmpty(image.name) ? "texture" : image.name);
		}
	}

	public static class GUIUtility
	{
		// Nothing is drawn, so nothing turns.
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}
}
