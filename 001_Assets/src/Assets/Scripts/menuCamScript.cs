/*
 * Each frame, moves the camera a tenth of the way to its target and the look point a tenth of the
 * way to lookGoal, snapping both once within 0.01 and flagging settled. aim then turns the camera
 * toward the look point.
 */
using UnityEngine;
using System;

//old menu camera: eases to a position while turning to look at a point
[Serializable]
public class menuCamScript : MonoBehaviour {
	public Vector3 target;
	public Vector3 lookGoal;
	public Vector3 look;
	public bool settled;

	public virtual void Start () {
		target = transform.position;
	}

	public virtual void Update () {
		if((target-transform.position).magnitude > 0.01f || (lookGoal-look).magnitude > 0.01f) {
			transform.position += (target-transform.position)*0.1f;
			look += (lookGoal-look)*0.1f;
		} else {
			transform.position = target;
			look = lookGoal;
			settled = true;
		}
		aim();
	}

	public virtual void aim () {
		Vector3 d = look-transform.position;
		float flat = new Vector2(d.x, d.z).magnitude;
		// Yaw comes from x against z; pitch comes from height against flat distance, negated
		// because a positive x Euler angle tips the view downward.
		transform.eulerAngles = new Vector3(-Mathf.Atan2(d.y, flat)*Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z)*Mathf.Rad2Deg, 0);
	}

	public virtual void setTar (Vector3 pos, Vector3 lookAt) {
		target = pos;
		lookGoal = lookAt;
		settled = false;
	}

	public virtual void insta () {
		transform.position = target;
		look = lookGoal;
		aim();
		settled = true;
	}
}
