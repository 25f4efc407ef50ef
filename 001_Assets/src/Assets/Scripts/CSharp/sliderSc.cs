/*
 * Maps a value between min and max to the grip's local x between -1 and 1, and back. Start and
 * setVal place the grip from val. Update reads val back from the grip every frame, so after that
 * the grip position decides the value. With min 0, max 10 and val 2.5, percent is 0.25 and x is
 * -0.5.
 */
using UnityEngine;
using System;

[Serializable]
public class sliderSc : MonoBehaviour
{
	public float val;
	public float max;
	public float min;
	public float percent;
	public Transform slider;
	public Camera cam;

	public virtual void Start ()
	{
		((sliderGripSc)slider.GetComponent(typeof(sliderGripSc))).cam = cam;
		percent = (val-min)/(max-min);
		float sP = percent*2-1;
		Vector3 temp = slider.localPosition;
		temp.x = sP;
		slider.localPosition = temp;
	}

	public virtual void Update ()
	{
		percent = 0.5f*(slider.localPosition.x+1);
		val = min+(max-min)*percent;
	}
	public virtual void setVal (float v)
	{
		// Out-of-range input is clamped to min or max before the grip is placed.
		if (v>max) {
			v = max;
		}
		if (v<min) {
			v = min;
		}
		val = v;
		percent = (val-min)/(max-min);
		float sP = percent*2-1;
		Vector3 temp = slider.localPosition;
		temp.x = sP;
		slider.localPosition = temp;
	}
	public virtual float getVal ()
	{
		return val;
	}

	public virtual void Main ()
	{
	}

}
