/*
 * Drives the planet view that holds a world's level stars. setStars(w) first swaps the planet's
 * look through setP, then tilts the four orbit planes, rewires several stars in case 12, and
 * re-initialises every star's levStarScript so it reloads its save state. Update eases tween
 * between 0 (shown) and 1 (hidden) toward the disp flag, and each star reads that tween every
 * frame to blend its radius and size. hide and show flip disp and put the stars into still or
 * reloaded states, while freeze and unfreeze stop orbiting for the stars on one plane.
 */
using System;
using UnityEngine;

[System.Serializable]
public class levScript : MonoBehaviour // levScript
{
	public virtual void Start()
	{
		// Starting at tween 1 means fully hidden, so the planet begins at zero scale.
		tween = 1;
		pos = Vector3.zero;
	}
	
	public virtual void Update()
	{
		float dt;
		// Dividing deltaTime by timeScale gives unscaled time, so the tween keeps its speed while
		// the game is slowed. A zero timescale would divide by zero, so the fixed step is used
		// instead.
		if (Time.timeScale <= 0)
			dt = Time.fixedDeltaTime;
		else
			dt = Time.deltaTime / Time.timeScale;
		if (disp && tween > 0)
		{
			// The ease toward 0 is exponential because the step is proportional to tween. For
			// example, tween 1 with dt 0.0167 drops by 0.25 to 0.75. It would never reach zero on
			// its own, hence the snap below 0.002.
			tween -= dt * tween * 15;
			if (tween < 0.002)
				tween = 0;
		}
		else if (!disp && tween < 1)
		{
			// Growth is also proportional to tween, so from exactly 0 it would stay at 0. Seeding
			// 0.1 starts it, going from 0.1 to about 0.125 on a 0.0167 s frame. Any overshoot past
			// 0.99 is clamped to 1.
			if (tween == 0)
				tween = 0.1f;
			tween += dt * tween * 15;
			if (tween > 0.99f)
				tween = 1;
		}
		// Planet scale runs from 2 when shown (tween 0) down to 0 when hidden (tween 1).
		planet.localScale = Vector3.one * 2 * (1 - tween);
		// Once the view is nearly hidden, the whole view is parked 50 units below pos.
		if (tween > 0.95f)
			transform.position = pos + (Vector3)new Vector2(0, -50);
		else
			transform.position = pos;
	}
	
