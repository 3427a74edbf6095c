// Stand-in for GoKit's tween engine, written for this project from its callers.
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour
{
	static Go instance;
	List<GoTween> tweens = new List<GoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (instance == null)
		{
			var go = new GameObject("Go");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Go>();
		}
		var tween = new GoTween(target, duration, config);
		instance.tweens.Add(tween);
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		if (instance == null)
			return;
		foreach (var tween in instance.tweens)
		{
			if (tween.target == target)
				tween.state = GoTweenState.Destroyed;
		}
	}

	void Update()
	{
		Run(GoUpdateType.Update, Time.deltaTime);
		Run(GoUpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
	}

	void LateUpdate()
	{
		Run(GoUpdateType.LateUpdate, Time.deltaTime);
	}

	void FixedUpdate()
	{
		Run(GoUpdateType.FixedUpdate, Time.fixedDeltaTime);
	}

	void Run(GoUpdateType type, float deltaTime)
	{
		foreach (var tween in tweens.ToArray())
		{
			if (tween.updateType == type && tween.state == GoTweenState.Running)
				tween.Advance(deltaTime);
		}
		tweens.RemoveAll(t => t.state != GoTweenState.Running);
	}
}
