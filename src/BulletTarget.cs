using UnityEngine;
using System;

public class BulletTarget : MonoBehaviour
{
	/** Allows more complex behavior by delegation. */
	public System.Action OnDie;

	/** How many times the target has to be shot before it dies. */
	public float health = 10f;

	/** How strongly to apply a recoil effect from the bullet; zero or less disables it. */
	public float recoilScaler = 1;


	/**
	 * Called when hit by a bullet.
	 * 
	 * @params bullet The Bullet that hit us
	 */
	public void HitByBullet(Bullet bullet)
	{
		// Every hit costs exactly one point, so a health of 10 takes ten hits.
		health--;

		if (health <= 0)
		{
			Die();
		}
	}


	/**
	 * Item was destroyed. Can be replaced by assigning OnDie.
	 */
	public void Die()
	{
		// A set OnDie replaces deactivation, so the object stays active unless the handler changes
		// that.
		if (OnDie != null)
		{
			OnDie();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
