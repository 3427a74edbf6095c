// This project's own stand-in for the Unity engine (not Unity's code): meshes, renderers and materials; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		Vector2[] uvArray = new Vector2[0];
		Color32[] colorArray = new Color32[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		static T[] CopyArray<T>(T[] array)
		{
			return array == null ? new T[0] : (T[])array.Clone();
		}

		public Vector3[] vertices
		{
			get { return CopyArray(vertexArray); }
			set { vertexArray = CopyArray(value); }
		}

		public Vector2[] uv
		{
			get { return CopyArray(uvArray); }
			set { uvArray = CopyArray(value); }
		}

		public Color32[] colors32
		{
			get { return CopyArray(colorArray); }
			set { colorArray = CopyArray(value); }
		}

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] subMesh in subMeshes)
				{
					all.AddRange(subMesh);
				}
				return all.ToArray();
			}
			// Stores any indices without checking that they are in range or come in threes,
			// whereas Unity rejects such an array with an error.
			set { subMeshes = new List<int[]> { CopyArray(value) }; }
		}

		public int subMeshCount
		{
			get { return subMeshes.Count; }
			set
			{
				while (subMeshes.Count > Math.Max(value, 1))
				{
					subMeshes.RemoveAt(subMeshes.Count - 1);
				}
				while (subMeshes.Count < value)
				{
					subMeshes.Add(new int[0]);
				}
			}
		}

		public int[] GetTriangles(int submesh)
		{
			return CopyArray(subMeshes[submesh]);
		}

		public void Clear()
		{
			vertexArray = new Vector3[0];
			uvArray = new Vector2[0];
			colorArray = new Color32[0];
			subMeshes = new List<int[]> { new int[0] };
		}

		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (vertexArray.Length == 0)
			{
				bounds = default;
				return;
			}
			Bounds meshBounds = new Bounds(vertexArray[0], Vector3.zero);
			foreach (Vector3 vertex in vertexArray)
			{
				meshBounds.Encapsulate(vertex);
			}
			bounds = meshBounds;
		}

		internal Mesh Clone()
		{
			Mesh copy = new Mesh();
			copy.name = name;
			copy.vertexArray = CopyArray(vertexArray);
			copy.uvArray = CopyArray(uvArray);
			copy.colorArray = CopyArray(colorArray);
			copy.subMeshes = subMeshes.ConvertAll(CopyArray);
			copy.bounds = bounds;
			return copy;
		}
	}

	public class MeshFilter : Component
	{
		Mesh currentMesh;

		public Mesh sharedMesh
		{
			get { return currentMesh; }
			set { currentMesh = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] materials = new Material[0];
		public int sortingLayerID, sortingOrder;

		public Material sharedMaterial
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { materials = new[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])materials.Clone(); }
			set { materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}
}
