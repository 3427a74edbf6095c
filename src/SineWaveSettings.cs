/*
 * GetValue gives amplitude times sin(time × frequency + phase), so frequency 1 repeats about every
 * 6.28 seconds.
 */
using UnityEngine;

[System.Serializable]
public class SineWaveSettings
{
	public float amplitude;
	public float frequency = 1f;
	public float phase;

	public float GetValue()
	{
		return amplitude * Mathf.Sin(Time.time * frequency + phase);
	}
}
