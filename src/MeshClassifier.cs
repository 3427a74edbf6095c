/*
 * ClassifyMesh moves each mesh vertex into world space, counts how many lie strictly on each side
 * of the line, and files the mesh into one of the output's three lists. Static counters add up
 * meshes, vertices, results and time across calls until ClearPerfCounters; PrintPerfCounters logs
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sorts meshes by which side of a line their world vertices lie on.
/// </summary>
public class MeshClassifier
{
	public class Output
	{
		public List<SplittableMesh> leftList = new List<SplittableMesh>();
		public List<SplittableMesh> intersectionList = new List<SplittableMesh>();
		public List<SplittableMesh> rightList = new List<SplittableMesh>();
	}

	static int numMeshes;
	static int numVertices;
	static int numLeft;
	static int numIntersected;
	static int numRight;
	static float timeSpent;

	public static void ClassifyMesh(SplittableMesh mesh, LineSegment line, Output output)
	{
		float oldTime = Time.realtimeSinceStartup;
		Vector3[] vertices = mesh.meshFilter.sharedMesh.vertices;
		// Vertices on the line count for neither side.
		LineSegment reversed = new LineSegment(line.end, line.start);
		// right counts points where the line's GetSide is true, left those where the reversed
		// line's is.
		int right = 0;
		int left = 0;
		for (int i = 0; i < vertices.Length; i++)
		{
			Vector3 point = mesh.xform.TransformPoint(vertices[i]);
			if (line.GetSide(point))
			{
				right++;
			}
			else if (reversed.GetSide(point))
			{
				left++;
			}
		}

		// Counts right 0, left 3 go left; right 2, left 0 go right; 2 and 1 intersect. A mesh with
		// every vertex on the line, or none at all, goes left.
		if (right == 0)
		{
			output.leftList.Add(mesh);
			numLeft++;
		}
		else if (left == 0)
		{
			output.rightList.Add(mesh);
			numRight++;
		}
		else
		{
			output.intersectionList.Add(mesh);
			numIntersected++;
		}

		numMeshes++;
		numVertices += vertices.Length;
		timeSpent += Time.realtimeSinceStartup - oldTime;
	}

	public static void PrintPerfCounters()
	{
		// Nothing is logged when no mesh has been classified.
		if (numMeshes == 0)
		{
			return;
		}
		Debug.Log("Classified " + numMeshes + " meshes (" + numVertices + " vertices) in " + timeSpent * 1000f + " ms: " + numLeft + " left, " + numIntersected + " intersected, " + numRight + " right");
	}

	public static void ClearPerfCounters()
	{
		numMeshes = numVertices = numLeft = numIntersected = numRight = 0;
		timeSpent = 0f;
	}
}
