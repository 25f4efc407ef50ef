/*
 * Moves an arrow marker around the scene. point or dragFrom places it 50 direction lengths behind
 * a goal and sets it entering, and Update eases it in until it arrives. leave sends it sliding off
 * screen. Once it has arrived, animation 1 bobs it along its direction. While it is entering or
 * has arrived, it is scaled so that one world unit stays at least 90 pixels wide on screen.
 */
using UnityEngine;
using System;

[System.Serializable]
public class tutAr : MonoBehaviour
{
	
	public Vector2 dir;
	public Vector2 goal;
	
	public bool reached = false;
	public float sc;
	public bool entering;
	
	public int anim;
	public Transform arr;
	public float ang = 0;
	public virtual void Update()
	{
		
		// The angle advances by unscaled time, which is deltaTime divided by timeScale, and uses
		// fixedDeltaTime when the game is paused.
		ang += (Time.timeScale > 0 ? Time.deltaTime / Time.timeScale : Time.fixedDeltaTime) * 3;
		if(ang > 360) ang -= 360;
		
		Vector2 me = (Vector2)transform.position;
		Vector2 pos = (Vector2)Camera.main.WorldToScreenPoint(transform.position);
		if(entering && (goal-me).magnitude > 1){
			// Each frame closes 20% of the remaining gap, so a gap of 10 units becomes 8. The
			// arrow snaps to the goal once it is within 1 unit.
			me += (goal-me)*0.2f;
			if((goal-me).magnitude <= 1){
				me = goal;
				reached = true;
				ang = 0;
			}
			transform.position = me;
		}else if(!entering && ((pos.x < Screen.width + 50 && pos.x > -50) && (pos.y < Screen.height + 50 && pos.y > -50))){
			// While leaving, the arrow moves 5 units per frame until its screen point is more than
			// 50 pixels outside the screen.
			me += dir*5;
			transform.position = me;
		}else if(reached && anim != 0){
			// Animation 1 oscillates around the goal along dir with an amplitude of 0.2.
			switch(anim){case 1: me = goal + 0.2f*dir*Mathf.Cos(ang); break;}
			transform.position = me;
		}
		me = (Vector2)Camera.main.WorldToScreenPoint(transform.position);
		Vector2 pos2 = (Vector2)Camera.main.WorldToScreenPoint(transform.position+(Vector3)new Vector2(1,0));
		if(entering || reached){
			sc = (me-pos2).magnitude;
			// sc is the number of screen pixels per world unit. If sc is 45, the scale becomes 2.
			if(sc < 90) transform.localScale = Vector3.one*(90/sc);
			else transform.localScale = Vector3.one;
		}
	}
	public virtual void reset()
	{
		transform.localEulerAngles = Vector3.zero;
		arr.localPosition = Vector3.zero;
		transform.position = new Vector3(-500,-500);
		ang = 0;
		reached = false;
	}
	public virtual void point(Vector2 g, Vector2 d, int a)
	{
		reset();
		goal = g;
		dir = d;
		anim = a;
		Vector2 target = goal - dir*50;
		transform.position = (Vector3)target;
		// point offsets the arrow piece to -0.5, while dragFrom offsets it to +0.5.
		arr.localPosition = (Vector3)new Vector2(-0.5f,0);
		transform.Rotate(0,0,Mathf.Atan2(dir.y,dir.x)*Mathf.Rad2Deg);
		entering = true;
	}
	public virtual void dragFrom(Vector2 g, Vector2 d, int a)
	{
		reset();
		goal = g;
		dir = d;
		anim = a;
		Vector2 target = goal - dir*50;
		transform.position = (Vector3)target;
		arr.localPosition = (Vector3)new Vector2(0.5f,0);
		transform.Rotate(0,0,Mathf.Atan2(dir.y,dir.x)*Mathf.Rad2Deg);
		entering = true;
	}
	public virtual void leave()
	{
		entering = false;
		reached = false;
	}
}
