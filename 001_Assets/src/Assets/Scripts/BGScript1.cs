using UnityEngine;
using System;

//the starfield behind a level: a random turn per level, a slow drift while the level runs
[Serializable]
public class BGScript1 : MonoBehaviour {
	public Vector3 baseRot;
	public float spin = 1;

	public virtual void Update () {
		// spin is in degrees per second about z, driven by scaled time, so it slows with the game.
		transform.Rotate(0, 0, spin*Time.deltaTime);
	}

	public virtual void randomize () {
		baseRot = new Vector3(UnityEngine.Random.value*360, UnityEngine.Random.value*360, UnityEngine.Random.value*360);
		// baseRot is kept so that reset() can return to the same random turn later.
		reset();
	}

	public virtual void reset () {
		transform.eulerAngles = baseRot;
	}
}
