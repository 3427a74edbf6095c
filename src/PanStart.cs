/*
 * On Awake, stores this component as the game controller's panStart, along with its tween
 * settings, which default to null.
 */
using UnityEngine;

public class PanStart : MonoBehaviour
{
	public TweenSettings tweenSettings = null;

	void Awake()
	{
		GameController.instance.panStart = this;
	}
}
