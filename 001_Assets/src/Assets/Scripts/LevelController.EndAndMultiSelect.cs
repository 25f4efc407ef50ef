/*
 * Finishes a level, tears it down and loads the next one, and handles selecting and editing its
 * objects. On a win, end() updates the level's space-separated save file and the world's gold and
 * clear counts in Passed.saveData, which can unlock further worlds. clearLevel returns planets,
 * moons and collectibles to oPool and destroys the other temporary objects. loadLevelFile reads
 * the level, brief and hints from disk or from Passed. The selection members keep one infoObj or a
 * list mSelList with a mean centre mSelAv, and updateObjData writes object state back into the
 * token arrays in objects before delIO removes an entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Globalization;

public partial class LevelController : MonoBehaviour {
	
	/// <summary>
	/// Ignored while loading. If gameMode is already 3, or this call re-enters while ending is set,
	/// only normal time speed is restored. Otherwise ending stays set for the whole teardown and is
	/// cleared at the end.
	/// </summary>
	public virtual void  end (){
		if (loading) {
			return;
		}
		
		if (gameMode == 3 || ending) {
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.015f;
		}  else {
			ending = true;
			
			if (tutSc != null) Destroy(tutSc.gameObject);
			
			Screen.lockCursor = false;
			Screen.showCursor = true;
			theTele = null;
			
			inputBuffer = .5f;
			
			freezeC = false;
			unlock = 0;
			
			print ("Ending: "+endCondition);
			endCom = getComment();
			if (endCondition == 4) {
				// Three golds count as a perfect run and get the perfect sound instead of the win
				// sound.
				if (golds<3) {
					winSound();
				} else {
					perfectSound();
				}
				
				retrys = 0;
				
				// Puts the gold display at top centre, 90 pixels below the screen's top edge and 5
				// units in front of the camera. Scaling by orthographicSize keeps it the same
				// on-screen size at any zoom.
				thegolds.transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width/2f, Screen.height-90, 5));
				thegolds.transform.localScale = new Vector3(1,1,1)*cam.orthographicSize*.75f;
				thegolds.setG(golds);
				
				if (curWorld == 8 && curLevel == 15) {
					toCut = true;
				}
				
				// World 10 saves are keyed by Passed.lvID rather than by the level's file name.
				var path = (""+Application.dataPath+"/uData/Saves/World"+curWorld+"/"+levName);
				if (curWorld == 10) path = (""+Application.dataPath+"/uData/Saves/World10/"+Passed.lvID);
				var updateWs = false;
				string ret;
				if (File.Exists(path)) {
					record = true;
					endStr = "You've defeated this challenge yet again!";
					
					// A save holds "golds time", and world 10 saves add rating, rated and
					// difficulty as fields 2 to 4.
					ret = File.ReadAllText(path);
					var retar = ret.Split(" "[0]);
					
					recordG = int.Parse(retar[0]);
					recordT = float.Parse(retar[1]);
					
					if (curWorld == 10 && retar.Length > 2) {
						rating = int.Parse(retar[2]);
						oldRating = rating;
						rated = int.Parse(retar[3]);
						diff = int.Parse(retar[4]);
						oldDif = diff;
					}
					
					// saveData[curWorld] % 100 is the world's gold total, so only the gain over
					// the old record is added. Example: record 1, now 3, gives v = 2, and a total
					// of 19 becomes 21, crossing 20.
					if (golds > recordG) {
						if (curWorld < 9) {
							var i = Passed.saveData[curWorld]%100;
							var v = (golds-recordG);
							
							if (v>0) {
								Passed.saveData[curWorld] += v;
							}
							
							// Crossing 20 golds raises saveData[9]: world 0 adds 3 while it is
							// below 3, and other worlds add 1 while it is below 8. At exactly 8,
							// it becomes 9 once checkWorldUnlock passes for six of worlds 0 to 7.
							if (i < 20 && i+v >= 20 && curWorld < 8) {
								if (curWorld == 0 && Passed.saveData[9] < 3) {
									Passed.saveData[9] += 3;
									unlock = 1;
								} else if (Passed.saveData[9] < 8 && curWorld > 0) {
									Passed.saveData[9]+=1;
									unlock = 1;
								} else if (Passed.saveData[9] == 8) {
									var unlocked = 0;
									for (var i2 = 0; i2 < 8; i2++) {
										if (checkWorldUnlock(i2)) {
											unlocked++;
										}
									}
									if (unlocked == 6) {
										Passed.saveData[9] = 9;
									}
								}
							}
							Passed.save();
						}
						ret = ""+golds+" "+time.ToString("#.000");
					} else if (time > recordT) {
						if (golds >= recordG) {
							ret = ""+golds+" "+time.ToString("#.000");
						}
					}
					// Restores world 10's rating fields when ret was rebuilt with only two fields.
					// They come from the old file, or default to "-1 0 -1" when it had fewer than
					// five.
					if (curWorld == 10 && ret.Split(" "[0]).Length == 2) ret += retar.Length > 4 ? " "+retar[2]+" "+retar[3]+" "+retar[4] : " -1 0 -1";
					updateWs = true;
				} else {
					if (curWorld < 9) {
						var i = Passed.saveData[curWorld]%100;
						if (((i < 20 && i+golds >= 20) || (Passed.saveData[curWorld]/100 == 14)) && curWorld < 8) {
							if (curWorld == 0 && Passed.saveData[9] < 3) {
								Passed.saveData[9] += 3;
								unlock = 1;
							} else if (Passed.saveData[9] < 8 && curWorld > 0) {
								Passed.saveData[9]+=1;
								unlock = 1;
							} else if (Passed.saveData[9] == 8) {
								var unlocked = 0;
								for (var i2 = 0; i2 < 8; i2++) {
									if (checkWorldUnlock(i2)) {
										unlocked++;
									}
								}
								if (unlocked == 6) {
									Passed.saveData[9] = 9;
								}
							}
						}
						
						Passed.saveData[curWorld] += golds+100;
						
						Passed.save();
					}
					
					record = false;
					endStr = "You have bested this challege!";
					ret = ""+golds+" "+time.ToString("#.000");
					if (curWorld == 10) {
						// A new world 10 save starts with an unrated rating line, and the
						// in-memory rating state is reset to match it.
						ret += " -1 0 -1";
						
						rating = -1;
						diff = -1;
						oldDif = 0;
						rated = 0;
						oldRating = 0;
					}
					
					updateWs = true;
				}
				
				if (updateWs) {
					File.WriteAllText(path, ret);
				saved = true;
				}
				
				checkNP();
				
				// An unlock jingle takes precedence over the perfect jingle, which takes
				// precedence over the plain success jingle.
				if (unlock > 0) {
					unlockJ();
					unlock = 0;
				} else if (golds >= 3) {
					perfectJ();
				} else {
					successJ();
				}
			}
			
            if (unlock > 0) {
                unWinRect = new Rect(Screen.width/2f-300,130,600,300);
			}
			
            if (nextLev) {
                okayJL(1.2f, new Vector2(400,40));
			}
			
			pb.switchMode(3);
			// Mode 3 sends any later end() call down the first branch.
			gameMode = 3;
			if (!credits) {
				top.show();
				bot.show();
			}
			Time.timeScale = 1;
			
			if (cursor != null) {
				Destroy(cursor.gameObject);
			}
			
			if (showGUI) chatter.send(endCom, false);
			
			print("Sleeping!");
			// Puts all physics bodies to sleep so nothing keeps moving behind the end screen.
			var collects = GameObject.FindGameObjectsWithTag("Collectible");
			
			foreach (var n in collects) {
				n.rigidbody.Sleep();
			}
			
			var moons = GameObject.FindGameObjectsWithTag("Moon");
			
			foreach (var n in moons) {
				n.rigidbody.Sleep();
			}
			
			var planets = GameObject.FindGameObjectsWithTag("Planet");
			
			foreach (var n in planets) {
				n.rigidbody.Sleep();
			}
			
			ending = false;
		}
    }
	
	/// <summary>
	/// A world counts as done with at least 20 golds (low two digits) or at least 15 cleared levels
	/// (hundreds). Example: 1419 gives false, and 1520 gives true.
	/// </summary>
	public virtual bool checkWorldUnlock (int w) {
		var b = Passed.saveData[w]%100 >= 20;
		if (b == false) {
			b = Passed.saveData[w]/100 >= 15;
		}
		
		return b;
	}
	
	/// <summary>
	/// Resets selection, message and prompt state, then empties the scene. Pooled objects go back
	/// to oPool and everything temporary is destroyed. Always returns true.
	/// </summary>
	public virtual bool clearLevel () {
        oldEnd = endFace;
        endFace = 9;
		
		thegolds.setInvis();
		
		dirPt = new Vector3(0,0,0);
		
		errorStr = "";
		
		selects = new List<Transform>();
		
		mSelList.Clear();
		
		briefPos = 0;
		
        if (cursor != null) {
		    Destroy(cursor.gameObject);
        }
		Screen.lockCursor = false;
		Screen.showCursor = true;
		
		ratedT = false;
		
		scaleReq = false;
		rocketRequest = false;
		splitRequest = false;
		perf.hide();
		succ.hide();
		unJ.hide();
		tup.hide();
		
		// Pool slots are 0 for planets, 1 for moons and 10 plus the type for collectibles, so a
		// type 5 collectible goes to slot 15.
		var l = GameObject.FindGameObjectsWithTag("Planet");
		
        foreach (var p in l) {
			oPool.toPool(p.transform, 0);
        }
		
		l = GameObject.FindGameObjectsWithTag("Moon");
		
		foreach (var p in l) {
			oPool.toPool(p.transform, 1);
		}
		
		l = GameObject.FindGameObjectsWithTag("Collectible");
		
		foreach (var p in l) {
			var v = ((CollectScript)p.GetComponent(typeof(CollectScript))).type;
			oPool.toPool(p.transform, v + 10);
		}
		
		l = GameObject.FindGameObjectsWithTag("tempG");
		
		foreach (var p in l) {
			Destroy(p);
		}
		
		l = GameObject.FindGameObjectsWithTag("weapon");
		
		foreach (var p in l) {
			Destroy(p);
		}
		
		l = GameObject.FindGameObjectsWithTag("shield");
		
		foreach (var p in l) {
			Destroy(p);
		}
		
		l = GameObject.FindGameObjectsWithTag("mJuice");
		
		foreach (var p in l) {
			Destroy(p);
		}
		
		l = GameObject.FindGameObjectsWithTag("tut");
		
		foreach (var p in l) {
			Destroy(p);
		}
		
		l = GameObject.FindGameObjectsWithTag("trajGuess");
		
		foreach (var p in l) {
			Destroy(p);
		}
		
		System.GC.Collect();
		
		return true;
	}
	/// <summary>
	/// Picks the level source by world. World 9 reads levName directly, and credits copy the
	/// Credits1 resource into Passed.levelData. Other worlds except 10 take the first file starting
	/// with the two-digit level number. World 10 uses Passed.levelData and Passed.levelN.
	/// </summary>
	public virtual List<string[]> loadLevelFile (){
		string full = null;
		
		if (curWorld == 9) {
			full = (""+Application.dataPath+"/uData/Levels/World"+curWorld+"/"+levName);
		} else if (credits) {
			Passed.levelData = ((TextAsset)Resources.Load("Credits1", typeof(TextAsset))).text;
		} else if (curWorld < 9 || curWorld > 10) {
			full = (""+Application.dataPath+"/uData/Levels/World"+curWorld);
			var info = new DirectoryInfo(full);
			// The "0#" format pads to two digits, so level 3 matches "03*" and level 12 matches
			// "12*".
			var levelInfo = info.GetFiles(curLevel.ToString("0#")+"*");
			if (levelInfo.Length > 0) {
				levName = levelInfo[0].Name;
				top.setLName(levName, curWorld);
			}
			
			full = (""+Application.dataPath+"/uData/Levels/World"+curWorld+"/"+levName);
		}
		if (curWorld == 10) top.setLName(levName = Passed.levelN, curWorld);
		
		
		oldLevName = levName;
		
		var ss = "";
		
		if (curWorld != 10 && !credits) {
			ss = File.ReadAllText(full);
		} else {
			ss = Passed.levelData;
		}
		// Each line becomes a token array. A trailing newline gives a last array holding one empty
		// string, which updateObjData's settings search skips.
		var lines = ss.Split("\n"[0]);
		var lInfo = new List<string[]>();
		
		foreach (var line in lines) {
			lInfo.Add(line.Split(" "[0]));
		}
		
		// The brief file holds "brief~hint1~hint2". When it is missing, "~" is written for worlds
		// below 10 (not credits), which gives an empty brief and two empty hints.
		full = (""+Application.dataPath+"/uData/Text/World"+curWorld+"/"+levName);
		
		if (File.Exists(full) || curWorld == 10) {
			if (curWorld != 10) {
				brief = File.ReadAllText(full);
			} else {
				brief = Passed.levelText;
			}
		} else {
			brief = "~";
			if (curWorld < 10 && !credits) File.WriteAllText(full, brief);
		}
		var s = brief.Split("~"[0]);
		brief = s[0];
		
		splitBrief();
		
		// hints always ends up with exactly two entries, padded with empty strings.
		hints = new List<string>();
		
		if (s.Length > 1) {
			hints.Add(s[1]);
			
			if (s.Length > 2) {
				hints.Add(s[2]);
			} else {
				hints.Add("");
			}
		} else {
			hints.Add("");
			hints.Add("");
		}
		
		return lInfo;
	}
	public virtual void nextOnline (){
		// Setting loading makes end() ignore calls while restart() rebuilds the level from the
		// freshly loaded objects.
		loading = true;
		Passed.nextOnline();
		objects = loadLevelFile();
		StartCoroutine(restart());
	}
	public virtual void prevOnline (){
		loading = true;
		Passed.prevOnline();
		objects = loadLevelFile();
		StartCoroutine(restart());
	}
	
	//Tutorial self events!
	public virtual void passE (int i) {
		if (tutSc != null) tutSc.@event(i);
	}
	
	/// <summary>
	/// Overwrites fields 2 to 4 of the world 10 save. It needs a file with at least five fields,
	/// like the one end() writes on a world 10 win. ratedT marks the rating as saved until
	/// clearLevel resets it.
	/// </summary>
	public virtual void saveRating (){
		var path = (""+Application.dataPath+"/uData/Saves/World10/"+Passed.lvID);
		var ret = File.ReadAllText(path);
		var retar = ret.Split(" "[0]);
		
		retar[2] = rating.ToString();
		retar[3] = rated.ToString();
		retar[4] = diff.ToString();
		
		ret = string.Join(" ", retar);
		File.WriteAllText(path, ret);
		
		oldRating = rating;
		oldDif = diff;
		
		ratedT = true;
	}
	
	/// <summary>
	/// In gameMode 0 a non-empty multi-select list takes priority over infoObj. In other modes only
	/// the object at the current index of selects counts.
	/// </summary>
	public virtual bool isSelected (Transform n){
		if (gameMode == 0) {
			if (mSelList.Count > 0) {
				return mSelList.IndexOf(n) >= 0;
			} else {
				return infoObj == n;
			}
		} else {
			if (selected < selects.Count) {
				return selects[selected] == n;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Falls back to the controller's own transform so callers never get null when nothing is
	/// selectable.
	/// </summary>
	public virtual Transform getSelected () {
		if (selects.Count > 0) {
			return selects[selected];
		}
		
		return transform;
	}
	
	public virtual void addSelectable (Transform n){
		selects.Add(n);
	}
	
	/// <summary>
	/// Finds the largest remaining goal in ten-thousandths of mass. Example: goal 0.5 and mass 0.3
	/// give 2000. Because both maxima start at 0, negative gaps count as 0. maxGoal becomes 10 when
	/// it stays 0, then is passed to every moon and collectible ring.
	/// </summary>
	public virtual void reMaxGoal (){
		var planets = GameObject.FindGameObjectsWithTag("Planet");
		var moons = GameObject.FindGameObjectsWithTag("Moon");
		
		maxGoal = 0;
		maxGoalP = 0;
		
        foreach (var n in planets) {
		  maxGoalP = Mathf.Max(maxGoalP, Mathf.RoundToInt(1000*10*(((PlanetScript)n.GetComponent(typeof(PlanetScript))).goalMass - n.rigidbody.mass)));
        }
        foreach (var moon in moons) {
		  maxGoal = Mathf.Max(maxGoal, Mathf.RoundToInt(1000*10*(((MoonScript)moon.GetComponent(typeof(MoonScript))).goalWeight - moon.rigidbody.mass)));
        }
		
		if (maxGoal == 0) {
			maxGoal = 10;
		}
		
		reMoonsR();
		reCollectsR();
	}
	
	public virtual void reMoonsR (){
		var moons = GameObject.FindGameObjectsWithTag("Moon");
		
		foreach (var n in moons) {
			((MoonScript)n.GetComponent(typeof(MoonScript))).setCRing(maxGoal);
		}
	}
	
	public virtual void reCollectsR (){
		var collects = GameObject.FindGameObjectsWithTag("Collectible");
		
		foreach (var n in collects) {
			((CollectScript)n.GetComponent(typeof(CollectScript))).setCRing(maxGoal);
		}
	}
	
	/// <summary>
	/// Syncs infoObj's current state into its line, keeps the joined line in s, then nulls the line
	/// rather than removing it so other objects' objId indexes stay valid. With h set, the line is
	/// recorded in hist as event 32.
	/// </summary>
	public virtual void delIO(bool h) {
		if (infoObj != null) {
			string s = null;
			
			switch (ioType) {
			case 0:
        updateObjData(infoObj, 0);
				s = string.Join(" ", objects[((PlanetScript)infoObj.GetComponent(typeof(PlanetScript))).objId]);
				objects[((PlanetScript)infoObj.GetComponent(typeof(PlanetScript))).objId] = null;
				selects.Remove(infoObj);
				break;
			case 1:
        updateObjData(infoObj, 1);
				s = string.Join(" ", objects[((MoonScript)infoObj.GetComponent(typeof(MoonScript))).objId]);
				objects[((MoonScript)infoObj.GetComponent(typeof(MoonScript))).objId] = null;
				selects.Remove(infoObj);
				break;
			case 2:
        updateObjData(infoObj, 2);
				var cs = (CollectScript)infoObj.GetComponent(typeof(CollectScript));
				// A type 5 pair shares one line, stored under the entrance. Deleting either half
				// nulls that line and destroys the partner as well.
				s = string.Join(" ", objects[(cs.type == 5 && cs.amExit ? (CollectScript)cs.exit.GetComponent(typeof(CollectScript)) : cs).objId]);
				
				if (((CollectScript)infoObj.GetComponent(typeof(CollectScript))).type == 5) {
					if (((CollectScript)infoObj.GetComponent(typeof(CollectScript))).amExit) {
						var t = ((CollectScript)infoObj.GetComponent(typeof(CollectScript))).exit;
						
						objects[((CollectScript)t.GetComponent(typeof(CollectScript))).objId] = null;
						Destroy(t.gameObject);
					} else {
						objects[((CollectScript)infoObj.GetComponent(typeof(CollectScript))).objId] = null;
						var t = ((CollectScript)infoObj.GetComponent(typeof(CollectScript))).exit;
						
						Destroy(t.gameObject);
					}
				} else {
					objects[((CollectScript)infoObj.GetComponent(typeof(CollectScript))).objId] = null;
				}
          break;
			}
			
			if (h) hist.addE(hio, 32, new string[]{s}, new Vector3[]{Vector3.zero});
			
			Destroy(infoObj.gameObject);
			infoWin = false;
		}
	}
	
	/// <summary>
	/// Planet and moon arrays share fields 1 to 9: target, velocity, mass, scale, spin, selectable
	/// and name. The fields after that depend on the type. Values are written with InvariantCulture
	/// so decimals always use '.'. A missing (nulled) line is left untouched.
	/// </summary>
	public virtual void updateObjData (Transform t, int type) {
		string[] a;
		Vector3 p;
		if (type == 0) {
			var ps = (PlanetScript)t.GetComponent(typeof(PlanetScript));
			a = objects[ps.objId];
			if (a == null) return;
			p = ps.target;
			a[7] = ps.rotationalV.ToString(CultureInfo.InvariantCulture);
			a[8] = ps.selectable ? "1" : "0";
			a[9] = t.name;
			a[10] = ps.goalMass.ToString(CultureInfo.InvariantCulture);
			a[11] = ps.texture.ToString();
			a[12] = ps.pTy.ToString();
			a[13] = ps.isStatic ? "1" : "0";
		} else if (type == 1) {
			var ms = (MoonScript)t.GetComponent(typeof(MoonScript));
			a = objects[ms.objId];
			if (a == null) return;
			p = ms.target;
			a[7] = ms.rotationalV.ToString(CultureInfo.InvariantCulture);
			a[8] = ms.selectable ? "1" : "0";
			a[9] = t.name;
			a[10] = ms.fuel.ToString();
			a[11] = ms.texture.ToString();
			a[12] = ms.goalWeight.ToString(CultureInfo.InvariantCulture);
		} else if (type == 2) {
			var cs = (CollectScript)t.GetComponent(typeof(CollectScript));
			// An exit is redirected to its entrance, because the pair's data lives on the
			// entrance's line.
			if (cs.amExit) {
				t = cs.exit;
				cs = (CollectScript)t.GetComponent(typeof(CollectScript));
			}
			a = objects[cs.objId];
			if (a == null) return;
			// Collectible fields start one slot earlier and store mass times 10000. Scale and the
			// boost or exit target are written only when the array is long enough.
			a[2] = cs.target.x.ToString(CultureInfo.InvariantCulture);
			a[3] = cs.target.y.ToString(CultureInfo.InvariantCulture);
			a[4] = t.rigidbody.velocity.x.ToString(CultureInfo.InvariantCulture);
			a[5] = t.rigidbody.velocity.y.ToString(CultureInfo.InvariantCulture);
			a[6] = (t.rigidbody.mass*10000).ToString(CultureInfo.InvariantCulture);
			a[7] = cs.isStatic ? "1" : "0";
			a[8] = t.name;
			if (a.Length > 9) a[9] = t.localScale.x.ToString(CultureInfo.InvariantCulture);
			Vector2 b = cs.boost;
			// For types 5 and 7, fields 10 and 11 hold the partner's target instead of the boost.
			if (cs.type == 5 || cs.type == 7) b = ((CollectScript)cs.exit.GetComponent(typeof(CollectScript))).target;
			if (cs.type >= 4 && a.Length > 11) {
				a[10] = b.x.ToString(CultureInfo.InvariantCulture);
				a[11] = b.y.ToString(CultureInfo.InvariantCulture);
			}
			return;
		} else {
			// Any other type rebuilds the level settings line, tagged "3". Flags are concatenated,
			// for example "10" for staticCam on and selectAll off.
			a = new string[] {"3", tool.ToString(), (staticCam ? "1" : "0")+(selectAll ? "1" : "0"), timeLim.ToString(), velMax.ToString(CultureInfo.InvariantCulture)+(mFusion ? "1" : "0"), bgTex+"."+musicT, saveRot ? setGR.x.ToString(CultureInfo.InvariantCulture)+","+setGR.y.ToString(CultureInfo.InvariantCulture) : "0", fbar.maxfuel.ToString(), (useLvTime ? timeSpd : -1).ToString(CultureInfo.InvariantCulture), (useLvCam ? camZoom : -1).ToString(CultureInfo.InvariantCulture), id.ToString(), bordWidth.ToString(), bordHeight.ToString()};
			for (var i = 0; i < objects.Count; i++) {
				// Replaces the first existing line whose tag is above 2, skipping deleted and
				// blank lines. A line is appended only when none matches.
				if (objects[i] != null && objects[i][0] != "" && int.Parse(objects[i][0]) > 2) {
					objects[i] = a;
					return;
				}
			}
			objects.Add(a);
			return;
		}
		a[1] = p.x.ToString(CultureInfo.InvariantCulture);
		a[2] = p.y.ToString(CultureInfo.InvariantCulture);
		a[3] = t.rigidbody.velocity.x.ToString(CultureInfo.InvariantCulture);
		a[4] = t.rigidbody.velocity.y.ToString(CultureInfo.InvariantCulture);
		a[5] = t.rigidbody.mass.ToString(CultureInfo.InvariantCulture);
		a[6] = t.localScale.x.ToString(CultureInfo.InvariantCulture);
	}
	
	public virtual void multSel (Vector2 a, Vector2 b) {
        // The rect's x comes from the left corner and its y from the upper corner.
        Rect r = new Rect(a.x>=b.x?b.x:a.x, a.y<=b.y?b.y:a.y, Mathf.Abs(a.x-b.x), Mathf.Abs(a.y-b.y));
		
		// The current single selection is carried into the multi-selection before the box is
		// applied.
		if (infoObj != null) {
			mSelList.Add(infoObj);
		}
		
		var l = GameObject.FindGameObjectsWithTag("Planet");
		
		foreach (var n in l) {
			if (!rContains(r, n.transform.position)) {
				continue;
			}
			
			addSel(n.transform);
		}
		
		l = GameObject.FindGameObjectsWithTag("Moon");
		
		foreach (var n in l) {
			if (!rContains(r, n.transform.position)) {
				continue;
			}
			
			addSel(n.transform);
		}
		
		l = GameObject.FindGameObjectsWithTag("Collectible");
		
		foreach (var n in l) {
			if (!rContains(r, n.transform.position)) {
				continue;
			}
			
			addSel(n.transform);
		}
		
		// When anything is selected, the info window closes and the centre is recomputed.
		if (mSelList.Count > 0) {
			infoWin = false;
			calcMAv();
		}
	}
	
	/// <summary>
	/// Removing first avoids duplicates and moves a re-added object to the end of the list.
	/// </summary>
	public virtual void addSel (Transform n) {
		mSelList.Remove(n);
		mSelList.Add(n);
	}
	
	/// <summary>
	/// Moves infoObj into the list and then toggles n, leaving the selection list-only. If n is
	/// infoObj, the two steps cancel out.
	/// </summary>
	public virtual void addInfSel (Transform n) {
        if (infoObj != null) mSelList.Add(infoObj);
		addRemSel(n);
		infoObj = null;
	}

	public virtual void addRemSel (Transform n) {
		// Remove returns false when n is absent, so this toggles membership. The centre is
		// refreshed only with two or more objects.
		if (!mSelList.Remove(n)) mSelList.Add(n);
		if (mSelList.Count >= 2) {
			calcMAv();
		}
	}
	
	/// <summary>
	/// mSelAv is the plain mean of the selected positions. Rotation and the multi-select tools use
	/// it as the pivot.
	/// </summary>
	public virtual void calcMAv () {
		mSelAv = Vector2.zero;
		
		foreach (Transform t in mSelList) {
			mSelAv += (Vector2)t.position;
		}
		
		mSelAv *= (1f/mSelList.Count);
	}
	
	public virtual void clearMSel () {
		mSelList.Clear();
	}
    
    /// <summary>
    /// Shifts each object's target by mv and lets vArr refresh it. Anything without a PlanetScript
    /// or MoonScript is treated as a collectible.
    /// </summary>
    public virtual void moveSel(Vector2 mv) {
        foreach (Transform o in mSelList) {
			
			if (((PlanetScript)o.GetComponent(typeof(PlanetScript))) != null) {
				var o2 = ((PlanetScript)o.GetComponent(typeof(PlanetScript)));
				o2.target = o2.target+(Vector3)mv;
				o2.vArr();
			} else if (((MoonScript)o.GetComponent(typeof(MoonScript))) != null) {
				var o2 = ((MoonScript)o.GetComponent(typeof(MoonScript)));
				o2.target = o2.target+(Vector3)mv;
				o2.vArr();
			} else {
				var o2 = ((CollectScript)o.GetComponent(typeof(CollectScript)));
				o2.target = o2.target+(Vector3)mv;
				o2.vArr();
			}
        }
		
		calcMAv();
    }
	
	/// <summary>
	/// Steps by 360 until the magnitude is at most 360, so 725 becomes 5, -400 becomes -40, and 360
	/// stays 360.
	/// </summary>
	public virtual float fixAng (float a) {
		while (Mathf.Abs(a) > 360) {
			if (a > 0) {
				a-= 360;
			} else {
				a+= 360;
			}
		}
		
		return a;
	}
	
	/// <summary>
	/// Orbits each position around mSelAv by ang degrees about the z axis, then restores the
	/// object's own angles so only its position changes. The mean is unchanged, so the centre is
	/// not recomputed.
	/// </summary>
	public virtual void rotateSel (float ang) {
        foreach (Transform o in mSelList) {
			var rot = o.localEulerAngles;
			o.RotateAround(mSelAv, Vector3.forward, ang);
			o.localEulerAngles = rot;
            		
        	if (((PlanetScript)o.GetComponent(typeof(PlanetScript))) != null) {
				var o2 = ((PlanetScript)o.GetComponent(typeof(PlanetScript)));
				o2.target = o.position;
				o2.vArr();
			} else if (((MoonScript)o.GetComponent(typeof(MoonScript))) != null) {
				var o2 = ((MoonScript)o.GetComponent(typeof(MoonScript)));
				o2.target = o.position;
				o2.vArr();
			} else {
				var o2 = ((CollectScript)o.GetComponent(typeof(CollectScript)));
				o2.target = o.position;
				o2.vArr();
			}
        }
	}
	
	/// <summary>
	/// Sets velocity v scaled by velMax / 15, so velMax 30 doubles v. Static planets and
	/// collectibles keep their velocity, but moons are always set.
	/// </summary>
	public virtual void setVSel (Vector2 v) {
        foreach (Transform o in mSelList) {
			if (((PlanetScript)o.GetComponent(typeof(PlanetScript))) != null) {
				var o2 = (PlanetScript)o.GetComponent(typeof(PlanetScript));
				if (!o2.isStatic) {
					o.rigidbody.velocity = v*(velMax/15f);
					o2.vArr();
				}
			} else if (((MoonScript)o.GetComponent(typeof(MoonScript))) != null) {
				var o2 = (MoonScript)o.GetComponent(typeof(MoonScript));
				o.rigidbody.velocity = v*(velMax/15f);
				o2.vArr();
			} else {
				var o2 = (CollectScript)o.GetComponent(typeof(CollectScript));
				if (!o2.isStatic) {
					o.rigidbody.velocity = v*(velMax/15f);
					o2.vArr();
				}
			}
        }
	}
}
