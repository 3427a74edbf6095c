using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Settings and the audio library that outlive scene loads.
/// </summary>
public class Globals : MonoBehaviour
{
	public static Globals instance;
	public static AudioLibrary audioLibrary;

	public float musicVolume = 1f;
	public List<string> levelNames;

	void Awake()
	{
		instance = this;
		audioLibrary = GetComponent<AudioLibrary>();
		DontDestroyOnLoad(gameObject);
	}
}
