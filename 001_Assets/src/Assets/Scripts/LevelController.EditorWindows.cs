/*
 * Draws the contents of the editor and game windows and applies what the user enters in them. The
 * windows cover cycling planet, moon or background textures and music tracks, a one-line entry
 * field, the briefing and hint text, and the level submit dialog. Each window closes itself by
 * clearing its own flag (texWin, fieldWin, hintWin, submitWin) and setting holdDrag. fieldEnter
 * reads fieldString according to fieldType and ioType: ioType below 3 edits infoObj, while 3 and 4
 * edit every transform in mSelList. Mass, scale, rotational speed and moon goal edits push the old
 * values to hist before overwriting them. Two helpers randomize the scene rotation and background.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class LevelController : MonoBehaviour  {
	
	//Screens
	public virtual void texWindow (int id)
	{
		// texType 0 is planet, 1 moon, 2 background; any other value shows the music controls, and
		// the label shows the current texture name.
		if(texType <3){//Planet, Moon & BG
			if(texType ==2)
				GUI.Label(new Rect(10,20,180,25), BGTexs[bgTex].name);
			else if(texType ==0)
				GUI.Label(new Rect(10,20,180,25), PTexs[((PlanetScript)texObj.GetComponent(typeof(PlanetScript))).texture].name);
			else if(texType ==1)
				GUI.Label(new Rect(10,20,180,25), MTexs[((MoonScript)texObj.GetComponent(typeof(MoonScript))).texture].name);
			
			Texture2D curTex;
			// Prev steps the index back and wraps to the last entry, so with four textures index 0
			// becomes 3.
			if(GUI.Button(new Rect(10,50,80,25), "Prev")){
				buttonSound();
				if(texType ==2){
					bgTex--;
					if(bgTex <0)
						bgTex = BGTexs.Count -1;
					curTex = BGTexs[bgTex];
					// The background texture goes into bgMat's "_FrontTex" slot, not mainTexture.
					bgMat.SetTexture("_FrontTex", curTex);
				}
					
				else if(texType ==0){
					// The texture index lives on the PlanetScript, so each planet keeps its own
					// choice.
					PlanetScript ps = ((PlanetScript)texObj.GetComponent(typeof(PlanetScript)));
					ps.texture--;
					if(ps.texture < 0)
						ps.texture = PTexs.Count -1;
					curTex = PTexs[ps.texture];
					ps.face.renderer.material.mainTexture =curTex;
				}
				else if(texType ==1){
					MoonScript ms = ((MoonScript)texObj.GetComponent(typeof(MoonScript)));	
					ms.texture--;
					if(ms.texture < 0)
						ms.texture = MTexs.Count -1;
					curTex = MTexs[ms.texture];
					
					ms.sphere.renderer.material.mainTexture = curTex;
				}
			}
			// Next steps the index forward and wraps to 0 once it reaches Count.
			if(GUI.Button(new Rect(110,50,80,25), "Next")){
				buttonSound();
				if(texType ==2){
					bgTex++;
					if(bgTex >= BGTexs.Count)
						bgTex = 0;
					bgMat.SetTexture("_FrontTex", BGTexs[bgTex]);
				}
				else if(texType ==0){
					PlanetScript ps = ((PlanetScript)(texObj.GetComponent(typeof(PlanetScript))));	
					ps.texture++;
					if(ps.texture >= PTexs.Count)
						ps.texture = 0;
					curTex = PTexs[ps.texture];
					ps.face.renderer.material.mainTexture = curTex;
				}
				else if(texType ==1){
					MoonScript ms = ((MoonScript)texObj.GetComponent(typeof(MoonScript)));	
					ms.texture++;
					if(ms.texture >= MTexs.Count)
						ms.texture = 0;
					curTex = MTexs[ms.texture];					
					ms.sphere.renderer.material.mainTexture = curTex;
				}
			}
			
			// Closing a planet or moon texture window reloads the info strings and reopens the
			// info window; closing the background window does not.
			if(GUI.Button(new Rect(60,80,80,25), "Close")){
				buttonSound();
				texWin = false;
				if(texType <2){
					loadInfoObjStr();
					infoWin = true;
				}
				holdDrag = true;
			}
		}
		else{ //Music
			GUI.Label(new Rect(10,20,180,25), song.name);
			if(GUI.Button(new Rect(110,50,80,20), "Next")){
				buttonSound();
				musicT++;
				// The track index wraps over songsN.Length, and oldMusic is kept equal to musicT
				// before the track restarts.
				if(musicT >= songsN.Length)
					musicT = 0;
				oldMusic = musicT;
				startMusic(musicT);
			}
			if(GUI.Button(new Rect(10,50,80,20), "Prev")){
				buttonSound();
				musicT--;
				if(musicT<0)
					musicT = songsN.Length -1;
				oldMusic = musicT;
				startMusic(musicT);
			}
			if(GUI.Button(new Rect(60,80,80,25), "Close")){
				buttonSound();
				texWin = false;
				holdDrag = false;
			}
		}
		// DragWindow with no rectangle makes the whole window a drag handle; it comes after the
		// buttons so they get their clicks first.
		GUI.DragWindow();
		
	}
	
	public virtual void fieldWindow(int id)
	{	
		// Naming the control lets the foF block below give it keyboard focus.
		GUI.SetNextControlName("field");
		// Input is capped at 20 characters.
		fieldString = GUI.TextField(new Rect(10,20,200,25), fieldString, 20);
		// Return or keypad Enter submits the same way as Done.
		if(Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter)
					fieldEnter();	
		if(GUI.Button(new Rect(70,50,80,25), "Done")){
			buttonSound();
			fieldEnter();
			holdDrag = true;
			GUI.FocusWindow (0);
		}
		GUI.DragWindow();
		
		// foF is set by fieldEnter after invalid input. This brings window 2 forward, focuses the
		// field and selects all its text through the TextEditor state object, so typing replaces
		// the error message.
		if(foF){
			GUI.FocusWindow(2);
			GUI.BringWindowToFront(2);
			GUI.FocusControl("field");
			TextEditor te = GUIUtility.GetStateObject(typeof (TextEditor), GUIUtility.keyboardControl) as TextEditor;
			te.SelectAll();
			foF = false;
		}
	}
	
	/// <summary>
	/// fieldType 0 renames, 1 sets mass, 2 scale, 3 rotational speed, 4 fuel, 5 goal. A parse
	/// failure leaves the window open with an error in the field.
	/// </summary>
	public virtual void fieldEnter()
	{
		if(fieldType == 0){
				// Spaces become underscores, so "Big Moon" is saved as "Big_Moon".
				fieldString = fieldString.Replace(" ", "_");
				infoObj.name = fieldString;
				fieldWin = false;
			}
			else if(fieldType ==1){
				float nM;
				if(float.TryParse(fieldString, out nM)){
					// Entries below 0.00001 are raised to it; NaN also fails the >= test and is
					// raised.
					if(!(nM >= 0.00001f))
						nM = 0.00001f;
					float oM=0;
					float gW = 0;
					if(ioType <3){
							if(ioType == 1)
								oM = ((MoonScript)infoObj.GetComponent(typeof(MoonScript))).goalWeight;
							else if(ioType == 0) oM = ((PlanetScript)infoObj.GetComponent(typeof(PlanetScript))).goalMass;
							// oldW keeps the goal at the same offset above the mass. With mass 2
							// and goal 3, entering 50000 gives mass 5 and goal 6.
							float oldW = oM - infoObj.rigidbody.mass;
																	
							// History entry type 3 stores the old mass in x and the old goal in y.
							hist.addE(hio, 3, new string[1]{""}, new Vector3[1]{new Vector3(infoObj.rigidbody.mass,oM)});
							infoObj.rigidbody.mass = nM/10000;//Set New
							if(ioType == 1)
								((MoonScript)infoObj.GetComponent(typeof(MoonScript))).goalWeight = nM/10000 + oldW;
							else if(ioType == 0) ((PlanetScript)infoObj.GetComponent(typeof(PlanetScript))).goalMass = nM/10000 + oldW;
						}
						else{
							// One saved entry per selected transform, in mSelList order, so undo
							// can pair them back.
							Vector3[] oldStuff = new Vector3[mSelList.Count];
							int iA=0;
							foreach (Transform t in mSelList){
								gW =0;
								// ioType 4 treats the selection as moons and 3 as planets.
								if(ioType ==4){
									gW = ((MoonScript)t.GetComponent(typeof(MoonScript))).goalWeight;
									float oldW = ((MoonScript)t.GetComponent(typeof(MoonScript))).goalWeight - t.rigidbody.mass;
									((MoonScript)t.GetComponent(typeof(MoonScript))).goalWeight = nM/10000 + oldW;
								}
								else if(ioType ==3){
									gW = ((PlanetScript)t.GetComponent(typeof(PlanetScript))).goalMass;
									float oldW = ((PlanetScript)t.GetComponent(typeof(PlanetScript))).goalMass - t.rigidbody.mass;
									((PlanetScript)t.GetComponent(typeof(PlanetScript))).goalMass = nM/10000 + oldW;
								}
								oldStuff[iA] = new Vector2(t.rigidbody.mass, gW);
								iA++;
								t.rigidbody.mass = nM/10000;	
							}
							
							hist.addE(mSelList, 3, new string[1]{""}, oldStuff);
						}
						fieldWin = false;
				}
				else
				{
					fieldString = "Invalid Input. Enter a float.";
					foF = true;
				}
			}
			else if(fieldType == 2){//Scale
				float nSc;
				if(float.TryParse(fieldString, out nSc)){
					// The entry is divided by 2000 and applied on all three axes, so 1000 gives a
					// scale of 0.5.
					nSc /=2000;
					if(ioType <3){
						//UNDO/////////////////////
							hist.addE(hio, 2, new string[1]{""}, new Vector3[1]{infoObj.localScale});
							infoObj.localScale  = new Vector3(nSc,nSc,nSc);
							// Moons resize their ring after scaling.
							if(ioType ==1){
								((MoonScript)infoObj.GetComponent(typeof(MoonScript))).reSizeRing();
							}
					}
					else{
							Vector3[] oldStuff = new Vector3[mSelList.Count];
							int iA=0;
							foreach (Transform t in mSelList){
								oldStuff[iA] = t.localScale;
								iA++;
								t.localScale  = new Vector3(nSc,nSc,nSc);
							}
							hist.addE(mSelList, 2, new string[1]{""}, oldStuff);
					}
					
					fieldWin = false;
					
				}
				else
				{
					fieldString = "Invalid Input. Enter a float.";
					foF = true;
				}
			}
			else if(fieldType ==3){//Rotational V
				float nRV;
				// ioType 0 and 3 edit planets, 1 and 4 edit moons; history type 5 keeps the old
				// speed in x. Any other ioType does nothing and leaves the window open.
				if(ioType == 0 || ioType ==3){
					if(float.TryParse(fieldString, out nRV)){
						//PV
						if(ioType <3){
							hist.addE(hio, 5, new string[1]{""}, new Vector3[1]{new Vector3(((PlanetScript)infoObj.GetComponent(typeof(PlanetScript))).rotationalV,0)});
							((PlanetScript)infoObj.GetComponent(typeof(PlanetScript))).rotationalV = nRV;
						}
						else{//Multi
							Vector3[] oldStuff = new Vector3[mSelList.Count];
							int iA=0;
							foreach (Transform t in mSelList){
								oldStuff[iA] = new Vector2(((PlanetScript)t.GetComponent(typeof(PlanetScript))).rotationalV,0);
								iA++;
								((PlanetScript)t.GetComponent(typeof(PlanetScript))).rotationalV = nRV;
							}	
							hist.addE(mSelList, 5, new string[1]{""}, oldStuff);
						}
						fieldWin = false;
					}
					else
					{
						fieldString = "Invalid Input. Enter a float.";
						foF = true;
					}
				}
				else if(ioType ==1 || ioType==4){
					if(float.TryParse(fieldString, out nRV)){
						//MV
						if(ioType <3){
							hist.addE(hio, 5, new string[1]{""}, new Vector3[1]{new Vector3(((MoonScript)infoObj.GetComponent(typeof(MoonScript))).rotationalV,0)});
							((MoonScript)infoObj.GetComponent(typeof(MoonScript))).rotationalV = nRV;
						}
						else{
							Vector3[] oldStuff = new Vector3[mSelList.Count];
							int iA=0;
							foreach (Transform t in mSelList){
								oldStuff[iA] = new Vector2(((MoonScript)t.GetComponent(typeof(MoonScript))).rotationalV,0);
								iA++;
								((MoonScript)t.GetComponent(typeof(MoonScript))).rotationalV = nRV;
							}
							hist.addE(mSelList, 5, new string[1]{""}, oldStuff);		
						}
						fieldWin = false;
					}
					else
					{
						fieldString = "Invalid Input. Enter a float.";
						foF = true;
					}
				}
			}
			else if(fieldType ==4){//Fuel
				int nF;
				// Fuel is set only for a single planet or moon and is not recorded in history;
				// with a multi-selection the window stays open.
				if(ioType ==0){//Planet
					if(int.TryParse(fieldString, out nF)){
						((PlanetScript)infoObj.GetComponent(typeof(PlanetScript))).fuel = nF;
						fieldWin = false;
					}
					else
					{
						fieldString = "Invalid Input. Enter an int.";
						foF = true;
					}
				}
				else if(ioType ==1){//Moon
					if(int.TryParse(fieldString, out nF)){
						((MoonScript)infoObj.GetComponent(typeof(MoonScript))).fuel = nF;
						fieldWin = false;
					}
					else
					{
						fieldString = "Invalid Input. Enter an int.";
						foF = true;
					}	
				}
			}
			else if(fieldType ==5 && (ioType ==0 || ioType == 3)){//PGrav
				int nSc;

 				// The planet goal is the current mass plus the entry divided by 10000, so mass 2
 				// and entry 5000 give a goalMass of 2.5. This edit is not recorded in history.
 				if(int.TryParse(fieldString, out nSc)){
					if(ioType <3)
						((PlanetScript)infoObj.GetComponent(typeof(PlanetScript))).goalMass = (nSc)/10000f + infoObj.rigidbody.mass;
					else{//Multi
						foreach (Transform t in mSelList){
							((PlanetScript)t.GetComponent(typeof(PlanetScript))).goalMass = (nSc)/10000f + t.rigidbody.mass;
						}
					}
					fieldWin = false;
				}
				else
				{
					fieldString = "Invalid Input. Enter an int.";
					foF = true;
				}
					
			}			
			else if(fieldType ==5) //Moon & Mgoal
			{			
				// This branch takes every fieldType 5 case the planet branch above did not, and
				// treats the target as moons; history type 7 keeps the old goalWeight.
				int nSc;
				
				if(int.TryParse(fieldString, out nSc)){
					if(ioType < 3){
						hist.addE(hio, 7, new string[1]{""}, new Vector3[1]{new Vector3(((MoonScript)infoObj.GetComponent(typeof(MoonScript))).goalWeight,0)});
						((MoonScript)infoObj.GetComponent(typeof(MoonScript))).goalWeight = (nSc)/10000f + infoObj.rigidbody.mass;
					}
					else{
						Vector3[] oldStuff = new Vector3[mSelList.Count];
						int iA=0;
						foreach (Transform t in mSelList){
							oldStuff[iA] = new Vector2(((MoonScript)t.GetComponent(typeof(MoonScript))).goalWeight,0);
							iA++;
							((MoonScript)t.GetComponent(typeof(MoonScript))).goalWeight = (nSc)/10000f + t.rigidbody.mass;
						}
						hist.addE(mSelList, 7, new string[1]{""}, oldStuff);
					}
					
					// reMaxGoal runs once, after every moon goal has been updated.
					reMaxGoal();
					
					fieldWin = false;
				}
				else
				{
					fieldString = "Invalid Input. Enter an int.";
					foF = true;
				}
			}
	}
	
	public virtual void briefWindow(int id)
	{
		// Edit mode shows an editable text area; play mode shows read-only text in custom style 0.
		if(edit)
			brief = GUI.TextArea(new Rect(20,50,660,220), brief);
		else
			GUI.Label (new Rect(20, 50, 660, 220), brief, GUI.skin.customStyles[0]);
	
		// Okay splits the briefing into pages before play starts with gameMode 0.
		if(GUI.Button(new Rect(310,275,80,20), "Okay!")){
			splitBrief();
			buttonSound();
			seenBriefing = true;
			gameMode = 0;
		}
	}
	
	/// <summary>
	/// Splits the briefing at each '*' into pages and resets the page position, so "Intro*Goal"
	/// gives the pages "Intro" and "Goal".
	/// </summary>
	public virtual void splitBrief()
	{
		briefParts = new List<string>();
		briefPos = 0;
		string[] bParts = brief.Split('*');
		foreach(string part in bParts){
			briefParts.Add(part);
		}
		if(briefParts.Count==0)
			briefParts.Add("");
	
	}
	
	public virtual void hintWindow(int id)
	{
		// Hints 0 and 1 are edited one at a time; any higher hint value edits the briefing
		// instead, and in play mode it shows both hints separated by a blank line.
		if(edit){
			if(hint <2)
				hints[hint] = GUI.TextArea(new Rect(10,20,380,150), hints[hint]);
			else
				brief = GUI.TextArea(new Rect(10,20,380,150), brief);
		}
		else{
			GUI.Box (new Rect(10, 20, 380, 150), "");
			GUI.Label (new Rect(15, 25, 375, 145), hint < 2 ? hints[hint] : hints[0] + "\n\n" + hints[1], gameSkin.customStyles[0]);
		}
		if(GUI.Button(new Rect(160,175,80,20), "Okay!")){
			buttonSound();
			hintWin = false;
			holdDrag = false;
		}
	}
	
	public virtual void subWindow(int id)
	{
		GUI.Label(new Rect(100,30,100,25), "Designed by:");
		designerName = GUI.TextField(new Rect(100,60,200,25), designerName);
		GUI.Label(new Rect(120,100,200,25), "Save and Submit level?");
		// saveLevel(2) runs as a coroutine, so the window closes before saving finishes; the
		// designer name is stored in Passed and saved with the options.
		if(GUI.Button(new Rect(115,140,80,25), "Submit")){
			StartCoroutine(saveLevel(2));
			Passed.desName = designerName;
			Passed.saveOpts();
			buttonSound();
			submitWin = false;
			holdDrag = false;
		}
		if(GUI.Button(new Rect(205,140,80,25), "Cancel")){
			buttonSound();
			submitWin = false;
			holdDrag = false;
		}
	}
	
	public virtual void newLv()
	{
		// x is drawn from -90 to 90 and y from -70 to 70; z stays 0.
		global_rotation = new Vector3((Random.value*180-90), (Random.value*140-70),0);
		zBG.randomize();
		StartCoroutine(nebBG.setTransforms());
		// World indices 0 to 8 pick a colour from pCols; any other world uses -2.
		if(curWorld <9 && curWorld > -1)			
			nebBG.switchCols(pCols[curWorld]);
		else
			nebBG.switchCols(-2);
	}
	
	public virtual void newGR()
	{
		global_rotation = new Vector3((Random.value*180-90), (Random.value*140-70),0);		
		// The new rotation is copied to setGR only when saveRot is set.
		if(saveRot)
			setGR = global_rotation;
	}
}
