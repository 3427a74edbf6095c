/*
 * Registers each enabled mesh in a static list that a fold cuts, and keeps a pool of edge
 * colliders that grows on demand. Awake takes the colliders already on the object as the first
 * pool and counts them all as used. GetEdgePhysics adds colliders and raises usedPhysics, and
 * SplitMesh.PoolReset disables them all and sets it back to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplittableMesh : MonoBehaviour
{
	/// <summary>
	/// The enabled ones, which a fold cuts.
	/// </summary>
	public static List<SplittableMesh> meshList = new List<SplittableMesh>();
	public static List<SplittableMesh> dynamicMeshList = new List<SplittableMesh>();

	public bool hasPhysics;
	public bool solidPhysics;

	[HideInInspector] public MeshFilter meshFilter;
	[HideInInspector] public MeshRenderer meshRenderer;
	[HideInInspector] public Transform xform;
	[HideInInspector] public List<EdgeCollider2D> edgePhysicsList;
	[HideInInspector] public int usedPhysics;
	[HideInInspector] public List<SplitMesh> children;

	void Awake()
	{
		xform = transform;
		meshFilter = GetComponent<MeshFilter>();
		meshRenderer = GetComponent<MeshRenderer>();
		edgePhysicsList = new List<EdgeCollider2D>(GetComponents<EdgeCollider2D>());
		usedPhysics = edgePhysicsList.Count;
		children = new List<SplitMesh>();
	}

	void OnEnable()
	{
		meshList.Add(this);
	}

	void OnDisable()
	{
		meshList.Remove(this);
	}

	/// <summary>
	/// Adds colliders up to index i as needed and counts them as used.
	/// </summary>
	public EdgeCollider2D GetEdgePhysics(int i)
	{
		while (edgePhysicsList.Count <= i)
		{
			edgePhysicsList.Add(gameObject.AddComponent<EdgeCollider2D>());
		}
		// usedPhysics only grows here: asking for index 1 while 4 are used leaves it at 4.
		usedPhysics = Mathf.Max(usedPhysics, i + 1);
		edgePhysicsList[i].enabled = true;
		return edgePhysicsList[i];
	}
}
