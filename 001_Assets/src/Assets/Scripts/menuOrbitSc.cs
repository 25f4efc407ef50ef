using UnityEngine;
using System;

//a body circling the old menu's sun; each move of the menu sends it on a new track
[Serializable]
public class menuOrbitSc : MonoBehaviour {
	public float r = 20;
	public float tilt;
	public float ang;
	public float speed = 10;

	public virtual void Update () {
		ang += speed*Time.deltaTime;
		if(ang >= 360) ang -= 360;
		float a = ang*Mathf.Deg2Rad;
		float t = tilt*Mathf.Deg2Rad;
		transform.localPosition = new Vector3(r*Mathf.Cos(a), r*Mathf.Sin(a)*Mathf.Cos(t), r*Mathf.Sin(a)*Mathf.Sin(t));
	}

	public virtual void getTrack () {
		r = 10+UnityEngine.Random.value*20;
		tilt = UnityEngine.Random.value*60-30;
		speed = (5+UnityEngine.Random.value*10)*(UnityEngine.Random.value < 0.5f ? -1 : 1);
	}
}
