// Stand-in for Unity's player around the scripts: frame loop, scenes, input queue, screen, log (engine stand-in, host side).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	// Host side of the stand-in: what Unity's player does around the scripts
	public static class Host {
		public static float frameTime = 0.05f;                  // game seconds per frame
		public static string loadedScene;
		public static List<Drawn> screen = new List<Drawn>();   // what OnGUI drew in the last frame, back to front
		public static List<string> log = new List<string>();    // Debug.Log, print, logged exceptions, missing SendMessage receivers
		public static System.Action<string> onLog;              // called with each log line as it comes
		public static List<string> sounds = new List<string>(); // names of the clips that started to sound, in order
		public static bool quit;                                // Application.Quit was called
		public static string prefsPath = System.IO.Path.Combine(System.AppContext.BaseDirectory, "playerprefs.txt");

		// the world (stand-in internals)
		internal static List<GameObject> objects = new List<GameObject>();
		internal static double time;
		internal static int frame;
		internal static string pendingLevel;
		static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		static List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static List<KeyValuePair<int, System.Action>> queued = new List<KeyValuePair<int, System.Action>>();

		// scenes
		public static void RegisterScene(string name, System.Action build){ scenes[name] = build; }

		// at once: destroys the running scene's objects, runs the builder
		public static void LoadScene(string name){
			System.Action build;
			if(!scenes.TryGetValue(name, out build)){ Log("Error: Level '" + name + "' couldn't be loaded"); return; }
			foreach(GameObject go in objects.ToArray())
				if(!go.destroyed && (object)go.transform.parent == null) Object.DestroyNow(go);
			doomed.Clear();
			Physics.inside.Clear();
			pendingLevel = null;
			loadedScene = name;
			build();
		}

		// empty world, time 0, input/output cleared; scenes stay registered; PlayerPrefs re-read
		public static void Reset(){
			foreach(GameObject go in objects.ToArray()) if(!go.destroyed && (object)go.transform.parent == null) Object.DestroyNow(go);
			objects.Clear(); doomed.Clear(); queued.Clear(); Physics.inside.Clear(); Physics.stand.Clear();
			time = 0; frame = 0; pendingLevel = null; loadedScene = null; quit = false;
			screen = new List<Drawn>(); log.Clear(); sounds.Clear();
			Input.Clear(); GUI.Begin();
			Screen.lockCursor = false; Screen.showCursor = true;
			RenderSettings.fog = false;
			PlayerPrefs.Load();
		}

		// keeps go and its children out of the running scene (an asset for Instantiate)
		public static void Prefab(GameObject go){ go.prefab = true; }

		// one frame
		public static void Step(){
			frame++; time += frameTime;
			Input.BeginFrame();
			foreach(var q in queued.ToArray()) if(q.Key <= frame){ queued.Remove(q); q.Value(); }
			// Start (also for scripts added by other Starts)
			for(int pass = 0; pass < 20; pass++){
				bool any = false;
				foreach(MonoBehaviour mb in Scripts())
					if(!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy){ mb.started = true; any = true; Message(mb, "Start", null, false); }
				if(!any) break;
			}
			List<MonoBehaviour> all = Scripts();
			foreach(MonoBehaviour mb in all) if(Runs(mb)) Message(mb, "Update", null, false);
			// coroutines and Invoke timers
			foreach(MonoBehaviour mb in all) if(!mb.destroyed){ mb.RunCoroutines(); mb.RunInvokes(); }
			// animations, physics (audio runs on game time)
			foreach(GameObject go in Scene()) if(go.activeInHierarchy) foreach(Component c in go.components.ToArray()) if(c is Animation a && a.enabled) a.Tick();
			Physics.Step(frameTime);
			// OnBecameVisible/OnBecameInvisible, on change (plain: the object within Camera.main's fieldOfView/2 of its forward, within 30 m)
			Camera cam = Camera.main;
			foreach(GameObject go in Scene()) foreach(Component c in go.components.ToArray()) if(c is Renderer r){
				Vector3 d = go.transform.position - (cam != null ? cam.transform.position : Vector3.zero);
				bool seen = cam != null && r.enabled && go.activeInHierarchy && d.magnitude < 30f && Vector3.Angle(cam.transform.forward, d) <= cam.fieldOfView / 2f;
				if(seen != r.seen){ r.seen = seen; Send(go, seen ? "OnBecameVisible" : "OnBecameInvisible", null, false); }
			}
			// OnGUI
			screen = new List<Drawn>();
			Event.current = Event.Make();
			foreach(MonoBehaviour mb in Scripts()) if(Runs(mb)){ GUI.Begin(); Message(mb, "OnGUI", null, false); }
			GUI.Begin();
			screen = screen.OrderByDescending(d => d.depth).ToList(); // back to front, as GUI.depth layers it
			// end of frame
			foreach(var d in doomed.ToArray()) if(d.Value <= time + 1e-6){ doomed.Remove(d); Unseen(d.Key as GameObject); Object.DestroyNow(d.Key); }
			if(pendingLevel != null){ string l = pendingLevel; pendingLevel = null; LoadScene(l); }
		}

		// a destroyed object's renderers in view become invisible
		static void Unseen(GameObject go){
			if(go != null) foreach(Renderer r in go.GetComponentsInChildren<Renderer>()) if(r.seen){ r.seen = false; Send(r.gameObject, "OnBecameInvisible", null, false); }
		}

		// input: queued, applied at the start of the next Step
		public static void PressKey(KeyCode key){ Queue(1, () => Input.Press(key, true)); Queue(2, () => Input.Press(key, false)); }
		public static void Type(string text){ Queue(1, () => Input.inputString += text); }
		public static void MouseDown(int button){ Queue(1, () => Input.Mouse(button, true)); }
		public static void MouseUp(int button){ Queue(1, () => Input.Mouse(button, false)); }
		public static void Click(int button){ MouseDown(button); Queue(2, () => Input.Mouse(button, false)); }
		public static void SetMousePosition(Vector2 screenPos){ Queue(1, () => Input.mousePosition = screenPos); }
		public static void SetAxis(string name, float value){ Queue(1, () => Input.axes[name] = value); }

		// host side, beyond the contract: waits (real time, up to seconds) until every WWW request has finished
		public static void WaitForWWW(float seconds = 10f){
			var sw = System.Diagnostics.Stopwatch.StartNew();
			while(WWW.pending > 0 && sw.Elapsed.TotalSeconds < seconds) System.Threading.Thread.Sleep(10);
		}

		static void Queue(int frames, System.Action a){ queued.Add(new KeyValuePair<int, System.Action>(frame + frames, a)); }

		// ---- stand-in internals ----
		internal static void Log(string line){ log.Add(line); if(onLog != null) onLog(line); }

		internal static void Doom(Object o, float t){ doomed.Add(new KeyValuePair<Object, double>(o, time + t)); }

		internal static bool InScene(GameObject go){ return !go.destroyed && !go.transform.root.gameObject.prefab; }

		internal static List<GameObject> Scene(){
			var l = new List<GameObject>();
			foreach(GameObject go in objects) if(InScene(go)) l.Add(go);
			return l;
		}

		internal static List<MonoBehaviour> Scripts(){
			var l = new List<MonoBehaviour>();
			foreach(GameObject go in Scene()) foreach(Component c in go.components) if(c is MonoBehaviour mb) l.Add(mb);
			return l;
		}

		static bool Runs(MonoBehaviour mb){ return mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static Dictionary<System.ValueTuple<System.Type, string>, List<MethodInfo>> methodCache = new Dictionary<System.ValueTuple<System.Type, string>, List<MethodInfo>>();

		// instance methods of that name on the class and its bases (derived first)
		internal static List<MethodInfo> Methods(System.Type t, string name){
			var key = System.ValueTuple.Create(t, name);
			List<MethodInfo> l;
			if(methodCache.TryGetValue(key, out l)) return l;
			l = new List<MethodInfo>();
			for(System.Type b = t; b != null && b != typeof(Component); b = b.BaseType)
				foreach(MethodInfo m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(m.Name == name && !m.IsGenericMethodDefinition) l.Add(m);
			methodCache[key] = l;
			return l;
		}

		// an argument for a parameter (an int may go to a float)
		internal static bool Fit(object arg, System.Type p, out object v){
			v = arg;
			if(arg == null){ if(p.IsValueType) v = System.Activator.CreateInstance(p); return true; }
			if(p.IsInstanceOfType(arg)) return true;
			if(Numeric(arg.GetType()) && Numeric(p)){ v = System.Convert.ChangeType(arg, p); return true; }
			return false;
		}
		static bool Numeric(System.Type t){ return t.IsPrimitive && t != typeof(bool) && t != typeof(char) && t != typeof(System.IntPtr); }

		// picks the method of that name: one whose parameter count matches first, else a 0-parameter one
		internal static MethodInfo Pick(System.Type t, string name, object arg, bool hasArg, out object[] args){
			List<MethodInfo> l = Methods(t, name);
			args = null;
			object v;
			if(hasArg) foreach(MethodInfo m in l){ var ps = m.GetParameters(); if(ps.Length == 1 && Fit(arg, ps[0].ParameterType, out v)){ args = new object[]{ v }; return m; } }
			foreach(MethodInfo m in l) if(m.GetParameters().Length == 0) return m;
			if(!hasArg) foreach(MethodInfo m in l){ var ps = m.GetParameters(); if(ps.Length == 1 && Fit(null, ps[0].ParameterType, out v)){ args = new object[]{ v }; return m; } }
			return null;
		}

		// calls a message on one script; an exception is logged; a returned IEnumerator runs as a coroutine
		internal static bool Message(MonoBehaviour mb, string name, object arg, bool hasArg){
			object[] args;
			MethodInfo m = Pick(mb.GetType(), name, arg, hasArg, out args);
			if(m == null) return false;
			if(Invoke(mb, m, args) is IEnumerator e) mb.StartCoroutine(e);
			return true;
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args){
			try {
				return m.Invoke(mb, args);
			} catch(TargetInvocationException e){ Exception(e.InnerException, mb.GetType().Name + "." + m.Name); }
			return null;
		}

		internal static void Exception(System.Exception e, string where){
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Log("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
		}

		// SendMessage to every script of the object; returns whether one received it
		internal static bool Send(GameObject go, string name, object arg, bool hasArg){
			if(!go.activeInHierarchy) return true;
			bool found = false;
			foreach(Component c in go.components.ToArray())
				if(c is MonoBehaviour mb && !mb.destroyed && Message(mb, name, arg, hasArg)) found = true;
			return found;
		}

		static Dictionary<string, System.Type> typeCache = new Dictionary<string, System.Type>();

		// a component type by its name, across the loaded assemblies (UnityEngine's first)
		internal static System.Type FindType(string name){
			System.Type t;
			if(typeCache.TryGetValue(name, out t)) return t;
			t = typeof(Host).Assembly.GetType("UnityEngine." + name) ?? typeof(Host).Assembly.GetType(name);
			if(t == null) foreach(Assembly a in System.AppDomain.CurrentDomain.GetAssemblies()){
				t = a.GetType(name);
				if(t != null && typeof(Component).IsAssignableFrom(t)) break;
				t = null;
			}
			if(t != null) typeCache[name] = t;
			return t;
		}
	}

	// host side: one thing OnGUI drew (a label/field text, or a texture by name), its rect in screen pixels after GUI.matrix, GUI.color.a * the style's alpha, and GUI.depth
	public struct Drawn { public string text; public string texture; public Rect rect; public float alpha; public int depth; public override string ToString(){ return texture != null ? "[" + texture + "]" : text; } }
}
