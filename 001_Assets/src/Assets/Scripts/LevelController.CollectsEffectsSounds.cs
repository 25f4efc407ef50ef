public partial class LevelController : UnityEngine.MonoBehaviour {
    #region Methods

    /// <summary>
    /// Parses one space-separated record and places a pooled object from it. Fields read: [1] a
    /// type code whose integer part picks the pool and whose tenths digit picks a model; [2],[3]
    /// position; [4],[5] velocity; [6] mass times 10000; [7] static flag; [8] name; [9] uniform
    /// scale; [10],[11] either a second position or a boost vector, depending on type. The same
    /// array, with [8] trimmed, is kept in objects. When h is true the placement is recorded in
    /// hist.
    /// </summary>
    public virtual  void addCollect(string s, bool h) {
        string[] obs = s.Split(" ".ToCharArray());
        UnityEngine.Transform temp = null;
        UnityEngine.Transform ex = null;
        CollectScript exs = null;
        // InvariantCulture keeps a '.' decimal separator working under any system locale.
        float vt = float.Parse(obs[1], System.Globalization.CultureInfo.InvariantCulture);
        int iVt = UnityEngine.Mathf.FloorToInt(vt);
        if (iVt == 0) {
            temp = oPool.getC(0);
            // The tenths digit picks the model, and zero means a random one. For example vt 1.3
            // gives iVt 1, and RoundToInt(13) % 10 = 3, so setModel(3) runs. vt 0 or 1.0 falls
            // through to randModel.
            int vSm = UnityEngine.Mathf.RoundToInt(vt * 10) % 10;
            if (vSm > 0) {
                ((CollectScript)temp.GetComponent(typeof(CollectScript))).setModel(vSm);
            } else {
                ((CollectScript)temp.GetComponent(typeof(CollectScript))).randModel();
            }
        } else {
            if (iVt == 1) {
                temp = oPool.getC(1);
                int vSm = UnityEngine.Mathf.RoundToInt(vt * 10) % 10;
                if (vSm > 0) {
                    ((CollectScript)temp.GetComponent(typeof(CollectScript))).setModel(vSm);
                } else {
                    ((CollectScript)temp.GetComponent(typeof(CollectScript))).randModel();
                }
            } else {
                // Types 2, 3, 4 and 6 only take their pooled object here. Their extra setup
                // (boost, wall) comes after the position and physics fields are applied below.
                if (iVt == 2) {
                    temp = oPool.getC(2);
                } else {
                    if (iVt == 3) {
                        temp = oPool.getC(3);
                    } else {
                        if (iVt == 4) {
                            temp = oPool.getC(4);
                        } else {
                            // Type 5 is built as a pair of pooled objects: temp is placed from
                            // fields 2 and 3, and ex from fields 10 and 11. Each object's exit
                            // points at the other, and only ex is flagged amExit. The exit is made
                            // static and its velocity arrow is hidden.
                            if (iVt == 5) {
                                temp = oPool.getC(5);
                                ex = oPool.getC(5);
                                ex.position = new UnityEngine.Vector3(float.Parse(obs[10], System.Globalization.CultureInfo.InvariantCulture), float.Parse(obs[11], System.Globalization.CultureInfo.InvariantCulture), 0);
                                exs = (CollectScript)ex.gameObject.GetComponent(typeof(CollectScript));
                                exs.isStatic = true;
                                exs.Controller = this;
                                exs.cam = cam;
                                exs.type = 5;
                                exs.name = obs[8] + " Exit";
                                exs.exit = temp;
                                exs.amExit = true;
                                UnityEngine.Transform exArrow = ex.FindChild("vArrow");
                                UnityEngine.Transform exShaft = exArrow.FindChild("shaft");
                                exShaft.renderer.enabled = false;
                                exArrow.renderer.enabled = false;
                                ((CollectScript)temp.gameObject.GetComponent(typeof(CollectScript))).exit = ex;
                            } else {
                                // Type 7 also pairs temp with a pooled exit ex. Unlike type 5, ex
                                // also takes the record's mass, scale and a target equal to its
                                // own position. The two ends are later joined by the wall built
                                // further down.
                                if (iVt == 6) {
                                    temp = oPool.getC(6);
                                } else {
                                    if (iVt == 7) {
                                        temp = oPool.getC(7);
                                        ex = oPool.getC(7);
                                        ex.position = new UnityEngine.Vector3(float.Parse(obs[10], System.Globalization.CultureInfo.InvariantCulture), float.Parse(obs[11], System.Globalization.CultureInfo.InvariantCulture), 0);
                                        ex.rigidbody.mass = float.Parse(obs[6], System.Globalization.CultureInfo.InvariantCulture) / 10000;
                                        exs = (CollectScript)ex.gameObject.GetComponent(typeof(CollectScript));
                                        exs.target = ex.position;
                                        exs.isStatic = true;
                                        exs.Controller = this;
                                        exs.cam = cam;
                                        exs.type = 7;
                                        exs.name = obs[8] + " EPT";
                                        exs.exit = temp;
                                        exs.amExit = true;
                                        float ts = float.Parse(obs[9], System.Globalization.CultureInfo.InvariantCulture);
                                        ex.localScale = new UnityEngine.Vector3(ts, ts, ts);
                                        UnityEngine.Transform exArrow = ex.FindChild("vArrow");
                                        UnityEngine.Transform exShaft = exArrow.FindChild("shaft");
                                        exShaft.renderer.enabled = false;
                                        exArrow.renderer.enabled = false;
                                        ((CollectScript)temp.gameObject.GetComponent(typeof(CollectScript))).exit = ex;
                                    } else {
                                        // Any other type code logs a message and falls back to
                                        // pool 0. The rest of the setup still runs with that
                                        // object.
                                        UnityEngine.Debug.Log("wat");
                                        temp = oPool.getC(0);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        temp.position = new UnityEngine.Vector3(float.Parse(obs[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(obs[3], System.Globalization.CultureInfo.InvariantCulture), 0);
        temp.rigidbody.isKinematic = false;
        temp.rigidbody.velocity = new UnityEngine.Vector2(float.Parse(obs[4], System.Globalization.CultureInfo.InvariantCulture), float.Parse(obs[5], System.Globalization.CultureInfo.InvariantCulture));
        // The stored mass is divided by 10000, so a field of "2" becomes 0.0002, the same fixed
        // mass addRD and addTT use.
        temp.rigidbody.mass = float.Parse(obs[6], System.Globalization.CultureInfo.InvariantCulture) / 10000;
        float scale = float.Parse(obs[9], System.Globalization.CultureInfo.InvariantCulture);
        temp.localScale = new UnityEngine.Vector3(scale, scale, scale);
        CollectScript cs = (CollectScript)temp.gameObject.GetComponent(typeof(CollectScript));
        // Only a field that parses exactly to 1 makes the object static. Any other number leaves
        // it dynamic.
        cs.isStatic = (float.Parse(obs[7], System.Globalization.CultureInfo.InvariantCulture) == 1);
        if (cs.staticMark != null) {
            cs.staticMark.setS(cs.isStatic);
        }
        cs.Controller = this;
        cs.type = UnityEngine.Mathf.FloorToInt(vt);
        // objects.Count is read before objects.Add below, so objId equals the index this record
        // will occupy.
        cs.objId = objects.Count;
        float angC;
        if ((cs.type == 4) || (cs.type == 6)) {
            // For types 4 and 6, fields 10 and 11 hold a boost vector rather than an exit
            // position. The object is turned to face it, for example (0,1) gives an angle of 90.
            cs.boost = new UnityEngine.Vector2(float.Parse(obs[10], System.Globalization.CultureInfo.InvariantCulture), float.Parse(obs[11], System.Globalization.CultureInfo.InvariantCulture));
            angC = UnityEngine.Mathf.Atan2(cs.boost.y, cs.boost.x) * UnityEngine.Mathf.Rad2Deg;
            cs.rotMe(angC);
        } else {
            if (cs.type == 7) {
                // Pooled objects can come back with dtthis already set, so the wall is
                // instantiated only once per object and then reused. The wall is parented to temp
                // and links temp (node1) with the type 7 exit ex (node2).
                if (cs.dtthis == null) {
                    UnityEngine.Transform dw = (UnityEngine.Transform)UnityEngine.Object.Instantiate(deathWall);
                    cs.dtthis = dw;
                    dw.parent = temp;
                    dw.localScale = UnityEngine.Vector3.one;
                    deathwallSc dws = (deathwallSc)dw.GetComponentInChildren(typeof(deathwallSc));
                    dws.Controller = this;
                    dws.node1 = temp;
                    dws.node2 = ex;
                }
                cs.setWall();
            }
        }
        cs.cam = cam;
        // Trailing digits are stripped and written back into obs, so objects stores the trimmed
        // name.
        obs[8] = uName(obs[8]);
        temp.name = obs[8];
        if (exs != null) {
            // The exit name was first set from the untrimmed field, and is rebuilt here so it
            // matches the trimmed name.
            exs.name = obs[8] + (iVt == 7 ? " EPT" : " Exit");
        }
        objects.Add(obs);
        cs.reSizeRing();
        cs.setCRing(maxGoal);
        UnityEngine.Transform vtarr = temp.FindChild("vArrow");
        UnityEngine.Transform shaft = vtarr.FindChild("shaft");
        // Sets the arrow's local scale uniformly to its world x scale divided by the object's
        // local x scale, so its size tracks the scale just applied to temp.
        float vtArScale = vtarr.lossyScale.x / temp.localScale.x;
        vtarr.localScale = new UnityEngine.Vector3(vtArScale, vtArScale, vtArScale);
        // Only a moving object shows the velocity arrow. For a zero velocity both the arrow and
        // its shaft are hidden.
        if (temp.rigidbody.velocity.magnitude > 0) {
            angC = UnityEngine.Mathf.Atan2(temp.rigidbody.velocity.y, temp.rigidbody.velocity.x) * UnityEngine.Mathf.Rad2Deg;
            if ((cs.type == 4) || (cs.type == 6)) {
                // For boost types the boost heading plus 180 degrees is subtracted from the
                // velocity angle. That heading was already given to rotMe above, and the arrow is
                // rotated on top of it.
                angC = angC - (UnityEngine.Mathf.Atan2(cs.boost.y, cs.boost.x) * UnityEngine.Mathf.Rad2Deg + 180);
            }
            // Velocity is rescaled against velMax before sizing the shaft. Shaft length is -0.5 +
            // |shaftV| / arrow world scale / 10, and its texture tiles round(length * 2.5) times.
            // For example a length of 2 gives 5 tiles.
            UnityEngine.Vector2 shaftV = (UnityEngine.Vector2)temp.rigidbody.velocity * (15/velMax);
            float shaftScale = -0.5f + shaftV.magnitude / vtarr.transform.lossyScale.x/10;
            shaft.localScale = new UnityEngine.Vector3(shaftScale, 1, 0.25f);
            shaft.localPosition = new UnityEngine.Vector3(-5 * shaftScale, 0, 0);
            shaft.renderer.material.mainTextureScale = new UnityEngine.Vector2(UnityEngine.Mathf.RoundToInt(shaftScale * 2.5f), 1);
            vtarr.transform.localPosition = new UnityEngine.Vector3(-0.15f + shaftV.magnitude / temp.transform.lossyScale.x, 0, 0);
            vtarr.transform.RotateAround(temp.transform.position, new UnityEngine.Vector3(0, 0, 1), angC);
        } else {
            shaft.renderer.enabled = false;
            vtarr.renderer.enabled = false;
        }	
        // hio is a shared list that is cleared and reused. The history entry gets this one
        // transform with action code 31.
        hio.Clear();
        hio.Add(temp);
        if (h) {
            hist.addE(hio, 31, new string[]{""}, new UnityEngine.Vector3[]{UnityEngine.Vector3.zero});
        }
        // The new object becomes the current info target, and its info string is reloaded.
        infoObj = temp;
        ioType = 2;
        loadInfoObjStr();
    }

    /// <summary>
    /// Places a static type 6 object named "Redir" at pt. It has a fixed scale of 3, mass 0.0002
    /// and decay 4, faces ang, and uses ang as its boost. The velocity arrow is hidden, and the
    /// object is not added to objects or history.
    /// </summary>
    public virtual  void addRD(UnityEngine.Vector2 pt, UnityEngine.Vector2 ang) {
        UnityEngine.Transform temp = oPool.getC(6);
        CollectScript tms = (CollectScript)temp.gameObject.GetComponent(typeof(CollectScript));
        temp.position = pt;
        temp.rigidbody.isKinematic = false;
        temp.rigidbody.velocity = UnityEngine.Vector2.zero;
        temp.rigidbody.mass = .0002f;
        float scale = 3;
        temp.localScale = new UnityEngine.Vector3(scale, scale, scale);
        tms.eff.randS = false;
        tms.eff.colord = true;
        tms.isStatic = true;
        tms.Controller = this;
        tms.cam = cam;
        tms.type = 6;
        tms.name = "Redir";
        tms.decay = 4;
        UnityEngine.Transform arrow = temp.FindChild("vArrow");
        arrow.renderer.enabled = false;
        arrow.FindChild("shaft").renderer.enabled = false;
        tms.boost = ang;
        float angC = UnityEngine.Mathf.Atan2(ang.y, ang.x) * UnityEngine.Mathf.Rad2Deg;
        tms.rotMe(angC);
    }

    /// <summary>
    /// Builds a wormhole pair from two type 5 pool objects: the entrance at pt1 and the exit at
    /// pt2. Each links to the other through exit, and both are flagged tempWorm and coloured. Only
    /// the entrance is returned, and neither is recorded in objects.
    /// </summary>
    public virtual  UnityEngine.Transform addTT(UnityEngine.Vector2 pt1, UnityEngine.Vector2 pt2) {
        UnityEngine.Transform temp = oPool.getC(5);
        UnityEngine.Transform exit = oPool.getC(5);
        exit.position = pt2;
        CollectScript ms = (CollectScript)exit.gameObject.GetComponent(typeof(CollectScript));
        ms.isStatic = true;
        ms.Controller = this;
        ms.cam = cam;
        ms.type = 5;
        ms.name = "Wormhole Exit";
        ms.exit = temp;
        ms.amExit = true;
        ms.tempWorm = true;
        ms.eff.colord = true;
        UnityEngine.Transform arrow = exit.FindChild("vArrow");
        UnityEngine.Transform shaft = arrow.FindChild("shaft");
        shaft.renderer.enabled = false;
        arrow.renderer.enabled = false;
        CollectScript cs = (CollectScript)temp.gameObject.GetComponent(typeof(CollectScript));
        cs.exit = exit;
        cs.eff.colord = true;
        cs.tempWorm = true;
        temp.position = pt1;
        temp.rigidbody.isKinematic = false;
        temp.rigidbody.velocity = UnityEngine.Vector2.zero;
        temp.rigidbody.mass = .0002f;
        float scale = 2;
        temp.localScale = new UnityEngine.Vector3(scale, scale, scale);
        cs.isStatic = true;
        if (cs.staticMark != null) {
            cs.staticMark.setS(cs.isStatic);
        }
        cs.Controller = this;
        cs.cam = cam;
        cs.type = 5;
        temp.name = "Wormhole";
        arrow = temp.FindChild("vArrow");
        arrow.renderer.enabled = false;
        arrow.FindChild("shaft").renderer.enabled = false;
        return temp;
    }

    /// <summary>
    /// Updates the previous and next level buttons. World -3 returns early and leaves them
    /// untouched.
    /// </summary>
    public virtual  void checkNP() {
        if (curWorld == -3) {
            return;
        }
        // && binds tighter than ||. Next is allowed within worlds below 9 for levels up to 14 when
        // curLevel is below saveData[curWorld]/100 + 2. Otherwise it is allowed at level 15 of
        // worlds below 8 when saveData[9] reaches curWorld + 1, in world 10 with nOnline, or for
        // admin below world 9. The world 8, level 15 exclusion applies only to the admin case.
        nextLev = (curWorld < 9) && (curLevel <= 14) && (curLevel < (Passed.saveData[curWorld]/100) + 2) || ((curWorld < 8) && (curLevel == 15) && (curWorld + 1 <= Passed.saveData[9])
		|| (curWorld == 10 && Passed.nOnline) || (Passed.admin && (curWorld < 9)) && !((curWorld == 8) && (curLevel == 15)));
		// Previous is allowed below world 9 unless this is world 0, level 1. In world 10 it is
		// allowed only with pOnline.
		prevLev = ((curLevel > 1) || ((curWorld > 0) && (curWorld < 9))) && (curWorld < 9) || (curWorld == 10 && Passed.pOnline);
        bot.setButtons(prevLev, nextLev);
    }

    public virtual  string uName(string s) {
        // Only trailing digits go, for example "Moon12" becomes "Moon" and "A1b2" becomes "A1b". A
        // name made only of digits becomes empty.
        return s.TrimEnd("1234567890".ToCharArray());
    }
	
	/// <summary>
	/// boom, boomM and boomL pass 0, 1 and 2 to boomSound and spawn at sc * 4. The medium and large
	/// ones also shake the camera, the large one twice as long.
	/// </summary>
	public virtual void boom(UnityEngine.Vector2 pt,  float sc) {
		boomSound(0);
		ec.spawn(0, pt, sc * 4);
	}
	
	public virtual void boomM(UnityEngine.Vector2 pt, float sc ) {
		boomSound(1);
		ec.spawn(1,  pt, sc *4);
		camSc.shake(0.1f, 0.02f);
	}
	
	public virtual void boomL(UnityEngine.Vector2 pt, float sc) {
		boomSound(2);
		// Above scale 20, a separate prefab gets a random whole-degree rotation from -180 to 179.
		// Its size and speed come from sc, and it receives a follow-up count. For sc 40, num is
		// floor(value * 10 + 2), so 2 to 12.
		if(sc > 20) {
			UnityEngine.Transform temp2 = (UnityEngine.Transform)UnityEngine.Object.Instantiate(boomLT);
			temp2.position = pt;
			float rot = UnityEngine.Random.Range(-180,180);
			temp2.RotateAround(pt, UnityEngine.Vector3.forward, rot);
			temp2.localScale = UnityEngine.Vector3.one * sc * 1.5f;
			temp2.particleSystem.startSize = sc;
			temp2.particleSystem.startSpeed = 10* sc;
            int num = (int)(UnityEngine.Random.value*sc*0.25f + 2);
            moarBooms mb = (moarBooms)temp2.GetComponent(typeof(moarBooms));
            mb.num = num;
            mb.sc = sc;
            mb.Controller = this;
            mb.pt = pt;
		} else {
			ec.spawn(32, pt, sc * 4);
		}
		camSc.shake(0.2f, 0.01f);
	}
	
	public virtual void goJ() {
		go.show();
	}
	
	public virtual void successJ() {
		succ.show();
	}
	
	public virtual void perfectJ() {
		perf.show();
	}
	
	public virtual void unlockJ() {
		unJ.show();
	}
	
	public virtual void timeupJ() {
		tup.show();
	}
	
	public virtual void sparkle(UnityEngine.Vector2 pt) {
		ec.spawn(2, pt, 3f);
	}
		
	public virtual UnityEngine.Transform growJ(UnityEngine.Vector2 pt, float sc) {
		UnityEngine.Transform t = (UnityEngine.Transform)UnityEngine.Object.Instantiate(growthT);
		t.position = pt;
		BoomScript bsc = (BoomScript)t.GetComponent(typeof(BoomScript));
		// The size is 400 per unit of sc, so sc 2 gives 800.
		bsc.size = (int)(800 * (sc/2));
		return t;
	}
	
	public virtual void teleJ(UnityEngine.Vector2 pt, UnityEngine.Vector2 pt2, float sc) {
		ec.spawn(12, pt, sc);
		ec.spawn(14, pt2, sc);
		// midp is the offset from pt to pt2, not the midpoint. The link effect is placed halfway
		// along it and stretched on x to a fifth of its length, so points 10 apart give an x scale
		// of 2.
		UnityEngine.Vector2 midp = pt2 - pt;
		UnityEngine.Transform teleA = ec.spawn(13, pt + 0.5f *midp, sc);
		float s = midp.magnitude / 5f;
		UnityEngine.Vector3 teleScale = teleA.localScale;
		teleScale.x = s;
		teleA.localScale = teleScale;
		((effectSc)teleA.GetComponent(typeof(effectSc))).setRot(fixAng(UnityEngine.Mathf.Atan2(midp.y, midp.x) * UnityEngine.Mathf.Rad2Deg));
		
	}
	
	public virtual void speedJ(UnityEngine.Vector2 pt, UnityEngine.Vector2 vel) {
		float ang = fixAng(UnityEngine.Mathf.Atan2(vel.y,vel.x) *  UnityEngine.Mathf.Rad2Deg);
		UnityEngine.Transform temp = ec.spawn(5, pt, 1.5f);
		((effectSc)temp.GetComponent(typeof(effectSc))).setRot(ang);
	}
	
	public virtual void redirJ(UnityEngine.Vector2 pt, UnityEngine.Vector2 dir, float sc) {
		float ang = fixAng(UnityEngine.Mathf.Atan2(dir.y,dir.x) * UnityEngine.Mathf.Rad2Deg);
		UnityEngine.Transform temp = ec.spawn(7, pt, sc);
		((effectSc)temp.GetComponent(typeof(effectSc))).setRot(ang);
		// The spawned effect is pushed sc units forward along dir from pt.
		temp.position = temp.position + (UnityEngine.Vector3)dir.normalized * sc;
		redirSound();
	}
	
	public virtual void slowJ(UnityEngine.Vector2 pt, UnityEngine.Vector2 vel) {
		float ang = fixAng(UnityEngine.Mathf.Atan2(vel.y,vel.x) * UnityEngine.Mathf.Rad2Deg);
		UnityEngine.Transform temp = (UnityEngine.Transform)UnityEngine.Object.Instantiate(slowT);
		temp.position = pt;
		temp.RotateAround(pt, UnityEngine.Vector3.forward, ang);
	}
	
	public virtual UnityEngine.Transform lasarJ(UnityEngine.Vector2 pt, float sc) {
		// sc is ignored, and the effect always spawns at scale 1.
		return ec.spawn(26, pt, 1);
	}
	
	public virtual UnityEngine.Transform shrinkJ(UnityEngine.Vector2 pt, float sc) {
		UnityEngine.Transform t = (UnityEngine.Transform)UnityEngine.Object.Instantiate(shrinksT);
		t.position = pt;
		BoomScript bsc = (BoomScript)t.GetComponent(typeof(BoomScript));
		// Three times growJ's factor, so sc 2 gives 2400.
		bsc.size = (int)(2400 * (sc/2));
		return t;
	}
	
	public virtual UnityEngine.Transform bHoleJ(UnityEngine.Vector2 pt) {
		UnityEngine.Transform t = (UnityEngine.Transform)UnityEngine.Object.Instantiate(bHole);
		t.position = pt;
		return t;
	}
	
	public virtual void eatJ(UnityEngine.Vector2 pt, float sc, UnityEngine.Vector2 dir, MoonScript d) {
		// The effect is sized to the sphere's world scale and faces opposite dir. It is parented
		// to the sphere after checkGoal, so it follows the sphere.
		UnityEngine.Transform temp = ec.spawn(33, pt, d.sphere.lossyScale.x);
		float ang = fixAng(UnityEngine.Mathf.Atan2(-dir.y,-dir.x) * UnityEngine.Mathf.Rad2Deg);
		((effectSc)temp.GetComponent(typeof(effectSc))).setRot(ang);
		d.checkGoal();
		temp.parent = d.sphere;
	}
	
	public virtual void pauseJ() {
		// Both the pause and play effects are placed at the world origin with size 800.
		UnityEngine.Transform temp = (UnityEngine.Transform)UnityEngine.Object.Instantiate(pauseT);
		((BoomScript)temp.GetComponent(typeof(BoomScript))).size = 800;
		temp.position = new UnityEngine.Vector3(0,0,0);
	}
	
	public virtual void unPauseJ() {
		UnityEngine.Transform temp = (UnityEngine.Transform)UnityEngine.Object.Instantiate(playT);
		temp.position = new UnityEngine.Vector3(0,0,0);
		((BoomScript)temp.GetComponent(typeof(BoomScript))).size = 800;
	}
	
	public virtual UnityEngine.Transform rocketJ() {
		return (UnityEngine.Transform)UnityEngine.Object.Instantiate(rocketT);
	}
	
	public virtual void mClickJuice() {
		UnityEngine.Transform temp = (UnityEngine.Transform)UnityEngine.Object.Instantiate(mClick);
		// Using the negated camera z as depth maps the mouse onto the plane at that distance from
		// the camera. The effect is then pinned to z 0.
		UnityEngine.Vector2 pt = cam.ScreenToWorldPoint(new UnityEngine.Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, -cam.transform.position.z));
		temp.position = new UnityEngine.Vector3(pt.x,pt.y,0);
	}
	
	public virtual void okayJ() {
		UnityEngine.Transform temp = (UnityEngine.Transform)UnityEngine.Object.Instantiate(okF);
		UnityEngine.Vector2 pt = cam.ScreenToWorldPoint(new UnityEngine.Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, -cam.transform.position.z));
		// Same mouse mapping as mClickJuice, but placed at z -1.
		temp.position = new UnityEngine.Vector3(pt.x,pt.y,-1);
	}
	
	public virtual void okayJL(float grow, UnityEngine.Vector2 pt) {
		UnityEngine.Transform temp = (UnityEngine.Transform)UnityEngine.Object.Instantiate(okF);
		// pt is already in screen coordinates and is converted with a depth of 0.
		UnityEngine.Vector2 npt = cam.ScreenToWorldPoint((UnityEngine.Vector3)pt);
		temp.position = new UnityEngine.Vector3(npt.x,npt.y,-1);
		((foutSc)temp.GetComponent(typeof(foutSc))).grow = grow;
	}
	
	
	public virtual void wallJ(UnityEngine.Vector3 p) {
        UnityEngine.Transform temp = (UnityEngine.Transform)UnityEngine.Object.Instantiate(wallF);
        temp.position = p;
    }
	
		public virtual void mCJ(UnityEngine.Vector3 p) {
        UnityEngine.Transform temp = (UnityEngine.Transform)UnityEngine.Object.Instantiate(mClick);
        temp.position = p;
    }
	
	
	/// <summary>
	/// Picks a mentor line for the level result. rng selects an endAvail list and a base file,
	/// chosen by the gold count on a win (endCondition 4) or by the retry count otherwise.
	/// Lost-moon and two-gold results append an extra file tracked by list fNum. Picked indices are
	/// removed from their lists, so lines do not repeat until a list empties and is refilled by
	/// repop.
	/// </summary>
	public virtual  string getComment() {
        string[] arr = null;
        string path = UnityEngine.Application.dataPath + "/uData/Comments/mentor";
        int rng = 0;
        if (endCondition == 4) {
            if (golds == 0) {
                path = path + "0";
                rng = 0;
            } else {
                if (golds == 3) {
                    path = path + "3";
                    rng = 3;
                } else {
                    rng = 1;
                }
            }
            path = path + "win.txt";
        } else {
            if (retrys == 0) {
                path = path + "0";
                rng = 5;
            } else {
                if (retrys == 1) {
                    path = path + "1";
                    rng = 6;
                } else {
                    rng = 4;
                }
            }
            path = path + "lose.txt";
        }
        string s = "";
        if (System.IO.File.Exists(path)) {
            s = System.IO.File.ReadAllText(path);
        }
        // tal is the base file's line count. Splitting an empty or missing file still yields one
        // element, so tal is at least 1.
        arr = s.Split("\n".ToCharArray());
        int tal = arr.Length;
        int fNum = -1;
        if (endCondition == 2) {
            path = UnityEngine.Application.dataPath + "/uData/Comments/mentorMoonLost.txt";
            if (System.IO.File.Exists(path)) { s = s + "\n" + System.IO.File.ReadAllText(path); }
            fNum = 2;
        } else {
            if ((golds == 2) && (endCondition == 4)) {
                path = UnityEngine.Application.dataPath + "/uData/Comments/mentor2G.txt";
                if (System.IO.File.Exists(path)) { s = s + "\n" + System.IO.File.ReadAllText(path); }
                fNum = 7;
            }
        }
        // The extra text is joined with a newline, so its lines follow the base lines. Their count
        // is ln - tal: a 10-line base plus a 5-line extra gives ln 15 and tal 10.
        arr = s.Split("\n".ToCharArray());
        int ln = arr.Length;
        // fNum stays -1 when no extra file applies, which skips the extra list entirely.
        if ((!(fNum <= 0)) && (endAvail[fNum].Count <= 0)) {
            repop(fNum, ln - tal);
        }
        if (endAvail[rng].Count <= 0) {
            repop(rng, tal);
        }
        int lst1t = endAvail[rng].Count;
        int tot;
        // Draws over both lists combined: indices below lst1t take from the base list, and the
        // rest take from the extra list shifted by tal. With lst1t 10, index 12 takes
        // endAvail[fNum][2] + 10.
        if (fNum > 0) {
            tot = endAvail[fNum].Count + lst1t;
        } else {
            tot = lst1t;
        }
        int tReturn = 0;
        int index = 0;
        while (true) {
            index = UnityEngine.Random.Range(0, tot);
            // Without an extra list tot equals lst1t, so this branch is never taken.
            if ((!(index < lst1t)) && (index != 0)) {
                tReturn = endAvail[fNum][index - lst1t] + tal;
                endAvail[fNum].RemoveAt(index - lst1t);
                if (endAvail[fNum].Count <= 0) {
                    repop(fNum, ln - tal);
                }
            } else {
                tReturn = endAvail[rng][index];
                endAvail[rng].RemoveAt(index);
                if (endAvail[rng].Count <= 0) {
                    repop(rng, tal);
                }
            }
            // In world 0, any line containing "Luna" is rejected and a new one drawn. Each
            // rejected index has already been removed from its list.
            if (((curWorld != 0) || (arr[tReturn].IndexOf("Luna") < 0))) {
                break;
            }
        }
        return arr[tReturn];
    }
	
  


    /// <summary>
    /// Refills a list with 0 to le - 1, but only when it is empty. Calls on a non-empty list do
    /// nothing.
    /// </summary>
    public virtual  void repop(int list, int le) {
        if (endAvail[list].Count <= 0) {
            for (int i = 0; i < le; i++) {
                endAvail[list].Add(i);
            }
        }
    }

    public virtual  void eatSound() {
        // Random.value is scaled by 8 to choose from the first clips. The indices in clips are
        // fixed per sound: 8 and up are gold, 14 and up booms, 27 and up lasers.
        int chosen = UnityEngine.Mathf.FloorToInt(UnityEngine.Random.value * 8);
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[chosen], sfVol);
    }

    public virtual  void buttonSound() {
        int chosen = UnityEngine.Mathf.FloorToInt(UnityEngine.Random.value * buttonS.Length);
        // Random.value can return exactly 1, which would give buttonS.Length. The index is stepped
        // back by one in that case.
        if (chosen >= buttonS.Length) {
            chosen--;
        }
        sounds.PlayOneShot(buttonS[chosen], 1);
    }

    public virtual  void goldSound() {
        int chosen = (int)(UnityEngine.Random.value*4);
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[chosen + 8], sfVol);
    }

    public virtual  void boostSound() {
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[12], sfVol);
    }

    public virtual  void rocketSound() {
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[13], sfVol);
    } 

    public virtual  void boomSound(int i) {
        int chosen = 0;
        // Each size has its own block: 14 to 17, 18 to 21 and 22 to 24. Any other i leaves chosen
        // at 0 and plays clip 0.
        switch (i) {
            case 0:
                chosen = 14 + UnityEngine.Mathf.FloorToInt(UnityEngine.Random.value * 4);
                break;
            case 1:
                chosen = 18 + UnityEngine.Mathf.FloorToInt(UnityEngine.Random.value * 4);
                break;
            case 2:
                chosen = 22 + UnityEngine.Mathf.FloorToInt(UnityEngine.Random.value * 3);
                break;
        }
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[chosen], sfVol);
    }

    public virtual  void freezeSound() {
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[25], sfVol);
    }

    public virtual  void teleSound() {
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[26], sfVol);
    }

    public virtual  void laserSound() {
        int chosen = UnityEngine.Mathf.FloorToInt(UnityEngine.Random.value * 4);
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[27 + chosen], sfVol);
    }
	
	public virtual  void wallSound() {
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[31], sfVol);
    }
	
	public virtual void suckSound() {
		int chosen = (int)(UnityEngine.Random.value*4);
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[32+chosen], sfVol);
	}
	
	public virtual void bhDieSound() {
		int chosen = (int)(UnityEngine.Random.value*2);
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[36+chosen], sfVol);
	}
	
	public virtual void bhPlaceSound() {
		int chosen = (int)(UnityEngine.Random.value*3);
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[38+chosen], sfVol);
	}
	
	
	public virtual void redirSound() {
		sounds.PlayOneShot((UnityEngine.AudioClip)clips[49], sfVol);
	}
	
	
	public virtual void outOfAmmoSound() {
		sounds.PlayOneShot((UnityEngine.AudioClip)clips[41], sfVol);
	}
	
	public virtual void perfectSound() {
		// Played at double the effects volume.
		sounds.PlayOneShot((UnityEngine.AudioClip)clips[42], sfVol * 2);
	}
	
	public virtual void lowTimeSound(int i) {
        // Counts up from clip 43. Clip 47 is used by timeOutSound.
        sounds.PlayOneShot((UnityEngine.AudioClip)clips[43+i], sfVol);
	}
	
	public virtual void timeOutSound() {
		sounds.PlayOneShot((UnityEngine.AudioClip)clips[47], sfVol);
	}

    #endregion Methods 
}
