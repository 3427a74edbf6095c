/*
 * Keeps a two-point edge collider stretched from this object to a target transform, rebuilding its
 * points every frame. Destroy removes both the target and this object.
 */
using UnityEngine;

public class IntersectionStitcher : MonoBehaviour {

	public Vector2 point;
	public Vector2 offset;
	public EdgeCollider2D edgeCollider;
	public Transform target;

	Vector2[] points;

	void Awake() {
		points = new Vector2[2];
		// The collider is created here at runtime and overwrites whatever was assigned to the
		// field.
		edgeCollider = gameObject.AddComponent<EdgeCollider2D>();
	}

	public void SetData(Vector2 intersection, Transform target) {
		point = intersection;
		this.target = target;
	}

	void Update() {
		offset = target.position-transform.position;
		// The first point sits at this object's origin and the second at the offset to the target,
		// reusing one array.
		points[0] = Vector2.zero;
		points[1] = offset;
		edgeCollider.points = points;
	}

	public void Destroy() {
		Object.Destroy(target.gameObject);
		Object.Destroy(gameObject);
	}

	public void SetEnabled(bool val) {
		enabled = val;
	}
}