	public virtual void setStars(int w)
	{
		int i;
		// setP must run before world is overwritten, because it needs the old world to undo the
		// extra rotation used for world 6.
		setP(world, w);
		world = w;
		disp = true;
		// Each case sets the tilt of all four planes. Worlds without a case keep whatever tilts
		// were set before.
		switch (w)
		{
		case 0:
			planes[0].localEulerAngles = new Vector3(27, 340, 0);
			planes[1].localEulerAngles = new Vector3(27, 340, 0);
			planes[2].localEulerAngles = new Vector3(27, 340, 0);
			planes[3].localEulerAngles = new Vector3(27, 5, 0);
			break;
		case 1:
			planes[0].localEulerAngles = new Vector3(341.1f, 341.7f, 0);
			planes[1].localEulerAngles = new Vector3(34.8f, 271.1f, 0);
			planes[2].localEulerAngles = new Vector3(10.07f, 344.6f, 0);
			planes[3].localEulerAngles = new Vector3(343.4f, 22.6f, 0);
			break;
		case 2:
			planes[0].localEulerAngles = new Vector3(270, 203.88f, 0);
			planes[1].localEulerAngles = new Vector3(281.8f, 271.1f, 0);
			planes[2].localEulerAngles = new Vector3(4.53f, 344, 0);
			planes[3].localEulerAngles = new Vector3(355.2f, 22.6f, 0);
			break;
		case 3:
			planes[0].localEulerAngles = new Vector3(325.6f, 286.4f, 0);
			planes[1].localEulerAngles = new Vector3(31, 332.85f, 0);
			planes[2].localEulerAngles = new Vector3(326.9f, 185.6f, 0);
			planes[3].localEulerAngles = new Vector3(34.8f, 200.1f, 0);
			break;
		case 4:
			planes[0].localEulerAngles = new Vector3(39.1f, 340, 0);
			planes[1].localEulerAngles = new Vector3(53.98f, 340, 0);
			planes[2].localEulerAngles = new Vector3(27, 340, 0);
			planes[3].localEulerAngles = new Vector3(25, 5, 0);
			break;
		case 5:
			planes[0].localEulerAngles = new Vector3(308.4f, 255.22f, 0);
			planes[1].localEulerAngles = new Vector3(38.1f, 68.2f, 0);
			planes[2].localEulerAngles = new Vector3(27, 336.1f, 0);
			planes[3].localEulerAngles = new Vector3(13.2f, 333.8f, 0);
			break;
		case 6:
			planes[0].localEulerAngles = new Vector3(27, 340, 0);
			planes[1].localEulerAngles = new Vector3(27, 340, 0);
			planes[2].localEulerAngles = new Vector3(27, 340, 0);
			planes[3].localEulerAngles = new Vector3(27, 5, 0);
			break;
		case 7:
			planes[0].localEulerAngles = new Vector3(27, 340, 0);
			planes[1].localEulerAngles = new Vector3(27, 340, 0);
			planes[2].localEulerAngles = new Vector3(27, 340, 0);
			planes[3].localEulerAngles = new Vector3(27, 5, 0);
			break;
		case 8:
			planes[0].localEulerAngles = new Vector3(27, 340, 0);
			planes[1].localEulerAngles = new Vector3(27, 340, 0);
			planes[2].localEulerAngles = new Vector3(27, 340, 0);
			planes[3].localEulerAngles = new Vector3(27, 5, 0);
			break;
		// This case reparents stars 2, 4-5 and 7-9 onto planes 0-2 with orbit radii 3, 5 and 7,
		// and gives several stars fixed angles. It also moves star 9's ring reference to star 10,
		// leaving star 9 with none. No other case undoes these changes.
		case 12:
			//sats combos
			((levStarScript)stars[1].GetComponent(typeof(levStarScript))).stillAng = 120;
			
			((levStarScript)stars[2].GetComponent(typeof(levStarScript))).moveR = 3;
			((levStarScript)stars[2].GetComponent(typeof(levStarScript))).stillAng = 240;
			stars[2].parent = planes[0];
			
			((levStarScript)stars[3].GetComponent(typeof(levStarScript))).stillAng = 165;
			
			stars[4].parent = planes[1];
			((levStarScript)stars[4].GetComponent(typeof(levStarScript))).moveR = 5;
			((levStarScript)stars[4].GetComponent(typeof(levStarScript))).stillAng = 285;
			stars[5].parent = planes[1];
			((levStarScript)stars[5].GetComponent(typeof(levStarScript))).moveR = 5;
			((levStarScript)stars[5].GetComponent(typeof(levStarScript))).stillAng = 45;
			
			((levStarScript)stars[6].GetComponent(typeof(levStarScript))).stillAng = 23;
			
			stars[7].parent = planes[2];
			((levStarScript)stars[7].GetComponent(typeof(levStarScript))).moveR = 7;
			((levStarScript)stars[7].GetComponent(typeof(levStarScript))).stillAng = 113;
			stars[8].parent = planes[2];
			((levStarScript)stars[8].GetComponent(typeof(levStarScript))).moveR = 7;
			((levStarScript)stars[8].GetComponent(typeof(levStarScript))).stillAng = 203;
			stars[9].parent = planes[2];
			((levStarScript)stars[9].GetComponent(typeof(levStarScript))).moveR = 7;
			((levStarScript)stars[9].GetComponent(typeof(levStarScript))).stillAng = 293;
			((levStarScript)stars[10].GetComponent(typeof(levStarScript))).circ = ((levStarScript)stars[9].GetComponent(typeof(levStarScript))).circ;
			((levStarScript)stars[9].GetComponent(typeof(levStarScript))).circ = null;
			break;
		}
		// Start runs first because it resets the angles and looks up ls on its own. ls is then
		// overwritten with this view. levNum is set before loadInfo, which builds the level file
		// name from levNum and ls.world.
		for (i = 0; i < stars.Length; i++)
		{
			((levStarScript)stars[i].GetComponent(typeof(levStarScript))).Start();
			((levStarScript)stars[i].GetComponent(typeof(levStarScript))).ls = this;
			((levStarScript)stars[i].GetComponent(typeof(levStarScript))).levNum = i + 1;
			((levStarScript)stars[i].GetComponent(typeof(levStarScript))).loadInfo();
		}
	}
	
