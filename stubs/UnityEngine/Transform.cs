// Stand-in for Unity's Transform: a hierarchy of local position, rotation and scale (engine stand-in, plain).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();

		// parent set keeps the world position, rotation and scale
		public Transform parent { get { return p; } set { SetParent(value, true); } }
		public void SetParent(Transform newParent){ SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays){
			Vector3 pos = position, s = lossyScale;
			Quaternion rot = rotation;
			if(!ReferenceEquals(p, null)) p.kids.Remove(this);
			p = ReferenceEquals(newParent, null) ? null : newParent;
			if(!ReferenceEquals(p, null)) p.kids.Add(this);
			if(!worldPositionStays) return;
			position = pos; rotation = rot;
			if(!ReferenceEquals(p, null)){ Vector3 ps = p.lossyScale; s = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z)); }
			localScale = s;
		}
		static float Div(float a, float b){ return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while(!ReferenceEquals(t.p, null)) t = t.p; return t; } }
		public IEnumerator GetEnumerator(){ return kids.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform parent){ for(Transform t = this; !ReferenceEquals(t, null); t = t.p) if(ReferenceEquals(t, parent)) return true; return false; }

		// direct children by name (also inactive), "a/b" paths
		public Transform Find(string name){
			Transform t = this;
			foreach(string part in name.Split('/')){
				Transform next = null;
				foreach(Transform k in t.kids) if(k.gameObject.name == part){ next = k; break; }
				if(next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name){ return Find(name); }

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
		public Vector3 lossyScale { get { return ReferenceEquals(p, null) ? localScale : Vector3.Scale(p.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 point){
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, point);
			return ReferenceEquals(p, null) ? q : p.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 point){
			if(!ReferenceEquals(p, null)) point = p.InverseTransformPoint(point);
			Vector3 q = Quaternion.Inverse(localRotation) * (point - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		// euler degrees, local space by default
		public void Rotate(Vector3 eulerAngles){ Rotate(eulerAngles, Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo){
			Quaternion q = Quaternion.Euler(eulerAngles);
			if(relativeTo == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z){ Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(Vector3 axis, float angle){ localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void Translate(Vector3 translation){ Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo){ position += relativeTo == Space.Self ? rotation * translation : translation; }

		public void LookAt(Transform target){ if(target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp){ LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition){ LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp){
			Vector3 d = worldPosition - position;
			if(d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
