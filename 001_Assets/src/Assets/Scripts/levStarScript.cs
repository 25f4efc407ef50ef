/*
 * Drives one level marker that orbits the planet on its plane. loadInfo checks the world's level
 * folder and the unlock count to choose between a playable (dynamic) marker and a still one, and
 * reads gold from the save file. Each frame, Update copies the view's tween, eases ang toward
 * stillAng or toward the advancing trackingAng, blends the radius between moveR and stillR, and
 * places the marker in polar coordinates. Hovering grows the marker and freezes its plane. OnGUI
 * draws the outlined level number, and a click stores the level in PassScript and starts the fade.
 */
using System;
using System.Linq;
using UnityEngine;
using System.IO;

[System.Serializable]
public class levStarScript : MonoBehaviour
{
	public virtual void Start()
	{
		ps = (PassScript)FindObjectOfType(typeof(PassScript));
		ms = (MenuScript)FindObjectOfType(typeof(MenuScript));
		// When levScript.setStars calls Start, it overwrites ls with its own view right
		// afterwards.
		ls = (levScript)FindObjectOfType(typeof(levScript));
		ang = stillAng;
		trackingAng = ang;
		tracked = true;
		// scale is captured only while it is unset (near zero), so repeated Start calls keep the
		// first base scale.
		if (scale.magnitude < 0.1f)
			scale = transform.localScale;
		reverse = true;
		spk = false;
		// intial random rotation stuff
		transform.Rotate(0, 0, UnityEngine.Random.value * 360);
	}
	
	public virtual void loadInfo()
	{
		int i;
		string path;
		string day;
		DirectoryInfo dir;
		FileInfo[] info;
		path = Application.dataPath + "/uData/Levels/World" + ls.world.ToString();
		dir = new DirectoryInfo(path);
		// The format "0#" pads to two digits, so level 3 matches files whose names start with
		// "03".
		info = dir.GetFiles(levNum.ToString("0#") + "*");
		if (info.Length > 0)
		{
			// The unlocked count is the hundreds part of saveData plus 2. For example, 512 unlocks
			// levels 1 to 7. admin bypasses this check.
			if (levNum <= ps.saveData[ls.world] / 100 + 2 || ps.admin)
			{
				levelName = info[0].Name;
				path = Application.dataPath + "/uData/Saves/World" + ls.world.ToString() + "/" + levelName;
				if (File.Exists(path))
				{
					beaten = true;
					day = File.ReadAllText(path);
					// Only the first character of the save file is read, as the gold count. A
					// count of 3 or more queues a sparkle.
					gold = int.Parse(day.Substring(0, 1));
					if (gold >= 3)
						spk = true;
				}
				else
				{
					beaten = false;
					spk = false;
					gold = 0;
				}
				setDyn();
				return;
			}
		}
		// Missing or locked levels become still markers.
		setStill();
	}
	
