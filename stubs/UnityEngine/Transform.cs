// Stand-in for Unity's Transform: a hierarchy of local position, rotation and scale (engine stand-in, plain).
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();

		// parent set keeps the world position, rotation and scale
		public Transform parent {
			get { return p; }
			set {
				Vector3 pos = position, s = lossyScale;
				Quaternion rot = rotation;
				if(!ReferenceEquals(p, null)) p.kids.Remove(this);
				p = ReferenceEquals(value, null) ? null : value;
				if(!ReferenceEquals(p, null)) p.kids.Add(this);
				position = pos; rotation = rot;
				if(!ReferenceEquals(p, null)){ Vector3 ps = p.lossyScale; s = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z)); }
				localScale = s;
			}
		}
		static float Div(float a, float b){ return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while(!ReferenceEquals(t.p, null)) t = t.p; return t; } }
		public bool IsChildOf(Transform parent){ for(Transform t = this; !ReferenceEquals(t, null); t = t.p) if(ReferenceEquals(t, parent)) return true; return false; }

		// direct children by name (also inactive), "a/b" paths
		public Transform FindChild(string name){
			Transform t = this;
			foreach(string part in name.Split('/')){
				Transform next = null;
				foreach(Transform k in t.kids) if(k.gameObject.name == part){ next = k; break; }
				if(next == null) return null;
				t = next;
			}
			return t;
		}

		// world space
		public Vector3 position {
			get { return ReferenceEquals(p, null) ? localPosition : p.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(p, null) ? value : p.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return ReferenceEquals(p, null) ? localRotation : p.rotation * localRotation; }
			set { localRotation = ReferenceEquals(p, null) ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Scales are multiplied axis by axis, and rotation is not taken into account. Unity's
		/// lossyScale gives a different value when a rotated child sits under a parent with
		/// non-uniform scale.
		/// </summary>
		public Vector3 lossyScale { get { return ReferenceEquals(p, null) ? localScale : Vector3.Scale(p.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 point){
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, point);
			return ReferenceEquals(p, null) ? q : p.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 point){
			if(!ReferenceEquals(p, null)) point = p.InverseTransformPoint(point);
			Vector3 q = Quaternion.Inverse(localRotation) * (point - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		// euler degrees, in local space
		public void Rotate(Vector3 eulerAngles){ localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		public void LookAt(Transform target){ if(target != null) LookAt(target.position); }
		public void LookAt(Vector3 worldPosition){
			Vector3 d = worldPosition - position;
			if(d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}
}
