/*
 * A pooled explosion sprite. Init places it, sets its color, start scale and a random start alpha,
 * then tweens it to a random scale and alpha within the configured bounds. When the tween
 * completes, the object returns itself to the game controller's pool.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	
	public tk2dSprite explosionSprite;

	public void Init(Vector3 worldPos, Color color) {
		// Forces depth -1 whatever z the caller passes.
		worldPos.z = -1;
		transform.position = worldPos;
		explosionSprite.color = color;
		explosionSprite.scale = startScale;
		explosionSprite.Alpha = Random.Range(startMinAlpha, startMaxAlpha);
		// Each axis is picked on its own between the min and max vectors.
		var targScale = new Vector3(Random.Range(endMinScale.x, endMaxScale.x), Random.Range(endMinScale.y, endMaxScale.y), Random.Range(endMinScale.z, endMaxScale.z));
		Go.to(explosionSprite, duration, new GoTweenConfig().vector3Prop("scale", targScale, false).floatProp("Alpha", Random.Range(endMinAlpha, endMaxAlpha)).onComplete(OnComplete));
	}

	void OnComplete(AbstractGoTween tween) {
		GameController.instance.explosionPool.PutObject(this);
	}

	public Vector3 startScale = Vector3.zero;
	public Vector3 endMinScale = Vector3.one;
	public Vector3 endMaxScale = Vector3.one;
	public float startMinAlpha = 1;
	public float startMaxAlpha = 1;
	public float endMinAlpha;
	public float endMaxAlpha;
	public float duration = 1f;
}
