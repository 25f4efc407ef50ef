/*
 * Drag handle of a slider. Dragging sets its world x to the mouse, then clamps its local x to the
 * range -1 to 1 along the parent track.
 */
using UnityEngine;
using System;

[Serializable]
public class sliderGripSc : MonoBehaviour
{
	public Camera cam;

	public virtual void Update ()
	{
		// Sets x scale to the y scale times the parent's y/x ratio so the grip keeps its shape on
		// a stretched track. A parent of 4 by 1 with grip y 0.5 gives x 0.125, which is 0.5 by 0.5
		// in world size.
		float a = transform.localScale.y*transform.parent.localScale.y/transform.parent.localScale.x;
		Vector3 v = transform.localScale;
		v.x = a;
		transform.localScale = v;
	}

	public virtual void OnMouseDrag ()
	{
		Vector3 mousePosition = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,-cam.transform.position.z));
		float v = mousePosition.x;
		Vector3 r = transform.position;
		r.x = v;
		transform.position = r;
		v = transform.localPosition.x;
		if (v>1) {
			v = 1;
			Vector3 s = transform.localPosition;
			s.x = v;
			transform.localPosition = s;
		} else {
			if (v<-1) {
				v = -1;
				Vector3 t = transform.localPosition;
				t.x = v;
				transform.localPosition = t;
			}
		}
	}

	public virtual void Main ()
	{
	}

}
