// Stand-in for the game engine's input (Unity 4 API): touches, keys, mouse and axes, fed one frame at
// a time by the host through EngineHost.SetTouches / PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None = 0,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Escape = 27
	}

	// Fields settable by the host (stand-in only).
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;

		public Touch (int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
			this.deltaPosition = Vector2.zero;
			this.tapCount = 1;
		}
	}

	public static class Input
	{
		internal static Touch[] _touches = new Touch[0];
		internal static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
		internal static Vector3 _mousePosition;

		public static bool multiTouchEnabled { get; set; }

		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }

		public static int touchCount { get { return _touches.Length; } }

		public static Vector3 mousePosition { get { return _mousePosition; } }

		public static bool GetKeyDown (KeyCode key)
		{
			return _keysDown.Contains(key);
		}

		public static bool GetKeyUp (KeyCode key)
		{
			return _keysUp.Contains(key);
		}

		private static bool AnyTouch (params TouchPhase[] phases)
		{
			foreach (Touch t in _touches)
			{
				if (System.Array.IndexOf(phases, t.phase) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && AnyTouch(TouchPhase.Began);
		}

		public static bool GetMouseButton (int button)
		{
			return button == 0 && AnyTouch(TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary);
		}

		public static bool GetMouseButtonUp (int button)
		{
			return button == 0 && AnyTouch(TouchPhase.Ended);
		}

		// No joystick or keyboard axes on the phone.
		public static float GetAxis (string axisName)
		{
			return 0f;
		}

		internal static void SetTouches (Touch[] touches)
		{
			_touches = touches ?? new Touch[0];
			if (_touches.Length > 0)
			{
				_mousePosition = _touches[0].position;
			}
		}

		internal static void PressKey (KeyCode key)
		{
			_keysDown.Add(key);
		}

		// After a frame: keys pressed in it go up in the next one; touches are used up.
		internal static void EndFrame ()
		{
			_keysUp = _keysDown;
			_keysDown = new HashSet<KeyCode>();
			_touches = new Touch[0];
		}

		internal static void Reset ()
		{
			_touches = new Touch[0];
			_keysDown.Clear();
			_keysUp.Clear();
			_mousePosition = Vector3.zero;
			multiTouchEnabled = false;
		}
	}
}
