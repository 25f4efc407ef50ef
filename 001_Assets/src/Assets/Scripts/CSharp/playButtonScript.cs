/*
 * Draws and drives a round on-screen button whose meaning depends on mode. Mode 0 shows go. Mode 1
 * shows the floored level time, or re when hovered, and winds the timer ring. Mode 2 shows pause
 * and mode 3 shows re. Modes 4 and 5 draw nothing and ignore the mouse. Hover is found by pixel
 * distance in mouseHandler, not by colliders, and a click calls Controller.buttonPress(id). Start
 * places the button and caches screenPos, and OnGUI recomputes screenPos every frame. tween eases
 * toward 0 or 1 by mode using real elapsed time.
 */
using UnityEngine;
using System;

[Serializable]
public class playButtonScript : MonoBehaviour
{
	public LevelController Controller;
	public Camera cam;
	public ringScript timer;
	public orbitButtonSc[] buttons;
	public ringScript ring;
	public buttonSc next;
	public buttonSc prev;
	public float tween;
	public bool timeDisplay;
	public bool middle;
	public Vector3 screenPt;
	public Vector2 screenPos;
	public Vector2 mousePos;
	public bool mouseOver;
	public Vector3 home;
	public Vector3 pre;
	public int mode;
	public float buffer;
	public int id;
	public Texture2D go;
	public Texture2D re;
	public Texture2D pause;
	public GUISkin skin;

	public virtual void Start ()
	{
		tween = 0;
		setAngs();
		// s0 is screen pixels per world unit at the button, measured as the screen length of a
		// one-unit vertical step. Scaling by 100/s0 later makes the button span about 100 pixels.
		float s0 = ((Vector2)cam.WorldToScreenPoint(transform.position)-(Vector2)cam.WorldToScreenPoint(transform.position+(Vector3)new Vector2(0,1))).magnitude;
		if (middle) {
			screenPt = new Vector3(Screen.width-100,Screen.height-100,3);
			foreach(orbitButtonSc obs in buttons) {
				obs.dispAll = false;
				obs.transform.position = new Vector3(40,0,0);
			}
		} else {
			screenPt = new Vector3(s0*0.5f,s0*0.5f,5);
		}
		Vector2 w0 = (Vector2)cam.ScreenToWorldPoint(screenPt);
		if (!middle) {
			// Outside middle mode the button sits 62 px from the right edge and 42 px from the
			// bottom, is pushed to z -96, and that spot becomes both pre and home.
			w0 = (Vector2)cam.ScreenToWorldPoint(new Vector3(Screen.width-62,42,3));
			transform.position = (Vector3)w0;
			Vector3 zPos = transform.position;
			zPos.z = -96;
			transform.position = zPos;
			pre = transform.position;
			home = pre;
			transform.localScale=Vector3.one*(100/s0);
		}
		screenPos = (Vector2)cam.WorldToScreenPoint(transform.position);
		// Flips y into GUI coordinates, which start at the top left; screen y 42 on a 600-pixel
		// screen becomes 558.
		screenPos = new Vector2(0,Screen.height)+new Vector2(screenPos.x,-screenPos.y);
		if (mode==4) {
			Vector3 xPos = transform.position;
			xPos.x = transform.position.x+10;
			transform.position = xPos;
		}
	}

	public virtual void Update ()
	{
		mouseHandler();
		if (!Controller.showGUI) {
			return;
		}
		// Dividing deltaTime by timeScale undoes slow motion, and fixedDeltaTime is used when the
		// scale is near zero, so the button keeps animating during a pause.
		float ts;
		if (Time.timeScale>0.001f) {
			ts = Time.deltaTime/Time.timeScale;
		} else {
			ts = Time.fixedDeltaTime;
		}
		// Each branch moves tween by a fraction of the remaining gap per second. At rate 2.5 and
		// ts 0.02, tween loses 5% per frame, and it snaps to the target within 0.01. Modes 4 and 5
		// use rate 6 instead. The button eases 12% of the way home per frame only in modes 0 and 1
		// while tween is above 0.
		if ((mode==1 || mode==0) && tween>0) {
			tween-=ts*tween*2.5f;
			if (tween<0.01f) {
				tween=0;
			}
			if (transform.position!=home) {
				transform.position = transform.position+(home-transform.position)*0.12f;
				if ((home-transform.position).magnitude<0.05f) {
					transform.position = home;
				}
			}
		} else {
			if ((mode==0 || mode==2 || mode==3) && tween<1) {
				tween+=ts*(1-tween)*2.5f;
				if (tween>0.99f) {
					tween=1;
				}
			} else {
				if (mode==4 && tween>0) {
					tween-=ts*tween*6;
					if (tween<0.01f) {
						tween=0;
					}
				} else {
					if (mode==5 && tween<1) {
						tween+=ts*(1-tween)*6;
						if (tween>0.99f) {
							tween=1;
						}
					}
				}
			}
		}
		if (buffer>0) {
			buffer-=ts;
		}
		float angle;
		if (mode==1) {
			// Mode 1 turns the used share of the time limit into degrees: time 15 of timeLim 60
			// gives 90. Every other mode shows a full ring.
			angle=360*(Controller.time/Controller.timeLim);
			if (timer!=null) {
				timer.setAngle(angle);
			}
		} else {
			angle=360;
			if (timer!=null) {
				timer.setAngle(angle);
			}
		}
	}

