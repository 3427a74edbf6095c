/*
 * Caches common components and keeps a static list of enabled WorldObjects: OnEnable adds,
 * OnDisable removes, and isEnabled mirrors that. Awake records the transform, rigidbody and
 * animator and marks objects that have a Rigidbody2D as dynamic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldObject : MonoBehaviour {

	public static List<WorldObject> objectList = new List<WorldObject>();
	
	[HideInInspector]public Transform xform;
	[HideInInspector]public Rigidbody2D rbody;
	[HideInInspector]public bool isDynamic;
	[HideInInspector]public Animator animator;
	public bool splittable = true;
	public float radius;

	public bool skipOnManualShift;

	[System.NonSerialized]public bool isEnabled;

	float lastPlaybackTime;

	void Awake() {
		xform = transform;
		rbody = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		isDynamic = ( rbody != null );
		if (GetComponent<CircleCollider2D>()!=null) {
			// The collider's radius replaces the inspector value only when a CircleCollider2D is
			// present; it is the collider's own unscaled radius.
			radius = GetComponent<CircleCollider2D>().radius;
		}
	}

	void OnEnable() {
		objectList.Add(this);
		isEnabled = true;
	}

	void OnDisable() {
		objectList.Remove(this);
		isEnabled = false;
	}
}
