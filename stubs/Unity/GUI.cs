// Engine stand-in: UnityEngine.GUI (labels drawn in OnGUI are collected each frame), GUIStyle and TextAnchor.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		static List<string> drawing = new List<string>();
		static List<string> shown = new List<string>();

		public static void Label(Rect position, string text) { lock (drawing) drawing.Add(text); }
		/// <summary>
		/// The style is ignored and nothing is drawn; only the text is recorded.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }

		internal static List<string> Labels { get { lock (drawing) return new List<string>(shown); } }
		internal static void BeginFrame() { lock (drawing) drawing = new List<string>(); }
		internal static void EndFrame() { lock (drawing) shown = drawing; }
	}

	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
