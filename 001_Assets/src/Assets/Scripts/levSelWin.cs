/*
 * Runs the level-select panel. Start spawns a 5 by 4 grid of 20 level icons and wires each one to
 * this panel, the pass object and the menu. show and hide start a slide that Update runs, and
 * display flips only when the slide ends. While displayed, the title shows the name of the hovered
 * icon, and the panel hides itself once the menu leaves state 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class levSelWin : MonoBehaviour // levSelWin
{
	public virtual void Start()
	{
		int i;
		ps = (PassScript)UnityEngine.GameObject.Find("Passer").transform.GetComponent(typeof(PassScript));
		// code that adds and places 20 lv icons
		Vector3 pos = new Vector3(-5, 1.5f, -2);
		for (i = 0; i < 20; i++)
		{
			Transform t;
			t = (Transform)UnityEngine.Object.Instantiate(levFab);
			t.parent = transform;
			t.localScale = Vector3.one * 1.4f;
			// Icons sit in five columns 2.5 apart, with rows 1.6 further down. For example, i 7 is
			// column 2, row 1, at (0, -0.1, -2).
			t.localPosition = pos + (Vector3)new Vector2(2.5f * (i % 5), -1.6f * (i / 5));
			levsIcon li;
			li = (levsIcon)t.GetComponent(typeof(levsIcon));
			li.lw = this;
			levList.Add(li);
			li.pos = t.localPosition;
			li.ps = ps;
			li.hit.ms2 = ms;
		}
		display = false;
	}
	
	public virtual void Update()
	{
		if (tweening)
		{
			float dt;
			// A fixed 0.02 s step is used while paused; otherwise the time is unscaled.
			if (Time.timeScale <= 0)
				dt = 0.02f;
			else
				dt = Time.deltaTime / Time.timeScale;
			ang += dt * 5;
			if (ang >= 2 * Mathf.PI)
				ang -= 2 * Mathf.PI;
			// ang starts where sin is -25/30, so tween starts at -1 and the panel sits at old.
			// tween then dips to -1.2 as a small backswing and rises. The slide ends when tween
			// reaches 1, which puts the panel at old + dif.
			tween = 1.2f * Mathf.Sin(ang);
			if (tween >= 1)
			{
				tween = 1;
				tweening = false;
				display = !display;
			}
			transform.position = old + (Vector3)(0.5f * (dif + tween * dif));
		}
		if (display)
		{
			int i;
			title.text = string.Empty;
			// The last icon whose hit.reverse is false and whose name is set supplies the title.
			for (i = 0; i < levList.Count; i++)
			{
				if (!levList[i].hit.reverse && levList[i].levelName != string.Empty)
					title.text = levList[i].levelName;
			}
		}
		if (ms.menu != 1 && display)
			hide();
	}
	
	public virtual void show()
	{
		// The call is ignored while the panel is already shown, mid-slide, or outside menu state
		// 1.
		if (display || tweening || ms.menu != 1)
			return;
		tweening = true;
		tween = 0;
		ang = Mathf.Asin(-25f / 30);
		ang = -Mathf.PI - ang;
		old = transform.position;
		dif = showPos - old;
	}
	
	public virtual void hide()
	{
		if (!display || tweening)
			return;
		tweening = true;
		tween = 0;
		ang = Mathf.Asin(-25f / 30);
		ang = -Mathf.PI - ang;
		old = transform.position;
		// Only x and y move toward (-30, 10); z keeps old's value because dif is a Vector2.
		dif = new Vector2(-30, 10) - (Vector2)old;
	}
	
	/// <summary>
	/// Returns the requested state, even when show or hide ignored the call.
	/// </summary>
	public virtual bool toggle()
	{
		if (display)
		{
			hide();
			return false;
		}
		else
		{
			show();
			return true;
		}
	}
	
	/// <summary>
	/// A linear search that returns null when no icon has that number.
	/// </summary>
	public virtual levsIcon getLev(int lev)
	{
		int i;
		for (i = 0; i < levList.Count; i++)
		{
			if (levList[i].levNum == lev)
				return levList[i];
		}
		return null;
	}
	
	public virtual void setIcons(int world)
	{
		int i;
		// Icon i is given level i + 1.
		for (i = 0; i < levList.Count; i++)
			levList[i].loadInfo(world, i + 1);
	}
	
	public PassScript ps;
	public MenuScript2 ms;
	public Transform levFab;
	public List<levsIcon> levList;
	public bool display;
	public TextMesh title;
	public TextMesh wTitle;
	public TextMesh goldCount;
	public string[] pNames;
	public Vector3 showPos;
	public buttonSc ex;
	public bool tweening;
	public float tween;
	public float ang;
	public Vector3 old;
	public Vector2 dif;
}
