/*
 * Makes a skeleton flash a color repeatedly. Flash tints it and starts a hold timer, ResetFlash
 * restores white and starts the wait, and Update counts down whichever timer is running, so the
 * two alternate.
 */
using UnityEngine;

public class Flasher : MonoBehaviour {
	
	public Color color;
	public SkeletonAnimation target;
	public float interval = 0.2f;
	public float flashHold = 0.1f;

	float timeTilFlash;
	float flashLifetime;

	public void SetData(Color c, SkeletonAnimation target, float interval, float flashHold) {
		this.target = target;
		this.color = c;
		this.interval = interval;
		this.flashHold = flashHold;
		// SetData flashes at once, so the cycle begins with the color held for flashHold.
		timeTilFlash = 0f;
		Flash();
	}

	void Update() {
		// When the wait runs out the next flash begins.
		if (timeTilFlash > 0) {
			timeTilFlash -= Time.deltaTime;
			if (timeTilFlash <=0) {
				timeTilFlash = 0;
				Flash();
			}
		} else {
			if (flashLifetime > 0) {
				flashLifetime -= Time.deltaTime;
				// After flashHold seconds the tint goes back to white and the interval wait
				// begins.
				if (flashLifetime < 0) {
					flashLifetime = 0;
					ResetFlash();
				}
			}
		}
	}

	void Flash() {
		target.Skeleton.SetColor(color);
		flashLifetime = flashHold;
	}

	void ResetFlash() {
		target.Skeleton.SetColor(Color.white);
		// With an interval of zero, both timers end at zero, so neither branch of Update runs
		// again and flashing stops after one flash.
		timeTilFlash = interval;
	}
}
