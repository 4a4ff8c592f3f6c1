// Replacement for the iTween tweening library: the calls the game makes, written from its callers.
using System;
using System.Collections;
using UnityEngine;

// One tween: a component on the tweened object; it runs (after its delay) for its time, calls oncomplete and removes itself
public class iTween : MonoBehaviour {
	// the curves the game's calls name; easeOutExpo is the curve of a call that names none
	public enum EaseType { linear, easeInExpo, easeOutExpo, easeInOutExpo, easeOutCubic, easeInOutCubic, easeOutQuart, easeInOutSine, easeInBounce, easeOutBounce, easeInOutBounce }

	const string cameraFadeName = "iTween Camera Fade";

	public string type;         // "move", "rotate", "look", "value", "fade", "camera"
	public string tweenName;    // the "name" key (StopByName)
	EaseType easeType = EaseType.easeOutExpo;
	float time = 1f, delay, speed;
	bool isLocal;
	Hashtable args;
	bool started, stopped;
	float elapsed;
	Vector3 from, to;           // positions, euler angles, or values in x (float), x,y (Vector2), x,y,z (Vector3)
	int valueSize = 1;          // value tweens: 1 float, 2 Vector2, 3 Vector3

	// ---- the calls ----
	public static Hashtable Hash(params object[] args){
		Hashtable h = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}
	public static void MoveTo(GameObject target, Hashtable args){ Launch(target, args, "move"); }
	public static void RotateTo(GameObject target, Hashtable args){ Launch(target, args, "rotate"); }
	public static void LookTo(GameObject target, Hashtable args){ Launch(target, args, "look"); }
	public static void ValueTo(GameObject target, Hashtable args){ Launch(target, args, "value"); }
	public static void FadeTo(GameObject target, Hashtable args){ Launch(target, args, "fade"); }

	// a full-screen black texture drawn over the scene; its alpha starts at 0
	public static GameObject CameraFadeAdd(){
		GameObject fade = GameObject.Find(cameraFadeName);
		if(fade != null) return fade;
		fade = new GameObject(cameraFadeName);
		Texture2D black = new Texture2D(1, 1);
		black.name = "black";
		fade.AddComponent<CameraFade>().texture = black;
		return fade;
	}
	// tweens the camera fade's alpha to "amount"
	public static void CameraFadeTo(Hashtable args){ Launch(GameObject.Find(cameraFadeName), args, "camera"); }

	// stops every tween of that name in the scene
	public static void StopByName(string name){
		foreach(iTween tween in FindObjectsOfType(typeof(iTween))) if(tween.tweenName == name) tween.Stop();
	}
	// stops the tweens of that name on that object
	public static void StopByName(GameObject target, string name){
		foreach(iTween tween in target.GetComponents<iTween>()) if(tween.tweenName == name) tween.Stop();
	}

