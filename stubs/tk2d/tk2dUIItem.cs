// Stand-in for 2D Toolkit's UI item, written for this project from its callers: a click on its object's collider sends its message.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string sendMessageOnClickMethodName;

	void Update()
	{
		if (!Input.GetMouseButtonUp(0) || Camera.main == null || sendMessageTarget == null || string.IsNullOrEmpty(sendMessageOnClickMethodName))
			return;
		Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		foreach (var collider in GetComponents<Collider2D>())
		{
			if (collider.enabled && collider.OverlapPoint(point))
			{
				sendMessageTarget.SendMessage(sendMessageOnClickMethodName);
				return;
			}
		}
	}
}
