// Stand-in for Unity's physics, plain: colliders as axis-aligned boxes, raycasts, falling rigidbodies, trigger entry (engine stand-in, plain).
using System.Collections.Generic;

namespace UnityEngine {
	public struct Bounds {
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size){ this.center = center; extents = size / 2; }
		public Vector3 size { get { return extents * 2; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p){
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}
		public bool Intersects(Bounds o){
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x < d.x && b.x > c.x && a.y < d.y && b.y > c.y && a.z < d.z && b.z > c.z;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center; // box, sphere, capsule, controller
		internal virtual Vector3 Size { get { return Vector3.one; } }
		// world box: TransformPoint(center), size * lossyScale; rotation ignored
		public Bounds bounds {
			get {
				Vector3 s = Vector3.Scale(Size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		internal override Vector3 Size { get { return size; } }
	}
	public class CapsuleCollider : Collider {
		public float radius = 0.5f, height = 2f;
		internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider {
		public float radius = 0.5f, height = 2f;
		internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
		// moves its object (no collision)
		public CollisionFlags Move(Vector3 motion){
			if(!enabled) return CollisionFlags.None;
			transform.position += motion;
			// The flags are always None here, where Unity reports which sides touched something
			// during the move.
			return CollisionFlags.None;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
		public float mass = 1f, drag, angularDrag = 0.05f;
		internal List<Collider> contacts = new List<Collider>();
		// velocity away from the point: the force for one physics step (0.02 s), falling off linearly to nothing at the radius
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius){ AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier){
			float dist = Vector3.Distance(transform.position, explosionPosition);
			if(explosionRadius > 0 && dist >= explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
			explosionPosition.y -= upwardsModifier;
			Vector3 d = (transform.position - explosionPosition).normalized;
			if(d == Vector3.zero) d = Vector3.up;
			velocity += d * (explosionForce * falloff * 0.02f / mass);
		}
		internal override void Cloned(){ contacts = new List<Collider>(); }
	}

	public struct RaycastHit {
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision {
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int AllLayers = -1;
		internal static HashSet<(Component, Collider)> inside = new HashSet<(Component, Collider)>();
		internal static Dictionary<Rigidbody, Collider> stand = new Dictionary<Rigidbody, Collider>();

		/// <summary>
		/// The short form tests every layer, unlike Unity, whose default mask leaves out the Ignore
		/// Raycast layer.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance){ return Raycast(origin, direction, out hitInfo, distance, AllLayers); }

		// nearest enabled, non-trigger collider of an active object on the mask; colliders that hold the origin are skipped
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask){
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			bool found = false;
			foreach(Collider c in Colliders()){
				if(c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float t;
				if(b.Contains(origin) || !Enter(origin, d, b, out t) || t > best) continue;
				best = t; found = true;
				// Only the collider is filled in; Unity's hit also gives the point, normal and
				// distance.
				hitInfo = new RaycastHit{ collider = c };
			}
			return found;
		}

		// entry distance of a ray (any length of dir) into a box
		static bool Enter(Vector3 o, Vector3 d, Bounds b, out float t){
			float tmin = 0, tmax = float.PositiveInfinity;
			Vector3 lo = b.min, hi = b.max;
			for(int i = 0; i < 3; i++){
				if(Mathf.Abs(d[i]) < 1e-9f){ if(o[i] < lo[i] || o[i] > hi[i]){ t = 0; return false; } continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if(t1 > t2){ float x = t1; t1 = t2; t2 = x; }
				tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
				if(tmin > tmax){ t = 0; return false; }
			}
			t = tmin;
			return tmax > 0; // touching and moving away is no entry
		}

		// already overlapping: blocked when moving deeper along the axis of least penetration
		static bool Deeper(Bounds a, Bounds b, Vector3 move){
			int axis = 0;
			float least = float.PositiveInfinity;
			for(int i = 0; i < 3; i++){ float pen = Mathf.Min(a.max[i] - b.min[i], b.max[i] - a.min[i]); if(pen < least){ least = pen; axis = i; } }
			return move[axis] * (b.center[axis] - a.center[axis]) > 0;
		}

		internal static List<Collider> Colliders(){
			var l = new List<Collider>();
			foreach(GameObject go in Host.Scene()) if(go.activeInHierarchy) foreach(Component c in go.components) if(c is Collider k && k.enabled && !k.destroyed) l.Add(k);
			return l;
		}

		// a rigidbody takes part in triggers unless all its colliders are disabled
		static bool Touches(GameObject go){
			Collider[] cs = go.GetComponents<Collider>();
			// An object with no collider counts as touching, unlike Unity, where a rigidbody
			// without any collider gets no trigger events.
			if(cs.Length == 0) return true;
			foreach(Collider c in cs) if(c.enabled) return true;
			return false;
		}

		// a collider that stands for the object that has none
		static Collider Of(Rigidbody rb){
			Collider c = rb.gameObject.GetComponent<Collider>();
			if(c != null) return c;
			if(!stand.TryGetValue(rb, out c)){ c = new Collider{ enabled = false }; c.gameObject = rb.gameObject; stand[rb] = c; }
			return c;
		}

		// one frame: rigidbodies fall and stop on colliders; movers entering triggers
		internal static void Step(float dt){
			List<Collider> cols = Colliders();
			var bodies = new List<Rigidbody>();
			foreach(GameObject go in Host.Scene()) if(go.activeInHierarchy) foreach(Component c in go.components) if(c is Rigidbody r && !r.destroyed) bodies.Add(r);
			foreach(Rigidbody rb in bodies){
				if(rb.isKinematic || rb.born >= Host.frame || rb.destroyed) continue;
				if(rb.useGravity) rb.velocity += gravity * dt;
				if(rb.drag > 0) rb.velocity *= Mathf.Max(0, 1 - rb.drag * dt);
				Vector3 move = rb.velocity * dt;
				if(move == Vector3.zero) continue;
				Collider own = rb.gameObject.GetComponent<Collider>();
				Bounds box = own != null && own.enabled ? own.bounds : new Bounds(rb.transform.position, Vector3.zero);
				Collider hit = null;
				float first = 1f;
				foreach(Collider c in cols){
					if(c.isTrigger || c is CharacterController || c.transform.IsChildOf(rb.transform)) continue;
					Bounds b = c.bounds;
					if(box.Intersects(b)){ if(Deeper(box, b, move)){ hit = c; first = 0; } continue; }
					float t;
					if(Enter(box.center, move, new Bounds(b.center, b.size + box.size), out t) && t < first){ first = t; hit = c; }
				}
				if(hit == null){ rb.transform.position += move; rb.contacts.Clear(); continue; }
				rb.transform.position += move * Mathf.Max(0, first - 0.001f);
				rb.velocity = Vector3.zero;
				// Only the first contact is reported; Unity also sends OnCollisionStay and
				// OnCollisionExit.
				if(rb.contacts.Contains(hit)) continue;
				rb.contacts.Clear(); rb.contacts.Add(hit);
				Host.Send(rb.gameObject, "OnCollisionEnter", new Collision{ collider = hit }, true);
				Host.Send(hit.gameObject, "OnCollisionEnter", new Collision{ collider = Of(rb) }, true);
			}
			// triggers: a mover's position comes to be inside a trigger box
			var movers = new List<Component>();
			foreach(GameObject go in Host.Scene()) if(go.activeInHierarchy) foreach(Component c in go.components)
				if((c is CharacterController cc && cc.enabled) || (c is Rigidbody && Touches(go))) if(!c.destroyed) movers.Add(c);
			var now = new HashSet<(Component, Collider)>();
			var enter = new List<(Component, Collider)>();
			foreach(Component m in movers){
				// The mover counts as the single point at its position, unlike Unity, which tests
				// its collider's whole volume.
				Vector3 p = m.transform.position;
				foreach(Collider trig in cols){
					if(!trig.isTrigger || trig.gameObject == m.gameObject || !trig.bounds.Contains(p)) continue;
					var pair = (m, trig);
					now.Add(pair);
					if(!inside.Contains(pair)) enter.Add(pair);
				}
			}
			inside = now;
			// Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and OnTriggerExit.
			foreach(var e in enter){
				Collider mc = e.Item1 is Collider k ? k : Of((Rigidbody)e.Item1);
				Host.Send(e.Item2.gameObject, "OnTriggerEnter", mc, true);
				Host.Send(e.Item1.gameObject, "OnTriggerEnter", e.Item2, true);
			}
		}
	}
}
