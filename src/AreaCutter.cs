using UnityEngine;
using System.Collections.Generic;

public class AreaCutter
{
	/// <summary>
	/// One shared buffer is reused by every call, so cuts must not overlap or run on several
	/// threads at once.
	/// </summary>
	private static Cutter.PolygonOutput _polygonCutOutput = new Cutter.PolygonOutput();

	public class AreaOutput
	{
		public List<BaseArea.SubArea> left = new List<BaseArea.SubArea>();
		public List<BaseArea.SubArea> right = new List<BaseArea.SubArea>();
		public List<BaseArea.SubArea> split = new List<BaseArea.SubArea>();
		public List<BaseArea.SubArea> created = new List<BaseArea.SubArea>();

		/// <summary>
		/// Cut never clears output, so results pile up across calls until this is called.
		/// </summary>
		public void Clear()
		{
			left.Clear();
			right.Clear();
			split.Clear();
			created.Clear();
		}
	}


	/**
	 * List cut.
	 */
	public static void Cut(List<BaseArea.SubArea> areaList, Vector2 pointOne, Vector2 pointTwo, bool discardLeft = false, bool discardRight = false, AreaOutput output=null)
	{
		if (output == null)
		{
			output = new AreaOutput();
		}

		// go through and get the surface contained by each subarea
		for (int i=0; i<areaList.Count; i++)
		{
			IntersectArea(areaList[i], pointOne, pointTwo, discardLeft, discardRight, output);
		}
	}


	/**
	 * Perform two polygon cuts of the same subarea to create two new subareas
	 * by slicing the parent up into both sides of the slice.
	 */
	public static void IntersectArea(BaseArea.SubArea area, Vector2 pointOne, Vector2 pointTwo, bool discardLeft, bool discardRight, AreaOutput output)
	{
		// localize points into relative coords
		Vector2 _relPointOne = area.xform.InverseTransformPoint(pointOne) - area.offset;
		// Both points go into the subarea's polygon space: inverse transform first, then subtract
		// the offset, as the stored points expect.
		Vector2 _relPointTwo = area.xform.InverseTransformPoint(pointTwo) - area.offset;

		_polygonCutOutput.Clear();				// reuse this to avoid tons of new'ing
		Cutter.CutPolygon(area.points, _relPointOne, _relPointTwo, false, _polygonCutOutput);

		// if the left side has anything in it
		if (_polygonCutOutput.left.Count > 0 && !discardLeft)
		{
			// A discarded side is never created, but the parent is still disabled below.
			output.left.Add( CreateNewSubArea(_polygonCutOutput.left, area, output) );
		}

		// if the right side has anything in it
		if (_polygonCutOutput.right.Count > 0 && !discardRight)
		{
			output.right.Add( CreateNewSubArea(_polygonCutOutput.right, area, output) );
		}

		// disable the old one
		area.enabled = false;
		// The parent is disabled and listed even when both sides are empty or discarded.
		output.split.Add(area);
	}


	/**
	 * Quick helper function for splitting a shape into a new subarea.
	 */
	private static BaseArea.SubArea CreateNewSubArea(List<Vector2> points, BaseArea.SubArea parentArea, AreaOutput output)
	{
		// The new piece keeps the parent's offset, since its points are already in the parent's
		// relative space.
		BaseArea.SubArea sub = AreaManager.CreateSubArea(points, parentArea.parent);

		// set this to the same as the parent's
		sub.offset = parentArea.offset;

		output.created.Add(sub);

		// return it
		return sub;
	}
}
