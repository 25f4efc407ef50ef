/*
 * Holds one recorded edit and reverses it. The constructor stores the edited transforms, each with
 * a type code (0 for a planet, 1 for a moon, 2 for anything else). When no transforms are given it
 * stores the level transform with code -1. undo switches on action and writes the stored values
 * back. Per-object actions read vecs[i] and data[i] in step with trans, while level settings read
 * vecs[0] and data[0] and write them directly to the LevelController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class histStep
{
	public List<Transform> trans;

	public List<int> tTy;

	public int action;

	public string[] data;

	public Vector3[] vecs;

	public histStep(List<Transform> os, int a, string[] d, Vector3[] v, Transform lev)
	{
		trans = new List<Transform>();
		tTy = new List<int>();
		foreach (Transform transform in os)
		{
			trans.Add(transform);
			int ty;
			// Components are looked up by name. An object with neither script gets code 2, which
			// later casts treat as a CollectScript.
			if (transform.GetComponent("PlanetScript") != null)
			{
				ty = 0;
			}
			else if (transform.GetComponent("MoonScript") != null)
			{
				ty = 1;
			}
			else
			{
				ty = 2;
			}
			tTy.Add(ty);
		}
		// Level-wide actions pass no objects; the level transform makes the loop in undo run once.
		if (trans.Count == 0)
		{
			trans.Add(lev);
			tTy.Add(-1);
		}
		action = a;
		data = d;
		vecs = v;
	}

	/// <summary>
	/// Refreshes the object's vector display through its type's script; code -1 does nothing.
	/// </summary>
	public virtual void vArr(Transform t, int ty)
	{
		if (ty == 0)
		{
			((PlanetScript)t.GetComponent(typeof(PlanetScript))).vArr();
		}
		else if (ty == 1)
		{
			((MoonScript)t.GetComponent(typeof(MoonScript))).vArr();
		}
		else if (ty == 2)
		{
			((CollectScript)t.GetComponent(typeof(CollectScript))).vArr();
		}
	}

	public virtual void undo(LevelController c)
	{
		for (int i = 0; i < trans.Count; i++)
		{
			Transform transform = trans[i];
			switch (action)
			{
			case 0:
				transform.position = vecs[i];
				if (tTy[i] == 1)
				{
					((MoonScript)transform.GetComponent(typeof(MoonScript))).target = vecs[i];
				}
				else if (tTy[i] == 2)
				{
					((CollectScript)transform.GetComponent(typeof(CollectScript))).target = vecs[i];
				}
				else if (tTy[i] == 0)
				{
					((PlanetScript)transform.GetComponent(typeof(PlanetScript))).target = vecs[i];
				}
				vArr(transform, tTy[i]);
				break;
			case 1:
				transform.rigidbody.velocity = vecs[i];
				vArr(transform, tTy[i]);
				break;
			case 2:
				transform.localScale = vecs[i];
				if (tTy[i] == 1)
				{
					((MoonScript)transform.GetComponent(typeof(MoonScript))).reSizeRing();
				}
				else if (tTy[i] == 2)
				{
					((CollectScript)transform.GetComponent(typeof(CollectScript))).reSizeRing();
				}
				break;
			// Action 3 packs mass in x and the script's goal in y. Collectables store no goal, so
			// their ring is rebuilt from the controller's maxGoal.
			case 3:
			{
				if (tTy[i] == 0)
				{
					PlanetScript planetScript = (PlanetScript)transform.GetComponent(typeof(PlanetScript));
					transform.rigidbody.mass = vecs[i].x;
					planetScript.goalMass = vecs[i].y;
					break;
				}
				if (tTy[i] == 1)
				{
					MoonScript moonScript = (MoonScript)transform.GetComponent(typeof(MoonScript));
					transform.rigidbody.mass = vecs[i].x;
					moonScript.goalWeight = vecs[i].y;
					break;
				}
				transform.rigidbody.mass = vecs[i].x;
				((CollectScript)transform.GetComponent(typeof(CollectScript))).setCRing(c.maxGoal);
				break;
			}
			case 4:
				// Flags are stored as floats: an x of exactly 1 means true, and any other value
				// means false.
				if (tTy[i] == 0)
				{
					((PlanetScript)transform.GetComponent(typeof(PlanetScript))).isStatic = vecs[i].x == 1f;
				}
				else if (tTy[i] == 2)
				{
					((CollectScript)transform.GetComponent(typeof(CollectScript))).isStatic = vecs[i].x == 1f;
				}
				break;
			case 5:
			{
				if (tTy[i] == 0)
				{
					((PlanetScript)transform.GetComponent(typeof(PlanetScript))).rotationalV = vecs[i].x;
					break;
				}
				if (tTy[i] == 1)
				{
					((MoonScript)transform.GetComponent(typeof(MoonScript))).rotationalV = vecs[i].x;
				}
				break;
			}
			case 6:
				if (tTy[i] == 0)
				{
					((PlanetScript)transform.GetComponent(typeof(PlanetScript))).selectable = vecs[i].x == 1f;
				}
				else if (tTy[i] == 1)
				{
					((MoonScript)transform.GetComponent(typeof(MoonScript))).selectable = vecs[i].x == 1f;
				}
				break;
			case 7:
				if (tTy[i] != 0)
				{
					if (tTy[i] == 1)
					{
						((MoonScript)transform.GetComponent(typeof(MoonScript))).goalWeight = vecs[i].x;
					}
				}
				break;
			case 8:
			{
				Texture2D texture2D = null;
				if (tTy[i] == 0)
				{
					PlanetScript planetScript3 = (PlanetScript)transform.GetComponent(typeof(PlanetScript));
					// x is truncated to an index into the controller's planet or moon texture
					// arrays.
					planetScript3.texture = (int)vecs[i].x;
					texture2D = c.PTexs[planetScript3.texture];
					planetScript3.face.renderer.material.mainTexture = texture2D;
				}
				else if (tTy[i] == 1)
				{
					MoonScript moonScript3 = (MoonScript)transform.GetComponent(typeof(MoonScript));
					moonScript3.texture = (int)vecs[i].x;
					texture2D = c.MTexs[moonScript3.texture];
					moonScript3.sphere.renderer.material.mainTexture = texture2D;
				}
				break;
			}
			case 9:
			{
				CollectScript collectScript = (CollectScript)transform.GetComponent(typeof(CollectScript));
				// Action 9 reads vecs[0] inside the loop, so it expects a single collectable.
				// Rotation is reset to a fixed base orientation and then turned about z by the
				// boost angle; a boost of (0, 1) gives 90 degrees.
				collectScript.boost = (Vector2)vecs[0];
				float ang = Mathf.Atan2(collectScript.boost.y, collectScript.boost.x) * Mathf.Rad2Deg;
				transform.localRotation = new Quaternion(0f, 0.7f, 0.7f, 0f);
				transform.RotateAround(transform.position, new Vector3(0f, 0f, 1f), ang);
				collectScript.vArr();
				break;
			}
			case 20:
				c.timeLim = (int)vecs[0].x;
				c.timeString = data[0];
				break;
			case 21:
				c.timeScStr = data[0];
				c.timeSpd = vecs[0].x;
				break;
			case 22:
				c.camStr = data[0];
				c.camZoom = vecs[0].x;
				// Zoom is stored positive, and the camera receives its negation.
				c.camSc.setZ(0f - c.camZoom);
				break;
			case 23:
				c.vmStr = data[0];
				c.velMax = vecs[0].x;
				// velSc scales linearly with velMax: 40 gives 2.
				c.velSc = c.velMax / 20f;
				c.reVar = true;
				break;
			case 24:
				c.tool = (int)vecs[0].x;
				c.toolSel.select(c.tool);
				break;
			case 25:
				c.maxFuel = (int)vecs[0].x;
				c.fuelString = data[0];
				// Restoring the fuel limit also refills fuel to that limit.
				c.fuel = c.maxFuel;
				break;
			case 27:
			{
				c.bgTex = (int)vecs[0].x;
				Texture2D texture2D = c.BGTexs[c.bgTex];
				c.bgMat.SetTexture("_FrontTex", texture2D);
				break;
			}
			case 28:
				c.musicT = (int)vecs[0].x;
				// y holds the previous music index, and the selected song restarts.
				c.oldMusic = (int)vecs[0].y;
				c.music.Stop();
				c.song = c.songs[c.musicT];
				c.music.clip = c.song;
				c.music.Play();
				break;
			case 29:
				c.bordWidth = (int)vecs[0].x;
				c.bordHeight = (int)vecs[0].y;
				c.bwStr = data[0];
				c.bhStr = data[1];
				c.setBounds();
				break;
			case 31:
				// Action 31 clears the multi-selection, selects only this object and removes it
				// through delIO(false).
				c.clearMSel();
				c.selectObj(transform, tTy[i]);
				c.delIO(false);
				break;
			case 32:
				if (tTy[i] == 0)
				{
					// Action 32 rebuilds the object from its string in data[i] with the add method
					// for its type code.
					c.addPlanet(data[i], false);
					break;
				}
				if (tTy[i] == 1)
				{
					c.addMoon(data[i], false);
					break;
				}
				if (tTy[i] == 2)
				{
					c.addCollect(data[i], false);
				}
				break;
			}
		}
	}
}
