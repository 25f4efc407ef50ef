/*
 * Animates a world-selection planet in a menu. It spins while rota is set and eases back to its
 * start angle when rota is cleared. It grows about 10% while hovered. While shrink is set, it
 * shrinks to a quarter of its size and glides toward tar. Start records the resting scale, the
 * local position and the angle after a 40-degree tilt, and Update's scale and position easing is
 * measured against those values. A click forwards worldNum to the menu only when the planet is not
 * shrunk, ms.camSc reports settled, and the world is unlocked.
 */
using UnityEngine;
using System;

[Serializable]
public class planetButton : MonoBehaviour
{
	public MenuScript ms;
	public int worldNum;
	public PassScript ps;
	public Vector3 scale;
	public Vector3 rot;
	/// <summary>
	/// Accumulated spin in degrees, kept between -360 and 0. After rota ends, Update unwinds it by
	/// 10% per frame: -100 becomes -90, then -81, and once under 0.1 in size it snaps to 0.
	/// </summary>
	public float ang;
	public Vector3 pos;
	public Vector3 tar;
	public Transform p;
	public Vector3 scaleP;
	public bool reverse;
	public bool rota;
	public bool shrink;
	public GUISkin skin;

	public virtual void Start ()
	{
		ps = ms.ps;
		scale = transform.localScale;
		reverse = true;
		pos = transform.localPosition;
		transform.Rotate(0,40,0);
		rot = transform.localEulerAngles;
		ang = 0;
	}

	public virtual void Update ()
	{
		if (rota) {
			transform.Rotate(0,-0.3f,0);
			ang-=0.3f;
			if (ang<-360) {
				ang+=360;
			}
		} else {
			if (ang!=0) {
				transform.Rotate(0,-ang*0.1f,0);
				ang*=0.9f;
				if (Mathf.Abs(ang)<0.1f) {
					ang=0;
				}
			}
		}
		if (reverse) {
			// Hover release shrinks the planet by 1% per frame until it is at or below the stored
			// scale, then sets it exactly to that scale.
			if (transform.localScale.x>scale.x) {
				transform.localScale = transform.localScale*0.99f;
				if (Mathf.Approximately(transform.localScale.x,scale.x)||transform.localScale.x<scale.x) {
					transform.localScale = scale;
				}
			}
		} else {
			if (transform.localScale.x<scale.x*1.1f) {
				transform.localScale = transform.localScale*1.01f;
				if (Mathf.Approximately(transform.localScale.x,scale.x*1.1f)) {
					transform.localScale = scale*1.1f;
				}
			}
		}
		// shrink runs after the hover step and overrides its scale. It scales by 0.85 per frame
		// down to 25% and closes a quarter of the world-space gap to tar each frame. Otherwise it
		// regrows by 1.1 per frame up to the stored scale and eases back toward pos in local
		// space.
		if (shrink) {
			if (transform.localScale.x>scale.x*0.25f) {
				transform.localScale = transform.localScale*0.85f;
				if (transform.localScale.x<scale.x*0.25f) {
					transform.localScale = scale*0.25f;
				}
			}
			transform.position = transform.position+0.25f*(tar-transform.position);
		} else {
			if (transform.localScale.x<scale.x) {
				transform.localScale = transform.localScale*1.1f;
				if (transform.localScale.x>scale.x) {
					transform.localScale = scale;
				}
			}
			transform.localPosition = transform.localPosition+0.25f*(pos-transform.localPosition);
		}
	}

	public virtual void OnMouseDown ()
	{
		// Unlocked means worldNum is at most saveData[9], unless ps.admin is set; the world number
		// is passed to moveMenu together with 2.
		if (!shrink && ms.camSc.settled && (ps.admin || worldNum <= ps.saveData[9])) {
			ms.moveMenu(worldNum,2);
		}
	}

	public virtual void OnMouseEnter ()
	{
		if (!shrink) {
			reverse = false;
		}
	}

	public virtual void OnMouseExit ()
	{
		reverse = true;
	}

	public virtual void resetRot ()
	{
		rota = shrink = false;
	}

	public virtual void playRot ()
	{
		rota = true;
	}

	public virtual void Main ()
	{
	}

}
