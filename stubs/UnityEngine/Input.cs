// Stand-in for UnityEngine.Input: keys, touches and the mouse as the host sets them for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public class Gyroscope { public bool enabled; public Quaternion attitude = Quaternion.identity; public Vector3 rotationRate, gravity = new Vector3(0, -1, 0), userAcceleration; }
	public class Compass { public bool enabled; public float magneticHeading, trueHeading; }

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Vector3 mousePosition;
		public static Vector3 acceleration = new Vector3(0, -1, 0);
		public static readonly Gyroscope gyro = new Gyroscope();
		public static readonly Compass compass = new Compass();
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;
		public static bool multiTouchEnabled = true;
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static Touch GetTouch(int i) { return touches[i]; }

		/// <summary>The host presses a key for this frame.</summary>
		public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); }
		public static void SetMouse(int button, bool pressed)
		{
			if (pressed && !mouseHeld[button]) mouseDown[button] = true;
			if (!pressed && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = pressed;
		}
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		/// <summary>
		/// Always false here; Unity returns true in the frame a key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode k) { return false; }
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
		/// <summary>
		/// GetAxis and GetButtonDown give a fixed 0 and false in this stub; Unity reads them from
		/// its input settings.
		/// </summary>
		public static float GetAxis(string axis) { return 0f; }
		public static bool GetButtonDown(string b) { return false; }

		internal static void EndFrame()
		{
			// GetKey holds for one frame only here; Unity keeps it true while the key is down.
			down.Clear(); held.Clear();
			for (int i = 0; i < 3; i++) { mouseDown[i] = mouseUp[i] = false; }
			touches = new Touch[0];
		}
		internal static void Reset() { EndFrame(); for (int i = 0; i < 3; i++) mouseHeld[i] = false; mousePosition = Vector3.zero; }
	}
}