	public virtual void Update()
	{
		// toggle from level display
		// cos(ang)*r, sin(ang)*r, 0
		tween = ls.tween;
		// The two sparkles fire once the view is almost fully shown. spk is then cleared, so this
		// happens once per load.
		if (spk && tween <= 0.05f)
		{
			sparkle();
			sparkle();
			spk = false;
		}
		else if (tween <= 0.25f)
			setG();
		float dt = Time.deltaTime;
		if (still)
		{
			tracked = false;
			// ang moves by a tenth of the shortest signed gap, and snaps once it is within 0.15
			// degrees. For example, ang 10 and stillAng 350 give stdAng(340) = -20, so ang moves
			// to 8, going the short way round.
			if (Mathf.Abs(stdAng(ang - stillAng)) > 0.15f)
				ang += stdAng(stillAng - ang) * 0.1f;
			else
			{
				ang = stillAng;
				trackingAng = stillAng;
				staticTracker = stillAng;
			}
			// A still marker that is fully hidden stops displaying and is parked off screen below.
			if (tween == 1)
				dispAll = false;
		}
		else if (!tracked)
		{
			float t;
			t = stdAng(trackingAng - ang);
			if (Mathf.Abs(t) < 0.15f)
			{
				ang = trackingAng;
				tracked = true;
			}
			else
			{
				ang += t * 0.1f;
				ang = stdAng(ang);
			}
		}
		else
			ang = trackingAng;
		// handle normal grows and focus grows seperately
		if (reverse && transform.localScale.x > scale.x)
		{
			// A hovered marker grows 2% a frame up to 1.2 times scale. Once released, it shrinks
			// 2% a frame back to scale and snaps when it reaches or passes it.
			transform.localScale = transform.localScale * 0.98f;
			if (Mathf.Approximately(transform.localScale.x, scale.x) || transform.localScale.x < scale.x)
				transform.localScale = scale;
		}
		else if (!reverse && transform.localScale.x < scale.x * 1.2f)
		{
			transform.localScale = transform.localScale * 1.02f;
			if (Mathf.Approximately(transform.localScale.x, scale.x * 1.2f))
				transform.localScale = scale * 1.2f;
		}
		// Still markers shrink with the view's tween, down to 0.01 of scale when the view is
		// hidden.
		if (still && scale.x > 0.2f)
			transform.localScale = scale * (1.01f - tween);
		// handle "stillr" and r offsetting to gen location
		float r;
		// The radius is moveR when shown (tween 0) and stillR when hidden (tween 1). For example,
		// moveR 5, stillR 0 and tween 0.5 give 2.5.
		r = stillR * tween + (1 - tween) * moveR;
		// The ring gets 0 while the marker is parked; otherwise it gets a value proportional to r.
		if (!dispAll && circ != null)
		{
			circ.setAngle(0);
		}
		else if (circ != null)
			circ.setAngle(r * 0.133f * 118.8f);
		// must mult sin/cos factor w/ r since parent rescaled
		// handle ring location
		// pi/180 is in cosine/Sin
		// update angle offset
		if (moveR != 0 && !freezeRot && !still)
			trackingAng += dt * (160 / Mathf.Pow(moveR, 1.3f));
		// The orbit advance above is 160 / moveR^1.3 degrees per second: about 19.8 for moveR 5
		// and 12.7 for moveR 7. It is skipped when moveR is 0, the plane is frozen, or the marker
		// is still. trackingAng is then kept in [-180, 180].
		trackingAng = stdAng(trackingAng);
		if (!dispAll)
			transform.position = new Vector3(0, -50, 0);
		else
			transform.localPosition = r * new Vector2(Mathf.Cos(ang * Mathf.Deg2Rad), Mathf.Sin(ang * Mathf.Deg2Rad));
		// body rot
		transform.Rotate(0, 0, dt * 200);
		// ang above 360 is pulled back one turn; negative values are left as they are.
		if (ang > 360)
			ang -= 360;
	}
	
	public virtual void OnGUI()
	{
		GUI.skin = skin;
		Color oldGUIColor;
		oldGUIColor = GUI.color;
		// During a fade, the labels use the inverse of the fade alpha.
		if (ms.fade.dark || !ms.fade.completed)
			GUI.color = new Color(1, 1, 1, 1 - ms.fade.alpha);
		Vector3 sp;
		sp = Camera.main.WorldToScreenPoint(transform.position);
		// GUI coordinates start at the top of the screen, so the screen y is flipped against
		// Screen.height.
		sp = new Vector2(0, Screen.height) + new Vector2(sp.x, -sp.y);
		if (!still)
		{
			int i;
			// Eight copies drawn 2 px out at 45-degree steps in style 8 form an outline behind the
			// centred number in style 9.
			for (i = 0; i < 8; i++)
				GUI.Label(new Rect(sp.x - 30 + 2 * Mathf.Cos(i * 0.7853982f), sp.y - 15 + 2 * Mathf.Sin(i * 0.7853982f), 60, 30), levNum.ToString(), GUI.skin.customStyles[8]);
			GUI.Label(new Rect(sp.x - 30, sp.y - 15, 60, 30), levNum.ToString(), GUI.skin.customStyles[9]);
		}
		if (display)
			GUI.Label(new Rect(Screen.width / 2f - 150, 10, 300, 50), levelName, GUI.skin.customStyles[15]);
		GUI.color = oldGUIColor;
	}
	
