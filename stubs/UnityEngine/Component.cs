// Stand-in for Unity's Component, Behaviour, MonoBehaviour and coroutines (engine stand-in, plain).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Component : Object {
		internal int born; // frame it was added in
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.tr; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal virtual void Cloned(){}

		public Component GetComponent(System.Type type){ return gameObject.GetComponent(type); }
		public T GetComponent<T>(){ return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type){ return gameObject.GetComponent(type); }
		public T[] GetComponents<T>(){ return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(){ return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(){ return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive){ return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName){ gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value){ gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options){ gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options){ gameObject.SendMessage(methodName, value, options); }

		// Unity 4 shortcuts
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
		public Animation animation { get { return gameObject.animation; } }
	}

	public class Behaviour : Component {
		internal bool on = true;
		public bool enabled {
			get { return on; }
			set {
				// Setting enabled to false sends no OnDisable in this stub, unlike Unity, which
				// calls OnDisable when a behaviour is disabled.
				if(on == value) return;
				on = value;
				if(value && gameObject.activeInHierarchy && Host.InScene(gameObject)) Enabled();
			}
		}
		// the object became active (OnEnable when enabled)
		internal void Activate(){ if(on && !destroyed) Enabled(); }
		internal virtual void Enabled(){}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<Coroutine> routines = new List<Coroutine>();
		List<Invoker> invokes = new List<Invoker>();

		internal override void Enabled(){ Host.Message(this, "OnEnable", null, false); }

		public static void print(object message){ Debug.Log(message); }

		// coroutines: run at once to the first yield
		public Coroutine StartCoroutine(IEnumerator routine){ return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName){ return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value){
			object[] args;
			MethodInfo m = Host.Pick(GetType(), methodName, value, value != null, out args);
			if(m == null){ Host.Log("Error: Coroutine '" + methodName + "' couldn't be started!"); return new Coroutine{ done = true }; }
			var e = Host.Invoke(this, m, args) as IEnumerator;
			return e == null ? new Coroutine{ done = true } : Begin(e, methodName);
		}
		Coroutine Begin(IEnumerator e, string method){
			var co = new Coroutine{ routine = e, method = method, owner = this };
			if(!gameObject.activeInHierarchy || destroyed){
				Host.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				co.done = true;
				return co;
			}
			routines.Add(co);
			co.Advance();
			return co;
		}
		public void StopCoroutine(string methodName){ foreach(Coroutine c in routines.ToArray()) if(c.method == methodName) c.Stop(); }
		public void StopAllCoroutines(){ foreach(Coroutine c in routines.ToArray()) c.Stop(); }

		internal void RunCoroutines(){
			foreach(Coroutine c in routines.ToArray()) if(!c.done && !destroyed && c.Ready()) c.Advance();
		}

		// Invoke timers (game time)
		public void Invoke(string methodName, float time){ invokes.Add(new Invoker{ method = methodName, at = Host.time + time, rate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate){ invokes.Add(new Invoker{ method = methodName, at = Host.time + time, rate = repeatRate }); }
		public void CancelInvoke(){ invokes.Clear(); }

		internal void RunInvokes(){
			foreach(Invoker i in invokes.ToArray()){
				int n = 0;
				while(!destroyed && invokes.Contains(i) && Host.time >= i.at - 1e-6 && n++ < 100){
					if(i.rate < 0) invokes.Remove(i);
					else i.at += i.rate > 0 ? i.rate : Host.frameTime;
					if(!Host.Message(this, i.method, null, false)) Host.Log("Trying to Invoke method: " + GetType().Name + "." + i.method + " couldn't be called.");
				}
			}
		}

		class Invoker { public string method; public double at; public float rate; }
	}

	public class YieldInstruction {}

	public class WaitForSeconds : YieldInstruction {
		public float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	// a running coroutine; yield it to wait for its end
	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal string method;
		internal MonoBehaviour owner;
		internal bool done;
		object wait;
		double until;
		int frame;

		internal void Stop(){ done = true; if(owner != null) owner.routines.Remove(this); }

		/// <summary>
		/// Any yield other than WaitForSeconds or WWW resumes on the next frame in this stub,
		/// including a yielded Coroutine, unlike Unity, where yielding a Coroutine waits until that
		/// coroutine has finished.
		/// </summary>
		internal bool Ready(){
			if(frame >= Host.frame) return false;
			if(wait is WaitForSeconds) return Host.time >= until - 1e-6;
			if(wait is WWW w) return w.isDone;
			return true;
		}

		internal void Advance(){
			bool more;
			try { more = routine.MoveNext(); }
			catch(System.Exception e){ Host.Exception(e, owner.GetType().Name + " coroutine"); more = false; }
			if(!more || done){ Stop(); return; }
			wait = routine.Current;
			frame = Host.frame;
			if(wait is WaitForSeconds s) until = Host.time + s.seconds;
		}
	}
}