	static void Launch(GameObject target, Hashtable args, string type){
		// a new tween replaces a running one of the same type; value tweens run side by side
		if(type != "value") foreach(iTween other in target.GetComponents<iTween>()) if(other.type == type) other.Stop();
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
		tween.tweenName = args["name"] as string;
		if(args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
		if(args.Contains("speed")) tween.speed = Convert.ToSingle(args["speed"]);
		if(args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
		if(args.Contains("easetype")) tween.easeType = (EaseType)args["easetype"];
		if(args.Contains("islocal")) tween.isLocal = (bool)args["islocal"];
	}

	void Stop(){
		if(stopped) return;
		stopped = true;
		Destroy(this);
	}

	// ---- the run ----
	void Update(){
		if(stopped) return;
		if(delay > 0){
			delay -= Time.deltaTime;
			if(delay > 0.0001f) return;
			elapsed = -delay - Time.deltaTime; // the tween began inside this frame
			delay = 0;
		}
		if(!started) Begin();
		elapsed += Time.deltaTime;
		bool done = time <= 0 || elapsed >= time - 0.0001f;
		Vector3 v = Apply(done ? 1f : Ease(easeType, Math.Max(0f, elapsed / time)));
		if(done) Stop();
		if(type == "value") Send("onupdate", valueSize == 1 ? (object)v.x : valueSize == 2 ? (object)new Vector2(v.x, v.y) : v);
		else Send("onupdate", null);
		if(done) Send("oncomplete", args["oncompleteparams"]);
	}

	// takes the start values, works out the time from a speed, calls onstart
	void Begin(){
		started = true;
		switch(type){
		case "move":
			from = isLocal ? transform.localPosition : transform.position;
			to = (Vector3)args["position"];
			break;
		case "rotate":
		case "look":
			from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			if(type == "rotate") to = (Vector3)args["rotation"];
			else {
				object look = args["looktarget"];
				Vector3 point = look is Transform ? ((Transform)look).position : (Vector3)look;
				to = Quaternion.LookRotation(point - transform.position).eulerAngles;
			}
			to = new Vector3(from.x + Wrap(to.x - from.x), from.y + Wrap(to.y - from.y), from.z + Wrap(to.z - from.z)); // the short way round
			break;
		case "value":
			valueSize = Math.Max(Size(args["from"]), Size(args["to"]));
			from = ToVector(args["from"]);
			to = ToVector(args["to"]);
			break;
		case "fade":
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			from = new Vector3(renderers.Length > 0 ? renderers[0].material.color.a : 1f, 0, 0);
			to = new Vector3(Convert.ToSingle(args["alpha"]), 0, 0);
			break;
		case "camera":
			from = new Vector3(GetComponent<CameraFade>().alpha, 0, 0);
			to = new Vector3(Convert.ToSingle(args["amount"]), 0, 0);
			break;
		}
		if(speed > 0) time = Vector3.Distance(from, to) / speed;
		Send("onstart", null);
	}

	// sets the tweened thing at eased progress e; returns the value
	Vector3 Apply(float e){
		Vector3 v = from + (to - from) * e;
		switch(type){
		case "move":
			if(isLocal) transform.localPosition = v; else transform.position = v;
			break;
		case "rotate":
		case "look":
			if(isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
			break;
		case "fade":
			foreach(Renderer r in GetComponentsInChildren<Renderer>()){
				Material[] mats = r.materials;
				foreach(Material m in mats){ Color c = m.color; m.color = new Color(c.r, c.g, c.b, v.x); }
				r.materials = mats;
			}
			break;
		case "camera":
			GetComponent<CameraFade>().alpha = v.x;
			break;
		}
		return v;
	}

	// SendMessage to the key's target (default: the tweened object)
	void Send(string key, object arg){
		string method = args[key] as string;
		if(method == null) return;
		GameObject target = args[key + "target"] as GameObject;
		if(target == null) target = gameObject;
		target.SendMessage(method, arg, SendMessageOptions.RequireReceiver);
	}

	static int Size(object o){ return o is Vector3 ? 3 : o is Vector2 ? 2 : 1; }
	static Vector3 ToVector(object o){
		if(o is Vector3) return (Vector3)o;
		if(o is Vector2){ Vector2 v = (Vector2)o; return new Vector3(v.x, v.y, 0); }
		return new Vector3(Convert.ToSingle(o), 0, 0); // float, int, double
	}
	static float Wrap(float d){
		d %= 360f;
		if(d > 180f) d -= 360f;
		if(d < -180f) d += 360f;
		return d;
	}

	// ---- the curves: progress t in 0..1 to eased progress ----
	static float Ease(EaseType ease, float t){
		switch(ease){
		case EaseType.easeInExpo: return MathF.Pow(2f, 10f * (t - 1f));
		case EaseType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * t);
		case EaseType.easeInOutExpo: return t < 0.5f ? 0.5f * MathF.Pow(2f, 10f * (2f * t - 1f)) : 0.5f * (2f - MathF.Pow(2f, -10f * (2f * t - 1f)));
		case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
		case EaseType.easeInOutCubic: if(t < 0.5f) return 4f * t * t * t; t = 2f * t - 2f; return 0.5f * t * t * t + 1f;
		case EaseType.easeOutQuart: t -= 1f; return 1f - t * t * t * t;
		case EaseType.easeInOutSine: return 0.5f * (1f - MathF.Cos(MathF.PI * t));
		case EaseType.easeInBounce: return 1f - Bounce(1f - t);
		case EaseType.easeOutBounce: return Bounce(t);
		case EaseType.easeInOutBounce: return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
		default: return t; // linear
		}
	}
	// out-bounce: a fall with three shrinking rebounds
	static float Bounce(float t){
		if(t < 1f / 2.75f) return 7.5625f * t * t;
		if(t < 2f / 2.75f){ t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if(t < 2.5f / 2.75f){ t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
	}

	// what CameraFadeAdd's object carries: draws the black texture full-screen with its alpha, under the other GUI
	public class CameraFade : MonoBehaviour {
		public float alpha;
		public Texture2D texture;
		void OnGUI(){
			if(alpha <= 0f) return;
			Color old = GUI.color;
			GUI.depth = 1000;
			GUI.color = new Color(1f, 1f, 1f, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
			GUI.color = old;
		}
	}
}
