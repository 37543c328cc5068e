// Stand-in for UnityEngine's Plane (real ray intersection), immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin), Gizmos and Cursor: GUI keeps the label and button texts each OnGUI pass draws, and presses the button the host names on the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The plane through a point with the given normal: Dot(normal, p) + distance == 0.</summary>
	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		/// <summary>True when the ray meets the plane ahead of its origin; enter is the distance along the ray (0 when parallel).</summary>
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, normal);
			if (Mathf.Abs(along) < 1e-6f) { enter = 0f; return false; }
			enter = (-Vector3.Dot(ray.origin, normal) - distance) / along;
			return enter > 0f;
		}
	}

	public class GUIStyleState { public Texture2D background; }

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) normal.background = other.normal.background; }
	}

	public class GUISkin : Object { public GUIStyle box = new GUIStyle(); }

	public static class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();
		/// <summary>What the last OnGUI pass drew, in order: "label TEXT" and "button TEXT".</summary>
		public static List<string> Drawn = new List<string>();
		/// <summary>The text of the button the next OnGUI pass presses.</summary>
		public static string PressNext;
		static List<string> drawing = new List<string>();
		static bool pressing;

		internal static void BeginPass() { drawing = new List<string>(); pressing = PressNext != null; }
		internal static void EndPass() { Drawn = drawing; if (pressing) PressNext = null; }
		internal static void Draw(string kind, string text) { drawing.Add(kind + " " + text); }
		/// <summary>Draws the button; true on the pass that presses it.</summary>
		internal static bool DrawButton(string text) { Draw("button", text); return pressing && text == PressNext; }

		public static void Label(Rect position, string text) { Draw("label", text); }
		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return DrawButton(text); }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void EndArea() { }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("label", text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DrawButton(text); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor { public static CursorLockMode lockState; }
}
