/*
 * Lays out the level's top bar against the screen and shows the level name and the current tool.
 * Start sizes the background strip, power icon and menu button from pixel measures converted
 * through the orthographic camera, and records show and hide positions for bs. When
 * Controller.credits is set, it moves the bar far away instead. show and fullHide also move
 * Controller.fbar.
 */
using UnityEngine;
using System;

[Serializable]
public class topBar : MonoBehaviour
{
	public LevelController Controller;
	public Transform t;
	public buttonSc bs;
	public Transform bg;
	public Camera cam;
	public Transform pows;
	public Transform mens;
	public String[] wNames;
	public Material pMat;
	public Renderer pow;
	public TextMesh lname;
	public TextMesh world;
	public TextMesh power;

	public virtual void Start ()
	{
		if (Controller.credits) {
			t.position = Vector3.one*1000000;
			bs.tog = false;
		} else {
			// s is pixels per world unit. A 600-pixel-high screen with size 5 gives 60, so 50/s
			// makes the power icon 50 pixels wide.
			float s = Screen.height/(cam.orthographicSize*2);
			bg.localScale = new Vector3(Screen.width/s*0.5f,1,13/s);
			bg.position = cam.ScreenToWorldPoint(new Vector3(Screen.width/2.0f,Screen.height-bg.localScale.z*s*2+10,8));
			pows.localScale = Vector3.one*(50/s);
			pows.position = cam.ScreenToWorldPoint(new Vector3(pows.localScale.x*s*0.8f,Screen.height-15-pows.localScale.x*s*0.5f,5));
			mens.localScale = Vector3.one*(60/s);
			mens.position = cam.ScreenToWorldPoint(new Vector3(Screen.width-mens.localScale.x*s*1-30,Screen.height-mens.localScale.z*s*0.5f-10,5));
			// goal is set only while still zero, so a goal assigned earlier is kept.
			if (bs.goal.magnitude==0) {
				bs.goal = t.position;
			}
			bs.showPos = t.position;
			// hidePos lies above showPos by 5 minus the y of Controller.fbar's lower edge.
			bs.hidePos = t.position+new Vector3(0,5-Controller.fbar.transform.position.y-Controller.fbar.transform.lossyScale.y*0.5f,0);
		}
	}

	public virtual void editHide (bool e)
	{
		power.renderer.enabled = !e;
		lname.renderer.enabled = !e;
	}

	public virtual void show ()
	{
		bs.show();
		Controller.fbar.show();
	}

	public virtual void hide ()
	{
		// Equal show and hide positions mean layout has not run yet, so Start is run before
		// hiding.
		if (bs.hidePos==bs.showPos) {
			Start();
		}
		bs.hide();
	}

	public virtual void fullHide ()
	{
		hide();
		Controller.fbar.hide();
	}

	public virtual void setLName (String name, int w)
	{
		// A non-negative w prefixes the world name from wNames and a space; a negative w gives the
		// bare name.
		if (w>=0) {
			lname.text = wNames[w]+" ";
		} else {
			lname.text = string.Empty;
		}
		lname.text+=name;
	}

	public virtual void setTool (Texture2D tex, String name)
	{
		// pow's material is fetched once and cached if pMat was not assigned.
		if (pMat==null) {
			pMat = pow.material;
		}
		power.text = name;
		pMat.mainTexture = tex;
	}

	public virtual void Main ()
	{
	}

}
