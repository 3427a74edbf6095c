using UnityEngine;

public class LineSegment
{
	public Vector2 start;
	public Vector2 end;

	public LineSegment(Vector2 start, Vector2 end)
	{
		this.start = start;
		this.end = end;
	}

	public bool GetSide(Vector2 point)
	{
		return (end.x - start.x) * (point.y - start.y) - (end.y - start.y) * (point.x - start.x) > 0;
	}

	public float DistanceToPoint(Vector2 point)
	{
		return DirectionToLineSegment(start, end, point).magnitude;
	}

	/// <summary>
	/// The perpendicular from the line through start and end to the point.
	/// </summary>
	public static Vector2 DirectionToLineSegment(Vector2 start, Vector2 end, Vector2 point)
	{
		Vector2 dir = (end - start).normalized;
		Vector2 offset = point - start;
		return offset - dir * Vector2.Dot(offset, dir);
	}
}
