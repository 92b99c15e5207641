// Stand-in for Unity (UnityEngine), not Unity's own code: the input, as the start (stubs/Host.cs) feeds it
// from its commands. Names are Unity's: buttons, keys and mouse buttons alike ("Fire1", "[8]", "Mouse0").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Menu = 319,
		Mouse2 = 325,
		JoystickButton0 = 330,
		JoystickButton1,
		JoystickButton2,
		JoystickButton3,
		JoystickButton4,
		JoystickButton5,
		JoystickButton6,
		JoystickButton7,
		JoystickButton8,
		JoystickButton9,
		JoystickButton10,
		JoystickButton11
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
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static HashSet<string> before = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		internal static Dictionary<string, float> axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
		internal static List<Touch> touches = new List<Touch>();
		internal static List<string> pads = new List<string>();

		public static Vector3 mousePosition { get; internal set; }

		// Unity's default input settings: Fire1, Fire2 and Jump also follow the left and right mouse buttons and Space
		static bool Button(string name, HashSet<string> state)
		{
			string key = name.Equals("Fire1", StringComparison.OrdinalIgnoreCase) ? "Mouse0"
				: name.Equals("Fire2", StringComparison.OrdinalIgnoreCase) ? "Mouse1"
				: name.Equals("Jump", StringComparison.OrdinalIgnoreCase) ? "Space" : name;
			return state.Contains(name) || state.Contains(key);
		}

		// the state of this frame becomes the one the next frame compares with
		internal static void EndFrame()
		{
			before = new HashSet<string>(held, StringComparer.OrdinalIgnoreCase);
		}

		public static bool GetButton(string buttonName)
		{
			return Button(buttonName, held);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return Button(buttonName, held) && !Button(buttonName, before);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return !Button(buttonName, held) && Button(buttonName, before);
		}

		public static bool GetKey(string name)
		{
			return held.Contains(name);
		}

		public static bool GetKey(KeyCode key)
		{
			return GetKey(key.ToString());
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return held.Contains(key.ToString()) && !before.Contains(key.ToString());
		}

		public static bool GetKeyUp(string name)
		{
			return !held.Contains(name) && before.Contains(name);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return GetKeyUp(key.ToString());
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey("Mouse" + button);
		}

		public static float GetAxisRaw(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static float GetAxis(string axisName)
		{
			return GetAxisRaw(axisName);
		}

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static string[] GetJoystickNames()
		{
			return pads.ToArray();
		}
	}
}
