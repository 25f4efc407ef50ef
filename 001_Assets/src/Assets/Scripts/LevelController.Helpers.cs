/*
 * Helper routines for the level controller: a random win sound, reordering of object definition
 * rows, point-in-rect and in-border tests in several coordinate conventions, trajectory markers
 * for moving unselectable moons, border setup, an elastic easing curve, outlined GUI text, and a
 * teardown that destroys tagged objects. setBounds reads bordWidth and bordHeight and passes the
 * result to boundsBox.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class LevelController : MonoBehaviour {

	// Function for when you win
	public void winSound () {
		// Truncating value times 2 gives 0 or 1 in practice, so clip 48 or 49 plays at twice the
		// effects volume.
		int sound = (int)(UnityEngine.Random.value * 2);
		sounds.PlayOneShot ((AudioClip)clips[sound+48],  sfVol * 2);
	}

	// Sort the planets/moons so that they get built in the right order
	public List<string[]> sortObj (List<string[]> obj) {
		// Rows are emitted in passes: the first row whose type code exceeds 2 comes first, then
		// every type 0 row, then type 1, then type 2. Later rows above 2 are dropped. Null rows
		// and rows with an empty first field are skipped, and a non-numeric first field makes
		// int.Parse throw.
		List<string[]> temp = new List<string[]>();

		foreach (string[] l in obj) {
			if (l == null)
				continue;
			if (l[0] == "")
				continue;

			if (int.Parse (l[0]) > 2) {
				// A row of seven or fewer fields is rejoined with spaces and gets an extra field
				// "2", so ["3","a","b"] becomes ["3","a","b","2"].
				if (l.Length <= 7) {
					string work = "";
					foreach (string s in l)
						work += " " + s;
					work = work.Substring (1) + " 2";
					temp.Add (work.Split (" ".ToCharArray ()));
				} else {
					temp.Add (l);
				}
				// Only one row above type 2 is ever kept.
				break;
			}
		}

		foreach (string[] l in obj) {
			if (l == null)
				continue;
			if (l[0] == "")
				continue;

			if (int.Parse (l[0]) == 0) {
				temp.Add (l);
			}
		}

		foreach (string[] l in obj) {
			if (l == null)
				continue;
			if (l[0] == "")
				continue;

			if (int.Parse (l[0]) == 1) {
				temp.Add (l);
			}
		}

		foreach (string[] l in obj) {
			if (l == null)
				continue;
			if (l[0] == "")
				continue;

			if (int.Parse (l[0]) == 2) {
				temp.Add (l);
			}
		}
		return temp;
	}

	// Does a rect contain a point
	public bool rContains (Rect r, Vector3 pt) {
		// Here the rect's top is its upper edge and it extends downward by height, whereas
		// rContainsSc and rContainsM extend downward on screen from top as GUI rects do.
		float bot = r.top - r.height;
		return ((pt.x <= r.xMax) && (pt.x >= r.xMin)) && (pt.y <= r.top) && (pt.y >= bot); 
	}

	public bool inBounds (Vector2 pt) {
		// The x edge counts as inside, but the y edge does not.
		return ((Mathf.Abs (pt.x) <= ((float)bordWidth/2f)) && (Mathf.Abs (pt.y) < ((float)bordHeight/2f)));
	}

	// Does a rect contain a point where the point and the rect are in -1,1 scale
	public bool rContainsSc (Rect r, Vector2 pt) {
		return ((pt.x >= r.left) && (pt.x <= r.left+r.width)) && (pt.y >= r.top) && (pt.y <= r.top + r.height);
	}

	// Does a rect contain the mouse
	public bool rContainsM (Rect r) {
		Vector2 pt = Input.mousePosition;
		// Mouse y is measured from the bottom of the screen, so it is flipped to match GUI rects
		// measured from the top.
		pt = new Vector3(pt.x, Screen.height - pt.y);
		return ((pt.x >= r.left) && (pt.x <= r.left+r.width)) && (pt.y >= r.top) && (pt.y <= r.top + r.height);
	}

	// Add the ghost marker to the planets and moons that don't have "selectable" checked
	public void ghostTraj () {
		GameObject[] moons = GameObject.FindGameObjectsWithTag ("Moon");
		foreach (GameObject mn in moons) {
			// Nothing is marked in edit mode, and moons with zero speed are also skipped.
			if (((MoonScript)mn.GetComponent (typeof(MoonScript))).selectable || edit)
				continue;
			if (mn.rigidbody.velocity.magnitude <= 0)
				continue;
			((MoonScript)mn.GetComponent (typeof(MoonScript))).addTraj ();
		}
	}

	// Set the level edges
	public void setBounds () {
		// The rect is centred on the origin: a width of 20 and a height of 10 span x from -10 to
		// 10 and y from -5 to 5.
		LevBounds = new Rect (-bordWidth/2f, -bordHeight/2f, bordWidth, bordHeight);
		boundsBox.bound = LevBounds;
		boundsBox.setB ();
	}

	// Elastic easing out - overshoots the target and oscillates before settling
	public float easeOutElastic (float t, float b, float c, float d) {
		float s = 1.70158f;
		float p = 0;
		float a = c;
		if (t==0) 
			return b;  
		// t is normalised by d in place, and at or past the duration the end value b+c is
		// returned.
		if ((t/=d) >= 1)
			return b+c;
		// Either branch gives s = p/4: for positive c, asin(c/a) = asin(1) = π/2, and p/(2π)·π/2 =
		// p/4.
		if (p == 0) p=d*.3f;

		if (a < Mathf.Abs(c)) {
			a=c; 
			s=p/4;
		}
		else 
			s = p/(2*Mathf.PI) * Mathf.Asin (c/a);

		// The 2^(-10t) factor shrinks the oscillation to about 0.001 of c by t = 1.
		return a*Mathf.Pow(2,-10*t) * Mathf.Sin( (t*d-s)*(2*Mathf.PI)/p ) + c + b;
	}

	public void outline (Vector2 pos, Vector2 size, String text, GUIStyle back, GUIStyle front) {
		// The back style is drawn eight times, offset by 2 pixels at 45° steps around pos, and the
		// front style is drawn last on top, which makes an outline.
		for (int i = 0; i < 8; i++)
			GUI.Label(new Rect(pos.x + 2 * Mathf.Cos(i*45*Mathf.Deg2Rad), pos.y + 2 * Mathf.Sin(i*45*Mathf.Deg2Rad), size.x, size.y) , text, back);
		GUI.Label(new Rect(pos.x, pos.y, size.x, size.y), text, front);
	}

	// Delete everything so we can load things back up
	public void OnDestroy () {
		GameObject[] planets = GameObject.FindGameObjectsWithTag ("Planet");
		foreach (GameObject o in planets)
			Destroy(o);
		
		GameObject[] moons = GameObject.FindGameObjectsWithTag ("Moon");
		foreach (GameObject o in moons)
			Destroy(o);
		
		GameObject[] colle = GameObject.FindGameObjectsWithTag ("Collectible");
		foreach (GameObject o in colle)
			Destroy(o);

		GameObject[] temp = GameObject.FindGameObjectsWithTag ("tempG");
		foreach (GameObject o in temp)
			Destroy(o);

		GameObject[] weap = GameObject.FindGameObjectsWithTag ("weapon");
		foreach (GameObject o in weap)
			Destroy(o);
		
		GameObject[] shield = GameObject.FindGameObjectsWithTag ("shield");
		foreach (GameObject o in shield)
			Destroy(o);
		
		GameObject[] mJuice = GameObject.FindGameObjectsWithTag ("mJuice");
		foreach (GameObject o in mJuice)
			Destroy(o);
		
		GameObject[] lTips = GameObject.FindGameObjectsWithTag ("tut");
		foreach (GameObject o in lTips)
			Destroy(o);
		
		GameObject[] wTips = GameObject.FindGameObjectsWithTag ("trajGuess");
		foreach (GameObject o in wTips)
			Destroy(o);
		
		// After the tagged objects are destroyed, assets that nothing references are unloaded and
		// a garbage collection is forced.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}
	public void Main () {
	}
}
