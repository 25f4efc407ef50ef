/*
 * Spins an object at a random steady rate around y and z, in local or world space. Start picks
 * each rate from 20 to 110 degrees per second, or from lowLim to lowLim+upLimit when upLimit is
 * positive. Unless posOnly is set, each sign may then flip, and any disabled axis is zeroed.
 * Update uses real elapsed time, so spinning continues when the game is slowed or paused.
 */
using UnityEngine;
using System;

[Serializable]
public class simpleRotate : MonoBehaviour
{
	public float zRot;
	public float yRot;
	public bool rotY;
	public bool rotZ;
	public bool posOnly;
	public bool randStart;
	public float upLimit;
	public float lowLim;
	public bool rotInWorld;

	public simpleRotate ()
	{
		rotY = true;
		rotZ = true;
	}

	public virtual void Start ()
	{
		if (!(upLimit>0)) {
			yRot = UnityEngine.Random.value*90+20;
			zRot = UnityEngine.Random.value*90+20;
		} else {
			yRot = UnityEngine.Random.value*upLimit+lowLim;
			zRot = UnityEngine.Random.value*upLimit+lowLim;
		}
		if (!posOnly && UnityEngine.Random.value>0.5f) {
			yRot = -yRot;
		}
		if (!posOnly && UnityEngine.Random.value>0.5f) {
			zRot = -zRot;
		}
		if (!rotY) {
			yRot = 0;
		}
		if (!rotZ) {
			zRot = 0;
		}
		if (randStart) {
			transform.Rotate(UnityEngine.Random.value*360-180,UnityEngine.Random.value*360-180,0);
		}
	}

	public virtual void Update ()
	{
		float ts;
		if (Time.timeScale==0) {
			ts = Time.fixedDeltaTime;
		} else {
			ts = Time.deltaTime/Time.timeScale;
		}
		if (rotInWorld) {
			transform.Rotate(0,yRot*ts,-zRot*ts,Space.World);
		} else {
			transform.Rotate(0,yRot*ts,-zRot*ts);
		}
	}

	public virtual void Main ()
	{
	}

}
