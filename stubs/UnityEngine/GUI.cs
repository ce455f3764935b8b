// Stand-in for the Unity engine's immediate-mode GUI: GUI, GUILayout, GUISkin and GUIStyle.
// Each control prints one line when the host shows a frame; a button answers the mouse press.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name;
		/// <summary>
		/// Unity looks the name up among the current skin's styles; this stub only makes a bare
		/// style that carries the name.
		/// </summary>
		public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles;
	}

	public class GUILayoutOption
	{
		internal float height;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin;
		static Vector2 offset;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();

		internal static void Reset()
		{
			offset = new Vector2(0, 0);
			groups.Clear();
			GUILayout.areas.Clear();
		}

		internal static Rect Abs(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);

		/// <summary>Draws a control at a screen rect; true when the mouse went down inside it this frame.</summary>
		internal static bool Control(string kind, Rect at, object content, GUIStyle style = null)
		{
			if (Host.show)
				Console.WriteLine($"  {kind} {at} \"{content}\"" + (style == null ? "" : " style " + style.name));
			return Input.mouseDown && at.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		/// <summary>
		/// Returns true on the frame the mouse goes down inside, unlike Unity, which answers when
		/// the press is released over the button.
		/// </summary>
		public static bool Button(Rect r, string text, GUIStyle style = null) => Control("Button", Abs(r), text, style);
		public static bool Button(Rect r, Texture image, GUIStyle style = null) => Control("Button", Abs(r), image, style);
		public static void Label(Rect r, string text, GUIStyle style = null) => Control("Label", Abs(r), text, style);
		public static void DrawTexture(Rect r, Texture image) => Control("Texture", Abs(r), image);

		public static Rect Window(int id, Rect r, WindowFunction func, string text)
		{
			Control("Window", Abs(r), text);
			BeginGroup(r);
			GUILayout.BeginArea(new Rect(0, 0, r.width, r.height));
			func(id);
			GUILayout.EndArea();
			EndGroup();
			return r;
		}

		public static void BeginGroup(Rect r)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + r.x, offset.y + r.y);
		}

		public static void EndGroup() => offset = groups.Pop();
	}

	/// <summary>Lays its controls top to bottom, a 20-pixel row each, inside the current area.</summary>
	public static class GUILayout
	{
		internal class Area
		{
			public float x, y, width, used;
		}

		internal static readonly Stack<Area> areas = new Stack<Area>();

		static Rect Next(float height)
		{
			if (areas.Count == 0) areas.Push(new Area { width = Screen.width });
			Area a = areas.Peek();
			a.used += height;
			return new Rect(a.x, a.y + a.used - height, a.width, height);
		}

		static void Push(Rect r) => areas.Push(new Area { x = r.x, y = r.y, width = r.width });

		public static void Space(float pixels) => Next(pixels);
		/// <summary>
		/// These are empty here, unlike Unity, which opens layout groups. Controls inside a
		/// horizontal group still stack in rows going down.
		/// </summary>
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static GUILayoutOption Height(float height) => new GUILayoutOption { height = height };
		public static void Label(string text, GUIStyle style = null) => GUI.Control("Label", Next(20), text, style);
		public static bool Button(string text) => GUI.Control("Button", Next(20), text);

		/// <summary>
		/// Returns the position unchanged, so the view never scrolls, unlike Unity.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 position, GUILayoutOption option)
		{
			Push(Next(option.height));
			return position;
		}

		public static void EndScrollView() => areas.Pop();
		public static void BeginArea(Rect r) => Push(GUI.Abs(r));
		public static void EndArea() => areas.Pop();

		public static float HorizontalSlider(float value, float min, float max)
		{
			Rect r = Next(20);
			if (GUI.Control("Slider", r, value))
				value = min + (max - min) * (Input.mousePosition.x - r.x) / r.width;
			return value;
		}
	}
}
