/*
 * Vector and transform helpers, plus shortcuts over Go tweens. Every tween is started through
 * Go.to with a fresh GoTweenConfig. FadeOutSprites and FadeInSprites both go through FadeSprites,
 * which either tweens each renderable's alpha with TweenAlpha or sets it at once.
 */
using UnityEngine;
using tk2dRuntime;

public static class Extensions
{
	/// <summary>
	/// Vector3 is a struct, so these return a changed copy and leave the caller's value alone.
	/// </summary>
	public static Vector3 AddX(this Vector3 v, float x)
	{
		v.x += x;
		return v;
	}

	public static Vector3 AddY(this Vector3 v, float y)
	{
		v.y += y;
		return v;
	}

	public static Vector3 SetZ(this Vector3 v, float z)
	{
		v.z = z;
		return v;
	}

	public static void SetLocalZ(this Transform xform, float z)
	{
		// The copy must be written back through localPosition for the change to take.
		xform.localPosition = xform.localPosition.SetZ(z);
	}

	public static void TweenPosition(this Transform xform, Vector3 target, float duration, GoEaseType easeType)
	{
		// The false makes target an absolute position rather than an offset.
		Go.to(xform, duration, new GoTweenConfig().position(target, false).setEaseType(easeType));
	}

	public static void TweenPosition(this Transform xform, Vector3 target, TweenSettings settings)
	{
		// Unlike the overload above, this one also applies the settings' delay.
		Go.to(xform, settings.duration, new GoTweenConfig().position(target, false).setEaseType(settings.easeType).setDelay(settings.delay));
	}

	/// <summary>
	/// Kills the renderable's running tweens first, so two fades never fight.
	/// </summary>
	public static void TweenAlpha(this IRenderable renderable, float alpha, float duration, GoEaseType easeType)
	{
		Go.killAllTweensWithTarget(renderable);
		Go.to(renderable, duration, new GoTweenConfig().floatProp("Alpha", alpha).setEaseType(easeType));
	}

	public static void TweenScale(this tk2dBaseSprite sprite, float scale, float duration, GoEaseType easeType)
	{
		Go.to(sprite, duration, new GoTweenConfig().vector3Prop("scale", Vector3.one * scale, false).setEaseType(easeType));
	}

	public static void FadeOutSprites(this GameObject obj, float duration, GoEaseType easeType, bool includeChildren, bool includeInactive)
	{
		FadeSprites(obj, 0f, duration, easeType, includeChildren, includeInactive);
	}

	public static void FadeInSprites(this GameObject obj, float duration, GoEaseType easeType, bool includeChildren, bool includeInactive)
	{
		FadeSprites(obj, 1f, duration, easeType, includeChildren, includeInactive);
	}

	/// <summary>
	/// A duration of 0 sets the alpha at once.
	/// </summary>
	static void FadeSprites(GameObject obj, float alpha, float duration, GoEaseType easeType, bool includeChildren, bool includeInactive)
	{
		// includeInactive only matters when children are included.
		var renderables = includeChildren ? obj.GetComponentsInChildren<IRenderable>(includeInactive) : obj.GetComponents<IRenderable>();
		foreach (var renderable in renderables)
		{
			if (duration > 0f)
			{
				renderable.TweenAlpha(alpha, duration, easeType);
			}
			else
			{
				// Killing the running tweens first keeps an earlier fade from overwriting the
				// value just set.
				Go.killAllTweensWithTarget(renderable);
				renderable.Alpha = alpha;
			}
		}
	}
}
