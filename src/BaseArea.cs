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
		for (int i = AreaManager.subAreas.Count - 1; i >= 0; i--)
		{
			if (AreaManager.subAreas[i].parent == null)
			{
				AreaManager.subAreas.RemoveAt(i);
			}
		}
		AreaManager.CreateSubArea(points, this);
	}
}
