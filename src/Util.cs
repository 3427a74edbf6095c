using UnityEngine;

public class Util
{
	/// <summary>
	/// True when the segment a1-a2 changes side of the segment b1-b2 (sides as Cutter.GetSide
	/// counts them) at a point within b1-b2; hit is that point.
	/// </summary>
	public static bool IntersectLineSegments(Vector3 a1, Vector3 a2, Vector3 b1, Vector3 b2, ref Vector3 hit)
	{
		float t;
		if (!Crossing(a1, a2, b1, b2, out t))
		{
			return false;
		}
		hit = a1 + (a2 - a1) * t;
		return true;
	}

	public static bool IntersectLineSegmentsV2(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, ref Vector2 hit)
	{
		float t;
		if (!Crossing(a1, a2, b1, b2, out t))
		{
			return false;
		}
		hit = a1 + (a2 - a1) * t;
		return true;
	}

	static bool Crossing(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out float t)
	{
		float dx = b2.x - b1.x;
		float dy = b2.y - b1.y;
		float s1 = dx * (a1.y - b1.y) - dy * (a1.x - b1.x);
		float s2 = dx * (a2.y - b1.y) - dy * (a2.x - b1.x);
		t = 0f;
		if ((s1 > 0) == (s2 > 0))
		{
			return false;
		}
		t = s1 / (s1 - s2);
		float u = ((a1.x + (a2.x - a1.x) * t - b1.x) * dx + (a1.y + (a2.y - a1.y) * t - b1.y) * dy) / (dx * dx + dy * dy);
		return u >= 0f && u <= 1f;
	}

	public static Vector3 CalculateCentroid(Vector3 v0, Vector3 v1, Vector3 v2)
	{
		return (v0 + v1 + v2) / 3f;
	}
}
