using UnityEngine;

/// <summary>
/// The ship: critters within radius go home. WinSequence lifts it off.
/// </summary>
public class CritterExitArea : MonoBehaviour
{
	public float radius = 1f;
	public DrunkMovement drunkMovement;
	public ShakeyShip shakeyShip;
	public Vector3 firstLiftoffDelta;
	public Vector3 secondLiftoffDelta;
	public SuperSimpleTweenSettings firstLiftoffTween;
	public SuperSimpleTweenSettings secondLiftoffTween;

	Transform xform;

	void Awake()
	{
		xform = transform;
	}

	void Update()
	{
		// Backwards, since ReachExit disables the critter and so takes it out of the list.
		for (var i = ObjectRegistry.critters.Count - 1; i >= 0; i--)
		{
			var critter = ObjectRegistry.critters[i];
			if (critter.enabled && Vector2.Distance(critter.transform.position, xform.position) < radius + critter.radius)
			{
				critter.ReachExit(this);
			}
		}
	}
}
