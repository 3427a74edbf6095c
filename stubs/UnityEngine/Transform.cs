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
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		Vector3 LocalToParent(Vector3 point)
		{
			return localPosition + localRotation * Vector3.Scale(localScale, point);
		}

		Vector3 ParentToLocal(Vector3 point)
		{
			point = Quaternion.Inverse(localRotation) * (point - localPosition);
			return new Vector3(SafeDivide(point.x, localScale.x), SafeDivide(point.y, localScale.y), SafeDivide(point.z, localScale.z));
		}

		static float SafeDivide(float value, float divisor)
		{
			return divisor == 0 ? 0 : value / divisor;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return parentTransform == null ? LocalToParent(point) : parentTransform.TransformPoint(LocalToParent(point));
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return ParentToLocal(parentTransform == null ? point : parentTransform.InverseTransformPoint(point));
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Scales multiply axis by axis and ignore rotation between levels, whereas Unity's
			// lossyScale also folds in parent rotation, so the two differ under rotated,
			// non-uniformly scaled parents.
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			for (Transform ancestor = parent; ancestor != null; ancestor = ancestor.parentTransform)
			{
				if (ancestor == this)
				{
					return;
				}
			}
			Vector3 worldPosition = position;
			Vector3 worldScale = lossyScale;
			Quaternion worldRotation = rotation;
			bool wasActive = ownerObject.activeInHierarchy;
			if ((object)parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = parent;
			if ((object)parentTransform != null)
			{
				parentTransform.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				localScale = new Vector3(SafeDivide(worldScale.x, parentScale.x), SafeDivide(worldScale.y, parentScale.y), SafeDivide(worldScale.z, parentScale.z));
			}
			if (wasActive != ownerObject.activeInHierarchy)
			{
				Engine.Sync(ownerObject);
			}
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}
	}
}
