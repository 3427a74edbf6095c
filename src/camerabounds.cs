/*
 * Empty component: its Start and Update hooks do nothing.
 */
using UnityEngine;

public class CameraBounds : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}
}
