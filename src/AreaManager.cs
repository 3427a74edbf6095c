using UnityEngine;
using System.Collections.Generic;

public class AreaManager
{
	public static List<BaseArea.SubArea> subAreas = new List<BaseArea.SubArea>();

	/// <summary>
	/// Copies the points, since the cutter hands over a buffer it reuses.
	/// </summary>
	public static BaseArea.SubArea CreateSubArea(List<Vector2> points, BaseArea parent)
	{
		BaseArea.SubArea sub = new BaseArea.SubArea();
		sub.points = new List<Vector2>(points);
		sub.parent = parent;
		sub.xform = parent.transform;
		subAreas.Add(sub);
		return sub;
	}
}
