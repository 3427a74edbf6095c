/*
 * Wobbles xform around the position it had when this was enabled, adding three sine offsets times
 * scaler; begin restarts scaler at 0 and tweens it to 1.
 */
using UnityEngine;

public class DrunkMovement : MonoBehaviour {

	public Transform xform;
	public SineWaveSettings xWave;
	public SineWaveSettings yWave;
	public SineWaveSettings zWave;

	Vector3 basePos;

	public float scaler = 1.0f;
	public float Scaler
	{
		get{return scaler;}
		set{scaler = value;}
	}

	public SimpleTweenSettings beginTween;

	public void begin(){
		scaler = 0;
		Go.to(this, beginTween.duration, beginTween.Config
		           .floatProp ("Scaler", 1.0f, false));
	}
	
	void OnEnable(){
		basePos = xform.position;
		begin();
	}

	void Update () {
		xform.position = basePos + new Vector3 (xWave.GetValue (), yWave.GetValue (), zWave.GetValue()) * scaler;
	}
}
