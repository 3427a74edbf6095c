/*
 * Makes an object sway and drift. Each frame it sums sine waves into a roll angle and a position
 * offset, scales both by scaler, and smooth-damps toward a follow target plus that offset. begin
 * sets scaler to zero and tweens it to one through the Scaler property, so the motion fades in.
 */
using UnityEngine;

public class ShakeyShip : MonoBehaviour {

	public float targAngle = 0f;
	public SineWaveSettings angleWave;
	public SineWaveSettings angleWaveTwo;
	public SineWaveSettings angleWaveMultiplier;
	public Transform followTarget;
	public SineWaveSettings positionWaveX;
	public SineWaveSettings positionWaveY;
	public SineWaveSettings positionWaveZ;
	public SimpleTweenSettings beginTween;
	Vector3 velo = new Vector3();
	public float smoothTime = 0.3f;
	public float scaler = 1f;
	/// <summary>
	/// The tween in begin animates scaler by name through this property.
	/// </summary>
	public float Scaler {
		set {
			scaler = value;
		}
		get {
			return scaler;
		}
	}

	void Start() {
		
	}

	public void begin() {
		scaler = 0;
		Go.to(this, beginTween.duration, beginTween.Config.floatProp("Scaler", 1f));
	}

	void Update() {
		// First wave times the multiplier wave, plus the second wave. For example, 10 × 0.5 + 2
		// gives 7 degrees before scaling.
		float angle = angleWave.GetValue()*angleWaveMultiplier.GetValue() + angleWaveTwo.GetValue();
		transform.localRotation = Quaternion.AngleAxis(angle*scaler, Vector3.forward);

		var targFollow = followTarget.position;
		Debug.DrawLine(transform.position, targFollow, Color.red);

		var pos = new Vector3(positionWaveX.GetValue(), positionWaveY.GetValue(), positionWaveZ.GetValue());
		targFollow += pos * scaler;

		var relPos = transform.position;
		// Each axis damps separately and keeps its own velocity in velo between frames.
		relPos.x = Mathf.SmoothDamp(relPos.x, targFollow.x, ref velo.x, smoothTime);
		relPos.y = Mathf.SmoothDamp(relPos.y, targFollow.y, ref velo.y, smoothTime);
		relPos.z = Mathf.SmoothDamp(relPos.z, targFollow.z, ref velo.z, smoothTime);

		transform.position = relPos;
	}
}
