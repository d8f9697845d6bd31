// Stand-in for the Unity engine's immediate-mode GUI and gizmos (UnityEngine.GUI, GUILayout, GUIStyle, GUISkin, Gizmos): nothing is drawn, no control is ever clicked.
namespace UnityEngine
{
	public sealed class GUILayoutOption { internal readonly string kind; internal readonly float value; internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; } }

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; }
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; wordWrap = other.wordWrap; } }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle toggle { get; set; } = new GUIStyle();
		public GUIStyle textField { get; set; } = new GUIStyle();
		public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle { fixedHeight = 15f };
		public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle { fixedHeight = 13f };
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle { fixedWidth = 15f };
		public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle { fixedWidth = 15f };
	}

	public static class GUI
	{
		static GUISkin current;
		public static GUISkin skin { get { return current ?? (current = ScriptableObject.CreateInstance<GUISkin>()); } set { current = value; } }
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1f : 0f); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand ? 1f : 0f); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
