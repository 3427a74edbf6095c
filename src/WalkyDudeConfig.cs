using UnityEngine;

/// <summary>
/// Shared tuning values for walking enemies; distances are world units, counts are rays or frames.
/// </summary>
public class WalkyDudeConfig : MonoBehaviour {
	
	public LayerMask layerMask; // The layer used to track where ground is AND enemies

	public float radius = 5f; // how close do you need to be an enemy for them to begin pursuit?
	public float groundDistance = 2f; // how far away can you be from the ground to be considered grounded?
	public float wallDistance = 5f; // how far out do you cast rays to detect walls?
    public float wallCheckYInterval = 3f; // how far apart does each wall check ray get? NOTE: this is in WORLD SPACE not LOCAL
	public float wallCheckYOffset = 3f; // how far to shift wall probe rays UP before beginning to add the checkYInterval
	public int numWallChecks = 3; // how many rays should we retrieve per updateCheck call?
	public float edgeCheckOffset = 0.5f; // how far forward of the object to move the edge detection rays?
	public float edgeCheckYOffset;  // how far down does the edge detection rays check
	public float edgeDistance = 1f; // how far down does the edge detection rays reach to judge whether there's empty space beneath
    public int edgeSensorFrameThreshold = 6; // how many frames away from an edge do you need to be before we turn around?
    /// <summary>
    /// Compared against vertical velocity, so negative means falling; -0.1 blocks ledge walk-offs
    /// once falling faster than 0.1 units per second.
    /// </summary>
    public float edgeJumpThreshold = -0.1f; // if we're falling faster than this, don't allow walking off ledges

	[Tooltip("this much movement over the past 5 frames means we're STUCK")]
	public float stuckThreshold = 0.01f; // this much movement over the past 5 frames means we're STUCK

    public ForceMode2D jumpForceMode; // how to apply the jump force
	public Vector2 jumpForce = new Vector2(1f,1f); // the 2D vector applied for jumping

	public float deathVelocity = 4f; // how fast to move when he dies
	/// <summary>
	/// A more negative z draws in front, so -9 puts the dying enemy above the rest of the scene.
	/// </summary>
	public float deathPosZ = -9f; // the z position to force on death (so that we get put on the top layer)
	public float deathGravityScale = 1f; // how much to adjust the Rigidbody2D gravityScale to when dying
	public Color deathColor = Color.red; // what to flash when dying?
	/// <summary>
	/// Seconds between flashes; paired with deathFlashHold, a 0.2 interval and 0.1 hold gives one
	/// 0.1 s flash every 0.3 s.
	/// </summary>
	public float deathFlashInterval = 0.2f; // how often to flash?
	public float deathFlashHold = 0.1f; // how long to hold the flash?
	public float deathNumBaseSpins = 10f; // how many spins do we automatically move him in on death?
	public float deathNumRandomSpins = 10f; // how many random spins do we add on top on death?

	public float enemyKillRadius = 0.5f; // how close do you have to be to an enemy to kill him?
}
