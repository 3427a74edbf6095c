// This project's own stand-in for the Unity engine (not Unity's code): meshes, renderers and materials; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] v = new Vector3[0];
		Vector2[] u = new Vector2[0];
		Color32[] c = new Color32[0];
		List<int[]> subs = new List<int[]> { new int[0] };
		static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
		public Vector3[] vertices
		{
			get { return Copy(v); }
			set { v = Copy(value); }
		}
		public Vector2[] uv
		{
			get { return Copy(u); }
			set { u = Copy(value); }
		}
		public Color32[] colors32
		{
			get { return Copy(c); }
			set { c = Copy(value); }
		}
		public int[] triangles
		{
			get
			{
				var l = new List<int>();
				subs.ForEach(l.AddRange);
				return l.ToArray();
			}
			set { subs = new List<int[]> { Copy(value) }; }
		}
		public int subMeshCount
		{
			get { return subs.Count; }
			set
			{
				while (subs.Count > Math.Max(value, 1)) subs.RemoveAt(subs.Count - 1);
				while (subs.Count < value) subs.Add(new int[0]);
			}
		}
		public int[] GetTriangles(int submesh) => Copy(subs[submesh]);
		public void Clear()
		{
			v = new Vector3[0];
			u = new Vector2[0];
			c = new Color32[0];
			subs = new List<int[]> { new int[0] };
		}
		public Bounds bounds { get; set; }
		public void RecalculateBounds()
		{
			if (v.Length == 0)
			{
				bounds = default;
				return;
			}
			var b = new Bounds(v[0], Vector3.zero);
			foreach (Vector3 p in v) b.Encapsulate(p);
			bounds = b;
		}
		internal Mesh Clone() => new Mesh { name = name, v = Copy(v), u = Copy(u), c = Copy(c), subs = subs.ConvertAll(Copy), bounds = bounds };
	}

	public class MeshFilter : Component
	{
		Mesh m;
		[NonSerialized] bool own;
		public Mesh sharedMesh
		{
			get { return m; }
			set
			{
				m = value;
				own = false;
			}
		}
		public Mesh mesh
		{
			get
			{
				if (!own) m = m == null ? new Mesh() : m.Clone();
				own = true;
				return m;
			}
			set { sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		public bool enabled = true;
		public int sortingLayerID, sortingOrder;
		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { mats = new[] { value }; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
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
