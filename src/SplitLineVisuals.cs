/*
 * Animates the sprites that mark a split line and its drag handle. OnCreate fades both in,
 * ShowEnabled and OnNewSplitStarted dim them, and AnimateDestroy fades them out. InitNotches and
 * CloseNotches show and hide the notch sprites. UpdateHandle is called repeatedly with the mouse
 * position. It turns the handle to face the side of the line the mouse is on and slides it toward
 * the shift point. It also sets the handle's alpha from how close the mouse is.
 */
using UnityEngine;

public class SplitLineVisuals : MonoBehaviour {
	public tk2dSprite sprite;
	public tk2dSprite handleSprite;
	public tk2dBaseSprite upperNotchSprite;
	public tk2dBaseSprite lowerNotchSprite;
	
	public bool pressedHandle;
	 public float handleHeight;
	
	public SuperSimpleTweenSettings tweenSettings;

	public float onAlpha = 1f;
	public float offAlpha = 0.3f;
	public float handleXOffset = 0.5f;
	public float handleWidth = 1f;
	public bool handleActive = true;
	public float handleOnAlpha = 0.5f;
	public float handleOffAlpha = 0.2f;
	public float handleClickAlpha = 0.5f;
	public float handleAlphaFalloff = 5f;
	public float rotSmoothSpeed = 0.2f;
	public float targYsmoothSpeed = 0.2f;

	/// <summary>
	/// Smoothing state kept across UpdateHandle calls; OnNewSplitStarted zeroes the y velocity.
	/// </summary>
	float targRotY = 0f;
	float targY = 0f;
	float rotVelo = 0f;
	float currRotY = 0f;
	float targYvelo = 0f;

	SplitData data;

	void Awake() {
		// Notches stay invisible until InitNotches.
		upperNotchSprite.ColorAlpha = 0f;
		lowerNotchSprite.ColorAlpha = 0f;
	}
	
	public void OnCreate(SplitData data) {
		this.data = data;
		
		sprite.Alpha = 0;
		handleSprite.Alpha = 0;
		sprite.TweenAlpha(onAlpha, 0.5f, GoEaseType.ExpoOut);
		handleSprite.TweenAlpha(1f, 0.5f, GoEaseType.ExpoOut);
		handleSprite.ColorAlpha = handleOnAlpha;
	}

	public void ShowEnabled(bool val) {
		if (!val) {
			sprite.Alpha = offAlpha;
			// When disabled, the line dims to offAlpha and the handle vanishes at once; enabling
			// tweens the handle back in.
			handleSprite.Alpha = 0f;
		} else {
			sprite.Alpha = onAlpha;
			handleSprite.TweenAlpha(1f, tweenSettings.duration, tweenSettings.easeType);
		}
		
	}

	public void OnNewSplitStarted() {
		targYvelo = 0f;
		sprite.TweenAlpha(offAlpha, tweenSettings.duration, GoEaseType.ExpoOut);
		handleSprite.TweenAlpha(0, tweenSettings.duration, GoEaseType.ExpoOut);

	}

	public void AnimateDestroy(float duration) {
		// Independent of time scale, so the fade still plays when the game's time scale is changed
		// or zero.
		Go.to(sprite, duration, new GoTweenConfig().setUpdateType(GoUpdateType.TimeScaleIndependentUpdate).floatProp("Alpha", 0f).setEaseType(GoEaseType.SineOut));
		Go.to(handleSprite, duration, new GoTweenConfig().setUpdateType(GoUpdateType.TimeScaleIndependentUpdate).floatProp("Alpha", 0f).setEaseType(GoEaseType.SineOut));
	}

	Vector3 Pt(Vector3 v) {
		v.z = 0;
		return v;
	}
	
	public void InitNotches(Vector3 startShiftPosition, SplitData split, bool side) {
		upperNotchSprite.transform.position = lowerNotchSprite.transform.position = Pt(startShiftPosition);
		upperNotchSprite.ColorAlpha = lowerNotchSprite.ColorAlpha = 1f;
	}

	public void CloseNotches() {
		upperNotchSprite.ColorAlpha = lowerNotchSprite.ColorAlpha = 0f;
	}

	public void UpdateHandle(Vector3 worldMousePosition, SplitData split, Vector3 shiftPoint, bool updateSide = true, bool isDragging = false) {
		bool side = split.splitLine.GetSide(worldMousePosition);
		// With updateSide false, the previous facing is kept even if the mouse crosses the line.
		if (updateSide) {
			if (side) {
				// A -180 degree Y rotation flips the handle to face the other side.
				targRotY = -180f;
			} else {
				targRotY = 0f;
			}
		}
		
		currRotY = Mathf.SmoothDamp(currRotY, targRotY, ref rotVelo, rotSmoothSpeed);

		handleSprite.transform.localRotation = Quaternion.Euler(0f, currRotY, 90f);
		
		// Only the shift point's y in the handle parent's local space is used, so the handle moves
		// along that local axis.
		var shiftLocalY = handleSprite.transform.parent.InverseTransformPoint(shiftPoint).y;
		
		var pos = handleSprite.transform.localPosition;
		if (isDragging) {
			// While dragging, the handle snaps to the shift point so it tracks the cursor without
			// lag.
			pos.y = shiftLocalY;
		} else {
			pos.y = Mathf.SmoothDamp(pos.y, shiftLocalY, ref targYvelo, targYsmoothSpeed);

			// If smoothing produces NaN, the velocity is cleared and the handle snaps to the
			// target so the NaN is not carried forward.
			if (float.IsNaN(pos.y)) {
				targYvelo = 0;
				pos.y = shiftLocalY;
			}
		}

		handleSprite.transform.localPosition = pos;

		if (IsPointOnHandle(worldMousePosition, shiftPoint) || pressedHandle) {
			handleSprite.ColorAlpha = handleOnAlpha;
			handleActive = true;
		} else {
			// Alpha fades with distance beyond the handle. For example, with handleWidth 1,
			// falloff 5 and the mouse 3.5 away: (3.5 − 1) / 5 = 0.5, so the alpha is
			// handleOffAlpha × 0.5. At 6 or more away the alpha is 0.
			var handleDist = Vector2.Distance(worldMousePosition, shiftPoint)-handleWidth;
			handleDist = Mathf.Max(0f, handleDist);
			handleDist = Mathf.Clamp01(handleDist / handleAlphaFalloff);
			handleSprite.ColorAlpha = handleOffAlpha * (1f - handleDist);
			handleActive = false;
		}
		
		// Dragging overrides both alphas set above.
		if (isDragging) {
			handleSprite.ColorAlpha = handleClickAlpha;
		}
	}

	public bool IsPointOnHandle(Vector3 worldMousePosition, Vector3 shiftPoint) {
		// Distance is in x and y only, and exactly handleWidth away counts as off the handle.
		if (Vector2.Distance(worldMousePosition, shiftPoint) < handleWidth) {
			return true;
		}

		return false;
	}
}
