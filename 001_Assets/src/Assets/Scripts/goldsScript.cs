/*
 * Orbits up to three trail-carrying transforms around this object. setG places the first i entries
 * of gs on a ring and parks the rest far away with trails off, and Update then spins each placed
 * one about the object's z axis. Start clears rotations and hides all of them, so nothing shows
 * until setG runs. Trail time is staged over frames: setG sets 1E-05, the next Update raises it to
 * 0.0001, and the one after restores baseTime, so a new trail starts short after the jump.
 */
using System;
using UnityEngine;

[Serializable]
public class goldsScript : MonoBehaviour
{
	public Transform[] gs;

	public object a1;

	public object a2;

	public object a3;

	public int plus;

	public float baseTime;

	public bool dynmTail;

	public virtual void Start()
	{
		int i = 0;
		int length = gs.Length;
		while (i < length)
		{
			gs[i].eulerAngles = new Vector2(0f, 0f);
			i++;
		}
		setInvis();
	}

	public virtual void Update()
	{
		// Real frame time that ignores Time.timeScale, so the orbit keeps its speed when the game
		// slows; at a timeScale of zero or less it falls back to fixedDeltaTime.
		float dt = (!(Time.timeScale <= 0f)) ? (Time.deltaTime / Time.timeScale) : Time.fixedDeltaTime;
		int i = 0;
		int length = gs.Length;
		while (i < length)
		{
			// Parked items sit 100 units away, so this test skips them and only placed ones turn.
			if (!(gs[i].localPosition.magnitude >= 20f))
			{
				// plus is in degrees per second: 90 turns each item a quarter circle per real
				// second.
				gs[i].RotateAround(transform.position, Vector3.forward, plus * dt);
				if (((TrailRenderer)gs[i].GetComponentInChildren(typeof(TrailRenderer))).time == 1E-05f)
				{
					((TrailRenderer)gs[i].GetComponentInChildren(typeof(TrailRenderer))).time = 0.0001f;
				}
				else if (((TrailRenderer)gs[i].GetComponentInChildren(typeof(TrailRenderer))).time == 0.0001f)
				{
					((TrailRenderer)gs[i].GetComponentInChildren(typeof(TrailRenderer))).time = baseTime;
				}
			}
			i++;
		}
	}

	public virtual void setG(int i)
	{
		int step = 0;
		float startAng = 180f - UnityEngine.Random.value * 360f;
		if (i > 0)
		{
			// Spacing in whole degrees: i = 3 gives 120, placing items at 0, 120 and 240; i = 0
			// hides all three.
			step = 360 / i;
		}
		// With two items, 150 degrees is used in place of 180.
		if (step == 180)
		{
			step = 150;
		}
		// Always walks three slots, so gs needs at least three entries.
		for (int j = 0; j < 3; j++)
		{
			if (j <= i - 1)
			{
				gs[j].eulerAngles = new Vector2(0f, 0f);
				gs[j].localPosition = new Vector2(0.1f, 0f);
				((TrailRenderer)gs[j].GetComponentInChildren(typeof(TrailRenderer))).time = 1E-05f;
				((TrailRenderer)gs[j].GetComponentInChildren(typeof(TrailRenderer))).enabled = true;
				gs[j].RotateAround(transform.position, Vector3.forward, step * j);
				((InNOut)gs[j].GetComponentInChildren(typeof(InNOut))).a = startAng + (40 * j + UnityEngine.Random.value * 20f);
			}
			else
			{
				((TrailRenderer)gs[j].GetComponentInChildren(typeof(TrailRenderer))).time = 0f;
				gs[j].localPosition = new Vector2(100f, 0f);
				((TrailRenderer)gs[j].GetComponentInChildren(typeof(TrailRenderer))).enabled = false;
			}
			// Trail width follows the x scale; scale 2 gives 0.6.
			if (dynmTail)
			{
				((TrailRenderer)gs[j].GetComponentInChildren(typeof(TrailRenderer))).startWidth = 0.3f * transform.localScale.x;
			}
		}
	}

	public virtual void setInvis()
	{
		int i = 0;
		for (int length = gs.Length; i < length; i++)
		{
			gs[i].localPosition = new Vector2(100f, 0f);
			((TrailRenderer)gs[i].GetComponentInChildren(typeof(TrailRenderer))).time = 0f;
			((TrailRenderer)gs[i].GetComponentInChildren(typeof(TrailRenderer))).enabled = false;
		}
	}

	public virtual void Main()
	{
	}
}
