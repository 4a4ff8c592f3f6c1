// Stand-in for Unity's Input, KeyCode and Event: fed by the host each frame (engine stand-in, plain).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool[] mHeld = new bool[3], mDown = new bool[3], mUp = new bool[3];
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static string inputString = "";
		public static Vector3 mousePosition;

		public static bool GetKeyUp(KeyCode key){ return up.Contains(key); }
		public static bool GetMouseButton(int button){ return mHeld[button]; }
		public static bool GetMouseButtonDown(int button){ return mDown[button]; }
		public static bool GetMouseButtonUp(int button){ return mUp[button]; }
		/// <summary>
		/// An axis name that was never set gives 0 here. Unity throws an ArgumentException for an
		/// axis that is not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName){ float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

		// host side
		internal static void BeginFrame(){ up.Clear(); inputString = ""; for(int i = 0; i < 3; i++) mDown[i] = mUp[i] = false; }
		internal static void Clear(){ BeginFrame(); held.Clear(); axes.Clear(); mousePosition = Vector3.zero; for(int i = 0; i < 3; i++) mHeld[i] = false; Event.current = new Event(); }
		internal static void Press(KeyCode k, bool d){
			if(d) held.Add(k);
			else if(held.Remove(k)) up.Add(k);
		}
		internal static void Mouse(int b, bool d){
			if(d){ if(!mHeld[b]){ mHeld[b] = true; mDown[b] = true; } }
			else if(mHeld[b]){ mHeld[b] = false; mUp[b] = true; }
		}
		internal static int Went(out bool isDown){
			for(int i = 0; i < 3; i++) if(mDown[i]){ isDown = true; return i; }
			for(int i = 0; i < 3; i++) if(mUp[i]){ isDown = false; return i; }
			isDown = false; return -1;
		}
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7 }

	// the GUI event of this frame (OnGUI runs once per frame here)
	public class Event {
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;
		public int button;
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp; } }
		internal static Event Make(){
			var e = new Event{ mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
			bool d;
			int b = Input.Went(out d);
			if(b >= 0){ e.button = b; e.type = d ? EventType.MouseDown : EventType.MouseUp; }
			return e;
		}
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		KeypadEnter = 271,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
