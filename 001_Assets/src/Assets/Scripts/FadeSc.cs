/*
 * Eases the alpha of a black overlay toward a goal at speed per real second, so a pause doesn't
 * stall it. fTo sets the goal and the dark flag, and Update raises completed on arrival, hides the
 * renderer at zero and turns the collider on while dark.
 */
using UnityEngine;
using System;

//full-screen fader; its collider blocks clicks while it dims
[Serializable]
public class FadeSc : MonoBehaviour {
	public bool dark;
	public bool completed;
	public float alpha = 1;
	public float goal;
	public float speed = 1.5f;

	public virtual void Update () {
		float delta;
		// Dividing by timeScale undoes game slowdown; with time stopped, a fixed 0.02 s step is
		// used so the fade still finishes.
		if(Time.timeScale > 0) delta = Time.deltaTime/Time.timeScale;
		else delta = 0.02f;
		if(alpha != goal) {
			if(alpha < goal) alpha = Mathf.Min(goal, alpha+speed*delta);
			else alpha = Mathf.Max(goal, alpha-speed*delta);
			if(alpha == goal) completed = true;
		}
		if(renderer != null) {
			renderer.enabled = alpha > 0;
			renderer.material.SetColor("_Color", new Color(0, 0, 0, alpha));
		}
		if(collider != null) collider.enabled = dark;
	}

	public virtual void fTo (float a) {
		goal = a;
		dark = a > 0;
		completed = alpha == goal;
	}

	public virtual void fOut () {
		fTo(1);
	}

	public virtual void fIn () {
		fTo(0);
	}
}
