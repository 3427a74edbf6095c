using UnityEngine;

/// <summary>
/// Full-screen sprite: FadeIn clears it, FadeOut darkens the screen.
/// </summary>
public class Fader : MonoBehaviour
{
	public tk2dSprite sprite;

	public void FadeIn(float duration)
	{
		Fade(1f, 0f, duration);
	}

	public void FadeOut(float duration)
	{
		Fade(0f, 1f, duration);
	}

	void Fade(float from, float to, float duration)
	{
		sprite.Alpha = from;
		sprite.TweenAlpha(to, duration, GoEaseType.Linear);
	}
}
