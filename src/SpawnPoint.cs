/*
 * Registers itself in ObjectRegistry as the spawn point on Awake and draws a red circle gizmo when
 * selected; a later SpawnPoint's Awake overwrites the earlier one.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
	
	void Awake() {
		Debug.Log("SpawnPoint Awake");
		ObjectRegistry.spawnPoint = this;
		
	}
	void Start() {
		Debug.Log("SpawnPoint Start");
	}
	void Update() {}

	void OnDrawGizmosSelected() {
		DebugUtil.DebugDrawCircle(transform.position, 0.5f, Color.red, 0f);
	}
}
