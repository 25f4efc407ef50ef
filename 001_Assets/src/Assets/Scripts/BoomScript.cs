using UnityEngine;
using System;

//a flip-book: steps through its pictures at a fixed rate, sized by size (hundredths of a unit), gone after the last
[Serializable]
public class BoomScript : MonoBehaviour {
	public int size = 100;
	public int frame;
	public int frames = 60;
	public float rate = 30;
	public Texture2D[] pics;
	public float t;

	public virtual void Update () {
		float delta;
		// Dividing by timeScale runs the flip-book at real-time speed through slow motion. While
		// paused it steps a fixed 0.02 per frame instead.
		if(Time.timeScale > 0) delta = Time.deltaTime/Time.timeScale;
		else delta = 0.02f;
		t += delta;
		frame = (int)(t*rate);
		if(frame >= frames) {
			Destroy(gameObject);
			return;
		}
		transform.localScale = Vector3.one*(size/100f);
		// This maps frames onto fewer pictures: with 60 frames and 6 pics, frame 25 shows pic
		// 25*6/60 = 2.
		if(pics.Length > 0 && renderer != null) renderer.material.mainTexture = pics[frame*pics.Length/frames];
	}
}
