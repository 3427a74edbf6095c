/*
 * Moves the camera rig from arrow or WASD keys and from the mouse sitting near a screen edge,
 * smoothing that input and fading one edge sprite per side to match. Each LateUpdate the rig also
 * chases a child rigidbody: the child is pulled back toward the rig's origin while the rig moves
 * by the same amount. While a shift is under way, testVec holds the shift vector, and circle casts
 * along it against layerMask push the rig and place the child against whatever they hit. Goto and
 * FreezeAndGoto tween the camera on an update that ignores time scale, so they still move while
 * the game is frozen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraController : MonoBehaviour
{
	public float speed;
	public bool mouseMustBeWithinBounds;
	/// <summary>
	/// edgeScrollWidth is the band in pixels, measured inward from each screen edge, where the
	/// mouse scrolls the view; edgeOutsidePadding lets the mouse be that many pixels beyond the
	/// edge and still scroll.
	/// </summary>
	public float edgeScrollSpeed = 1.0f;
	public float edgeScrollWidth = 1.0f;
	public float edgeOutsidePadding = 100;
	public float smoothTime = 1.0f;
	public SuperSimpleTweenSettings reenableTween;
	public Vector2 velocity = new Vector2();
	/// <summary>
	/// Every input axis is multiplied by this, so 0 stops scrolling; SetEnabled tweens it, and the
	/// tween finds it by its name string.
	/// </summary>
	public float EdgeScrollScaler { get; set; }

	public Camera cam;
	public bool inputEnabled = true;
	/// <summary>
	/// Smoothed move vector, each axis in -1..1; it drives both the scrolling and the edge sprite
	/// alphas.
	/// </summary>
	Vector2 targetEdgeScroll = new Vector2();

	public tk2dSprite leftEdgeSprite;
	public tk2dSprite rightEdgeSprite;
	public tk2dSprite topEdgeSprite;
	public tk2dSprite bottomEdgeSprite;
	public bool isScrolling;
	public Rigidbody2D childBody;
	public CircleCollider2D childCollider;

	Vector3 lastWorldPos;

	public float childSmoother = 0.4f;
	Vector2 childVelo = new Vector2();
	public float colliderRadius = 1.0f;

	public float boundsCollisionShiftScaler = 2.0f;
	/// <summary>
	/// Holds two entries, so each circle cast reports at most two hits; LateUpdate and
	/// StickyPhysics share this buffer one after the other.
	/// </summary>
	RaycastHit2D[] results = new RaycastHit2D[2];

	/// <summary>
	/// Shift vector set by OnShift and cleared by EndShift; a zero vector turns off the collision
	/// pass in LateUpdate and makes StickyPhysics cast a zero distance.
	/// </summary>
	Vector3 testVec;

	public bool instantStick;
	Vector2 lastStickyPosition;

	public LayerMask layerMask;
	// Use this for initialization
	void Start (){
		EdgeScrollScaler = 1.0f;
		lastStickyPosition = childBody.transform.position;

		// In the editor the mouse must stay inside the game view to scroll, so moving it off the
		// view does not pan the camera.
		if (Application.isEditor) { 
			edgeOutsidePadding = 0;
			mouseMustBeWithinBounds = true;
		}
	}

	public void OnTeleport(){
	}

	public void SetEnabled(bool val){
		if (!val) {
			// Disabling zeroes the scaler at once, while enabling eases it back to 1 over
			// reenableTween; any running tween is killed first so the two never fight.
			Go.killAllTweensWithTarget(this);
			EdgeScrollScaler = 0;
			isScrolling = false;
		}
		else{
			Go.killAllTweensWithTarget(this);
			Go.to(this, reenableTween.duration, new GoTweenConfig()
			       .floatProp("EdgeScrollScaler", 1.0f, false)
			       .setEaseType(reenableTween.easeType));
		}
	}

	public void FreezeAndGoto(Vector3 point, float duration){
		// The coroutine runs on GameController.instance, which is set in that class's Awake.
		GameController.instance.StartCoroutine(FreezeGotoSequence(point, duration));
	}

	IEnumerator FreezeGotoSequence(Vector3 point, float duration){
		SlowdownUtil.TweenTimeScale(0,0);
		Goto(point, duration);
		float t = Time.realtimeSinceStartup;
		// Scaled time is frozen, so this waits on the real clock; with duration 0.5 the freeze
		// lasts 0.8 s before time scale goes back to 1.
		while (Time.realtimeSinceStartup - t < duration + 0.3f) {
			yield return 0;
		}
		SlowdownUtil.TweenTimeScale(1,0);
	}

	public void Goto(Vector3 point, float duration){
		// Moves cam, not this rig, to point, keeping this rig's z; the time-scale-independent
		// update lets it move during a freeze.
		Go.to(cam.transform, duration, new GoTweenConfig()
		           .position(point.SetZ(transform.position.z), false)
		           .setEaseType(GoEaseType.SineInOut)
		           .setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
	}

	void Update () {
		
		if (inputEnabled) {
			Vector2 move = new Vector2 ();

			if (Input.GetKey ("left") || Input.GetKey ("a")) {
				move.x = -1.0f;
			}
			// Each direction is checked after its opposite, so holding both left and right gives
			// right, and holding both up and down gives down.
			if (Input.GetKey ("right") || Input.GetKey ("d")) {
				move.x = 1.0f;
			}
			if (Input.GetKey ("up") || Input.GetKey ("w")) {
				move.y = 1.0f;
			}
			if (Input.GetKey ("down") || Input.GetKey ("s")) {
				move.y = -1.0f;
			}

			Vector2 mousePos = Input.mousePosition;	
			bool mouseWithinBounds = mousePos.x <= Screen.width && 
				mousePos.x >= 0 &&
					mousePos.y  >= 0&&
					mousePos.y <= Screen.height;
			if (!mouseMustBeWithinBounds || mouseWithinBounds) {
				// Inside the band, speed grows toward the edge: with width 10 and x = 4, move.x =
				// -(1 - 0.4) = -0.6; at or past the edge the clamp gives -1. Edge scrolling
				// overrides the keys on that axis.
				if (mousePos.x < edgeScrollWidth && mousePos.x >= -edgeOutsidePadding ) {
					move.x = (1.0f - Mathf.Clamp01 (mousePos.x / edgeScrollWidth)) * -1;
				} else if (mousePos.x > Screen.width - edgeScrollWidth && mousePos.x <= Screen.width + edgeOutsidePadding) {
					move.x = 1.0f - Mathf.Clamp01 ((Screen.width - mousePos.x) / edgeScrollWidth);
				} 

	      
				// Screen y is measured from the bottom, so the low band scrolls down and the high
				// band scrolls up.
				if (mousePos.y < edgeScrollWidth && mousePos.y >= -edgeOutsidePadding) {
					move.y = (1.0f - Mathf.Clamp01 (mousePos.y / edgeScrollWidth)) * -1.0f;
				} else if (mousePos.y > Screen.height - edgeScrollWidth && mousePos.y <= Screen.height + edgeOutsidePadding) {
					move.y = 1.0f - Mathf.Clamp01 ((Screen.height - mousePos.y) / edgeScrollWidth);
				}
			}

			move.x *= EdgeScrollScaler;
			move.y *= EdgeScrollScaler;

			// SmoothDamp eases each axis toward the raw input over about smoothTime, so starts and
			// stops ramp instead of snapping.
			targetEdgeScroll.x = Mathf.SmoothDamp (targetEdgeScroll.x, move.x, ref velocity.x, smoothTime);
			targetEdgeScroll.y = Mathf.SmoothDamp (targetEdgeScroll.y, move.y, ref velocity.y, smoothTime);

			// A positive axis value lights the right or top sprite and a negative one lights the
			// left or bottom, so at most one sprite per axis is visible.
			SetEdgeAlpha (rightEdgeSprite, Mathf.Max (0, targetEdgeScroll.x));
			SetEdgeAlpha (leftEdgeSprite, Mathf.Abs (Mathf.Min (0, targetEdgeScroll.x)));
			SetEdgeAlpha (bottomEdgeSprite, Mathf.Abs (Mathf.Min (0, targetEdgeScroll.y)));
			SetEdgeAlpha (topEdgeSprite, Mathf.Max (0, targetEdgeScroll.y));

			if (targetEdgeScroll != Vector2.zero) {
				isScrolling = true;
				// The translation is applied once per frame; isScrolling stays true while any
				// smoothed component is still non-zero.
				transform.Translate (targetEdgeScroll * edgeScrollSpeed);
			} else {
				isScrolling = false;
			}
		}
	}

	void LateUpdate(){
		if (testVec.magnitude > 0) {
			//debug draws the trajectory of the shift
			Vector3 center = childBody.transform.position;
			DebugUtil.DebugDrawCircle (center, colliderRadius,  Color.grey);
			DebugUtil.DebugDrawCircle (center + testVec, colliderRadius,  Color.grey);
			Debug.DrawLine (center, center + testVec, Color.red);

			// Sweeps the child's circle along the shift from its current position, over the
			// shift's full length.
			int hits = Physics2D.CircleCastNonAlloc (center, colliderRadius, testVec.normalized, results, testVec.magnitude, layerMask);

			//iterate results of circlecast
			if (hits > 0) {
				for (int i = 0; i < hits; i++) {
					RaycastHit2D hit = results [i];
					// The cast can hit the child's own collider, which is ignored.
					if (hit.collider == childCollider) {
						continue;
					}
					//drawing yellow line of normals if line is to be corrected...
					Debug.DrawLine (hit.point, hit.point + hit.normal * 3, Color.yellow);

					//shifts the actual position of the camera by the trajectory vector (meaning if something bumped into the shift, the camera goes back to player.
					transform.Translate (testVec * boundsCollisionShiftScaler);
				}
			}
		}

		// Runs after the collision pass, every frame, even when no shift is active.
		StickyPress ();
	}

	void StickyPress(){

		Vector2 childLocalPos = childBody.transform.localPosition;
		Vector2 idealPos = childLocalPos;
		Vector2 tempVec = idealPos;

		// tempVec is the step the child's local offset takes toward zero this frame; with
		// instantStick it is the whole offset, e.g. local (2,0) moves the rig by 2 and leaves the
		// child at the origin.
		if (!instantStick) {
			tempVec = idealPos - new Vector2 (Mathf.SmoothDamp (idealPos.x,0,ref childVelo.x,childSmoother),Mathf.SmoothDamp (idealPos.y, 0, ref childVelo.y, childSmoother));
		}
		// Opposite translations move the rig toward the child while the child moves back toward
		// the rig's origin by the same amount.
		childBody.transform.Translate (-tempVec);
		transform.Translate (tempVec);
		StickyPhysics ();
		lastStickyPosition = childBody.transform.position;
	}

	void StickyPhysics(){
		Vector2 stickPos = childBody.transform.position;
	
		// Casts the same shift vector from the child's new position; with testVec zero the cast
		// covers no distance.
		int hits = Physics2D.CircleCastNonAlloc (stickPos , colliderRadius, testVec.normalized, results, testVec.magnitude, layerMask);
		if(hits > 0){
			for(int i = 0; i <hits; i++){
				RaycastHit2D hit = results[i];
				//dont do anything with yourself
				if(hit.collider == childCollider){
					continue;
				}
				//draw visualizers
				Debug.DrawLine (hit.point, hit.point + hit.normal * 3, Color.yellow);
				//shift the position to the nearest point
				childBody.transform.position =  hit.point + hit.normal * colliderRadius;
			}
		}
	}

	public void OnShift(Vector3 deltaPos, bool shiftSide, SplitData split){
		// The shift only counts when it moves the side of the split line that the child is on.
		bool childSide = split.splitLine.GetSide (childBody.transform.position);
		//branch side.
		if (shiftSide == childSide) {
			testVec = deltaPos;
		}
	}



	public void EndShift(){
		testVec = Vector3.zero;
	}


	bool TestIfInside(){
		return false;
	}



	void SetEdgeAlpha(tk2dSprite targSprite, float alpha){
		
		// Edge sprites are optional; an unset one is skipped.
		if (targSprite != null) {
			targSprite.Alpha = alpha;
		}
		
	}

}
