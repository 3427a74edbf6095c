/*
 * Hides meshes and remembers them in a static list so they can be shown again. Reactivate skips
 * meshes that were destroyed but still drops them from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshDeactivationManager
{
	static List<SplittableMesh> deactivated = new List<SplittableMesh>();

	public static void DeactivateList(List<SplittableMesh> list)
	{
		foreach (SplittableMesh mesh in list)
		{
			mesh.gameObject.SetActive(false);
			deactivated.Add(mesh);
		}
	}

	public static void Reactivate(List<SplittableMesh> list)
	{
		foreach (SplittableMesh mesh in list)
		{
			if (mesh != null)
			{
				mesh.gameObject.SetActive(true);
			}
			deactivated.Remove(mesh);
		}
	}

	public static void ReactivateAll()
	{
		// A copy, since Reactivate removes from deactivated while looping and changing the list
		// being looped over would throw.
		Reactivate(new List<SplittableMesh>(deactivated));
	}
}
