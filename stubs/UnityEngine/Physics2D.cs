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
		FreezePosition = 3,
		FreezeRotation = 4,
		FreezeAll = 7
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;
		public abstract Bounds bounds { get; }
		public abstract bool OverlapPoint(Vector2 point);
		internal abstract bool Cast(Vector2 o, Vector2 d, float r, float max, out float t, out Vector2 p, out Vector2 n);
		internal bool Live(int mask) => !dead && en && go.activeInHierarchy && (mask >> go.layer & 1) != 0;
	}

	public class EdgeCollider2D : Collider2D
	{
		Vector2[] pts = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
		public Vector2[] points
		{
			get { return (Vector2[])pts.Clone(); }
			set { pts = value == null || value.Length < 2 ? new Vector2[] { Vector2.zero, Vector2.zero } : (Vector2[])value.Clone(); }
		}
		internal Vector2[] World()
		{
			var w = new Vector2[pts.Length];
			for (int i = 0; i < w.Length; i++) w[i] = transform.TransformPoint(pts[i] + offset);
			return w;
		}
		public override Bounds bounds
		{
			get
			{
				Vector2[] w = World();
				var b = new Bounds(w[0], Vector3.zero);
				foreach (Vector2 p in w) b.Encapsulate(p);
				return b;
			}
		}
		public override bool OverlapPoint(Vector2 point)
		{
			Vector2[] w = World();
			for (int i = 1; i < w.Length; i++)
			{
				if ((Physics2D.Closest(w[i - 1], w[i], point) - point).sqrMagnitude < 1e-8f) return true;
			}
			return false;
		}
		internal override bool Cast(Vector2 o, Vector2 d, float r, float max, out float t, out Vector2 p, out Vector2 n)
		{
			Vector2[] w = World();
			t = float.MaxValue;
			p = n = default;
			for (int i = 1; i < w.Length; i++)
			{
				if (Physics2D.Seg(o, d, r, max, w[i - 1], w[i], out float st, out Vector2 sp, out Vector2 sn) && st < t)
				{
					t = st;
					p = sp;
					n = sn;
				}
			}
			return t <= max;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal Vector2 Centre => transform.TransformPoint(offset);
		internal float R
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}
		public override Bounds bounds => new Bounds(Centre, Vector3.one * 2 * R);
		public override bool OverlapPoint(Vector2 point) => (point - Centre).sqrMagnitude <= R * R;
		internal override bool Cast(Vector2 o, Vector2 d, float r, float max, out float t, out Vector2 p, out Vector2 n)
		{
			Vector2 c = Centre;
			float rc = R;
			t = Physics2D.Circle(o, d, c, rc + r);
			p = n = default;
			if (t > max) return false;
			Vector2 at = o + d * t;
			n = t == 0 && r == 0 ? -d : (at - c).normalized;
			if (n == Vector2.zero) n = -d;
			p = t == 0 && r == 0 ? o : c + n * rc;
			return true;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, gravityScale = 1, mass = 1;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints;
		[NonSerialized] Vector2 force;
		[NonSerialized] float torque;
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
		float Inertia
		{
			get
			{
				CircleCollider2D c = GetComponent<CircleCollider2D>();
				float r = c != null ? c.R : 0.5f;
				return Math.Max(mass * r * r * 0.5f, 1e-4f);
			}
		}
		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}
		public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) angularVelocity += t / Inertia * Mathf.Rad2Deg;
			else torque += t;
		}
		internal void Step(float dt)
		{
			if (dead || isKinematic || !go.activeInHierarchy) return;
			Vector2 v = velocity + (Physics2D.gravity * gravityScale + force / mass) * dt;
			angularVelocity += torque / Inertia * Mathf.Rad2Deg * dt;
			force = Vector2.zero;
			torque = 0;
			if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0;
			else if (angularVelocity != 0) transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
			transform.position += (Vector3)(v * dt);
			CircleCollider2D c = GetComponent<CircleCollider2D>();
			if (c != null && c.enabled)
			{
				for (int k = 0; k < 3; k++)
				{
					foreach (Collider2D e in Engine.cols)
					{
						if (!(e is EdgeCollider2D edge) || !e.Live(-1) || e.go == go) continue;
						Vector2[] w = edge.World();
						for (int i = 1; i < w.Length; i++)
						{
							Vector2 ctr = c.Centre, q = Physics2D.Closest(w[i - 1], w[i], ctr), n = ctr - q;
							float r = c.R, dist = n.magnitude;
							if (dist >= r) continue;
							n = dist > 1e-6f ? n / dist : Physics2D.Perp(w[i - 1], w[i], -v);
							transform.position += (Vector3)(n * (r - dist));
							float vn = Vector2.Dot(v, n);
							if (vn < 0) v -= n * vn;
						}
					}
				}
			}
			velocity = v;
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector2 gravity = new Vector2(0, -9.81f);
		internal static Vector2 Closest(Vector2 a, Vector2 b, Vector2 p)
		{
			Vector2 e = b - a;
			float l = e.sqrMagnitude;
			return l == 0 ? a : a + e * Mathf.Clamp01(Vector2.Dot(p - a, e) / l);
		}
		internal static Vector2 Perp(Vector2 a, Vector2 b, Vector2 towards)
		{
			Vector2 e = (b - a).normalized, n = new Vector2(-e.y, e.x);
			return Vector2.Dot(n, towards) < 0 ? -n : n;
		}
		internal static float Circle(Vector2 o, Vector2 d, Vector2 c, float r)
		{
			Vector2 m = o - c;
			float cc = m.sqrMagnitude - r * r;
			if (cc <= 0) return 0;
			float b = Vector2.Dot(m, d), disc = b * b - cc;
			if (b > 0 || disc < 0 || d == Vector2.zero) return float.MaxValue;
			return -b - (float)Math.Sqrt(disc);
		}
		internal static bool Seg(Vector2 o, Vector2 d, float r, float max, Vector2 a, Vector2 b, out float t, out Vector2 p, out Vector2 n)
		{
			Vector2 q = Closest(a, b, o), m = o - q;
			float dist = m.magnitude;
			t = float.MaxValue;
			p = n = default;
			if (dist <= r + 1e-6f)
			{
				t = 0;
				p = r > 0 ? q : o;
				n = dist > 1e-6f ? m / dist : Perp(a, b, -d);
				return true;
			}
			if (d == Vector2.zero) return false;
			Vector2 e = b - a;
			float len = e.magnitude;
			if (len > 0)
			{
				Vector2 u = e / len, nn = new Vector2(-u.y, u.x);
				float side = Vector2.Dot(o - a, nn), dn = Vector2.Dot(d, nn);
				if (side != 0 && dn * side < 0)
				{
					float s = Math.Sign(side), lt = (s * r - side) / dn, k = Vector2.Dot(o + d * lt - a, u);
					if (lt >= 0 && k >= 0 && k <= len)
					{
						t = lt;
						p = a + u * k;
						n = nn * s;
					}
				}
			}
			if (r > 0)
			{
				foreach (Vector2 end in new[] { a, b })
				{
					float ct = Circle(o, d, end, r);
					if (ct < t)
					{
						t = ct;
						p = end;
						n = (o + d * ct - end).normalized;
					}
				}
			}
			return t <= max;
		}
		static List<RaycastHit2D> Hits(Vector2 o, Vector2 d, float r, float max, int mask)
		{
			d = d.normalized;
			var l = new List<RaycastHit2D>();
			foreach (Collider2D c in Engine.cols.ToArray())
			{
				if (c.Live(mask) && c.Cast(o, d, r, max, out float t, out Vector2 p, out Vector2 n)) l.Add(new RaycastHit2D { collider = c, point = p, normal = n, distance = t });
			}
			l.Sort((x, y) => x.distance.CompareTo(y.distance));
			return l;
		}
		static int Fill(List<RaycastHit2D> l, RaycastHit2D[] results)
		{
			int n = Math.Min(l.Count, results.Length);
			l.CopyTo(0, results, 0, n);
			return n;
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit2D> l = Hits(origin, direction, 0, distance, layerMask);
			return l.Count > 0 ? l[0] : default;
		}
		public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers) => Fill(Hits(start, end - start, 0, (end - start).magnitude, layerMask), results);
		public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Fill(Hits(origin, direction, radius, distance, layerMask), results);
	}
}
