/*
 * Each frame, rebuilds a list of walkers that are within range and in clear line of sight. It
 * keeps the previous target while that target stays in the list, and otherwise takes the first
 * entry. It then turns the aimer toward the target at a capped rate and fires along the aimer's up
 * axis whenever the cooldown has passed. TrackTarget reads selfPos and fills targets, so it relies
 * on Update having set selfPos earlier that frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Turret : MonoBehaviour
{
	public bool targetDudes;
	public float aimerRotateSpeed = 20;
	public float targetRange = 2;
	public float cooldownPerShot = 0.5f;
	public Transform aimer;
	public float cooldownTime;

	public float randomSpread = 0.5f;
	public float muzzleLength = 0.5f;

	public LayerMask raycastLayerMask;
	RaycastHit2D[] raycastResults = new RaycastHit2D[1];

	void Start()
	{
	}

	Vector3 selfPos;
	List<MonoBehaviour> targets = new List<MonoBehaviour>();
	MonoBehaviour currentTarget;
	void Update()
	{
		selfPos = transform.position;
		FindTargets();

		if (!targets.Contains(currentTarget))
		{
			currentTarget = null;
		}

		if (currentTarget == null && targets.Count > 0)
		{
			currentTarget = targets[0];
		}

		foreach (var target in targets)
		{
			Debug.DrawLine(selfPos, target.transform.position, Color.red);
		}

		if (currentTarget != null)
		{
			var targetPos = currentTarget.transform.position;
			Debug.DrawLine(selfPos, targetPos, Color.green);

			// Atan2 measures from the +x axis, and the 90 is subtracted so the aimer's local up
			// axis points at the target. Example: a target straight to the right gives 0 - 90 =
			// -90, which turns up toward +x.
			var angle = Mathf.Atan2(targetPos.y - selfPos.y, targetPos.x - selfPos.x) * Mathf.Rad2Deg - 90;

			var quat = Quaternion.AngleAxis(angle, Vector3.forward);
			aimer.transform.localRotation = Quaternion.RotateTowards(aimer.transform.localRotation, quat, Time.deltaTime * aimerRotateSpeed);

			Fire(aimer.transform.up);
		}
	}

	public bool targetDroids = true;
	void FindTargets()
	{
		targets.Clear();

		if (targetDudes)
		{
			foreach (WalkyDude dude in ObjectRegistry.dudes)
			{
				TrackTarget(dude);
			}
		}
	}

	public void TrackTarget(MonoBehaviour target)
	{

		var targetPos = target.transform.position;

		var dist = Vector3.Distance(selfPos, targetPos);
		if (dist > targetRange)
		{
			return ;
		}

		// Any collider in the mask between turret and target blocks it, so one result slot is
		// enough.
		if (Physics2D.LinecastNonAlloc(selfPos, targetPos, raycastResults, raycastLayerMask.value) > 0)
		{
			return ;
		}

		targets.Add(target);

	}






	public bool Fire(Vector2 direction)
	{
		// cooldownTime is an absolute timestamp. Example: with cooldownPerShot 0.5, a shot at 10.0
		// s blocks shots until 10.5 s.
		if (cooldownTime > Time.realtimeSinceStartup)
		{
			return false;
		}

		cooldownTime = Time.realtimeSinceStartup + cooldownPerShot;

		var b = GameController.instance.bulletPool.GetObject<Bullet>();
		b.transform.position = transform.position + (Vector3)(direction * muzzleLength);
		b.Init(direction);

		return true;
	}

	public void OnDrawGizmosSelected()
	{
		DebugUtil.DebugDrawCircle(transform.position, targetRange, Color.red, 0, true);
	}

}
