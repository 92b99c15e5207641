// Stand-in for Unity (UnityEngine), not Unity's own code: immediate-mode drawing. Nothing is rendered:
// each call is kept for the start's `screen` command, for the frame that made it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType
	{
		Repaint
	}

	public class Event
	{
		public EventType type { get; internal set; }
		public static Event current { get; internal set; }
	}

	public static class GUI
	{
		// what OnGUI drew in the last frame, one printed line each
		internal static List<string> drawn = new List<string>();

		internal static string Rect(Rect r)
		{
			return string.Format("rect=({0}, {1}, {2}, {3})", r.x, r.y, r.width, r.height);
		}

		public static void Label(Rect position, string text)
		{
			drawn.Add("label \"" + text + "\" " + Rect(position));
		}
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
		{
			GUI.drawn.Add("texture " + (texture == null ? "null" : texture.name) + " " + GUI.Rect(screenRect));
		}
	}
}
