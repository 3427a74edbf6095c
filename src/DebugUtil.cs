/*
 * Static helpers that draw meshes, triangles, polylines and circles as line segments for
 * scene-view debugging, using Debug.DrawLine or Gizmos. The mesh overloads walk a triangle index
 * list three entries at a time and pass each triangle to DebugDrawTriangle, which maps local
 * vertices to world space through the given Transform. The polyline helpers transform their 2D
 * points the same way. Circles take a world-space center and need no Transform.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// class of static helpers for debugging visualization
/// </summary>
public class DebugUtil {

	public static void DebugDrawMesh(MeshBuilder meshBuilder, Transform originalTransform, Color color)
	{
		// A null builder draws nothing; the Mesh overload has no such check.
		if (meshBuilder == null) return;
		// Each consecutive triple of indices names the three vertices of one triangle.
		for (int i = 0; i < meshBuilder.triangles.Count; i += 3)
			DebugDrawTriangle(meshBuilder.vertices[meshBuilder.triangles[i]], meshBuilder.vertices[meshBuilder.triangles[i+1]], meshBuilder.vertices[meshBuilder.triangles[i+2]], originalTransform, color);
	}
	
	public static void DebugDrawMesh(Mesh mesh, Transform originalTransform, Color color)
	{
		// Reads both arrays once up front, because Mesh.vertices and Mesh.triangles return copies
		// on each access.
		Vector3[] v = mesh.vertices;
		int[] t = mesh.triangles;
		for (int i = 0; i < t.Length; i += 3)
			DebugDrawTriangle(v[t[i]], v[t[i+1]], v[t[i+2]], originalTransform, color);
	}

	/// <summary>
	/// With duration 0, Debug.DrawLine shows the lines for a single frame.
	/// </summary>
	public static void DebugDrawTriangle(Vector3 v0, Vector3 v1, Vector3 v2, Transform originalTransform, Color color, float duration = 0f)
	{
		v0 = originalTransform.TransformPoint(v0);
		v1 = originalTransform.TransformPoint(v1);
		v2 = originalTransform.TransformPoint(v2);

		Debug.DrawLine(v0, v1, color, duration);
		Debug.DrawLine(v1, v2, color, duration);
		Debug.DrawLine(v2, v0, color, duration);
	}
	
	
	/// <summary>
	/// Draws a closed loop: the modulo joins the last point back to the first, so N points give N
	/// segments. An empty list draws nothing. The offset is added in local space before
	/// transforming, and depth testing is off so lines show through geometry.
	/// </summary>
	public static void DebugDrawLineList(IList<Vector2> points, Transform originalTransform, Color color, 
                                         float duration, Vector2 offsetPosition = new Vector2())
	{
		Vector2 c1, c2;
		for (int i = 0; i < points.Count; i++)
		{
			// Storing into Vector2 drops the world-space z, so the lines are drawn at z 0.
			c1 = originalTransform.TransformPoint(points[i] + offsetPosition);
			c2 = originalTransform.TransformPoint(points[(i+1) % points.Count] + offsetPosition);
            Debug.DrawLine(c1, c2, color, duration, false);
		}
	}
	
	/// <summary>
	/// Draws an open polyline, so N points give N-1 segments and fewer than two points draw
	/// nothing. When gizmo is true, duration is ignored, and Gizmos only draw when called from
	/// OnDrawGizmos.
	/// </summary>
	public static void DebugDrawLineListNoLoop(IList<Vector2> points, Transform originalTransform, 
                                               Color color, float duration, bool gizmo)
	{
		Vector2 c1, c2;
		for (int i = 0; i < points.Count-1; i++)
		{
			c1 = originalTransform.TransformPoint(points[i]);
			c2 = originalTransform.TransformPoint(points[i+1]);
			if (gizmo)
			{
				Gizmos.color = color;
				Gizmos.DrawLine(c1, c2);
			}
			else {
				Debug.DrawLine(c1, c2, color, duration, false);					
			}			
		} 
	} 
	
	#region Forces
	
	public static void DebugDrawCircle(Vector3 center, float radius, Color color, float duration = 0f, bool gizmo = false)
	{
		float angle = 0f;
		// PI/16 per step times 32 steps covers the full 2PI, in the XY plane at the center's z.
		float increment = Mathf.PI * 0.0625f;
		Vector3 v1, v2;
		for(int i = 0; i < 32; i++)
		{
			v1 = center + new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0f);
			v2 = center + new Vector3(Mathf.Cos(angle+increment) * radius, Mathf.Sin(angle+increment) * radius, 0f);
			
			if(gizmo)
			{
				Gizmos.color = color;
				Gizmos.DrawLine(v1,v2);
			}
			else {
				Debug.DrawLine(v1, v2, color, duration);	
			}	
			angle += increment;
		}
	}
	#endregion
	
}
