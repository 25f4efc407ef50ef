/*
 * Each frame, moves the attached object a tenth of the remaining way to goal. The first goTo
 * records the current local position as home, and every direction then places goal dist units from
 * home. insta jumps straight there.
 */
using UnityEngine;
using System;

//slides the old menu's title text: centre, or off to the top, right or left
[Serializable]
public class TitleSc : MonoBehaviour {
	public Vector3 home;
	public Vector3 goal;
	public bool homeSet;
	public float dist = 40;

	public virtual void Update () {
		if(homeSet) transform.localPosition += (goal-transform.localPosition)*0.1f;
	}

	public virtual void goTo (Vector3 d) {
		if(!homeSet) {
			home = transform.localPosition;
			homeSet = true;
		}
		goal = home+d*dist;
	}

	public virtual void goCenter () {
		goTo(Vector3.zero);
	}

	public virtual void goUp () {
		goTo(new Vector3(0, 1, 0));
	}

	public virtual void goRight () {
		goTo(new Vector3(1, 0, 0));
	}

	public virtual void goLeft () {
		goTo(new Vector3(-1, 0, 0));
	}

	public virtual void insta () {
		if(homeSet) transform.localPosition = goal;
	}
}
