using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An outline in its object's space. Folds cut it into sub-areas.
/// </summary>
public class BaseArea : MonoBehaviour
{
	public class SubArea
	{
		public List<Vector2> points;
		public Transform xform;
		public Vector3 offset;
		public bool enabled = true;
		public BaseArea parent;
	}

	public List<Vector2> points = new List<Vector2>();

	[HideInInspector] public Transform xform;

	void Awake()
	{
		xform = transform;
		// Sub-areas of a scene that was unloaded go with it.
		AreaManager.subAreas.RemoveAll(sub => sub.parent == null);
		AreaManager.CreateSubArea(points, this);
	}
}
