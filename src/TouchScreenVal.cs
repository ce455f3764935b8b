using System.Collections.Generic;
using UnityEngine;

// A touch area of the screen (the move pad, the aim area, the shoot and zoom buttons). AreaTouch is
// in GUI coordinates, top-left origin; touches come with a bottom-left origin and are turned.
[System.Serializable]
public class TouchScreenVal
{
	public Rect AreaTouch;
	public bool singleTouch;
	public Texture PadTexture;
	readonly HashSet<int> fingers = new HashSet<int>();
	bool mouseDrag;
	Vector3 lastMouse;

	public TouchScreenVal() { }

	public TouchScreenVal(Rect area)
	{
		AreaTouch = area;
	}

	/// <summary>Forgets the fingers and the mouse drag it tracks.</summary>
	public void Initial()
	{
		fingers.Clear();
		mouseDrag = false;
	}

	bool Inside(Vector2 p) => AreaTouch.Contains(new Vector2(p.x, Screen.height - p.y));

	/// <summary>Tracks the fingers that go down inside; true when one of them ends this frame.</summary>
	bool Track(Touch t)
	{
		if (t.phase == TouchPhase.Began && Inside(t.position) && (!singleTouch || fingers.Count == 0))
			fingers.Add(t.fingerId);
		return t.phase == TouchPhase.Ended && fingers.Remove(t.fingerId);
	}

	/// <summary>How far the fingers that went down inside moved since the last frame, with a held mouse drag if asked.</summary>
	public Vector2 OnDragDirection(bool mouse)
	{
		Vector2 drag = Vector2.zero;
		foreach (Touch t in Input.touches)
			if (fingers.Contains(t.fingerId) | Track(t)) drag += t.deltaPosition;
		if (mouse && Input.GetMouseButton(0))
		{
			if (mouseDrag) drag += Input.mousePosition - lastMouse;
			else mouseDrag = Inside(Input.mousePosition);
			lastMouse = Input.mousePosition;
		}
		else mouseDrag = false;
		return drag;
	}

	/// <summary>From the area's centre to the finger (or pressed mouse) inside it, each axis -1 to 1, y up.</summary>
	public Vector2 OnTouchDirection(bool mouse)
	{
		List<Vector2> held = new List<Vector2>();
		foreach (Touch t in Input.touches)
			if (t.phase != TouchPhase.Ended) held.Add(t.position);
		if (mouse && Input.GetMouseButton(0)) held.Add(Input.mousePosition);
		foreach (Vector2 p in held)
			if (Inside(p))
				return new Vector2(
					System.Math.Clamp((p.x - AreaTouch.center.x) * 2 / AreaTouch.width, -1f, 1f),
					System.Math.Clamp((Screen.height - AreaTouch.center.y - p.y) * -2 / AreaTouch.height, -1f, 1f));
		return Vector2.zero;
	}

	public bool OnTouchPress()
	{
		foreach (Touch t in Input.touches)
			if (t.phase == TouchPhase.Began && Inside(t.position)) return true;
		return false;
	}

	public bool OnTouchRelease()
	{
		bool released = false;
		foreach (Touch t in Input.touches)
			released |= Track(t);
		return released;
	}

	public void Draw()
	{
		if (PadTexture) GUI.DrawTexture(AreaTouch, PadTexture);
	}
}
