/*
 * Draws the level screen's immediate-mode GUI on every OnGUI call, with the branch picked by
 * gameMode: editor and play controls when 0, a sound and sensitivity options panel when -1, only
 * the exit window when 2, and end-of-level prompts plus rating stars when 3. In edit mode the
 * widgets write straight into the controller's shared fields (tool, fuel, bounds, time, zoom,
 * velocity), and each change is first pushed to hist with the old value, so undo entries hold what
 * was there before. Clicks that open a panel call closeWindows first, then set the flag that the
 * window section near the end reads. The loading overlay and error line come after every mode
 * branch, so they draw over everything else.
 */
using UnityEngine;

using System;



using System.Collections.Generic;




public partial class LevelController: MonoBehaviour {

	/// <summary>
	/// Runs several times per frame, once per GUI event, so every widget and check below repeats on
	/// each event.
	/// </summary>
	public virtual void OnGUI() {

		// With showGUI off, nothing is drawn, not even the loading overlay or error line.
		if (!showGUI) {

			return;

		}

		// While a fade is dark or still running, all widgets take opacity 1 - fade.alpha; for
		// example, fade.alpha 0.25 draws the GUI at 0.75.
		if (fade.dark || !(fade.completed)) {

			GUI.color = new Color(1, 1, 1, 1 - fade.alpha);

		}

		GUI.skin = gameSkin;

		int plusX;

		int plusY;

		if (gameMode == 0) {

			// Tab selects all text in the focused text field, and Return or keypad Enter clears
			// keyboard focus, which ends editing of that field.
			if (Event.current.keyCode == KeyCode.Tab) {

				var txt = GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl) as TextEditor;

				txt.SelectAll();

			} else if (Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter) {

				GUI.FocusControl(String.Empty);

			}

			if (!(edit) && tool != 0) {

				GUI.Label(new Rect(Screen.width / 2f - 150, 50, 300, 40), "+Press SPACE to begin!;", GUI.skin.customStyles[0]);

			}

			// Tagged objects are looked up on every call, and their counts size the scroll content
			// at 10 + 30 px per button; 3 planets and 2 moons give 160 px inside the 140 px view,
			// so it scrolls.
			var stars = GameObject.FindGameObjectsWithTag("Planet");

			var moons = GameObject.FindGameObjectsWithTag("Moon");

			if (edit) {

				pmScrollVec = GUI.BeginScrollView(new Rect(Screen.width - 115, 50, 110, 140), pmScrollVec, new Rect(0, 0, 90, 10 + (stars.Length + moons.Length) * 30));

				plusX = 5;

				plusY = 5;

				// A planet click centers the camera on it, closes any open window, clears the
				// multi-selection and makes it the single info object with ioType 0; the moon loop
				// does the same with ioType 1, and ioType later picks the highlight size.
				foreach (GameObject star in stars) {

					if (GUI.Button(new Rect(plusX, plusY, 80, 25), star.name)) {

						buttonSound();

						camSc.targetPt(star.transform.position);

						closeWindows();

						 clearMSel();

						infoObj = star.transform;

						hio.Clear();

						hio.Add(star.transform);

						infoWin = true;

						ioType = 0;

						loadInfoObjStr();

					}

					// plusY carries over from this loop into the moon loop, so moon buttons
					// continue below the planet buttons in the same scroll view.
					plusY += 30;

				}

				foreach (GameObject moon in moons) {

					if (GUI.Button(new Rect(plusX, plusY, 80, 25), moon.name)) {

						buttonSound();

						camSc.targetPt(moon.transform.position);

						closeWindows();

						 clearMSel();

						infoObj = moon.transform;

						hio.Clear();

						hio.Add(moon.transform);

						infoWin = true;

						ioType = 1;

						loadInfoObjStr();

					}

					plusY += 30;

				}

				GUI.EndScrollView();

			}

			var mPos = Vector3.zero;

			// reVar is raised when Max Velocity changes further down, and is lowered here on the
			// next call.
			if (reVar) {

				reVar = false;

			}

			// The invert toggle appears only for tools 1 and 2, in a different spot in edit mode
			// than in play.
			if (tool == 2 || tool == 1) {

				if (!(edit)) {

					Passed.inv = GUI.Toggle(new Rect(200, 47, 120, 40), Passed.inv, "  Invert");

				} else {

					Passed.inv = GUI.Toggle(new Rect(50, 55, 70, 40), Passed.inv, "  Invert");

				}

			}

			if (edit) {

				// The two hint buttons differ only in the hint index (0 or 1); each centers a
				// 400x200 hint window and sets holdDrag.
				if (GUI.Button(new Rect(Screen.width - 60, Screen.height - 370, 50, 50), String.Empty, GUI.skin.customStyles[28])) {

					buttonSound();

					hint = 0;

					closeWindows();

					hintWinRect = new Rect(Screen.width / 2f - 200, Screen.height / 2f - 100, 400, 200);

					hintWin = true;

					holdDrag = true;

				}

				if (GUI.Button(new Rect(Screen.width - 60, Screen.height - 300, 50, 50), String.Empty, GUI.skin.customStyles[29])) {

					buttonSound();

					hint = 1;

					closeWindows();

					hintWinRect = new Rect(Screen.width / 2f - 200, Screen.height / 2f - 100, 400, 200);

					hintWin = true;

					holdDrag = true;

				}

				if (GUI.Button(new Rect(Screen.width - 60, Screen.height - 440, 50, 50), String.Empty, GUI.skin.customStyles[27])) {

					closeWindows();

					buttonPress(1);

				}

				if (GUI.Button(new Rect(Screen.width - 60, Screen.height - 230, 50, 50), String.Empty, GUI.skin.customStyles[30])) {

					closeWindows();

					subWinRect = new Rect(Screen.width / 2f - 200, Screen.height / 2f - 100, 400, 200);

					submitWin = true;

					holdDrag = true;

				}

				// Saving runs as a coroutine, so it can span frames while the GUI keeps drawing.
				if (GUI.Button(new Rect(Screen.width - 60, Screen.height - 510, 50, 50), String.Empty, GUI.skin.customStyles[26])) {

					buttonSound();

					StartCoroutine(saveLevel(0));

				}

			}

			if (mFusion) {

				GUI.Label(new Rect(300, 50, 75, 75), mFusTex);

			}

			if (Passed.edit) {

				// GUI.changed is cleared first so that only a click on the Edit toggle itself
				// updates chatter.editHide.
				GUI.changed = false;

				edit = GUI.Toggle(new Rect(45, 115, 80, 25), edit, "Edit [E]");

				if (GUI.changed) {

					chatter.editHide = edit;

				}

			}

			if (edit) {

				// Draws the drag-selection box from mSelPt to the mouse. Both screen points have a
				// bottom-left origin, so y is flipped to GUI space, and the rect takes the smaller
				// corner and absolute sizes. Example: anchor (100, 300) and mouse (60, 350) in GUI
				// space give x 60, y 300, width 40, height 50.
				if (setpt1) {

					var rp = cam.WorldToScreenPoint(mSelPt);

					rp = new Vector2(0, Screen.height) - new Vector2(-rp.x, rp.y);

					var selRect = new Rect((rp.x >= Input.mousePosition.x) ? Input.mousePosition.x : rp.x, (rp.y >= Screen.height - Input.mousePosition.y) ? Screen.height - Input.mousePosition.y : rp.y, Mathf.Abs(rp.x - Input.mousePosition.x), Mathf.Abs(rp.y - (Screen.height - Input.mousePosition.y)));

					GUI.Box(selRect, String.Empty, GUI.skin.customStyles[13]);

				}

				// The scale is 13.5 / orthographicSize: 1 at size 13.5 and 0.5 at size 27, so
				// highlights shrink as the camera zooms out.
				var zoomScale = 1 / (Camera.main.orthographicSize / 13.5f);

				float selSize;

				if (mSelList.Count > 0) {

					// The highlight side is the larger of a floor and a scaled size, then zoomed
					// and rounded; a planet with localScale.x 2 at zoom 1 gets max(40, 80) = 80
					// px. Planets use localScale, while moons and other objects use lossyScale.
					foreach (Transform t in mSelList) {

						mPos = cam.WorldToScreenPoint(t.position);

						mPos = new Vector2(0, Screen.height) + new Vector2(mPos.x, -mPos.y);

						if (t.GetComponent<PlanetScript>() != null) {

							selSize = Mathf.Round(Mathf.Max(40.0f, 40.0f * t.localScale.x) * zoomScale);

						} else if (t.GetComponent<MoonScript>() != null) {

							selSize = Mathf.Round(Mathf.Max(50.0f, t.lossyScale.x * 50) * zoomScale);

						} else {

							selSize = Mathf.Round(Mathf.Max(40.0f, t.lossyScale.x * 20) * zoomScale);

						}

						GUI.Label(new Rect(mPos.x - selSize / 2, mPos.y - selSize / 2, selSize, selSize), selTex, GUI.skin.customStyles[10]);

					}

				} else if (infoObj != null) {

					mPos = cam.WorldToScreenPoint(infoObj.transform.position);

					mPos = new Vector2(0, Screen.height) + new Vector2(mPos.x, -mPos.y);

					if (ioType == 0) {

						selSize = Mathf.Round(Mathf.Max(40.0f, infoObj.transform.lossyScale.x * 40.0f) * zoomScale);

					} else if (ioType == 1) {

						selSize = Mathf.Round(Mathf.Max(50.0f, infoObj.transform.lossyScale.x * 50.0f) * zoomScale);

					} else {

						selSize = Mathf.Round(Mathf.Max(40.0f, infoObj.transform.lossyScale.x * 20.0f) * zoomScale);

					}

					GUI.Label(new Rect(mPos.x - selSize / 2, mPos.y - selSize / 2, selSize, selSize), selTex, GUI.skin.customStyles[10]);

				}

				toolSel.popDownMenu();

				// On a tool change, an undo entry of type 24 stores the previous tool in the
				// vector's x before the switch. The fuel bar shows for any tool above 0 except 4,
				// 9, 12 and 13. The icon loads from Resources at "Tools/<tool>", and toolNames
				// must have an entry at that index.
				if (tool != toolSel.getVal()) {

					hist.addE(new List<Transform>(), 24, new string[]{String.Empty}, new Vector3[]{new Vector3(tool, 0, 0)});

					tool = toolSel.getVal();

					if (tool > 0 && tool != 4 && tool != 9 && tool != 13 && tool != 12) {

						fbar.show();

					} else {

						fbar.hide();

					}

					curToolTex = (Texture2D)Resources.Load("Tools/" + tool, typeof(Texture2D));

					top.setTool(curToolTex, toolNames[tool]);

				}

				if (tool > 0 && tool != 4 && tool != 9 && tool != 13 && tool != 12) {

					GUI.changed = false;

					GUI.Label(new Rect(245, 50, 40, 25), "X");

					fuelString = GUI.TextField(new Rect(260, 49, 50, 25), fuelString);

					if (GUI.changed) {

						// An undo entry with the old maxFuel is added unless curAction is already
						// 25 and hist.lastT() returns "Lev"; the other level fields use the same
						// check with their own codes.
						if (curAction != 25 || hist.lastT() != "Lev") {

							hist.addE(new List<Transform>(), 25, new string[]{maxFuel.ToString()}, new Vector3[]{new Vector3(maxFuel, 0, 0)});

						}

						// Int32.TryParse writes 0 when it fails, so an empty or non-numeric field
						// sets fuel and maxFuel to 0.
						Int32.TryParse(fuelString, out fuel);

						maxFuel = fuel;

						fbar.setF(fuel);

					}

				}

				if (GUI.Button(new Rect(10, 140, 100, 100), String.Empty, GUI.skin.customStyles[22])) {

					// Both branches close windows; opening also hides the tool menu, so this
					// button toggles the options panel.
					if (showLevelOpts) {

						closeWindows();

					} else {

						closeWindows();

						toolSel.hide();

						showLevelOpts = true;

					}

				}

				if (showLevelOpts) {

					GUI.Box(new Rect(120, 120, 350, 200), String.Empty);

					GUI.changed = false;

					GUI.Label(new Rect(130, 130, 120, 25), "Level Width: ");

					bwStr = GUI.TextField(new Rect(250, 130, 40, 25), bwStr, 5);

					GUI.Label(new Rect(130, 160, 120, 25), "Level Height: ");

					bhStr = GUI.TextField(new Rect(250, 160, 40, 25), bhStr, 5);

					if (GUI.changed) {

						if (curAction != 29 || hist.lastT() != "Lev") {

							hist.addE(new List<Transform>(), 29, new string[]{bordWidth.ToString(), bordHeight.ToString()}, new Vector3[]{new Vector3(bordWidth, bordHeight, 0)});

						}

						{

							// The old sizes are kept because a failed TryParse writes 0. Each
							// field falls back on its own, and setBounds runs if at least one
							// parsed; width "abc" and height "40" keep the old width and set
							// height 40.
							var rw = bordWidth;

							var rh = bordHeight;

							var bwOk = Int32.TryParse(bwStr, out bordWidth);

							var bhOk = Int32.TryParse(bhStr, out bordHeight);

							bordWidth = bwOk ? bordWidth : rw;

							bordHeight = bhOk ? bordHeight : rh;

							if (bhOk || bwOk) {

								setBounds();

							}

						}

					}

					GUI.Label(new Rect(130, 190, 120, 25), "Time Limit:");

					GUI.changed = false;

					timeString = GUI.TextField(new Rect(250, 190, 50, 25), timeString);

					if (GUI.changed) {

						if (curAction != 20 || hist.lastT() != "Lev") {

							hist.addE(new List<Transform>(), 20, new string[]{timeLim.ToString()}, new Vector3[]{new Vector3(timeLim, 0, 0)});

						}

						// As with fuel, a failed parse leaves timeLim at 0.
						Int32.TryParse(timeString, out timeLim);

					}

					GUI.Label(new Rect(130, 220, 100, 25), "Time Scale:");

					GUI.changed = false;

					timeScStr = GUI.TextField(new Rect(250, 220, 50, 25), timeScStr);

					if (GUI.changed) {

						// The undo entry and useLvTime happen only on a successful parse. A value
						// that isn't above 0 (for example "0", "-1" or NaN) then reverts to the
						// previous speed, though the entry has already been recorded.
						var rSpd = timeSpd;

						if (float.TryParse(timeScStr, out timeSpd)) {

							if (curAction != 21 || hist.lastT() != "Lev") {

								hist.addE(new List<Transform>(), 21, new string[]{rSpd.ToString()}, new Vector3[]{new Vector3(rSpd, 0, 0)});

							}

							useLvTime = true;

							if (!(timeSpd > 0)) {

								timeSpd = rSpd;

							}

						} else {

							timeSpd = rSpd;

						}

					}

					GUI.Label(new Rect(130, 250, 120, 25), "Camera Zoom:");

					GUI.changed = false;

					camStr = GUI.TextField(new Rect(250, 250, 50, 25), camStr);

					if (GUI.changed) {

						var rZoom = camZoom;

						// Same pattern as time scale; the accepted zoom goes to the camera
						// negated, via setZ(-camZoom).
						if (float.TryParse(camStr, out camZoom)) {

							if (curAction != 22 || hist.lastT() != "Lev") {

								hist.addE(new List<Transform>(), 22, new string[]{rZoom.ToString()}, new Vector3[]{new Vector3(rZoom, 0, 0)});

							}

							useLvCam = true;

							if (!(camZoom > 0)) {

								camZoom = rZoom;

							}

							camSc.setZ(-camZoom);

						} else {

							camZoom = rZoom;

						}

					}

					GUI.Label(new Rect(130, 280, 100, 25), "Max Velocity:");

					GUI.changed = false;

					vmStr = GUI.TextField(new Rect(250, 280, 50, 25), vmStr);

					if (GUI.changed) {

						var rVel = velMax;

						if (float.TryParse(vmStr, out velMax)) {

							if (curAction != 23 || hist.lastT() != "Lev") {

								hist.addE(new List<Transform>(), 23, new string[]{rVel.ToString()}, new Vector3[]{new Vector3(rVel, 0, 0)});

							}

							if (!(velMax > 0)) {

								velMax = rVel;

							}

							// velSc follows velMax at one twentieth, so 40 gives 2; reVar flags
							// the change for the next call.
							velSc = velMax / 20.0f;

							reVar = true;

						} else {

							velMax = rVel;

						}

					}

					invincible = GUI.Toggle(new Rect(330, 130, 80, 25), invincible, "Invincible");

					// The grid toggle reads and writes the renderer's enabled flag directly, so
					// the checkbox always shows the grid's real state.
					grid.renderer.enabled = GUI.Toggle(new Rect(330, 160, 80, 25), grid.renderer.enabled, "Grid [G]");

					selectAll = GUI.Toggle(new Rect(330, 190, 80, 25), selectAll, "selectAll");

					staticCam = GUI.Toggle(new Rect(330, 220, 100, 25), staticCam, "staticCam");

					GUI.changed = false;

					saveRot = GUI.Toggle(new Rect(330, 250, 100, 25), saveRot, "Set Rotation");

					if (GUI.changed) {

						// Turning Set Rotation on snapshots global_rotation into setGR; turning it
						// off stores (0, 0, -1).
						if (saveRot) {

							setGR = global_rotation;

						} else {

							setGR = new Vector3(0, 0, -1);

						}

					}

					if (GUI.Button(new Rect(330, 280, 80, 25), "Edit Music")) {

						buttonSound();

						// Before opening the music picker, an undo entry of type 28 records musicT
						// and oldMusic.
						hist.addE(new List<Transform>(), 28, new string[]{String.Empty}, new Vector3[]{new Vector3(musicT, oldMusic, 0)});

						closeWindows();

						texType = 3;

						texWin = true;

					}

				}

				if (tyWin) {

					GUI.Box(tyWinRect, String.Empty);

					addTM.popDownMenu();

					// When the category menu changes, the sub-menu is refilled from Passed for
					// category 0, 1 or 2 at (260, 255); any other value leaves the sub-menu as it
					// was.
					if (addT != addTM.getVal()) {

						addT = addTM.getVal();

						var newType = addT;

						if (newType == 0) {

							subTM.setVars(new Vector2(260, 255), Passed.getVals(0), Passed.getNames(0), String.Empty);

						} else {

							if (newType == 1) {

								subTM.setVars(new Vector2(260, 255), Passed.getVals(1), Passed.getNames(1), String.Empty);

							} else {

								if (newType == 2) {

									subTM.setVars(new Vector2(260, 255), Passed.getVals(2), Passed.getNames(2), String.Empty);

								}

							}

						}

					}

					subTM.popDownMenu();

					if (subT != subTM.getVal()) {

						subT = subTM.getVal();

					}

					var addType = addT;

					// The same ccStatic flag is labelled "Selectable" for category 1 and "Static"
					// for 0 and 2; other categories show no toggle.
					if (addType == 0) {

						ccStatic = GUI.Toggle(new Rect(390, 255, 80, 30), ccStatic, "Static");

					} else {

						if (addType == 1) {

							ccStatic = GUI.Toggle(new Rect(390, 255, 80, 30), ccStatic, "Selectable");

						} else {

							if (addType == 2) {

								ccStatic = GUI.Toggle(new Rect(390, 255, 80, 30), ccStatic, "Static");

							}

						}

					}

				}

				if (GUI.Button(new Rect(10, 250, 100, 100), String.Empty, GUI.skin.customStyles[23])) {

					buttonSound();

					// The button toggles the add-object window, sets dragMode 3 when opening it,
					// and always hides level options.
					if (tyWin) {

						closeWindows();

					} else {

						closeWindows();

						tyWin = true;

						dragMode = 3;

					}

					showLevelOpts = false;

				}

				GUI.changed = false;

				var buts = new string[]{"+1; Position", "+2; Velocity", "+3; Rotation"};

				dragMode = GUI.SelectionGrid(new Rect(10, 360, 100, 90), dragMode, buts, 1);

				// Picking a drag mode while the add-object window is open closes the windows.
				if (GUI.changed && tyWin) {

					closeWindows();

				}

				// Collectibles use the same list layout as planets in a second scroll view to its
				// left; a click always centers the camera and selects the item with ioType 2.
				GameObject[] cols = GameObject.FindGameObjectsWithTag("Collectible");

				colScrollVec = GUI.BeginScrollView(new Rect(Screen.width - 220, 50, 110, 160), colScrollVec, new Rect(0, 0, 90, 10 + 30 * cols.Length));

				plusX = 5;

				plusY = 5;

				foreach (GameObject col in cols) {

					if (GUI.Button(new Rect(plusX, plusY, 80, 25), col.name)) {						

						buttonSound();

						camSc.targetPt(col.transform.position);

						if (edit) {

							infoObj = col.transform;

							hio.Clear();

							hio.Add(col.transform);

							closeWindows();

							 clearMSel();

							infoWin = true;

							ioType = 2;

							loadInfoObjStr();

						}

					}

					plusY += 30;

				}

				GUI.EndScrollView();

				GUI.changed = false;

				levName = GUI.TextField(new Rect(120, 10, 200, 30), levName, 50, GUI.skin.customStyles[32]);

				if (GUI.changed) {

					// Removes path and file-name characters, then each char in bannedChars, after
					// every edit; "my/level.v2" becomes "mylevelv2". The field caps input at 50
					// characters.
					var chars = new string[]{"/", "\\", ".", "\"", "~", "<", ">", ":", "?", "|", "*"};

					foreach (string ch in chars) {

						levName = levName.Replace(ch, String.Empty);

					}

					foreach (char c2 in bannedChars) {

						levName = levName.Replace(c2.ToString(), String.Empty);

					}

				}

			}

			if (infoWin) {

				// Window IDs stay distinct within this mode. Storing the returned rect keeps a
				// dragged window where the user left it on the next call.
				infoWinRect = GUI.Window(0, infoWinRect, infoWinHandler, String.Empty);

			}

			if (texWin) {

				texWinRect = GUI.Window(1, texWinRect, texWindow, String.Empty);

			}

			if (fieldWin) {

				fieldWinRect = GUI.Window(2, fieldWinRect, fieldWindow, "Edit Field");

			}

			if (hintWin) {

				hintWinRect = GUI.Window(4, hintWinRect, hintWindow, "Enter Text");

			}

			if (submitWin) {

				subWinRect = GUI.Window(5, subWinRect, subWindow, "Submit?");

			}

			if (exitWin) {

				exitWinRect = GUI.Window(6, exitWinRect, exitWindow, "Save Before exiting?");

			}

			if (confirmOverWin) {

				confWinRect = GUI.Window(7, confWinRect, confirmWindow, "Overwrite existing level of the same name?");

			}

		} else if (gameMode == -1) {

			GUI.Box(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 90, 400, 250), String.Empty);

