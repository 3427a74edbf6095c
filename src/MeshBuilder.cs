/*
 * Gathers vertices, uvs, colours and triangle indices in lists, then copies them into its single
 * Mesh on UpdateMesh. Reset empties lists and mesh so a pooled builder starts over.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshBuilder
{
	public Mesh mesh = new Mesh();
	public List<Vector3> vertices = new List<Vector3>();
	public List<Vector2> uvs = new List<Vector2>();
	public List<Color32> colors = new List<Color32>();
	public List<int> triangles = new List<int>();

	public int CurrentVertex
	{
		get { return vertices.Count; }
	}

	/// <summary>
	/// Uses the next three vertex indices, so call it before adding those vertices; with 4 vertices
	/// it adds 4, 5, 6.
	/// </summary>
	public void AddTriangle()
	{
		AddTriangle(CurrentVertex, CurrentVertex + 1, CurrentVertex + 2);
	}

	public void AddTriangle(int a, int b, int c)
	{
		triangles.Add(a);
		triangles.Add(b);
		triangles.Add(c);
	}

	public void AddVertex(Vector3 position, Vector2 uv, Color32 color)
	{
		vertices.Add(position);
		uvs.Add(uv);
		colors.Add(color);
	}

	public void UpdateMesh()
	{
		// Cleared first so old triangles never point past a shorter new vertex array.
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.colors32 = colors.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();
	}

	public void Reset()
	{
		vertices.Clear();
		uvs.Clear();
		colors.Clear();
		triangles.Clear();
		mesh.Clear();
	}
}
