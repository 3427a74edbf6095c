// This project's own stand-in for the Unity engine (not Unity's code): plain 2D colliders, casts and bodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;

		public abstract bool OverlapPoint(Vector2 point);

		internal abstract bool Cast(Vector2 origin, Vector2 direction, float radius, float maxDistance, out float distance, out Vector2 point, out Vector2 normal);

		internal bool CanBeHit(int layerMask)
		{
			return !destroyed && isEnabled && ownerObject.activeInHierarchy && (layerMask >> ownerObject.layer & 1) != 0;
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		Vector2[] localPoints = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

		public Vector2[] points
		{
			get { return (Vector2[])localPoints.Clone(); }
			set
			{
				if (value == null || value.Length < 2)
				{
					localPoints = new Vector2[] { Vector2.zero, Vector2.zero };
				}
				else
				{
					localPoints = (Vector2[])value.Clone();
				}
			}
		}

		internal Vector2[] WorldPoints()
		{
			Vector2[] worldPoints = new Vector2[localPoints.Length];
			for (int i = 0; i < worldPoints.Length; i++)
			{
				worldPoints[i] = transform.TransformPoint(localPoints[i] + offset);
			}
			return worldPoints;
		}

		public override bool OverlapPoint(Vector2 point)
		{
			Vector2[] worldPoints = WorldPoints();
			for (int i = 1; i < worldPoints.Length; i++)
			{
				if ((Physics2D.ClosestPoint(worldPoints[i - 1], worldPoints[i], point) - point).sqrMagnitude < 1e-8f)
				{
					return true;
				}
			}
			return false;
		}

		internal override bool Cast(Vector2 origin, Vector2 direction, float radius, float maxDistance, out float distance, out Vector2 point, out Vector2 normal)
		{
			Vector2[] worldPoints = WorldPoints();
			distance = float.MaxValue;
			point = default;
			normal = default;
			for (int i = 1; i < worldPoints.Length; i++)
			{
				if (Physics2D.SegmentCast(origin, direction, radius, maxDistance, worldPoints[i - 1], worldPoints[i], out float segmentDistance, out Vector2 segmentPoint, out Vector2 segmentNormal) && segmentDistance < distance)
				{
					distance = segmentDistance;
					point = segmentPoint;
					normal = segmentNormal;
				}
			}
			return distance <= maxDistance;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal Vector2 Centre
		{
			get { return transform.TransformPoint(offset); }
		}

		internal float WorldRadius
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
			}
		}

		public override bool OverlapPoint(Vector2 point)
		{
			return (point - Centre).sqrMagnitude <= WorldRadius * WorldRadius;
		}

		internal override bool Cast(Vector2 origin, Vector2 direction, float radius, float maxDistance, out float distance, out Vector2 point, out Vector2 normal)
		{
			Vector2 centre = Centre;
			float circleRadius = WorldRadius;
			distance = Physics2D.CircleCastDistance(origin, direction, centre, circleRadius + radius);
			point = default;
			normal = default;
			if (distance > maxDistance)
			{
				return false;
			}
			Vector2 castCentre = origin + direction * distance;
			normal = distance == 0 && radius == 0 ? -direction : (castCentre - centre).normalized;
			if (normal == Vector2.zero)
			{
				normal = -direction;
			}
			point = distance == 0 && radius == 0 ? origin : centre + normal * circleRadius;
			return true;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, gravityScale = 1, mass = 1;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints;
		[NonSerialized] Vector2 pendingForce;
		[NonSerialized] float pendingTorque;

		/// <summary>
		/// Inertia here comes only from a CircleCollider2D, as a solid disc of its world radius
		/// (0.5 without one), while Unity derives it from the shapes of all the body's attached
		/// colliders.
		/// </summary>
		float Inertia
		{
			get
			{
				CircleCollider2D circle = GetComponent<CircleCollider2D>();
				float circleRadius = circle != null ? circle.WorldRadius : 0.5f;
				return Math.Max(mass * circleRadius * circleRadius * 0.5f, 1e-4f);
			}
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse)
			{
				velocity += force / mass;
			}
			else
			{
				pendingForce += force;
			}
		}

		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse)
			{
				angularVelocity += torque / Inertia * Mathf.Rad2Deg;
			}
			else
			{
				pendingTorque += torque;
			}
		}

		internal void Step(float deltaTime)
		{
			if (destroyed || isKinematic || !ownerObject.activeInHierarchy)
			{
				return;
			}
			Vector2 newVelocity = velocity + (Physics2D.gravity * gravityScale + pendingForce / mass) * deltaTime;
			angularVelocity += pendingTorque / Inertia * Mathf.Rad2Deg * deltaTime;
			pendingForce = Vector2.zero;
			pendingTorque = 0;
			if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
			{
				newVelocity.x = 0;
			}
			if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
			{
				newVelocity.y = 0;
			}
			if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0)
			{
				angularVelocity = 0;
			}
			else if (angularVelocity != 0)
			{
				transform.rotation = Quaternion.AngleAxis(angularVelocity * deltaTime, Vector3.forward) * transform.rotation;
			}
			transform.position += (Vector3)(newVelocity * deltaTime);
			// Unlike Unity, which resolves contacts between every attached collider shape and all
			// others, this stub handles only a CircleCollider2D against enabled EdgeCollider2Ds.
			// It pushes the circle out along the contact normal and drops the inward part of the
			// velocity, with no friction and no bounce.
			CircleCollider2D circle = GetComponent<CircleCollider2D>();
			if (circle != null && circle.enabled)
			{
				for (int pass = 0; pass < 3; pass++)
				{
					foreach (Collider2D other in Engine.colliders)
					{
						if (!(other is EdgeCollider2D edge) || !other.CanBeHit(-1) || other.ownerObject == ownerObject)
						{
							continue;
						}
						Vector2[] worldPoints = edge.WorldPoints();
						for (int i = 1; i < worldPoints.Length; i++)
						{
							Vector2 centre = circle.Centre;
							Vector2 closest = Physics2D.ClosestPoint(worldPoints[i - 1], worldPoints[i], centre);
							Vector2 normal = centre - closest;
							float circleRadius = circle.WorldRadius;
							float distance = normal.magnitude;
							if (distance >= circleRadius)
							{
								continue;
							}
							if (distance > 1e-6f)
							{
								normal = normal / distance;
							}
							else
							{
								normal = Physics2D.PerpendicularTowards(worldPoints[i - 1], worldPoints[i], -newVelocity);
							}
							transform.position += (Vector3)(normal * (circleRadius - distance));
							float normalSpeed = Vector2.Dot(newVelocity, normal);
							if (normalSpeed < 0)
							{
								newVelocity -= normal * normalSpeed;
							}
						}
					}
				}
			}
			velocity = newVelocity;
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector2 gravity = new Vector2(0, -9.81f);

		internal static Vector2 ClosestPoint(Vector2 start, Vector2 end, Vector2 point)
		{
			Vector2 edge = end - start;
			float lengthSquared = edge.sqrMagnitude;
			return lengthSquared == 0 ? start : start + edge * Mathf.Clamp01(Vector2.Dot(point - start, edge) / lengthSquared);
		}

		internal static Vector2 PerpendicularTowards(Vector2 start, Vector2 end, Vector2 towards)
		{
			Vector2 along = (end - start).normalized;
			Vector2 perpendicular = new Vector2(-along.y, along.x);
			return Vector2.Dot(perpendicular, towards) < 0 ? -perpendicular : perpendicular;
		}

		internal static float CircleCastDistance(Vector2 origin, Vector2 direction, Vector2 centre, float radius)
		{
			Vector2 fromCentre = origin - centre;
			float outside = fromCentre.sqrMagnitude - radius * radius;
			if (outside <= 0)
			{
				return 0;
			}
			float along = Vector2.Dot(fromCentre, direction);
			float discriminant = along * along - outside;
			if (along > 0 || discriminant < 0 || direction == Vector2.zero)
			{
				return float.MaxValue;
			}
			return -along - (float)Math.Sqrt(discriminant);
		}

		internal static bool SegmentCast(Vector2 origin, Vector2 direction, float radius, float maxDistance, Vector2 start, Vector2 end, out float distance, out Vector2 point, out Vector2 normal)
		{
			Vector2 closest = ClosestPoint(start, end, origin);
			Vector2 fromClosest = origin - closest;
			float closestDistance = fromClosest.magnitude;
			distance = float.MaxValue;
			point = default;
			normal = default;
			if (closestDistance <= radius + 1e-6f)
			{
				distance = 0;
				point = radius > 0 ? closest : origin;
				normal = closestDistance > 1e-6f ? fromClosest / closestDistance : PerpendicularTowards(start, end, -direction);
				return true;
			}
			if (direction == Vector2.zero)
			{
				return false;
			}
			Vector2 edge = end - start;
			float length = edge.magnitude;
			if (length > 0)
			{
				Vector2 along = edge / length;
				Vector2 edgeNormal = new Vector2(-along.y, along.x);
				float side = Vector2.Dot(origin - start, edgeNormal);
				float approach = Vector2.Dot(direction, edgeNormal);
				if (side != 0 && approach * side < 0)
				{
					float sideSign = Math.Sign(side);
					float touchDistance = (sideSign * radius - side) / approach;
					float alongDistance = Vector2.Dot(origin + direction * touchDistance - start, along);
					if (touchDistance >= 0 && alongDistance >= 0 && alongDistance <= length)
					{
						distance = touchDistance;
						point = start + along * alongDistance;
						normal = edgeNormal * sideSign;
					}
				}
			}
			if (radius > 0)
			{
				foreach (Vector2 endPoint in new[] { start, end })
				{
					float endDistance = CircleCastDistance(origin, direction, endPoint, radius);
					if (endDistance < distance)
					{
						distance = endDistance;
						point = endPoint;
						normal = (origin + direction * endDistance - endPoint).normalized;
					}
				}
			}
			return distance <= maxDistance;
		}

		static int CompareDistance(RaycastHit2D a, RaycastHit2D b)
		{
			return a.distance.CompareTo(b.distance);
		}

		static List<RaycastHit2D> Hits(Vector2 origin, Vector2 direction, float radius, float maxDistance, int layerMask)
		{
			direction = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D collider in Engine.colliders.ToArray())
			{
				if (collider.CanBeHit(layerMask) && collider.Cast(origin, direction, radius, maxDistance, out float distance, out Vector2 point, out Vector2 normal))
				{
					RaycastHit2D hit = new RaycastHit2D();
					hit.collider = collider;
					hit.point = point;
					hit.normal = normal;
					hit.distance = distance;
					hits.Add(hit);
				}
			}
			hits.Sort(CompareDistance);
			return hits;
		}

		static int Fill(List<RaycastHit2D> hits, RaycastHit2D[] results)
		{
			int count = Math.Min(hits.Count, results.Length);
			hits.CopyTo(0, results, 0, count);
			return count;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit2D> hits = Hits(origin, direction, 0, distance, layerMask);
			return hits.Count > 0 ? hits[0] : default;
		}

		public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers)
		{
			return Fill(Hits(start, end - start, 0, (end - start).magnitude, layerMask), results);
		}

		public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Fill(Hits(origin, direction, radius, distance, layerMask), results);
		}
	}
}
