/*
 * Start takes the row's current spot as its shown place and a spot five units lower as its hidden
 * place, or in the credits moves it far away. setButtons enables or disables the previous and next
 * buttons and shows or hides their renderers.
 */
using UnityEngine;
using System;

//the in-level bottom button row, partner of topBar; prev and next level buttons show only when allowed
[Serializable]
public class botBar : MonoBehaviour
{
	public LevelController Controller;
	public Transform t;
	public buttonSc bs;
	public buttonSc prev;
	public buttonSc next;

	public virtual void Start ()
	{
		if (Controller.credits) {
			t.position = Vector3.one*1000000;
			bs.tog = false;
		} else {
			if (bs.goal.magnitude==0) {
				bs.goal = t.position;
			}
			bs.showPos = t.position;
			bs.hidePos = t.position-new Vector3(0,5,0);
		}
	}

	public virtual void show ()
	{
		bs.show();
	}

	public virtual void hide ()
	{
		// Equal show and hide spots mean Start has not set them, so it runs before hiding.
		if (bs.hidePos==bs.showPos) {
			Start();
		}
		bs.hide();
	}

	public virtual void setButtons (bool p, bool n)
	{
		setB(prev, p);
		setB(next, n);
	}

	public virtual void setB (buttonSc b, bool on)
	{
		if (on) {
			b.enable();
		} else {
			b.disable();
		}
		if (b.renderer!=null) {
			b.renderer.enabled = on;
		}
	}
}