			GUI.Box(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 90, 400, 250), String.Empty);

			GUI.Label(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 65, 80, 50), "Sound");

			GUI.Label(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 20, 80, 50), "Music");

			GUI.changed = false;

			// Both sliders range from 0 to 1, and a change applies to the audio sources at once,
			// before Confirm.
			sfVol = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 60, 200, 30), sfVol, 0.0f, 1.0f);

			mVol = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 15, 200, 30), mVol, 0.0f, 1.0f);

			if (GUI.changed) {

				music.volume = mVol;

				sounds.volume = sfVol;

			}

			Passed.inv = GUI.Toggle(new Rect(Screen.width / 2 - 80, Screen.height / 2 + 70, 200, 30), Passed.inv, "  Inverted Rockets ");

			// The percentage labels round with "0"; a volume of 0.456 shows "46".
			GUI.Label(new Rect(Screen.width / 2 + 115, Screen.height / 2 - 65, 80, 50), (sfVol * 100).ToString("0"));

			GUI.Label(new Rect(Screen.width / 2 + 115, Screen.height / 2 - 20, 80, 50), (mVol * 100).ToString("0"));

			GUI.Label(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 25, 80, 50), "Slide Sensitivity");

			GUI.changed = false;

			// Sensitivity runs from 0.5 to 2.0 and shows as a percentage with "##", so 1.0 reads
			// "100 %".
			mouseMult = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 30, 200, 30), mouseMult, 0.5f, 2.0f);

			GUI.Label(new Rect(Screen.width / 2 + 115, Screen.height / 2 + 25, 80, 50), (mouseMult * 100).ToString("##") + " %");

			if (GUI.Button(new Rect(Screen.width / 2 - 85, Screen.height / 2 + 110, 80, 30), "Confirm")) {

				// The int casts truncate, so 0.456 is stored as 45. The stored options are saved,
				// and the mode returns to the one held in oldGM.
				Passed.soundVol = (int)(sfVol * 100);

				Passed.musicVol = (int)(mVol * 100);

				Passed.mmult = (int)(mouseMult * 100);

				Passed.saveOpts();

				gameMode = oldGM;

				buttonSound();

			}

			if (GUI.Button(new Rect(Screen.width / 2 + 5, Screen.height / 2 + 110, 80, 30), "Cancel")) {

				// Cancel reloads the last stored values and reapplies the volumes, undoing the
				// live slider changes.
				sfVol = Passed.soundVol / 100.0f;

				mVol = Passed.musicVol / 100.0f;

				mouseMult = Passed.mmult / 100.0f;

				music.volume = mVol;

				sounds.volume = sfVol;

				gameMode = oldGM;

				buttonSound();

			}

		} else if (gameMode == 2) {

			plusX = (int)(Screen.width / 2f - 100);

			plusY = 205;

			// In this mode only the exit window is drawn, here with ID 0.
			if (exitWin) {

				exitWinRect = GUI.Window(0, exitWinRect, exitWindow, "Save Before exiting?");

			}

		} else if (gameMode == 3) {

			if (exitWin) {

				exitWinRect = GUI.Window(6, exitWinRect, exitWindow, "Save Before exiting?");

			}

			// Unless endCondition is 4, a restart prompt shows; at 4, the next-level prompt shows
			// only when nextLev is set.
			if (endCondition != 4) {

				GUI.Label(new Rect(Screen.width / 2f - 150, 50, 300, 40), "+Press SPACE to restart!;", GUI.skin.customStyles[0]);

			} else {

				if (nextLev) {

					GUI.Label(new Rect(Screen.width / 2f - 150, 50, 300, 40), "+Press -> for next level!;", GUI.skin.customStyles[0]);

				}

			}

			plusY = Screen.height - 280;

			if (endCondition == 4) {

				if (unlockWin) {

					unWinRect = GUI.Window(0, unWinRect, unlockWindow, "Congratulations!");

				}

				// In world 10 a finished level gets two rows of ten star buttons, for fun and for
				// difficulty. Stars 1 through the current value use the filled textures and the
				// rest the empty ones, alternating between the odd (1) and even (2) textures.
				// Clicking star i sets the value to i.
				if (curWorld == 10) {

					plusX = (int)(Screen.width / 2f - 130);

					plusY = (int)(Screen.height * 0.65f);

					GUI.Label(new Rect(plusX - 200, plusY, 45, 50), "Fun:", GUI.skin.customStyles[20]);

					GUI.Label(new Rect(plusX - 200, plusY + 50, 65, 50), "Difficulty:", GUI.skin.customStyles[20]);

					for (var i = 1; i < 11; i++) {

						if (i <= rating) {

							if (i % 2 == 0) {

								if (GUI.Button(new Rect(plusX + 25 * (i - 1), plusY, 25, 50), starF2, GUI.skin.customStyles[0])) {

									rating = i;

								}

							} else if (GUI.Button(new Rect(plusX + 25 * (i - 1), plusY, 25, 50), starF1, GUI.skin.customStyles[0])) {

								rating = i;

							}

						} else if (i % 2 == 0) {

							if (GUI.Button(new Rect(plusX + 25 * (i - 1), plusY, 25, 50), starE2, GUI.skin.customStyles[0])) {

								rating = i;

							}

						} else if (GUI.Button(new Rect(plusX + 25 * (i - 1), plusY, 25, 50), starE1, GUI.skin.customStyles[0])) {

							rating = i;

						}

					}

					plusY += 50;

					for (var j = 1; j < 11; j++) {

						// Changing difficulty clears ratedT, which hides the "Rating Submitted!"
						// label until a new result sets it.
						if (j <= diff) {

							if (j % 2 == 0) {

								if (GUI.Button(new Rect(plusX + 25 * (j - 1), plusY, 25, 50), starF2, GUI.skin.customStyles[0])) {

									diff = j;

									ratedT = false;

								}

							} else if (GUI.Button(new Rect(plusX + 25 * (j - 1), plusY, 25, 50), starF1, GUI.skin.customStyles[0])) {

								diff = j;

								ratedT = false;

							}

						} else if (j % 2 == 0) {

							if (GUI.Button(new Rect(plusX + 25 * (j - 1), plusY, 25, 50), starE2, GUI.skin.customStyles[0])) {

								diff = j;

								ratedT = false;

							}

						} else if (GUI.Button(new Rect(plusX + 25 * (j - 1), plusY, 25, 50), starE1, GUI.skin.customStyles[0])) {

							diff = j;

							ratedT = false;

						}

					}

					if (GUI.Button(new Rect(plusX + 280, plusY + 15, 80, 25), "Rate!")) {

						// The first submission clamps a negative difficulty to 0, calls rateLevel
						// and sets rated to 1. Later submissions call upRating with oldRating and
						// oldDif.
						if (rated == 0) {

							print("new rating");

							print(Passed.lvID);

							if (diff < 0) {

								diff = 0;

							}

						    StartCoroutine(Passed.rateLevel(this, rating, diff));
						    rated = 1;

						} else {

							print("up rating");

							print(Passed.lvID);

							StartCoroutine(Passed.upRating(this, rating, oldRating, diff, oldDif));

						}

					}

					if (ratedT) {

						GUI.Label(new Rect(plusX + 280, plusY - 45, 80, 60), "Rating Submitted!");

					}

				}

			} else {

				// plusY is Screen.height - 280 here, so the label sits at Screen.height - 10.
				GUI.Label(new Rect(Screen.width / 2f - 100, plusY + 270, 200, 100), "Try Again!", GUI.skin.customStyles[18]);

			}

		}

		// Drawn after every mode branch, so the full-screen box covers the rest of the GUI.
		if (loading) {

			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "LOADING...");

			GUI.Label(new Rect(Screen.width / 2 - 50, Screen.height / 2 - 20, 100, 40), "LOADING...");

		}

		// errorStr must not be null here; any non-empty text shows along the bottom edge.
		if (errorStr.Length > 0) {

			GUI.Label(new Rect(15, Screen.height - 30, 1000, 25), errorStr, GUI.skin.customStyles[14]);

		}

	}

}
