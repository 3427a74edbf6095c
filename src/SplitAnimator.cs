using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Slides a fold's sides back to zero shift.
/// </summary>
public class SplitAnimator : MonoBehaviour
{
	SplitManager splitManager;
	bool busy;

	public bool IsBusy
	{
		get { return busy; }
	}

	void Awake()
	{
		splitManager = GetComponent<SplitManager>();
	}

	public void AnimateUnsplit(SplitData split, float duration, Action<SplitData> onComplete)
	{
		StartCoroutine(_AnimateUnsplit(split, duration, onComplete));
	}

	IEnumerator _AnimateUnsplit(SplitData split, float duration, Action<SplitData> onComplete)
	{
		busy = true;
		Vector2 leftStart = split.leftShift;
		Vector2 rightStart = split.rightShift;
		float time = 0f;
		while (true)
		{
			time += Time.deltaTime;
			float remaining = duration > 0f ? 1f - Mathf.Clamp01(time / duration) : 0f;
			// Eases out: the shift left is the square of the time left.
			remaining *= remaining;
			splitManager.input.PerformShift(split, true, rightStart * remaining - split.rightShift);
			splitManager.input.PerformShift(split, false, leftStart * remaining - split.leftShift);
			if (remaining <= 0f)
			{
				break;
			}
			yield return null;
		}
		busy = false;
		onComplete(split);
	}
}
