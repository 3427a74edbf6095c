/*
 * Per-level inspector data: a title plus flags for tutorials and camera locking.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour {
	public string levelTitle;
	public bool splittingTutorial;
	public bool orangeTutorial;
	public bool redTutorial;
	public bool enemyTutorial;
	public bool panTutorial;
	public bool lockCamera;
}
