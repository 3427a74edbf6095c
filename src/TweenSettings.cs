/*
 * Tween timing for the Inspector; WaitTime is delay plus duration, so 0.5 + 1 gives 1.5.
 */
using UnityEngine;

[System.Serializable]
public class TweenSettings
{
	public float duration = 1f;
	public float delay;
	public GoEaseType easeType;

	public float WaitTime
	{
		get { return delay + duration; }
	}
}
