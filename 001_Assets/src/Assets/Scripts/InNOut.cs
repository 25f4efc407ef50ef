using UnityEngine;
using System;

//swings its object in and out along its parent's x; a is the phase in degrees
[Serializable]
public class InNOut : MonoBehaviour {
	public float a;
	public float speed = 180;
	public float amp = 0.5f;
	public Vector3 home;

	public virtual void Start () {
		home = transform.localPosition;
	}

	public virtual void Update () {
		// Dividing out timeScale keeps the swing at real-time speed. At timeScale 0 it steps by
		// fixedDeltaTime instead of dividing by zero.
		float delta = (!(Time.timeScale <= 0f)) ? (Time.deltaTime / Time.timeScale) : Time.fixedDeltaTime;
		a += speed*delta;
		if(a >= 360) a -= 360;
		transform.localPosition = home+new Vector3(amp*Mathf.Sin(a*Mathf.Deg2Rad), 0, 0);
	}
}
