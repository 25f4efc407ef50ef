/*
 * Uses the idle clip of an Animation as a scrubbed dial. The clip is never left playing: each
 * change writes normalizedTime, samples the pose and stops. setAngle maps 0 to 360 degrees onto 0
 * to 1 of the clip. With anim set, Update runs ntime toward 1 or 0 at 1.5 per real second, with
 * the direction chosen by play or reverse.
 */
using UnityEngine;
using System;

[Serializable]
public class ringScript : MonoBehaviour
{
	public Transform r;
	public Animation ra;
	public AnimationState a;
	public bool anim;
	public float ntime;

	public virtual void Start ()
	{
		a = ra["idle"];
		a.weight = 1;
		a.enabled = false;
		ra.Stop();
		// An animated ring starts at ntime 0 running backwards, so it stays at rest until play
		// makes the speed positive.
		if (anim) {
			ntime = 0;
			a.speed = -1.5f;
		}
	}

	public virtual void Update ()
	{
		if (anim) {
			float ts;
			if (Time.timeScale>0) {
				ts = Time.deltaTime/Time.timeScale;
			} else {
				ts = Time.fixedDeltaTime;
			}
			if (a.speed<0 && ntime>0) {
				ntime+=ts*a.speed;
				a.normalizedTime=ntime;
				a.enabled = true;
				ra.Sample();
				ra.Stop();
			} else {
				if (a.speed>0 && ntime<1) {
					ntime+=ts*a.speed;
					a.normalizedTime=ntime;
					a.enabled = true;
					ra.Sample();
					ra.Stop();
				}
			}
		}
	}

	public virtual void setAngle (float ang)
	{
		if (a==null) {
			a = ra["idle"];
		}
		float n = ang/360f;
		a.normalizedTime = n;
		a.enabled = true;
		ra.Sample();
		ra.Stop();
	}

	public virtual void play ()
	{
		if (a==null) {
			return;
		}
		if (!ra.isPlaying && ntime!=1) {
			ntime = 0;
		}
		a.speed = 1.5f;
	}

	public virtual void reverse ()
	{
		if (a==null) {
			return;
		}
		if (!ra.isPlaying && ntime!=0) {
			ntime = 1;
		}
		a.speed = -1.5f;
	}

	public virtual void Main ()
	{
	}

}
