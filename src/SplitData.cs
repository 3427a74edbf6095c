/*
 * The state of one fold: its line and end points, its visuals, each side's shift, the meshes on
 * each side, and cutter and area outputs made with the instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplitData
{
	public LineSegment splitLine;
	public Vector2 start;
	public Vector2 end;
	public SplitLineVisuals lineVisuals;
	public Vector2 leftShift;
	public Vector2 rightShift;
	public List<SplittableMesh> leftList;
	public List<SplittableMesh> rightList;
	public Cutter.Output cutterOutput = new Cutter.Output();
	public AreaCutter.AreaOutput areaOutput = new AreaCutter.AreaOutput();
}
