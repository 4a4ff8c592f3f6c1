// Stand-in for Unity's Object (destroy, instantiate, find) and the script attributes (engine stand-in, plain).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		static int ids;
		readonly int id = ++ids;

		public virtual string name { get; set; }
		public override string ToString(){ return name + " (" + GetType().FullName + ")"; }

		// a destroyed object equals null and converts to false
		static bool Alive(Object o){ return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b){
			if(ReferenceEquals(a, b)) return true;
			if(ReferenceEquals(b, null)) return !Alive(a);
			if(ReferenceEquals(a, null)) return !Alive(b);
			return false;
		}
		public static bool operator !=(Object a, Object b){ return !(a == b); }
		public static implicit operator bool(Object o){ return Alive(o); }
		public override bool Equals(object o){ return ReferenceEquals(this, o); }
		public override int GetHashCode(){ return id; }

		// deferred to the end of the frame (or t seconds later)
		public static void Destroy(Object obj){ Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t){ if(Alive(obj)) Host.Doom(obj, t); }

		internal static void DestroyNow(Object o){
			if(o.destroyed) return;
			if(o is GameObject go){
				foreach(Transform t in go.transform.kids.ToArray()) DestroyNow(t.gameObject);
				foreach(Component c in go.components.ToArray()) Gone(c);
				go.components.Clear();
				Transform p = go.transform.parent;
				if(!ReferenceEquals(p, null)) p.kids.Remove(go.transform);
				go.destroyed = true;
				Host.objects.Remove(go);
			} else if(o is Component c){
				// A Transform is left in place without a word, unlike Unity, which logs an error
				// when code tries to destroy one.
				if(c is Transform) return;
				Gone(c);
				c.gameObject.components.Remove(c);
			} else o.destroyed = true;
		}

		static void Gone(Component c){
			if(c is MonoBehaviour mb){ mb.StopAllCoroutines(); mb.CancelInvoke(); }
			c.destroyed = true;
		}

		// clones a GameObject hierarchy with its components into the running scene
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			// Any original that is neither a GameObject nor a Component fails this cast, unlike
			// Unity, which also clones assets such as materials.
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, null, map);
			foreach(var kv in map) if(kv.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)kv.Value, map);
			clone.name = src.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach(var kv in map) if(kv.Value is Behaviour b && b.gameObject.activeInHierarchy) b.Activate();
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map){
			var go = new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer; go.act = src.act;
			map[src] = go; map[src.transform] = go.transform;
			Transform t = go.transform, s = src.transform;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			if(!ReferenceEquals(parent, null)){ t.p = parent; parent.kids.Add(t); }
			foreach(Component c in src.components){
				if(c is Transform) continue;
				var n = (Component)System.Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go; n.born = Host.frame;
				go.components.Add(n);
				map[c] = n;
			}
			foreach(Transform k in s.kids.ToArray()) CloneTree(k.gameObject, t, map);
			return go;
		}

		// serialized fields (public or [SerializeField]); references into the clone remapped; arrays and lists copied
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map){
			for(System.Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
			if(from is Behaviour b) ((Behaviour)to).on = b.on;
			to.Cloned();
		}

		internal static bool Serialized(FieldInfo f){
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(System.NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static object Remap(object v, Dictionary<Object, Object> map){
			if(v is Object o){ Object m; return map.TryGetValue(o, out m) ? m : o; }
			if(v is System.Array a){
				var n = (System.Array)a.Clone();
				for(int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			if(v is IList l && v.GetType().IsGenericType){
				var n = (IList)System.Activator.CreateInstance(v.GetType());
				foreach(object e in l) n.Add(Remap(e, map));
				return n;
			}
			// Other values, such as objects of serializable classes, end up shared by reference
			// between original and clone, unlike Unity, which copies them into the clone.
			return v;
		}

		// live objects of that type in the running scene (active objects only)
		public static Object[] FindObjectsOfType(System.Type type){
			var l = new List<Object>();
			foreach(GameObject go in Host.Scene()){
				if(!go.activeInHierarchy) continue;
				if(type.IsInstanceOfType(go)) l.Add(go);
				foreach(Component c in go.components) if(type.IsInstanceOfType(c)) l.Add(c);
			}
			return l.ToArray();
		}
	}

	public class ScriptableObject : Object {}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	// AddComponent adds these first
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : System.Attribute {
		public System.Type m_Type0;
		/// <summary>
		/// Takes a single type, unlike Unity, which also has forms taking two and three types.
		/// </summary>
		public RequireComponent(System.Type t){ m_Type0 = t; }
	}
	[System.AttributeUsage(System.AttributeTargets.Field)] public sealed class SerializeField : System.Attribute {}
}
