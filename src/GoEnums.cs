/// <summary>
/// specifies how a Property behaves when attempting to add a duplicate to the tween system
/// </summary>
public enum GoDuplicatePropertyRuleType
{
	None, // Will add the new one but not actually run it until the first one is complete
	RemoveRunningProperty, // stops the running Tween and lets the new one get added
	DontAddCurrentProperty // does not allow the new Tween to run
}


/// <summary>
/// the current log level.
/// </summary>
public enum GoLogLevel
{
	/// <summary>
	/// Levels run in order of rising severity.
	/// </summary>
	None,
	Info,
	Warn,
	Error
}


/// <summary>
/// makes tweened object lookat a spline node or target transform
/// </summary>
public enum GoLookAtType
{
	None,
	NextPathNode,
	TargetTransform
}


/// <summary>
/// Tween loop types
/// </summary>
public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}


/// <summary>
/// Flags can be combined. For example, Position | Scale is 3.
/// </summary>
[System.Flags]
public enum GoShakeType
{
	Position = 1,
	Scale = 2,
	Eulers = 4
}


public enum GoSmoothingType
{
	Lerp,
	Slerp
}


public enum GoSplineType
{
	StraightLine,
	QuadraticBezier,
	CubicBezier,
	CatmullRom
}


public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}


/// <summary>
/// Determines when the tweens are updated in the game loop.
/// </summary>
public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	/// <summary>
	/// Used by SlowdownUtil so tweens still advance while timeScale is near zero.
	/// </summary>
	TimeScaleIndependentUpdate
}
