/*
 * Holds a tween's duration and easing for the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class SuperSimpleTweenSettings
{
	public float duration = 1f;
	public GoEaseType easeType;
}
