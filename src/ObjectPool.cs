/*
 * Hands out active copies of its prefab and takes them back inactive. Taken objects are reused
 * last-in, first-out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
	public GameObject prefab;

	List<GameObject> kept = new List<GameObject>();

	public T GetObject<T>() where T : Component
	{
		GameObject obj = null;
		// Kept objects destroyed elsewhere are dropped.
		while (obj == null && kept.Count > 0)
		{
			obj = kept[kept.Count - 1];
			kept.RemoveAt(kept.Count - 1);
		}
		if (obj == null)
		{
			// Only when nothing usable was kept.
			obj = Instantiate(prefab);
		}
		obj.SetActive(true);
		return obj.GetComponent<T>();
	}

	public void PutObject(Component component)
	{
		PutObject(component.gameObject);
	}

	public void PutObject(GameObject obj)
	{
		// A second return of the same object is ignored, so it can't be handed out twice.
		if (kept.Contains(obj))
		{
			return;
		}
		obj.SetActive(false);
		kept.Add(obj);
	}
}
