// Stand-in for GoKit's tweens, written for this project from its callers.
using System;

public abstract class AbstractGoTween
{
	public object target { get; protected set; }
	public GoTweenState state;
}

public class GoTween : AbstractGoTween
{
	GoTweenConfig config;
	float duration, elapsed;
	bool started;

	internal GoUpdateType updateType { get { return config.updateType; } }

	internal GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	// The start values are read on the first update after the delay; a destroyed target drops the tween.
	internal void Advance(float deltaTime)
	{
		if (target == null || (target is UnityEngine.Object unityTarget && unityTarget == null))
		{
			state = GoTweenState.Destroyed;
			return;
		}
		elapsed += deltaTime;
		if (elapsed < config.delay)
			return;
		if (!started)
		{
			started = true;
			foreach (var property in config.tweenProperties)
				property.prepare(target);
		}
		float t = duration > 0f ? Math.Min((elapsed - config.delay) / duration, 1f) : 1f;
		float eased = Ease(config.easeType, t);
		foreach (var property in config.tweenProperties)
			property.tick(eased);
		if (t < 1f || state != GoTweenState.Running)
			return;
		state = GoTweenState.Complete;
		if (config.onCompleteHandler != null)
			config.onCompleteHandler(this);
	}

	static float Ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.SineOut: return (float)Math.Sin(t * Math.PI / 2);
			case GoEaseType.SineInOut: return (float)(0.5 - 0.5 * Math.Cos(t * Math.PI));
			case GoEaseType.ExpoOut: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			default: return t;
		}
	}
}
