/*
 * Plays credits in two stages. The Start coroutine shows each line in turn, waiting for Update's
 * fade cycle to set done before loading the next text and hold time. It then starts the game
 * through the controller, waits 115 seconds and turns on scrolling, which Update moves upward
 * until height 350 calls exitCredits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class creditSc : MonoBehaviour {
// Controller script
public LevelController Controller;

// Text stuff
public Transform scroller;
public TextMesh sytatiaText;
public string[] tobyshit;
public float[] sytatiaTime;
public float t;
public float goalT;
public bool done;
public bool scroll;

// Use this for initialization
public virtual IEnumerator Start () {
	sytatiaText.text = tobyshit[0];
	goalT = sytatiaTime[0];
	done = false;
	t = 0;
	for(int i = 1; i < tobyshit.Length; i++) {
		yield return StartCoroutine(waitForDone());
		sytatiaText.text = tobyshit[i];
		goalT = sytatiaTime[i];
		done = false;
		t = 0;
	}
	yield return StartCoroutine(waitForDone());
	Controller.startGame();
	yield return new WaitForSeconds(115);
	scroll = true;
}

public virtual IEnumerator waitForDone()
{
	while(!done)
		yield return null;
}

// Update is called once per frame
public virtual void Update () {
	if(!done) {
		// Time advances by fixedDeltaTime on each Update, not by the real frame time.
		t += Time.fixedDeltaTime;
		if(Time.fixedDeltaTime == 0)
			Time.fixedDeltaTime = 0.02f;
		// Per line: a 2-second quarter-sine fade in, goalT seconds opaque, a 2-second
		// quarter-cosine fade out, then done; goalT 3 finishes at t=7.
		if(t < 2) { //Fade in
			float a = Mathf.Sin(t/2f*Mathf.PI*0.5f);
			Color c = sytatiaText.color;
			c.a = a;
			sytatiaText.color = c;
		}else if(t < goalT+2) {
			Color c = sytatiaText.color;
			c.a = 1;
			sytatiaText.color = c;
		}else if(t < goalT+4) {
			float a = Mathf.Cos(Mathf.PI/2*(t-goalT-2)/2f);
			Color c = sytatiaText.color;
			c.a = a;
			sytatiaText.color = c;
		}else {
			done = true;
		}
	}
	if(scroll) {
		Vector3 p = scroller.position;
		p.y = scroller.position.y + 0.1f;
		scroller.position = p;
		if(scroller.position.y > 350)
			Controller.exitCredits();
	}
}
}