	public virtual void upPointers(MenuScript ms, PassScript ps)
	{
		// Every star gets the menu and pass objects, which it needs to read save data and start
		// loading a level.
		foreach (Transform a in stars)
		{
			((levStarScript)a.GetComponent(typeof(levStarScript))).ms = ms;
			((levStarScript)a.GetComponent(typeof(levStarScript))).ps = ps;
		}
	}
	
	public virtual void hide()
	{
		disp = false;
		// Stars go still as the view tweens out, easing back to stillAng with their gold markers
		// cleared.
		foreach (Transform a in stars)
			((levStarScript)a.GetComponent(typeof(levStarScript))).setStill();
	}
	
	public virtual void show()
	{
		disp = true;
		// Reloading decides, star by star, whether it is playable again or stays still.
		foreach (Transform a in stars)
			((levStarScript)a.GetComponent(typeof(levStarScript))).loadInfo();
	}
	
	public virtual void freeze(Transform p)
	{
		// Only stars parented to plane p stop orbiting, so the hovered star and its siblings on
		// that plane hold their positions.
		foreach (Transform a in stars)
		{
			if (a.parent == p)
				((levStarScript)a.GetComponent(typeof(levStarScript))).freezeRot = true;
		}
	}
	
	public virtual void unfreeze(Transform p)
	{
		foreach (Transform a in stars)
		{
			if (a.parent == p)
				((levStarScript)a.GetComponent(typeof(levStarScript))).freezeRot = false;
		}
	}
	
	/// <summary>
	/// renderer.material yields a per-renderer instance, which is cached on first use so every
	/// later texture swap goes to the same material. Textures come from ptexs[newW] only for worlds
	/// below 9; higher worlds keep the previous texture.
	/// </summary>
	public virtual void setP(int old, int newW)
	{
		// set planet and clouds models/textures
		if (sphereMat == null)
			sphereMat = sphere.renderer.material;
		// set appropriate textures
		clouds.renderer.enabled = (newW == 2);
		satR.renderer.enabled = (newW == 5);
		urR.renderer.enabled = (newW == 6);
		// Entering world 6 tilts the planet in world space. Leaving it applies the opposite
		// rotations in reverse order, which restores the original orientation. Going from 6 to 6,
		// or between two other worlds, leaves the planet untouched.
		if (newW == 6 && old != 6)
		{
			planet.Rotate(90, 0, 0, Space.World);
			planet.Rotate(0, 40, 0, Space.World);
		}
		else if (old == 6 && newW != 6)
		{
			planet.Rotate(0, -40, 0, Space.World);
			planet.Rotate(-90, 0, 0, Space.World);
		}
		//examine becomes 9th field
		if (newW < 9)
			sphereMat.mainTexture = ptexs[newW];
	}
	
	public Transform[] stars;
	public Transform[] planes;
	/// <summary>
	/// 0 means fully shown and 1 fully hidden. Every star copies this value each frame.
	/// </summary>
	public float tween;
	/// <summary>
	/// Target state that Update eases tween toward.
	/// </summary>
	public bool disp;
	public MenuScript ms;
	public Transform planet;
	public Transform sphere;
	public Material sphereMat;
	public Transform clouds;
	public Transform urR;
	public Transform satR;
	public Texture2D[] ptexs;
	/// <summary>
	/// Current world index. Stars use it to find their level and save folders and to look up the
	/// unlock count.
	/// </summary>
	public int world;
	/// <summary>
	/// Rest position of the view. Update places the view here or 50 units below it.
	/// </summary>
	public Vector3 pos;
}