	public virtual void OnGUI ()
	{
		if (Controller.gameMode<0) {
			return;
		}
		GUI.depth = 0;
		GUI.skin = skin;
		screenPos = (Vector2)cam.WorldToScreenPoint(transform.position);
		screenPos = new Vector2(0,Screen.height)+new Vector2(screenPos.x,-screenPos.y);
		if (mode==0) {
			GUI.Label(new Rect(screenPos.x-17,screenPos.y-20,40,40),go);
		} else {
			if (mode==1) {
				if (!mouseOver) {
					String s = Mathf.Floor(Controller.time).ToString();
					// Single-digit times are drawn 2 px further left than longer ones.
					if (s.Length==1) {
						Controller.outline(new Vector2(screenPos.x-27,screenPos.y-25),new Vector2(50,50),Mathf.Floor(Controller.time).ToString(),GUI.skin.customStyles[4], GUI.skin.customStyles[5]);
					} else {
						Controller.outline(new Vector2(screenPos.x-25,screenPos.y-25),new Vector2(50,50),Mathf.Floor(Controller.time).ToString(),GUI.skin.customStyles[4], GUI.skin.customStyles[5]);
					}
				} else {
					GUI.Label(new Rect(screenPos.x-25,screenPos.y-25,50,50),re);
				}
			} else {
				if (mode==2) {
					GUI.Label(new Rect(screenPos.x-25,screenPos.y-25,50,50),pause);
				} else {
					if (mode==3) {
						GUI.Label(new Rect(screenPos.x-25,screenPos.y-25,50,50),re);
					}
				}
			}
		}
	}

	public virtual void mouseHandler ()
	{
		mousePos = (Vector2)Input.mousePosition;
		mousePos = (Vector2)new Vector3(mousePos.x,Screen.height-mousePos.y);
		float d = (mousePos-screenPos).magnitude;
		// Hover is a 50-pixel radius around screenPos. mousePos is y-flipped the same way first so
		// both points share GUI coordinates.
		if (d<=50 && mode<4) {
			if (!mouseOver) {
				mouseOver = true;
			}
		} else {
			if (mouseOver) {
				mouseOver = false;
			}
		}
		if (Input.GetMouseButtonDown(0)) {
			if (mouseOver && mode<4 && Controller.fade.completed) {
				OnMouseDown();
			}
		}
		// Releasing the mouse sets a 0.1-second wait that Update counts down in real time.
		if (Input.GetMouseButtonUp(0)) {
			buffer=0.1f;
		}
	}

	public virtual void switchMode (int i)
	{
		mode = i;
		// Entering mode 4 puts the button 10 units right of home at once.
		if (mode==4) {
			Vector3 xPos = transform.position;
			xPos.x = home.x+10;
			transform.position = xPos;
		}
	}

	public virtual void setAngs ()
	{
		float r0 = -180 + UnityEngine.Random.value*360;
	}

	public virtual void OnMouseDown ()
	{
		// Fires only once buffer has run out, then sets buffer to a huge value. The next press
		// therefore needs a mouse release plus 0.1 s before it counts.
		if (buffer<=0) {
			Controller.buttonPress(id);
			buffer = 100000000;
		}
	}

	public virtual bool hit ()
	{
		return mouseOver;
	}

	public virtual void Main ()
	{
	}

}
