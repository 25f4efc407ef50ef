using UnityEngine;
using System;

//a player-made object (wall, black hole) that lasts a while, less for each bounce
[Serializable]
public class DecayScript : MonoBehaviour {
	public LevelController Controller;
	public float time = 8;

	/// <summary>
	/// t is whole seconds, but Update counts time down fractionally.
	/// </summary>
	public virtual void setTime (int t) {
		time = t;
	}

	public virtual void bounceMe () {
		time -= 1;
	}

	public virtual void Update () {
		time -= Time.deltaTime;
		// The controller is told only when one is assigned; the object is destroyed either way.
		if(time <= 0) {
			if(Controller != null) {
				Controller.b1set = false;
				Controller.bhDieSound();
			}
			Destroy(gameObject);
		}
	}
}
