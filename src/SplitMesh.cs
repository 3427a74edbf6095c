using UnityEngine;

/// <summary>
/// A pooled piece of a cut SplittableMesh. Its own SplittableMesh lets a later fold cut it again.
/// </summary>
public class SplitMesh : MonoBehaviour
{
	[HideInInspector] public MeshBuilder meshBuilder;
	[HideInInspector] public Transform xform;
	[HideInInspector] public MeshFilter meshFilter;
	[HideInInspector] public MeshRenderer meshRenderer;
	[HideInInspector] public SplittableMesh parentObject;
	[HideInInspector] public GameObject parent;
	[HideInInspector] public SplittableMesh splittableMesh;

	void Awake()
	{
		xform = transform;
		meshFilter = GetComponent<MeshFilter>();
		meshRenderer = GetComponent<MeshRenderer>();
		splittableMesh = GetComponent<SplittableMesh>();
	}

	/// <summary>
	/// hasPhysics stays the pool's, since ReturnSplitMesh picks the pool by it.
	/// </summary>
	public void InheritProperties()
	{
		splittableMesh.solidPhysics = parentObject.solidPhysics;
		gameObject.layer = parent.layer;
	}

	public void RecalculateBounds()
	{
		meshFilter.sharedMesh.RecalculateBounds();
	}

	public void PoolReset()
	{
		foreach (EdgeCollider2D edge in splittableMesh.edgePhysicsList)
		{
			edge.enabled = false;
		}
		splittableMesh.usedPhysics = 0;
		splittableMesh.children.Clear();
		if (parentObject != null)
		{
			parentObject.children.Remove(this);
		}
		parentObject = null;
		parent = null;
	}
}
