using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cuts the level along a line and undoes it, keeping the folds in a stack.
/// </summary>
public class Splitter : MonoBehaviour
{
	public List<SplitData> splits = new List<SplitData>();

	/// <summary>
	/// The fold on top, which a shift drag acts on.
	/// </summary>
	public SplitData PreviousSplit
	{
		get { return splits.Count > 0 ? splits[splits.Count - 1] : null; }
	}

	public SplitData Split(Cutter cutter, Vector2 pointOne, Vector2 pointTwo)
	{
		SplitData split = new SplitData();
		split.splitLine = new LineSegment(pointOne, pointTwo);
		split.start = pointOne;
		split.end = pointTwo;

		// Stretched across the whole level, as CutterInput does.
		Vector2 dir = pointTwo - pointOne;
		pointOne -= dir * 500f;
		pointTwo += dir * 500f;

		List<SplittableMesh> meshes = new List<SplittableMesh>(SplittableMesh.meshList);
		cutter.Cut(meshes, pointOne, pointTwo, output: split.cutterOutput);
		List<BaseArea.SubArea> areas = new List<BaseArea.SubArea>();
		foreach (BaseArea.SubArea area in AreaManager.subAreas)
		{
			if (area.enabled)
			{
				areas.Add(area);
			}
		}
		AreaCutter.Cut(areas, pointOne, pointTwo, output: split.areaOutput);
		cutter.DeactivateSplitParents(split.cutterOutput);

		split.leftList = split.cutterOutput.left;
		split.rightList = split.cutterOutput.right;
		splits.Add(split);
		return split;
	}

	public void Unsplit(Cutter cutter, SplitData split)
	{
		foreach (SplitMesh mesh in split.cutterOutput.newObjects)
		{
			cutter.ReturnSplitMesh(mesh);
		}
		MeshDeactivationManager.Reactivate(split.cutterOutput.splitParentObjects);

		foreach (BaseArea.SubArea area in split.areaOutput.created)
		{
			area.enabled = false;
			AreaManager.subAreas.Remove(area);
		}
		foreach (BaseArea.SubArea area in split.areaOutput.split)
		{
			area.enabled = true;
		}
		splits.Remove(split);
	}
}
