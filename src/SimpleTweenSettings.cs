using UnityEngine;

[System.Serializable]
public class SimpleTweenSettings
{
	public float duration = 1f;
	public GoEaseType easeType;

	/// <summary>
	/// A new config each time, so callers can add their properties to it.
	/// </summary>
	public GoTweenConfig Config
	{
		get { return new GoTweenConfig().setEaseType(easeType); }
	}
}