	public virtual void OnMouseDown()
	{
		if (ps == null)
			ps = (PassScript)FindObjectOfType(typeof(PassScript));
		// The chosen level number and file name reach PassScript before the fade begins.
		ps.level = levNum;
		ps.levelN = levelName;
		ms.loading = true;
		ms.fade.fOut();
		ms.gameReq = true;
	}
	
	public virtual void setG()
	{
		int i;
		// The first gold markers, as many as gold, are shown with trails; the rest are hidden with
		// a near-zero trail time. A gold above 3 still shows 3.
		for (i = 0; i < 3; i++)
		{
			if (i < gold)
			{
				gs[i].enabled = true;
				((TrailRenderer)gs[i].GetComponent(typeof(TrailRenderer))).enabled = true;
				((TrailRenderer)gs[i].GetComponent(typeof(TrailRenderer))).time = 0.5f;
			}
			else
			{
				gs[i].enabled = false;
				((TrailRenderer)gs[i].GetComponent(typeof(TrailRenderer))).enabled = false;
				((TrailRenderer)gs[i].GetComponent(typeof(TrailRenderer))).time = 0.0001f;
			}
		}
	}
	
	public virtual void OnMouseEnter()
	{
		display = true;
		// Every star on the same plane is frozen, so the hovered star stops moving.
		ls.freeze(transform.parent);
		reverse = false;
	}
	
	public virtual void OnMouseExit()
	{
		display = false;
		reverse = true;
		ls.unfreeze(transform.parent);
	}
	
	public virtual void setStill()
	{
		// Acts only on a change of state. Clearing gold also hides the gold markers.
		if (!still)
		{
			still = true;
			tracked = false;
			staticTracker = trackingAng;
			gold = 0;
			freezeRot = false;
			setG();
		}
	}
	
	public virtual void setDyn()
	{
		// Restores the base scale and puts all angles on stillAng, so the marker starts from its
		// rest point.
		if (still)
		{
			still = false;
			dispAll = true;
			trackingAng = stillAng;
			staticTracker = stillAng;
			ang = stillAng;
			transform.localScale = scale;
		}
	}
	
	public virtual float stdAng(float a)
	{
		
		// Wraps the angle into [-180, 180]. For example, 350 becomes -10 and -540 becomes -180.
		while (Mathf.Abs(a) > 180)
			if (a > 0)
				a -= 360;
			else
				a += 360;
		return a;
	}
	
	public virtual void sparkle()
	{
		Transform l;
		l = (Transform)Instantiate(Sparkle);
		l.position = transform.position;
		l.localScale = new Vector3(0.18f, 0.18f, 0.18f);
		float s;
		// The sparkle gets a random turn about the marker before it is attached to the marker's
		// plane.
		s = UnityEngine.Random.Range(-180, 180);
		l.RotateAround(transform.position, Vector3.forward, s);
		l.parent = transform.parent;
		((LaserScript)l.GetComponent(typeof(LaserScript))).killP = false;
	}
	
	public int levNum;
	public bool cutscene;
	
	public bool beaten;
	public int gold;
	
	public string levelName;
	
	public PassScript ps;
	public levScript ls;
	public MenuScript ms;
	
	public Renderer rend;
	public Transform Sparkle;
	
	public float ang;
	public float stillAng;
	
	public float trackingAng;
	public float staticTracker;
	public bool tracked;
	
	public bool reverse;
	public bool still;
	
	/// <summary>
	/// Base scale, taken from the transform when the field is left near zero.
	/// </summary>
	public Vector3 scale;
	public bool freezeRot;
	
	public float stillR;
	/// <summary>
	/// Orbit radius while the view is shown; 0 means the marker does not orbit.
	/// </summary>
	public float moveR;
	public ringScript circ;
	public Renderer[] gs;
	public GUISkin skin;
	public bool display;
	public bool dispAll;
	public bool spk;
	public float tween;
}
