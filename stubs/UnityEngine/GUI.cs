// Stand-in for Unity's immediate GUI, plain: what is drawn goes to Host.screen (engine stand-in, plain).
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static GUISkin current, standard = new GUISkin();
		public static GUISkin skin { get { return current ?? standard; } set { current = value; } }

		// fresh state for each OnGUI
		internal static void Begin(){
			color = Color.white;
			depth = 0; matrix = Matrix4x4.identity; current = null;
			GUILayout.Begin();
		}

		// records one drawn thing, its rect through GUI.matrix
		internal static void Put(string text, Texture tex, Rect r, float alpha){
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y + r.height, 0));
			var rect = new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
			Host.screen.Add(new Drawn{ text = tex == null ? text : null, texture = tex == null ? null : (tex.name ?? ""), rect = rect, alpha = alpha, depth = depth });
		}
		internal static void Text(Rect r, string text, GUIStyle style){
			if(string.IsNullOrEmpty(text)) return;
			Put(text, null, r, color.a * (style ?? skin.label).normal.textColor.a);
		}

		public static void DrawTexture(Rect position, Texture image){ if(image != null) Put(null, image, position, color.a); }
		public static void Label(Rect position, string text, GUIStyle style){ Text(position, text, style); }
		/// <summary>
		/// The text comes back as it was given, so typed keys never change it in this stub, unlike
		/// Unity, where TextField returns the edited string.
		/// </summary>
		public static string TextField(Rect position, string text, GUIStyle style){ Text(position, text, style); return text; }
	}

	public sealed class GUILayoutOption {
		internal string kind;
		internal object value;
		internal GUILayoutOption(string kind, object value){ this.kind = kind; this.value = value; }
	}

	// areas, scroll views and labels laid out top to bottom
	public static class GUILayout {
		static Stack<Vector3> areas = new Stack<Vector3>(); // x, y, cursor
		static Stack<Vector2> scrolls = new Stack<Vector2>();
		static Vector3 area;
		static Vector2 scroll;

		internal static void Begin(){ areas.Clear(); scrolls.Clear(); area = Vector3.zero; scroll = Vector2.zero; }

		public static void BeginArea(Rect screenRect){ areas.Push(area); area = new Vector3(screenRect.x, screenRect.y, 0); }
		public static void EndArea(){ if(areas.Count > 0) area = areas.Pop(); }
		/// <summary>
		/// The scroll position comes back unchanged and nothing is clipped in this stub, unlike
		/// Unity, where the returned position follows the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options){ scrolls.Push(scroll); scroll = scrollPosition; return scrollPosition; }
		public static void EndScrollView(){ if(scrolls.Count > 0) scroll = scrolls.Pop(); }

		public static void Label(string text, params GUILayoutOption[] options){
			GUIStyle style = GUI.skin.label;
			Vector2 size = style.CalcSize(new GUIContent(text));
			foreach(GUILayoutOption o in options){ if(o.kind == "width") size.x = (float)o.value; if(o.kind == "height") size.y = (float)o.value; }
			GUI.Label(new Rect(area.x - scroll.x, area.y + area.z - scroll.y, size.x, size.y), text, style);
			area.z += size.y;
		}

		public static GUILayoutOption Width(float width){ return new GUILayoutOption("width", width); }
		public static GUILayoutOption Height(float height){ return new GUILayoutOption("height", height); }
		public static GUILayoutOption ExpandHeight(bool expand){ return new GUILayoutOption("expandheight", expand); }
	}

	[System.Serializable]
	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	[System.Serializable]
	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		// 8 px per character of the longest line, 16 px per line
		public Vector2 CalcSize(GUIContent content){
			string t = content == null || content.text == null ? "" : content.text;
			string[] lines = t.Split('\n');
			int w = 0;
			foreach(string l in lines) if(l.Length > w) w = l.Length;
			return new Vector2(8f * w, 16f * lines.Length);
		}
	}

	public class GUISkin : ScriptableObject {
		public GUIStyle label = new GUIStyle{ normal = new GUIStyleState{ textColor = Color.white } };
	}

	public class GUIContent {
		public string text = "";
		public GUIContent(string text){ this.text = text; }
	}
}
