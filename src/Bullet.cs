using UnityEngine;

public class Bullet : MonoBehaviour
{
	private Transform xform;
	private GameObject gameObj;

	public float speed = 5;
	public float maxLifetime = 4;
	public LayerMask raycastLayerMask;

	private Vector3 direction;
	private Vector3 lastPos;
	private float lifetime;

	/// <summary>
	/// With one slot, LinecastNonAlloc reports at most one hit, so each step handles only the first
	/// collider found.
	/// </summary>
	private RaycastHit2D[] results = new RaycastHit2D[1];

	void Awake()
	{
		xform = transform;
		gameObj = gameObject;
	}


	public void Init(Vector2 direction)
	{
		// Turns the local x axis toward the direction. For example, (0, 1) gives 90 degrees.
		xform.localRotation = Quaternion.AngleAxis(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg, Vector3.forward);
		this.direction = direction;
		// Resets position and lifetime so a pooled bullet starts fresh on each reuse.
		lastPos = xform.position;
		lifetime = maxLifetime;
	}


	void OnEnable()
	{
		// Registry membership follows the enabled state, so the registry lists only enabled
		// bullets.
		ObjectRegistry.bullets.Add(this);
	}


	void OnDisable()
	{
		ObjectRegistry.bullets.Remove(this);
	}


	void FixedUpdate()
	{
		lifetime -= Time.fixedDeltaTime;

		if (lifetime < 0)
		{
			ReturnToPool();
			return;
		}

		// get the movement we're about to perform
		// since we're in FixedUpdate, their speed is not scaled per second
		Vector3 movement = direction * speed * Time.fixedDeltaTime;

		// then perform it
		lastPos += movement;
		xform.position = lastPos;

		// check if we hit anything this movement
		int hits;
		// Casts from the previous position to the new one, so a fast bullet cannot skip past a
		// thin collider between steps.
		if ((hits = Physics2D.LinecastNonAlloc(lastPos - movement, lastPos, results, raycastLayerMask.value)) > 0)
		{
			// handle everything we just hit
			for (int i=0; i<hits; i++)
			{
				// get the hit result
				RaycastHit2D hit = results[i];

				// is the target listening for bullet collisions?
				BulletTarget target = hit.collider.GetComponent<BulletTarget>();

				// if this hit a bullet target
				if (target != null)
				{
					// A disabled target gets no hit, recoil or explosion, and the bullet keeps
					// flying.
					if (target.enabled)
					{
						// does this apply a recoil?
						if (target.recoilScaler > 0)
						{
							// check if we have a rigid body
							Rigidbody2D body = target.GetComponent<Rigidbody2D>();

							if (body != null)
							{
								// apply a recoil force
								body.AddForce(direction * target.recoilScaler, ForceMode2D.Impulse);
							}
						}

						// will this kill them?
						target.HitByBullet(this);

						// shoot an explosion at the exact collision point
						Explode(hit.point, Color.red);
					}
				}
				else if (hit.collider.gameObject.layer == 0)
				{
					// Without a BulletTarget, only layer 0 stops the bullet. Other layers in the
					// mask let it pass.
					Explode(hit.point, Color.white);
				}
			}
		}

		// DEBUG
		Debug.DrawLine(lastPos-movement, lastPos, Color.magenta);
	}


	/// <summary>
	/// Always returns the bullet to the pool, whatever the color.
	/// </summary>
	public void Explode(Vector3 pt, Color color)
	{
		Explosion ex = GameController.instance.explosionPool.GetObject<Explosion>();

		ex.Init(pt, color);

		// and we can go away
		ReturnToPool();
	}


	public void ReturnToPool()
	{
		GameController.instance.bulletPool.PutObject(gameObj);
	}
}
