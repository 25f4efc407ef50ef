/*
 * Pulls this object into a moon once the animation reaches frame 13. Each frame shrinks its offset
 * toward the moon's center; at frame 40, or when close enough, it calls nom with massInc and
 * destroys itself. Meanwhile the animation grows toward endSize by the larger of 1 or 20% of the
 * gap.
 */
using UnityEngine;

public class eatJScript : MonoBehaviour {
public BoomScript anim;
public MoonScript dest;
public float massInc;
public int endSize;

// Update is called once per frame
public virtual void Update () {
	if(anim == null || dest == null) {
		Destroy(this.gameObject);
		return;
	}
	if(anim.frame >= 13) {
		// The offset keeps 1 - frame/200 of itself each frame; at frame 20 it keeps 90%.
		float f = 1-anim.frame/200f;
		if(this.transform.parent == null && dest != null)
			this.transform.parent = dest.transform;
		if(dest == null)
			Destroy(this.gameObject);
		this.transform.localPosition = this.transform.localPosition*f;
		if(anim.frame >= 40 || this.transform.localPosition.magnitude < 0.1f) {
			this.transform.localPosition = Vector3.zero;
			dest.nom(massInc);
			anim.transform.parent = dest.transform;
			Destroy(this.gameObject);
		}
	}
	if(anim.size < endSize)
		anim.size = (int)(anim.size + Mathf.Max(1, (endSize-anim.size)*0.2f));
}
}
