/*
 * Shows a sliding info panel for one planet. Start works out pixels per world unit at the panel's
 * depth and fixes goal0, the panel's resting spot near the right screen edge. show and hide move
 * goal between goal0 and a point 10 units to its right, and Update eases the panel toward goal
 * every frame. OnGUI draws a 500-unit-wide layout scaled to the panel's projected size, and setP
 * swaps the model, texture, saved progress and facts for planet index newW.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class infoWinSc : MonoBehaviour
{
	public MenuScript menus;

	public Transform planet;

	public Transform sphere;

	public Material sphereMat;

	public Transform clouds;

	public Transform urR;

	public Transform satR;

	public Texture2D[] ptexs;

	public float[] pScales;

	public Transform nav;

	public int gold;

	public int complete;

	public string pname;

	public string pfacts;

	public Vector3 goal0;

	public Vector3 goal;

	public GUISkin skin;

	public virtual void Start()
	{
		Vector2 vector = Camera.main.WorldToScreenPoint(transform.position);
		Vector2 vector2 = Camera.main.WorldToScreenPoint(transform.position + (Vector3)new Vector2(0f, 1f));
		// Pixel length of one world unit at this depth, used below for sizing in pixels.
		float magnitude = (vector - vector2).magnitude;
		// Aims the panel centre 2.5 units plus 20 pixels in from the right edge, at mid height.
		Vector2 vector3 = Camera.main.ScreenToWorldPoint(new Vector3((float)Screen.width - (magnitude * 2.5f + 20f), (float)Screen.height / 2f, 3f));
		if (Camera.main.transform.position.x != 0f)
		{
			vector3.x = vector3.x - Camera.main.transform.position.x;
		}
		if (Camera.main.transform.position.y != 0f)
		{
			vector3.y = vector3.y - Camera.main.transform.position.y;
		}
		goal0 = new Vector3(vector3.x, vector3.y, -6f);
		// A panel left at the origin starts 10 units right of its spot, so the first show slides
		// it in.
		if (transform.position == Vector3.zero)
		{
			transform.position = new Vector3(vector3.x + 10f, vector3.y, -6f);
		}
		// Pushes nav to 6 units left of goal0 when it is closer than 6.1 units.
		if (!(Mathf.Abs(goal0.x - nav.position.x) >= 6.1f))
		{
			Vector3 position = nav.position;
			position.x = goal0.x - 6f;
			nav.position = position;
		}
		Vector2 vector5 = Camera.main.WorldToScreenPoint(new Vector2(nav.position.x - 3.7f, 0f));
		if (!(vector5.x >= 0f))
		{
			// Shrinks nav when its left edge, 3.7 units from its centre, is off screen. At 50
			// pixels per unit and an edge 37 pixels past the screen, the scale is 0.5 * (1 -
			// 37/50/3.7) = 0.4.
			nav.localScale = Vector3.one * 0.5f * (1f - (0f - vector5.x) / magnitude / 3.7f);
		}
	}

	public virtual void Update()
	{
		Vector3 vector = goal - transform.position;
		// Moves a tenth of the remaining distance per frame and stops within 0.1 units, so the
		// panel slows as it arrives and the speed depends on frame rate.
		if (!(vector.magnitude <= 0.1f))
		{
			transform.position = transform.position + vector * 0.1f;
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		Vector3 vector = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x - 2.5f, transform.position.y + 3f, 1f));
		Vector3 vector2 = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x + 2.5f, transform.position.y - 3f, 1f));
		vector2 = vector - vector2;
		Matrix4x4 matrix = GUI.matrix;
		// The projected corners, 2.5 units to each side and 3 units above and below, give the
		// panel's pixel width. Dividing that width by 500 fits the 500-wide layout to it, and y is
		// flipped into GUI coordinates.
		GUI.matrix = Matrix4x4.TRS(new Vector3(vector.x, (float)Screen.height - vector.y, 0f), Quaternion.identity, Vector3.one * Mathf.Abs(vector2.x / 500f));
		GUI.Box(new Rect(20f, 260f, 460f, 280f), string.Empty);
		GUI.Label(new Rect(20f, 270f, 460f, 50f), pname, GUI.skin.customStyles[6]);
		GUI.Label(new Rect(30f, 330f, 440f, 200f), pfacts, GUI.skin.customStyles[7]);
		GUI.Label(new Rect(45f, 555f, 100f, 30f), gold.ToString(), GUI.skin.customStyles[3]);
		GUI.Label(new Rect(70f, 555f, 100f, 30f), " / 30", GUI.skin.customStyles[3]);
		GUI.Label(new Rect(420f, 555f, 50f, 30f), complete.ToString(), GUI.skin.customStyles[0]);
		GUI.Label(new Rect(445f, 555f, 50f, 30f), " / 10", GUI.skin.customStyles[0]);
		if (GUI.Button(new Rect(210f, 545f, 80f, 30f), "GO!"))
		{
			menus.selP();
		}
		GUI.matrix = matrix;
	}

	public virtual void show()
	{
		goal = goal0;
	}

	public virtual void hide()
	{
		goal = goal0 + (Vector3)new Vector2(10f, 0f);
	}

	public virtual void setP(int old, int newW)
	{
		planet.localScale = Vector3.one * (pScales[newW] / 5f);
		// Scales above 2.25 raise the planet by half the excess plus 0.05: a pScale of 15 gives
		// scale 3 and y 1.975.
		if (!(planet.localScale.x <= 2.25f))
		{
			Vector3 localPosition = planet.localPosition;
			localPosition.y = 1.55f + (planet.localScale.x - 2.25f) / 2f + 0.05f;
			planet.localPosition = localPosition;
		}
		else
		{
			Vector3 localPosition3 = planet.localPosition;
			localPosition3.y = 1.55f;
			planet.localPosition = localPosition3;
		}
		if (sphereMat == null)
		{
			sphereMat = sphere.renderer.material;
		}
		clouds.renderer.enabled = newW == 2;
		satR.renderer.enabled = newW == 5;
		urR.renderer.enabled = newW == 6;
		// Index 6 is tilted when selected, and the tilt is undone in reverse order when another
		// index is chosen, so switching back and forth does not add up rotation.
		if (newW == 6 && old != 6)
		{
			planet.Rotate(90f, 0f, 0f, Space.World);
			planet.Rotate(0f, 70f, 0f, Space.World);
		}
		else if (old == 6 && newW != 6)
		{
			planet.Rotate(0f, -70f, 0f, Space.World);
			planet.Rotate(-90f, 0f, 0f, Space.World);
		}
		// Only indices below 9 change the texture.
		if (newW < 9)
		{
			sphereMat.mainTexture = ptexs[newW];
		}
		loadInfo(menus.ps.saveData[newW]);
		// "0#" pads to two digits, so index 3 reads 03.txt; if the file is missing, the previous
		// facts stay.
		string path = UnityEngine.Application.dataPath + "/uData/Facts/" + newW.ToString("0#") + ".txt";
		if (File.Exists(path))
		{
			pfacts = File.ReadAllText(path);
		}
	}

	public virtual void loadInfo(int data)
	{
		// Save data packs both counts: 712 gives gold 12 and complete 7, so gold has to stay below
		// 100.
		gold = data % 100;
		complete = data / 100;
	}

	public virtual void Main()
	{
	}
}
