// Stand-in for the game engine's Input (Unity 4.x API), not the engine: no device here, so the host
// sets the state that the next frame reads (tilt, keys, axes, mouse buttons, touches).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Space,
		LeftArrow,
		RightArrow,
		DownArrow,
		UpArrow,
		R,
		Comma,
		Period,
		Escape
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;

		public Touch(Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
		}
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3];
		static readonly bool[] mouseDown = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touches = new Touch[0];

		/// <summary>The device's tilt; the host sets it.</summary>
		public static Vector3 acceleration { get; set; }

		public static bool anyKey
		{
			get { return held.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseHeld[2]; }
		}

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}

		// What the host sets; a press or release shows as down or up for the next frame only.
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key))
			{
				down.Add(key);
			}
			else if (!pressed && held.Remove(key))
			{
				up.Add(key);
			}
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			mouseDown[button] = pressed && !mouseHeld[button];
			mouseHeld[button] = pressed;
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static void SetTouches(params Touch[] current)
		{
			touches = current;
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			for (int i = 0; i < mouseDown.Length; i++)
			{
				mouseDown[i] = false;
			}
		}

		internal static void Reset()
		{
			held.Clear();
			EndFrame();
			axes.Clear();
			touches = new Touch[0];
			acceleration = Vector3.zero;
			for (int i = 0; i < mouseHeld.Length; i++)
			{
				mouseHeld[i] = false;
			}
		}
	}
}
