// Stand-in for Unity's GameObject (engine stand-in, plain).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool act = true;
		internal bool prefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name){
			this.name = name;
			tr = new Transform();
			tr.gameObject = this;
			components.Add(tr);
			Host.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return act; } }
		public bool activeInHierarchy { get { return act && (ReferenceEquals(tr.p, null) || tr.p.gameObject.activeInHierarchy); } }

		public void SetActive(bool value){ if(act != value) Change(() => act = value); }
		public void SetActiveRecursively(bool value){ Change(() => All(this, value)); }
		static void All(GameObject g, bool v){ g.act = v; foreach(Transform k in g.tr.kids) All(k.gameObject, v); }

		// OnEnable (and the end of coroutines) for the scripts whose activity changed
		void Change(System.Action a){
			var was = new List<KeyValuePair<Behaviour, bool>>();
			foreach(Behaviour b in GetComponentsInChildren<Behaviour>(true)) was.Add(new KeyValuePair<Behaviour, bool>(b, b.gameObject.activeInHierarchy));
			a();
			if(!Host.InScene(this)) return;
			foreach(var kv in was){
				bool now = kv.Key.gameObject.activeInHierarchy;
				if(now && !kv.Value) kv.Key.Activate();
				else if(!now && kv.Value){
					// Scripts whose object went inactive only have their coroutines stopped here,
					// and this method sends them no OnDisable. Unity sends OnDisable to the
					// scripts of a GameObject that is deactivated.
					if(kv.Key is MonoBehaviour mb) mb.StopAllCoroutines();
				}
			}
		}

		// components
		public Component AddComponent(System.Type type){
			foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(!r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)System.Activator.CreateInstance(type, true);
			c.gameObject = this;
			c.born = Host.frame;
			components.Add(c);
			if(c is MonoBehaviour) InitFields(c);
			if(c is Behaviour b && activeInHierarchy && Host.InScene(this)) b.Activate();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className){
			System.Type t = Host.FindType(className);
			if(t == null){ Host.Log("Error: AddComponent: no component class named " + className); return null; }
			return AddComponent(t);
		}

		public Component GetComponent(System.Type type){
			foreach(Component c in components) if(!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>(){ return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type){ System.Type t = Host.FindType(type); return t == null ? null : GetComponent(t); }
		public T[] GetComponents<T>(){ return Typed<T>(Collect(typeof(T), false, false)); }
		public T GetComponentInChildren<T>(){ var l = Collect(typeof(T), true, false); return l.Count > 0 ? (T)(object)l[0] : default(T); }
		public T[] GetComponentsInChildren<T>(){ return Typed<T>(Collect(typeof(T), true, false)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive){ return Typed<T>(Collect(typeof(T), true, includeInactive)); }

		List<Component> Collect(System.Type type, bool children, bool inactive){
			var l = new List<Component>();
			Walk(this, type, children, inactive, l);
			return l;
		}
		static void Walk(GameObject g, System.Type type, bool children, bool inactive, List<Component> l){
			if(children && !inactive && !g.activeInHierarchy) return;
			foreach(Component c in g.components) if(!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
			if(children) foreach(Transform k in g.tr.kids) Walk(k.gameObject, type, true, inactive, l);
		}
		static T[] Typed<T>(List<Component> l){ var a = new T[l.Count]; for(int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i]; return a; }

		// Unity's serializer gives public strings, arrays, lists and [Serializable] classes of a new script a value
		internal static void InitFields(Component c){
			for(System.Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
					if(!Object.Serialized(f) || f.GetValue(c) != null) continue;
					System.Type ft = f.FieldType;
					if(ft == typeof(string)) f.SetValue(c, "");
					else if(ft.IsArray) f.SetValue(c, System.Array.CreateInstance(ft.GetElementType(), 0));
					else if(ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, System.Activator.CreateInstance(ft));
					else if(ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(System.SerializableAttribute), false)
						&& (ft.Namespace == null || !ft.Namespace.StartsWith("System")) && ft.GetConstructor(System.Type.EmptyTypes) != null)
						f.SetValue(c, System.Activator.CreateInstance(ft));
				}
		}

		// messages: the method of that name on every script of this object; a missing receiver is logged
		public void SendMessage(string methodName){ Send(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value){ Send(methodName, value, value != null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options){ Send(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options){ Send(methodName, value, value != null, options); }
		void Send(string m, object v, bool has, SendMessageOptions o){
			if(!Host.Send(this, m, v, has) && o == SendMessageOptions.RequireReceiver) Host.Log("SendMessage " + m + " has no receiver! (" + name + ")");
		}

		// finding (active objects of the running scene)
		public static GameObject Find(string name){
			string[] path = name.Trim('/').Split('/');
			foreach(GameObject g in Host.objects){
				if(g.name != path[path.Length - 1] || !g.activeInHierarchy || !Host.InScene(g)) continue;
				Transform t = g.tr;
				bool ok = true;
				for(int i = path.Length - 2; i >= 0 && ok; i--){ t = t.p; ok = !ReferenceEquals(t, null) && t.gameObject.name == path[i]; }
				if(ok && (!name.StartsWith("/") || ReferenceEquals(t.p, null))) return g;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag){ GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		/// <summary>
		/// Any tag string is matched as it stands, so a tag that is not defined just gives an empty
		/// array here, or null from FindGameObjectWithTag. Unity throws an exception for a tag that
		/// is not defined in its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag){
			var l = new List<GameObject>();
			foreach(GameObject g in Host.objects) if(g.tag == tag && g.activeInHierarchy && Host.InScene(g)) l.Add(g);
			return l.ToArray();
		}

		// Unity 4 shortcuts
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}
}
