// This project's own stand-in for the Unity engine (not Unity's code): the transform hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component
	{
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Vector3 L(Vector3 v) => localPosition + localRotation * Vector3.Scale(localScale, v);
		Vector3 IL(Vector3 v)
		{
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(D(v.x, localScale.x), D(v.y, localScale.y), D(v.z, localScale.z));
		}
		static float D(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 TransformPoint(Vector3 v) => p == null ? L(v) : p.TransformPoint(L(v));
		public Vector3 InverseTransformPoint(Vector3 v) => IL(p == null ? v : p.InverseTransformPoint(v));
		public Vector3 position
		{
			get { return p == null ? localPosition : p.TransformPoint(localPosition); }
			set { localPosition = p == null ? value : p.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return p == null ? localRotation : p.rotation * localRotation; }
			set { localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		public Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Transform parent
		{
			get { return p; }
			set { SetParent(value); }
		}
		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			for (Transform t = parent; t != null; t = t.p)
			{
				if (t == this) return;
			}
			Vector3 pos = position, s = lossyScale;
			Quaternion r = rotation;
			bool was = go.activeInHierarchy;
			p?.kids.Remove(this);
			p = parent;
			p?.kids.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = r;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(D(s.x, ps.x), D(s.y, ps.y), D(s.z, ps.z));
			}
			if (was != go.activeInHierarchy) Engine.Sync(go);
		}
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : rotation * translation;
	}
}
