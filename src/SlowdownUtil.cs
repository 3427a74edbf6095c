/*
 * Sets Unity's global Time.timeScale either at once or by a Go tween, using one lazily created
 * instance as the tween target.
 */
using UnityEngine;

public class SlowdownUtil 
{
	public float TimeScale
	{
		get { return Time.timeScale; }
		set { Time.timeScale = value; }
	}
	
	private static SlowdownUtil _instance = null;
	
	public static void TweenTimeScale(float target, float duration)
	{
		// create instance if we don't have one already
		if (_instance == null)
			_instance = new SlowdownUtil();
		
		// Stops any earlier time-scale tween so only the new target applies.
		Go.killAllTweensWithTarget(_instance);
		if (duration > 0)
		{
			// A time-scale-independent update keeps the tween itself from slowing as timeScale
			// drops.
			Go.to(_instance, duration, new GoTweenConfig().floatProp("TimeScale", target, false).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
		}
		else 
		{
			_instance.TimeScale = target;
		}	
	}
	
}
