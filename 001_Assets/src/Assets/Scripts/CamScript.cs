/*
 * Eases the camera each LateUpdate a tenth of the way toward target, whose z sets the zoom. focus
 * makes it follow the controller's selected body every frame, and shake adds a shrinking random
 * offset that is kept apart from the eased position.
 */
using UnityEngine;
using System;

//level camera: eases to its target, follows the selected body when focused, shakes on big booms
[Serializable]
public class CamScript : MonoBehaviour {
	public LevelController Controller;
	public Vector3 target = new Vector3(0, 0, -30);
	public bool focused;
	public float shakeAmt;
	public float shakeDec;
	public Vector3 off;

	public virtual void Start () {
		if(Controller == null) Controller = (LevelController)FindObjectOfType(typeof(LevelController));
	}

	public virtual void LateUpdate () {
		if(focused && Controller != null) targetPt(Controller.getSelected().position);
		// The previous shake offset is taken off first, so the easing works on the unshaken
		// position.
		Vector3 p = transform.position-off;
		// For example, moving from x 0 toward a target of 10, the camera reaches 1, then 1.9, then
		// 2.71.
		p += (target-p)*0.1f;
		if(shakeAmt > 0) {
			off = new Vector3(UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f, 0)*2*shakeAmt;
			shakeAmt -= shakeDec;
		} else off = Vector3.zero;
		transform.position = p+off;
	}

	public virtual void OnPostRender () {
		if(Controller != null && Controller.ec != null) Controller.ec.Draw();
	}

	public virtual void setZ (float z) {
		target.z = z;
	}

	public virtual void targetPt (Vector3 pt) {
		target = new Vector3(pt.x, pt.y, target.z);
	}

	public virtual void focus (Transform t) {
		targetPt(t.position);
		focused = true;
	}

	public virtual void insta () {
		transform.position = target;
		off = Vector3.zero;
	}

	public virtual void shake (float amt, float dec) {
		shakeAmt = amt;
		shakeDec = dec;
	}
}
