using UnityEngine;

/// <summary>
/// Eases the fold direction toward the drag's while a fold is dragged.
/// </summary>
public class SplitPreviewer : MonoBehaviour
{
	public float easeSpeed = 10f;

	bool previewing;
	Vector2 targetDir;
	Vector2 easedDir;

	public void BeginPreviewing(Vector2 pointOne, Vector2 pointTwo)
	{
		previewing = true;
		targetDir = easedDir = (pointTwo - pointOne).normalized;
	}

	public void UpdatePreview(Vector2 pointOne, Vector2 pointTwo)
	{
		targetDir = (pointTwo - pointOne).normalized;
	}

	public void EndPreviewing()
	{
		previewing = false;
	}

	public Vector2 GetEasedDir()
	{
		// Easing between opposite directions can pass through zero.
		return easedDir.sqrMagnitude > 0.0001f ? easedDir.normalized : targetDir;
	}

	void Update()
	{
		if (previewing)
		{
			easedDir = Vector2.Lerp(easedDir, targetDir, Mathf.Clamp01(easeSpeed * Time.unscaledDeltaTime));
		}
	}
}
