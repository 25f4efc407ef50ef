/*
 * Two-state toggle that shows trueT or falseT as its material texture. A click on its collider
 * flips val and setVal sets it from code; both redraw through setTex.
 */
using UnityEngine;
using System;

[Serializable]
public class toggleSc : MonoBehaviour
{
	public bool val;
	public Texture2D trueT;
	public Texture2D falseT;

	public virtual void Start ()
	{
		setTex();
	}

	public virtual void setVal (bool v)
	{
		val = v;
		setTex();
	}
	public virtual bool getVal ()
	{
		return val;
	}

	public virtual void OnMouseDown ()
	{
		val = !val;
		setTex();
	}

	public virtual void setTex ()
	{
		if (val) {
			renderer.material.mainTexture = trueT;
		} else {
			renderer.material.mainTexture = falseT;
		}
	}

	public virtual void Main ()
	{
	}

}
