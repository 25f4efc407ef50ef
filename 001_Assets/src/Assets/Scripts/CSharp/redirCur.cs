/*
 * Cursor for picking a direction. Before a point is set it follows the mouse. After setPt it stays
 * put and turns about z to face the mouse, while the point marker follows the mouse. unSet hides
 * the arrow and marker and clears sync, so the cursor next glides back to the mouse rather than
 * jumping.
 */
using UnityEngine;
using System;

[Serializable]
public class redirCur : MonoBehaviour
{
	public LevelController Controller;
	public Camera cam;
	public Vector3 pt;
	public bool ptSet;
	public Renderer arr;
	public Transform point;
	public bool sync;

	public virtual void Start ()
	{
		unSet();
		// Set after unSet so the first frames snap to the mouse instead of gliding.
		sync = true;
	}

	public virtual void Update ()
	{
		if (Controller.gameMode==2) {
			transform.position = new Vector2(100000,70000);
		} else {
			Vector2 w = (Vector2)cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,-cam.transform.position.z));
			if (!ptSet) {
				if (!sync) {
					// While unsynced it closes a quarter of the gap per frame. Once within 0.1
					// units it snaps to the mouse and tracks it directly.
					transform.position = transform.position+(Vector3)((w - (Vector2)transform.position)*0.25f);
					if ((w - (Vector2)transform.position).magnitude<0.1f) {
						sync = true;
						transform.position = w;
					}
				} else {
					transform.position = w;
				}
			} else {
				Vector2 dis = w-(Vector2)pt;
				// Angle of the mouse as seen from the fixed point; a mouse straight above pt gives
				// 90 degrees.
				float ang = Mathf.Atan2(dis.y,dis.x)*Mathf.Rad2Deg;
				point.position = (Vector3)w;
				transform.eulerAngles = new Vector3(0,0,ang);
			}
		}
	}

	public virtual void unSet ()
	{
		ptSet = false;
		arr.enabled = false;
		point.renderer.enabled = false;
		sync = false;
	}

	public virtual void setPt (Vector3 p)
	{
		pt = p;
		ptSet = true;
		point.renderer.enabled = true;
		arr.enabled = true;
	}

	public virtual void Main ()
	{
	}

}
