/*
 * Front end for folding. Split asks Splitter to cut along the drag with Cutter, lays a copy of the
 * line visuals along it and tells the fold below. Unsplit animates the newest fold back to zero
 * shift, then OnUnsplitDone removes it through Splitter, fades and destroys its visuals and
 * re-shows the fold now on top. CurrentSplit is always Splitter's latest fold, so folds are undone
 * newest first.
 */
using UnityEngine;

public class SplitManager : MonoBehaviour
{
	public SplitInputTest input;
	public SplitAnimator animator;
	public SplitPreviewer previewer;
	public Splitter splitter;
	public Cutter cutter;
	public SplitLineVisuals lineVisualsPrefab;
	public int maxSplits = 3;
	public float maxSplitDist = 2f;

	public SplitData CurrentSplit
	{
		get { return splitter.PreviousSplit; }
	}

	public bool HasSplit
	{
		get { return CurrentSplit != null; }
	}

	public bool CanSplit
	{
		// With maxSplits 3, a fourth fold is refused.
		get { return splitter.splits.Count < maxSplits; }
	}

	public bool CanUnsplit
	{
		// No unfold while an unfold animation is still running.
		get { return HasSplit && !animator.IsBusy; }
	}

	public void Split(Vector2 pointOne, Vector2 pointTwo)
	{
		if (!CanSplit)
		{
			return;
		}

		// Taken before Split so it still names the previous top fold.
		SplitData below = CurrentSplit;
		SplitData split = splitter.Split(cutter, pointOne, pointTwo);

		// Laid along the line: its local Y runs from pointOne to pointTwo.
		Vector2 dir = pointTwo - pointOne;
		split.lineVisuals = Instantiate(lineVisualsPrefab);
		split.lineVisuals.gameObject.SetActive(true);
		Transform visualsXform = split.lineVisuals.transform;
		// Keeps the template's z depth.
		visualsXform.position = new Vector3(pointOne.x, pointOne.y, lineVisualsPrefab.transform.position.z);
		// Minus 90° turns local Y onto the drag; a straight-down drag gives atan2 -90°, so -180°,
		// and local Y points down.
		visualsXform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90f);
		split.lineVisuals.OnCreate(split);

		if (below != null)
		{
			below.lineVisuals.OnNewSplitStarted();
		}
		AudioLibrary.sfx(AudioLibrary.list.split);
	}

	public void PreviewFold(Vector2 pointOne, Vector2 pointTwo)
	{
		previewer.UpdatePreview(pointOne, pointTwo);
	}

	public void Unsplit(float duration)
	{
		if (!CanUnsplit)
		{
			return;
		}
		animator.AnimateUnsplit(CurrentSplit, duration, OnUnsplitDone);
	}

	void OnUnsplitDone(SplitData split)
	{
		splitter.Unsplit(cutter, split);

		float fadeDuration = split.lineVisuals.tweenSettings.duration;
		split.lineVisuals.AnimateDestroy(fadeDuration);
		// Destroyed only after the fade's duration, so the fade can finish.
		Destroy(split.lineVisuals.gameObject, fadeDuration);

		if (HasSplit)
		{
			CurrentSplit.lineVisuals.ShowEnabled(true);
		}
		AudioLibrary.sfx(AudioLibrary.list.unsplit);
	}
}
