// Stand-in for Unity's Time, Screen, Application, Debug, cameras, lights, renderers, materials, textures, particles, settings and animation (engine stand-in, plain).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.frameTime; } }
	}

	public static class Screen {
		/// <summary>
		/// Fixed fields that code can overwrite, unlike Unity's read-only properties that report
		/// the real screen size.
		/// </summary>
		public static int width = 1024, height = 768;
		public static bool lockCursor, showCursor = true;
	}

	public static class Application {
		/// <summary>
		/// Always false here; Unity gives true when the game runs inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		// at the end of the frame, through the scene the host registered
		public static void LoadLevel(string name){ Host.pendingLevel = name; }
		public static void Quit(){ Host.quit = true; }
	}

	public static class Debug {
		public static void Log(object message){ Host.Log(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f){}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		// the first enabled Camera on an active object tagged "MainCamera"
		public static Camera main {
			get {
				foreach(GameObject go in Host.objects)
					if(go.tag == "MainCamera" && go.activeInHierarchy && Host.InScene(go)){ Camera c = go.GetComponent<Camera>(); if(c != null && c.enabled) return c; }
				return null;
			}
		}
	}

	public class Light : Behaviour {}

	public class Renderer : Component {
		public bool enabled = true;
		[SerializeField] Material[] mats = new Material[0];
		public Material material {
			// Hands back the stored material itself, unlike Unity, which gives the renderer its
			// own copy on first access.
			get { if(mats.Length == 0) mats = new Material[]{ new Material() }; return mats[0]; }
			set { if(mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		// a new array each time (the renderer's own materials in it)
		public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
		internal bool seen; // in Camera.main's view (Host sends OnBecameVisible/OnBecameInvisible on change)
		// a clone gets its own materials
		internal override void Cloned(){ for(int i = 0; i < mats.Length; i++) if(mats[i] != null) mats[i] = new Material(mats[i]); }
	}
	public class MeshRenderer : Renderer {}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material(){ name = "Default-Diffuse"; shader = Shader.Find("Diffuse"); }
		public Material(Material source){
			name = source.name; color = source.color; mainTexture = source.mainTexture; shader = source.shader;
		}
		/// <summary>
		/// Answers from the property name alone, whatever the shader is; Unity checks the shader's
		/// own properties.
		/// </summary>
		public bool HasProperty(string propertyName){ return propertyName == "_Color" || propertyName == "_MainTex"; }
	}

	public class Shader : Object {
		static Dictionary<string, Shader> all = new Dictionary<string, Shader>();
		public static Shader Find(string name){
			Shader s;
			if(!all.TryGetValue(name, out s)) all[name] = s = new Shader{ name = name };
			return s;
		}
	}

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture {
		// host side: a blank texture (name settable)
		public Texture2D(int width, int height){ this.width = width; this.height = height; name = ""; }
		/// <summary>
		/// Does nothing; Unity uploads the texture's changes to the graphics card.
		/// </summary>
		public void Apply(){}
	}

	public class ParticleEmitter : Component {
		public bool emit = true, enabled = true;
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
		public float startSize = 1f;
	}

	public static class QualitySettings {
		public static int vSyncCount;
		static int level = 3;
		public static int GetQualityLevel(){ return level; }
		public static void SetQualityLevel(int index){ level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges){ level = index; }
	}

	public static class RenderSettings {
		public static bool fog;
	}

	public class AnimationEvent {
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object {
		List<AnimationEvent> evs = new List<AnimationEvent>();
		public AnimationClip(){ name = ""; }
		public AnimationEvent[] events { get { return evs.ToArray(); } }
		public void AddEvent(AnimationEvent evt){ evs.Add(evt); }
		// the time of the last event
		public float length { get { float m = 0; foreach(AnimationEvent e in evs) m = Mathf.Max(m, e.time); return m; } }
	}

	// plays its clip in game time; each event calls SendMessage(functionName) on the object at its time
	public class Animation : Behaviour {
		public AnimationClip clip;
		public bool playAutomatically = true;
		bool playing, auto = true;
		double start;
		int next;
		AnimationEvent[] evs;
		public bool Play(){
			if(clip == null) return false;
			playing = true; auto = false; start = Host.time; next = 0;
			var l = new List<AnimationEvent>(clip.events);
			evs = new AnimationEvent[l.Count];
			for(int i = 0; i < evs.Length; i++){ int k = 0; for(int j = 1; j < l.Count; j++) if(l[j].time < l[k].time) k = j; evs[i] = l[k]; l.RemoveAt(k); }
			return true;
		}
		internal override void Enabled(){ auto = true; }
		internal void Tick(){
			if(auto){ auto = false; if(playAutomatically && !playing) Play(); }
			if(!playing) return;
			double t = Host.time - start;
			while(playing && next < evs.Length && evs[next].time <= t + 1e-6){
				gameObject.SendMessage(evs[next++].functionName);
			}
			if(playing && next >= evs.Length && t >= clip.length - 1e-6) playing = false;
		}
	}
}
