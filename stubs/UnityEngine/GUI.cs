// Stand-in for the Unity engine's immediate-mode GUI and gizmos (UnityEngine.GUI, GUILayout, GUIStyle, GUISkin, Gizmos): nothing is drawn, no control is ever clicked.
namespace UnityEngine
{
	/// <summary>
	/// Width and Height ignore their argument and return an empty option, while Unity's options
	/// carry the size into the layout.
	/// </summary>
	public sealed class GUILayoutOption { internal GUILayoutOption() { } }

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
				public GUIStyle() { }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle { fixedHeight = 15f };
		public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle { fixedHeight = 13f };
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle { fixedWidth = 15f };
		public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle { fixedWidth = 15f };
	}

	public static class GUI
	{
		static GUISkin current;
		public static GUISkin skin { get { return current ?? (current = ScriptableObject.CreateInstance<GUISkin>()); } set { current = value; } }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		/// <summary>
		/// The scroll position comes back unchanged, so content never scrolls, while Unity returns
		/// the position after user input.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
