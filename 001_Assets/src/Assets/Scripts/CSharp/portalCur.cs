/*
 * Moves a cursor object to the mouse's world position each frame, or parks it far away when
 * Controller.gameMode is 2. setPt pins a second marker at a chosen point and shows it, and unSet
 * hides it again. Start calls unSet, so the marker begins hidden.
 */
using UnityEngine;
using System;

[Serializable]
public class portalCur : MonoBehaviour
{
	public LevelController Controller;
	public Camera cam;
	public Vector3 pt;
	public bool ptSet;
	public Transform secondary;

	public virtual void Start ()
	{
		unSet();
	}

	public virtual void Update ()
	{
		if (Controller.gameMode==2) {
			transform.position = new Vector2(100000,70000);
		} else {
			Vector2 w = (Vector2)cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,-cam.transform.position.z));
			if (!ptSet) {
				transform.position = w;
			} else {
				transform.position = w;
				secondary.position = pt;
			}
		}
	}

	public virtual void unSet ()
	{
		ptSet = false;
		secondary.renderer.enabled = false;
	}

	public virtual void setPt (Vector3 p)
	{
		pt = p;
		ptSet = true;
		secondary.renderer.enabled = true;
	}

	public virtual void Main ()
	{
	}

}
