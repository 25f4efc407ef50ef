using UnityEngine;
using System;

//the level border: its box is stretched over the level bounds
[Serializable]
public class BoundScript : MonoBehaviour {
	public Rect bound;

	public virtual void setB () {
		// A Rect's x,y is its minimum corner, so the box is centred on the rect and scaled to its
		// width and height. z is kept.
		transform.position = new Vector3(bound.x+bound.width/2f, bound.y+bound.height/2f, transform.position.z);
		transform.localScale = new Vector3(bound.width, bound.height, transform.localScale.z);
	}
}
