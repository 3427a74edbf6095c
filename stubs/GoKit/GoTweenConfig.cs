// Stand-in for GoKit's tween config and tween properties, written for this project from its callers.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only four ease types exist here; GoKit defines many more, such as the Quad, Back, Elastic and
/// Bounce families.
/// </summary>
public enum GoEaseType
{
	Linear,
	SineOut,
	SineInOut,
	ExpoOut
}

/// <summary>
/// Each tween here runs once from its delay to its end, with no iteration count or loop type,
/// whereas GoKit's config also offers setIterations.
/// </summary>
public class GoTweenConfig
{
	internal List<AbstractTweenProperty> tweenProperties = new List<AbstractTweenProperty>();
	internal GoEaseType easeType;
	internal GoUpdateType updateType;
	internal float delay;
	internal Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		tweenProperties.Add(new FloatTweenProperty(propertyName, endValue, isRelative));
		return this;
	}

	public GoTweenConfig vector3Prop(string propertyName, Vector3 endValue, bool isRelative = false)
	{
		tweenProperties.Add(new Vector3TweenProperty(propertyName, endValue, isRelative));
		return this;
	}

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
	{
		return vector3Prop("position", endValue, isRelative);
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig setUpdateType(GoUpdateType updateType)
	{
		this.updateType = updateType;
		return this;
	}

	public GoTweenConfig setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
	{
		onCompleteHandler = onComplete;
		return this;
	}
}

public abstract class AbstractTweenProperty : IGenericProperty
{
	public string propertyName { get; private set; }
	protected bool isRelative;
	object target;
	PropertyInfo propertyInfo;
	FieldInfo fieldInfo;

	protected AbstractTweenProperty(string propertyName, bool isRelative)
	{
		this.propertyName = propertyName;
		this.isRelative = isRelative;
	}

	// Finds the property or field by name at any access level, on the target's type or a base type.
	internal void prepare(object target)
	{
		this.target = target;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (var type = target.GetType(); type != null && propertyInfo == null && fieldInfo == null; type = type.BaseType)
		{
			propertyInfo = type.GetProperty(propertyName, flags);
			fieldInfo = propertyInfo == null ? type.GetField(propertyName, flags) : null;
		}
		if (propertyInfo == null && fieldInfo == null)
			Debug.LogError("Go: " + target.GetType().Name + " has no property " + propertyName);
		else
			begin(current);
	}

	object current
	{
		get { return propertyInfo != null ? propertyInfo.GetValue(target) : fieldInfo.GetValue(target); }
		set
		{
			if (propertyInfo != null)
				propertyInfo.SetValue(target, value);
			else
				fieldInfo.SetValue(target, value);
		}
	}

	internal void tick(float t)
	{
		if (propertyInfo != null || fieldInfo != null)
			current = valueAt(t);
	}

	protected abstract void begin(object startValue);
	protected abstract object valueAt(float t);
}

public class FloatTweenProperty : AbstractTweenProperty
{
	float start, end, endValue;

	public FloatTweenProperty(string propertyName, float endValue, bool isRelative) : base(propertyName, isRelative)
	{
		this.endValue = endValue;
	}

	protected override void begin(object startValue)
	{
		start = (float)startValue;
		end = isRelative ? start + endValue : endValue;
	}

	protected override object valueAt(float t)
	{
		return t >= 1f ? end : start + (end - start) * t;
	}
}

public class Vector3TweenProperty : AbstractTweenProperty
{
	Vector3 start, end, endValue;

	public Vector3TweenProperty(string propertyName, Vector3 endValue, bool isRelative) : base(propertyName, isRelative)
	{
		this.endValue = endValue;
	}

	protected override void begin(object startValue)
	{
		start = (Vector3)startValue;
		end = isRelative ? start + endValue : endValue;
	}

	protected override object valueAt(float t)
	{
		return t >= 1f ? end : start + (end - start) * t;
	}
}
