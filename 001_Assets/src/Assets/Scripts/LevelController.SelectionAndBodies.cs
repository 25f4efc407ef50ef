/*
 * Builds and removes the level's bodies and tracks which one is selected or being edited. Each
 * body's space-separated record is split into a string array and appended to objects, and that
 * index is kept as the body's objId. Deleting a body sets its slot to null instead of removing it,
 * so the objIds of other bodies still point at their own records. addPlanet and addMoon take a
 * pooled transform, apply the record's fields, add the body to selects when it is selectable, and
 * make it the info object. When h is true they push history code 31, and delSel pushes code 32
 * with the deleted records; saveVel and savePos push codes 1 and 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public partial class LevelController
{
	/// <summary>
	/// Deletes every object in mSelList and clears the list. When h is true, it records the deleted
	/// objects, their kinds and their record strings so the deletion can be undone.
	/// </summary>
	public virtual void delSel(bool h)
	{
		string[] s = new string[mSelList.Count];
		List<Transform> tList = new List<Transform>();
		List<int> iList = new List<int>();
		int i = 0;
		foreach (Transform t in mSelList)
		{
			// ty is 0 for a planet, 1 for a moon and 2 for anything else, which is read through
			// its CollectScript.
			int ty = 255;
			if (t.GetComponent(typeof(PlanetScript)) != null) ty = 0;
			else if (t.GetComponent(typeof(MoonScript)) != null) ty = 1;
			else ty = 2;
			CollectScript cs = t.GetComponent(typeof(CollectScript)) as CollectScript;
			if (ty == 2 && cs.type == 5 && cs.amExit && mSelList.Contains(cs.exit)) continue; // its entry records and deletes the pair
			iList.Add(ty);

			tList.Add(t);

			// i counts only the objects that are recorded, so s is filled from index 0 with no
			// gaps, in step with tList and iList.
			switch (ty)
			{
				case 0:
					s[i] = string.Join(" ", objects[(t.GetComponent(typeof(PlanetScript)) as PlanetScript).objId]);
					objects[(t.GetComponent(typeof(PlanetScript)) as PlanetScript).objId] = null;
					selects.Remove(t);
					break;
				case 1:
					s[i] = string.Join(" ", objects[(t.GetComponent(typeof(MoonScript)) as MoonScript).objId]);
					objects[(t.GetComponent(typeof(MoonScript)) as MoonScript).objId] = null;
					selects.Remove(t);
					break;
				case 2:
					// For the exit of a type 5 pair, the record is read from the partner's objId,
					// so the saved string is the entry's record.
					s[i] = string.Join(" ", objects[(cs.type == 5 && cs.amExit ? cs.exit.GetComponent(typeof(CollectScript)) as CollectScript : cs).objId]);
					// In both branches of a type 5 pair, the slot that gets nulled belongs to the
					// non-exit half, and the other half is destroyed along with t.
					if ((t.GetComponent(typeof(CollectScript)) as CollectScript).type == 5)
					{
						if ((t.GetComponent(typeof(CollectScript)) as CollectScript).amExit)
						{
							Transform ex = (t.GetComponent(typeof(CollectScript)) as CollectScript).exit;
							objects[(ex.GetComponent(typeof(CollectScript)) as CollectScript).objId] = null;
							Destroy(ex.gameObject);
						}
						else
						{
							objects[(t.GetComponent(typeof(CollectScript)) as CollectScript).objId] = null;
							Transform ex = (t.GetComponent(typeof(CollectScript)) as CollectScript).exit;
							Destroy(ex.gameObject);
						}
					}
					else
					{
						objects[(t.GetComponent(typeof(CollectScript)) as CollectScript).objId] = null;
					}
					break;
				default:
					break;
			}

			i++;
			// The object is destroyed only after its record string has been copied, because the
			// record is looked up through components on t.
			Destroy(t.gameObject);
		}
		if (h) hist.addE(tList, iList, 32, s, new Vector3[]{Vector3.zero});
		mSelList.Clear();
	}

	/// <summary>
	/// With gameMode 0 in edit mode, this opens n in the info panel and makes hio hold only n.
	/// Otherwise it sets selected to n's index in selects. If n is not in selects, selected keeps
	/// its old value.
	/// </summary>
	public virtual void selectObj(Transform n, int ty)
	{
		if (gameMode == 0 && edit)
		{
			closeWindows();
			infoObj = n;
			hio.Clear();
			hio.Add(n);
			ioType = ty;
			loadInfoObjStr();
		}
		else
		{
			int i = 0;
			foreach (Transform t in selects)
			{
				if (t == n)
				{
					selected = i;
					if (!staticCam) camSc.focused = true;
					break;
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Pushes history code 1 with the current velocity of each object in mSelList. With nothing
	/// multi-selected, it uses hio[0], so hio must not be empty.
	/// </summary>
	public virtual void saveVel()
	{
		if (!edit)
		{
			return;
		}
		if (mSelList.Count > 0)
		{
			Vector3[] os;
			os = new Vector3[mSelList.Count];
			// os[i] lines up with mSelList[i], so the history entry can pair each velocity with
			// its object.
			for (int i = 0; i < mSelList.Count; ++i) os[i] = mSelList[i].rigidbody.velocity;
			hist.addE(mSelList, 1, new string[]{string.Empty}, os);
		}
		else hist.addE(hio, 1, new string[]{string.Empty}, new Vector3[]{hio[0].rigidbody.velocity});
	}

	/// <summary>
	/// Same as saveVel, but it stores positions under history code 0.
	/// </summary>
	public virtual void savePos()
	{
		if (!edit)
		{
			return;
		}
		if (mSelList.Count > 0)
		{
			Vector3[] os;
			os = new Vector3[mSelList.Count];
			for (int i = 0; i < mSelList.Count; ++i) os[i] = mSelList[i].position;
			hist.addE(mSelList, 0, new string[]{string.Empty}, os);
		}
		else hist.addE(hio, 0, new string[]{string.Empty}, new Vector3[]{hio[0].position});
	}

	/// <summary>
	/// With tools 2, 4, 12 or 13, the first planet in selects is chosen. With any other tool, the
	/// first moon is chosen. If no body of the preferred kind exists, selects[0] is used, typed 0
	/// if it has a PlanetScript and 1 otherwise. If selects is empty, nothing happens.
	/// </summary>
	public virtual void selectMain()
	{
		if (tool == 2 || tool == 4 || tool == 12 || tool == 13)
		{
			foreach (Transform t in selects)
			{
				if (t.GetComponent(typeof(PlanetScript)) != null)
				{
					selectObj(t, 0);
					return;
				}
			}
		}
		else
		{
			foreach (Transform t in selects)
			{
				if (t.GetComponent(typeof(MoonScript)) != null)
				{
					selectObj(t, 1);
					return;
				}
			}
		}
		if (selects.Count > 0) selectObj(selects[0], selects[0].GetComponent(typeof(PlanetScript)) != null ? 0 : 1);
	}

	/// <summary>
	/// Takes n out of selects, and out of mList when that list exists.
	/// </summary>
	public virtual void remSelectable(Transform n)
	{
		selects.Remove(n);
		if (mList != null) mList.Remove((MoonScript)n.GetComponent(typeof(MoonScript)));
	}

	/// <summary>
	/// Record fields used are: 1 and 2 for position, 3 and 4 for velocity, 5 for mass, 6 for scale,
	/// 7 for rotational velocity, 8 for the selectable flag, 9 for the name, 10 for goal mass, 11
	/// for texture, 12 for planet type and an optional 13 for the static flag. Floats are parsed
	/// with the invariant culture, so a dot is always the decimal separator.
	/// </summary>
	public virtual void addPlanet(string s, bool h)
	{
		// This count runs before a planet is taken from the pool, so pFirst is true only when no
		// Planet-tagged object exists yet.
		bool pFirst = (GameObject.FindGameObjectsWithTag("Planet").Length) < 1;
		string[] sA = s.Split(" ".ToCharArray());
		
		bool isStatic = false;
		Transform n = oPool.getP();
		var p = n.gameObject.GetComponent(typeof(PlanetScript)) as PlanetScript;
		int ty = int.Parse(sA[12]);
		// The planet type sets velSc. It also sets timeSpd unless useLvTime is set, and it sets
		// the camera depth for the first planet unless useLvCam is set. velMax is set only while
		// it is still -1, so the first typed planet fixes it. Type 0 and unknown types change none
		// of these.
		switch (ty)
		{
			case 1:
				if (!useLvCam) if (pFirst) camSc.setZ(-23);
				velSc = 0.3f;
				if (!useLvTime) timeSpd = 1.5f;
				if (velMax == -1) velMax = 15;
				break;
			case 2:
				if (!useLvCam) if (pFirst) camSc.setZ(-25);
				if (!useLvTime) timeSpd = 0.75f;
				velSc = 0.75f;
				if (velMax == -1) velMax = 20;
				break;
			case 3:
				if (!useLvCam) if (pFirst) camSc.setZ(-30);
				if (!useLvTime) timeSpd = 0.66f;
				velSc = 1.0f;
				if (velMax == -1) velMax = 26;
				break;
			case 4:
				if (!useLvCam) if (pFirst) camSc.setZ(-20);
				if (!useLvTime) timeSpd = 0.8f;
				velSc = 0.6f;
				if (velMax == -1) velMax = 18;
				break;
			case 5:
				if (!useLvCam) if (pFirst) camSc.setZ(-100);
				if (!useLvTime) timeSpd = 0.6f;
				velSc = 2.0f;
				if (velMax == -1) velMax = 40;
				break;
			case 6:
				if (!useLvCam) if (pFirst) camSc.setZ(-80);
				if (!useLvTime) timeSpd = 0.7f;
				velSc = 2.0f;
				if (velMax == -1) velMax = 40;
				break;
			case 7:
				if (!useLvCam) if (pFirst) camSc.setZ(-60);
				if (!useLvTime) timeSpd = 0.7f;
				velSc = 1.5f;
				if (velMax == -1) velMax = 30;
				break;
			case 8:
				if (!useLvCam) if (pFirst) camSc.setZ(-60);
				if (!useLvTime) timeSpd = 0.7f;
				velSc = 1.5f;
				if (velMax == -1) velMax = 30;
				break;
			case 9:
				if (!useLvCam) if (pFirst) camSc.setZ(-15);
				if (!useLvTime) timeSpd = 1f;
				velSc = 0.4f;
				if (velMax == -1) velMax = 10;
				break;
			default:
				break;
		}
		// The record's texture is used only when ty is 0 or below. Otherwise tex is ty - 1, so
		// type 3 loads "Textures/Planets/02". The "0#" format pads to two digits.
		int tex = int.Parse(sA[11]);
		if (ty > 0)
		{
			tex = ty - 1;
		}
		var faceTex = Resources.Load("Textures/Planets/" + tex.ToString("0#"), typeof(Texture2D)) as Texture2D;
		p.Controller = this;
		// The face sphere is made once per pooled planet and reused on later spawns.
		if (p.face == null)
		{
			var face = Instantiate(sphere) as Transform;
			face.position = n.position;
			face.parent = n;
			p.face = face;
			p.face.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}
		p.face.renderer.material.mainTexture = faceTex;
		p.texture = tex;
		// The texture picks the atmosphere rim and glow colours. Texture 2 also shows clouds, and
		// textures 5 and 6 attach a ring.
		switch (tex)
		{
			case 0:
				p.atmo.material.SetColor("_RimColor", new Color(0.22265625f, 0.4765625f, 0.734375f, 0.41015625f));
				p.glow.material.SetColor("_Color", new Color(0.76953125f, 0.48046875f, 0.21484375f, 0.66796875f));
				p.glow.material.SetColor("_Highlight", new Color(0.99609375f, 0.26953125f, 0f, 0.5625f));
				break;
			case 1:
				p.atmo.material.SetColor("_RimColor", new Color(0.22265625f, 0.4765625f, 0.734375f, 0.41015625f));
				p.glow.material.SetColor("_Color", new Color(0.90625f, 0.48828125f, 0.73828125f, 0.46875f));
				p.glow.material.SetColor("_Highlight", new Color(0.4765625f, 0.35546875f, 0.453125f, 0.55078125f));
				break;
			case 2:
				p.atmo.material.SetColor("_RimColor", new Color(0.22265625f, 0.4765625f, 0.734375f, 0.41015625f));
				p.glow.material.SetColor("_Color", new Color(0.90625f, 0.48828125f, 0.73828125f, 0.46875f));
				p.glow.material.SetColor("_Highlight", new Color(0.4765625f, 0.35546875f, 0.453125f, 0.55078125f));
				// A pooled planet that already has clouds only gets them re-enabled.
				if (p.clouds == null)
				{
					var cls = Instantiate(clouds) as Transform;
					cls.parent = p.face;
					cls.localPosition = Vector3.zero;
					cls.localScale = Vector3.one * (2.05f);
					p.clouds = cls;
				}
				else
				{
					p.clouds.renderer.enabled = true;
				}
				break;
			case 3:
				p.atmo.material.SetColor("_RimColor", new Color(0.2265625f, 0.44921875f, 0.99609375f, 0.55078125f));
				p.glow.material.SetColor("_Color", new Color(0.33984375f, 0.828125f, 0.18359375f, 0.46875f));
				p.glow.material.SetColor("_Highlight", new Color(0.609375f, 0.796875f, 0.359375f, 0.55078125f));
				break;
			case 4:
				p.atmo.material.SetColor("_RimColor", new Color(0.5625f, 0.99609375f, 0.265625f, 0.55078125f));
				p.glow.material.SetColor("_Color", new Color(0.7109375f, 0.18359375f, 0.828125f, 0.46875f));
				p.glow.material.SetColor("_Highlight", new Color(0.6484375f, 0.359375f, 0.796875f, 0.55078125f));
				break;
			case 5:
				p.atmo.material.SetColor("_RimColor", new Color(0.8046875f, 0.58203125f, 0.921875f, 0.41015625f));
				p.glow.material.SetColor("_Color", new Color(0.6953125f, 0.65234375f, 0.28515625f, 0.359375f));
				p.glow.material.SetColor("_Highlight", new Color(0.99609375f, 0.73828125f, 0.06640625f, 0.3359375f));
				var copyRing = Instantiate(satRing) as Transform;
				copyRing.position = n.position;
				copyRing.parent = n;
				p.ringed = true;
				p.myRing = copyRing;
				break;
			case 6:
				p.atmo.material.SetColor("_RimColor", new Color(0.60546875f, 0.65234375f, 0.2265625f, 0.55078125f));
				p.glow.material.SetColor("_Color", new Color(0.39453125f, 0.21875f, 0.703125f, 0.46875f));
				p.glow.material.SetColor("_Highlight", new Color(0.3125f, 0.25390625f, 0.75390625f, 0.55078125f));
				var copyRing2 = Instantiate(urRing) as Transform;
				copyRing2.position = n.position;
				copyRing2.parent = n;
				p.ringed = true;
				p.myRing = copyRing2;
				break;
			case 7:
				p.atmo.material.SetColor("_RimColor", new Color(0.75f, 0.359375f, 0.99609375f, 0.55078125f));
				p.glow.material.SetColor("_Color", new Color(0.15625f, 0.21484375f, 0.7890625f, 0.46875f));
				p.glow.material.SetColor("_Highlight", new Color(0.3125f, 0.484375f, 0.88671875f, 0.55078125f));
				break;
			case 8:
				p.atmo.material.SetColor("_RimColor", new Color(0.4140625f, 0.5859375f, 0.64453125f, 0.55078125f));
				p.glow.material.SetColor("_Color", new Color(0.59375f, 0.5546875f, 0.609375f, 0.46875f));
				p.glow.material.SetColor("_Highlight", new Color(0.7265625f, 0.8046875f, 0.9140625f, 0.55078125f));
				break;
			default:
				break;
		}
		p.pTy = ty;
		n.position = new Vector3(float.Parse(sA[1], CultureInfo.InvariantCulture), float.Parse(sA[2], CultureInfo.InvariantCulture), 0);
		n.rigidbody.isKinematic = false;
		n.rigidbody.velocity = new Vector2(float.Parse(sA[3], CultureInfo.InvariantCulture), float.Parse(sA[4], CultureInfo.InvariantCulture));
		n.rigidbody.mass = float.Parse(sA[5], CultureInfo.InvariantCulture);
		p.goalMass = float.Parse(sA[10], CultureInfo.InvariantCulture);
		// faceRot is captured before gRotate runs.
		p.faceRot = p.face.rotation;
		p.gRotate();
		// The raw masses are used here, before any division. A goal of 150 against a mass of 100
		// gives 10000 * 50 = 500000.
		maxGoalP = Mathf.Max(maxGoalP, Mathf.RoundToInt(10000 * (p.goalMass - n.rigidbody.mass)));
		// Masses above 120, or above 200 for type 5, are divided by 10000 together with goalMass.
		// A mass of 5000 becomes 0.5.
		if ((n.rigidbody.mass > 120) && p.pTy != 5)
		{
			n.rigidbody.mass = (n.rigidbody.mass) / 10000;
			p.goalMass = (p.goalMass) / 10000;
		}
		else if ((n.rigidbody.mass > 200))
		{
			n.rigidbody.mass = (n.rigidbody.mass) / 10000;
			p.goalMass = (p.goalMass) / 10000;
		}
		float sc = float.Parse(sA[6], CultureInfo.InvariantCulture);
		n.localScale = new Vector3(sc, sc, sc);
		p.fixGlow();
		if (isStatic)
		{
			p.rotationalV = 0;
		}
		else p.rotationalV = float.Parse(sA[7], CultureInfo.InvariantCulture);
		p.cam = cam;
		p.selectable = (int.Parse(sA[8]) == 1);
		// objId equals the index that sA will take at objects.Add below, so nothing may be added
		// to objects in between.
		p.objId = objects.Count;
		// The name returned by uName is written back into the record, so the stored record keeps
		// the name that was actually used.
		sA[9] = uName(sA[9]);
		n.name = sA[9];
		if (p.selectable) selects.Add(n.transform);
		p.target = n.position;
		// A 13-field record gets its static flag from not being selectable, and the flag is
		// appended so the stored record always has 14 fields.
		if (sA.Length < 14)
		{
			p.isStatic = !p.selectable;
			sA = (string.Join(" ", sA) + (p.isStatic ? " 1" : " 0")).Split(" ".ToCharArray());
		}
		else p.isStatic = (int.Parse(sA[13]) == 1);
		
		var myArrow = n.FindChild("vArrow");
		var myShaft = myArrow.FindChild("shaft");

		// Dividing by the body's own scale keeps the velocity arrow the same world size, whatever
		// size the body is.
		float arrSc = (myArrow.lossyScale.x / n.lossyScale.x);
		myArrow.localScale = new Vector3(arrSc, arrSc, arrSc);
		float angle, shaftLen;
		// vSc scales velocity so that velMax maps to 15 units. With velMax 20, a velocity of
		// (10,0) and an arrow scale of 1, vSc is 7.5, shaftLen is -0.5 + 0.75 = 0.25, and the
		// texture tiles round(0.625) = 1 time. The arrow is then turned about the body by the
		// velocity angle.
		if (n.rigidbody.velocity.magnitude > 0)
		{
			angle = Mathf.Atan2(n.rigidbody.velocity.y, n.rigidbody.velocity.x) * Mathf.Rad2Deg;
			Vector2 vSc = (n.rigidbody.velocity) * (15f / velMax);
			shaftLen = (-0.5f) + vSc.magnitude / myArrow.transform.lossyScale.x / 10f;
			myShaft.localScale = new Vector3(shaftLen, 1, 0.25f);
			myShaft.localPosition = new Vector3(-5 * (shaftLen), 0, 0);
			myShaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(shaftLen * 2.5f), 1);
			myArrow.transform.localRotation = new Quaternion(0.7f, 0, 0, 0.7f);
			myArrow.transform.localPosition = new Vector3(-(0.42f) + vSc.magnitude / n.transform.lossyScale.x, 0, 0);
			myArrow.transform.RotateAround(n.transform.position, Vector3.forward, angle);
		}
		else
		{
			// At zero velocity there is no direction to show, so the arrow and shaft are hidden.
			myShaft.renderer.enabled = false;
			myArrow.renderer.enabled = false;
		}
		objects.Add(sA);
		hio.Clear();
		hio.Add(n);
		// History code 31 marks an addition. hio holds only the new body.
		if (h) hist.addE(hio, 31, new string[]{string.Empty}, new Vector3[]{Vector3.zero});
		infoObj = n;
		ioType = 0;
		loadInfoObjStr();
		// These strings refresh the editor fields with the camera depth, velMax and timeSpd that
		// the planet type may have changed.
		camStr = (-camSc.target.z).ToString();
		vmStr = velMax.ToString();
		timeScStr = timeSpd.ToString();
		Debug.Log(p.face.rotation);
	}

	/// <summary>
	/// The record layout matches addPlanet for fields 1 to 9. Field 10 is the fuel integer, field
	/// 11 is an index into MTexs and field 12 is the goal weight.
	/// </summary>
	public virtual void addMoon(string s, bool h)
	{
		string[] sA = s.Split(" ".ToCharArray());

		Transform n = oPool.getM();
		n.position = new Vector3(float.Parse(sA[1], CultureInfo.InvariantCulture), float.Parse(sA[2], CultureInfo.InvariantCulture), 0);
		n.rigidbody.isKinematic = false;
		n.rigidbody.velocity = new Vector2(float.Parse(sA[3], CultureInfo.InvariantCulture), float.Parse(sA[4], CultureInfo.InvariantCulture));
		n.rigidbody.mass = float.Parse(sA[5], CultureInfo.InvariantCulture);
		float sc = float.Parse(sA[6], CultureInfo.InvariantCulture);
		n.localScale = new Vector3(sc, sc, sc);
		var p = n.gameObject.GetComponent(typeof(MoonScript)) as MoonScript;
		p.baseR = sc;
		p.rotationalV = float.Parse(sA[7], CultureInfo.InvariantCulture);
		p.Controller = this;
		p.cam = cam;
		p.selectable = (int.Parse(sA[8]) == 1);
		p.objId = objects.Count;
		sA[9] = uName(sA[9]);
		n.name = sA[9];
		if (p.selectable) selects.Add(n.transform);
		p.fuel = int.Parse(sA[10]);
		int tex = int.Parse(sA[11]);
		p.sphere.renderer.material.mainTexture = MTexs[tex];
		p.texture = int.Parse(sA[11]);
		p.goalWeight = float.Parse(sA[12], CultureInfo.InvariantCulture);
		p.setR1(0, 0, 0);
		p.reSizeRing();
		// maxGoal is raised first, so reMoonsR, reCollectsR and this moon's setCRing all run with
		// the largest goal gap seen so far.
		maxGoal = Mathf.Max(maxGoal, Mathf.RoundToInt(10000 * (p.goalWeight - n.rigidbody.mass)));
		reMoonsR();
		reCollectsR();
		p.setCRing(maxGoal);
		p.baseRotS = p.sphere.rotation;
		p.gRotate();

		var myArrow = n.FindChild("vArrow");
		var myShaft = myArrow.FindChild("shaft");

		float arrSc = (myArrow.lossyScale.x / n.lossyScale.x);
		myArrow.localScale = new Vector3(arrSc, arrSc, arrSc);
		float angle, shaftLen;
		if (n.rigidbody.velocity.magnitude > 0)
		{
			angle = Mathf.Atan2(n.rigidbody.velocity.y, n.rigidbody.velocity.x) * Mathf.Rad2Deg;
			Vector2 vSc = (n.rigidbody.velocity) * (15f / velMax);
			shaftLen = (-0.5f) + vSc.magnitude / myArrow.transform.lossyScale.x / 10f;
			myShaft.localScale = new Vector3(shaftLen, 1, 0.25f);
			myShaft.localPosition = new Vector3(-5 * (shaftLen), 0, 0);
			myShaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(shaftLen * 2.5f), 1);
			// For moons, the arrow is offset along local z with no fixed rotation, unlike the
			// planet arrow, which is offset along x.
			myArrow.transform.localPosition = new Vector3(0, 0, 0.44f - vSc.magnitude / n.transform.lossyScale.x);
			myArrow.transform.RotateAround(n.transform.position, Vector3.forward, angle);
		}
		else
		{
			myShaft.renderer.enabled = false;
			myArrow.renderer.enabled = false;
		}
		// Appended at index objId, which was taken from objects.Count earlier in this method.
		objects.Add(sA);
		hio.Clear();
		hio.Add(n);
		if (h) hist.addE(hio, 31, new string[]{string.Empty}, new Vector3[]{Vector3.zero});
		infoObj = n;
		ioType = 1;
		loadInfoObjStr();
	}
}
