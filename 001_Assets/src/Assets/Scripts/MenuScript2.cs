/*
 * Runs the title screen: a main menu with a sliding editor panel to one side, an online level
 * browser to the other, and a world and level picker, each drawn from a shared float `menu` state.
 * Start positions the 3D buttons, restores the screen named by `ps.menu`, and starts coroutines
 * that wait for `ps` to finish loading. Update and OnGUI then read that state every frame.
 * buttonPress(id) is the single dispatcher that keyboard, 3D buttons and GUI all call to move
 * between states. Starting a level sets fields on `ps`, fades out and sets `gameReq`, and Update
 * loads the game scene once the fade is dark.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class MenuScript2 : MonoBehaviour
{
    /// <summary>
    /// Found on the "Passer" object in Start. It carries menu, world, level and loading flags
    /// between this scene and the game scene.
    /// </summary>
    public PassScript ps;
    /// <summary>
    /// Integer part picks the screen: 0 main, 1 world picker, 2 editor list, 3 online browser. A .5
    /// fraction marks sliding in and .2 sliding out; Update clears these when the slide settles.
    /// </summary>
    public float menu;
	/// <summary>
	/// Index into navButtons; -1 means no world is selected (main menu).
	/// </summary>
	public int world;
	public GUISkin gameskin;
	
	public AudioSource introM;
	public AudioSource music;
	public AudioSource sounds;	
	
	public AudioClip[] buttonS;
	
	public buttonSc logo;
	
	public Renderer toCust;
	public Renderer toOnl;
	
	public Collider cCol;
	public Collider oCol;
	public Camera cam;
	public FadeSc fade;
	public FadeSc pFade;
	/// <summary>
	/// While true, OnGUI draws only the "LOADING..." label instead of the panels.
	/// </summary>
	public bool loading = false;
	
	/// <summary>
	/// Set when a level has been chosen. Update switches scenes only once this is true and the fade
	/// has completed dark.
	/// </summary>
	public bool gameReq;
	
	public bool isOnline = false;

	public buttonSc navBar;
	public buttonSc[] navButtons;
	public buttonSc navSel;
	
	public buttonSc nextAr;
	public buttonSc prevAr;
	public bool next;
	public bool prev;
	
	public worldsSc worlds;
	public levSelWin levels;
	
	public buttonSc optsB;
	public buttonSc menuB;
	public buttonSc achB;
	public optsWinSc optsWin;
	public achWinSc achWin;
	
	public Camera mgCam;
	public float ppuMG;
	public float ppu;
	
	/// <summary>
	/// True while the options or achievements window is open; OnGUI hides the editor and online
	/// panels while it is set.
	/// </summary>
	public bool pop;
	
	public guiExtnd toolSel;
	public guiExtnd s1Sel;
	public guiExtnd s2Sel;	
	
	public Texture2D uAr;
	public Texture2D dAr;
	
	public Vector2 scrollVector = Vector2.zero;
	public Vector2 scrollVector2 = Vector2.zero;
	public bool settled = false;
	
	public bool delete;
	public bool onlineError;
	
	/// <summary>
	/// Current horizontal offset of the OnGUI panels, eased toward `goal` in Update. -Screen.width
	/// shows the main menu, 0 the editor list, and -2*Screen.width the online browser.
	/// </summary>
	public Vector2 menuCo = new Vector2(-Screen.width,0);
	public Vector2 goal = new Vector2(-Screen.width,0);
	
	/// <summary>
	/// Custom level files from the World9 folder, without .meta files, sorted by ByName. Rebuilt by
	/// setupCLevs and after a delete.
	/// </summary>
	public List<FileInfo> clevels;
	/// <summary>
	/// Online result rows, tab-separated, as returned by `ps`; OnGUI parses each one every frame.
	/// </summary>
	public string[] lvs;
	public Texture2D Del;
	public string sNm;
	public string sDes;
	
	public Texture2D[] tools;
	/// <summary>
	/// Rolling buffer of the last 20 typed characters, checked by checkCheats.
	/// </summary>
	public string code;

	public virtual void  Start (){
		
		code = string.Empty;
		isOnline = false;
		ps = (PassScript)GameObject.Find("Passer").transform.GetComponent(typeof(PassScript));
		ps.ms = this;
		ps.edit = false;
		// Pixels per world unit of the menu camera. For example, pixelHeight 600 with orthographic
		// size 5 gives 60, so 40/ppuMG is the world size of 40 screen pixels.
		ppuMG = mgCam.pixelHeight/(mgCam.orthographicSize*2);
		ppu = cam.pixelHeight/(Camera.main.orthographicSize*2);
		
		// Each button is sized in pixels converted to world units and anchored from the top-right
		// screen corner, at depth 5 in front of mgCam.
		optsB.setTVars(Vector3.one*(40/ppuMG)*0.1f,mgCam.ScreenToWorldPoint(new Vector3(Screen.width-30,Screen.height-30,5)));
		achB.setTVars(Vector3.one*(80/ppuMG)*0.1f,mgCam.ScreenToWorldPoint(new Vector3(Screen.width-50,Screen.height-140,5)));
		achB.showPos = achB.transform.position;
		// The achievements button's shown and starting position is 200 units below its anchor.
		achB.showPos.y-=200;
		achB.goal = achB.showPos;
		achB.transform.position = achB.goal;
		menuB.setTVars(Vector3.one*(80/ppuMG),mgCam.ScreenToWorldPoint(new Vector3(Screen.width-120,Screen.height-35,5)));
		menuB.showPos = menuB.goal;
		// menuB starts hidden 5 units above its shown spot; show() later slides it down.
		menuB.hidePos = menuB.showPos + new Vector3(0,5);
		menuB.transform.position = menuB.hidePos;
		menuB.goal = menuB.hidePos;
		
		// Windows shrink on small screens so that 50 screen pixels map to at most one unit of
		// scale; above 50 ppuMG they stay at scale 1.
		achWin.transform.localScale = Vector3.one*Mathf.Min(1,50/ppuMG);
		optsWin.transform.localScale = Vector3.one*Mathf.Min(1,50/ppuMG);
		
		levels.transform.localScale = Vector3.one*Mathf.Min(1,50/ppuMG);
		levels.showPos = mgCam.ScreenToWorldPoint(new Vector3(Screen.width/2f - levels.transform.localScale.x*ppuMG*2.5f,50,5));
		levels.showPos.y =10;
		
		navBar.transform.localScale = Vector3.one*Mathf.Min(1,50/ppuMG);
		navBar.showPos = mgCam.ScreenToWorldPoint(new Vector3(Screen.width/2f,20+navBar.transform.localScale.x*ppuMG*0.6f,5));
		navBar.hidePos = navBar.showPos + new Vector3(0,-5);
		navBar.goal = navBar.hidePos;
		navBar.transform.position = navBar.hidePos;
		
		// Detached from the parent so that showPos and hidePos act as world positions. Each arrow
		// hides by moving 10 units further off its side of the screen.
		prevAr.transform.parent = null;
		prevAr.scale = prevAr.transform.localScale;
		prevAr.showPos = mgCam.ScreenToWorldPoint(new Vector3(50,Screen.height/2f,5)); 
		prevAr.hidePos = prevAr.showPos + new Vector3(-10,0);
		prevAr.hide();
		nextAr.transform.parent = null;
		nextAr.scale = prevAr.transform.localScale;
		nextAr.showPos = mgCam.ScreenToWorldPoint(new Vector3(Screen.width-50,Screen.height/2f,5));
		nextAr.hidePos = nextAr.showPos + new Vector3(10,0);
		nextAr.hide();
		
		// Puts the selection highlight on the current world's nav button at once, without a tween.
		navSel.goal = navButtons[world].goal;	
		navSel.transform.localPosition = navSel.goal;
		
		logo.transform.localScale = Vector3.one*Mathf.Min(20f,51.2f/ppu);
		
		// Depth scale is set to half the width scale.
		logo.transform.localScale = new Vector3(logo.transform.localScale.x,logo.transform.localScale.y,logo.transform.localScale.x*0.5f);
		
		logo.showPos = cam.ScreenToWorldPoint(new Vector3(Screen.width/2f - logo.transform.localScale.x*ppu*0.3f, Screen.height*0.75f - logo.transform.localScale.z*ppu*0, 50));
		logo.transform.position = logo.showPos;
		// goal is read as localPosition right after placing the logo at showPos, so the tween
		// target matches the shown spot in local space.
		logo.goal = logo.transform.localPosition;
		logo.hidePos = logo.showPos + new Vector3(0,500);
		logo.transform.localPosition = logo.hidePos;
		
		oCol.enabled = false;
		toOnl.enabled = false;
		
		
		// Must run before OnGUI, which reads clevels.Count, and before the dropdowns are used.
		setupCLevs();
		// ps.menu holds the screen the player left for the game. 2 reopens the editor list, 3 the
		// online browser, 1 the picker with the previous world focused, and 15 the picker with
		// that world selected (buttonPress 60+world).
		if(ps.menu != 0){
			Debug.Log(ps.menu);
			if(ps.menu == 2){
				worlds.gotoW(-1);
				worlds.insta();
				StartCoroutine(buttonPress(10));
				menuB.show();
			}else if(ps.menu == 3){
				worlds.gotoW(-1);
				worlds.insta();
				StartCoroutine(buttonPress(12));
				menuB.show();
			}else if(ps.menu == 1){
				world = ps.world;
				showNav();
				menu = 1;
				logo.hide();
				menuB.show();
				StartCoroutine(buttonPress(8));
				worlds.insta();
			}else if(ps.menu == 15){
				world = ps.world;
				StartCoroutine(buttonPress(60+ps.world));
				menuB.show();
				showNav();
				worlds.insta();
			}
			
		}
		else{
			worlds.gotoW(-1);
			worlds.insta();
		}
		
		fade.fIn();
		
		// Both coroutines poll flags on ps, so audio and online data are applied whenever ps
		// finishes, whatever the timing.
		StartCoroutine(loadPs());
		StartCoroutine(loadOnline());
	}
	/// <summary>
	/// Waits for saved settings, converts the 0–100 volumes to 0–1, and starts the music 0.2 s
	/// before the intro clip ends so the two overlap.
	/// </summary>
	public virtual IEnumerator  loadPs (){
		while(!ps.loaded)
			yield return null;
		sounds.volume = ps.soundVol/100f;
		music.volume = ps.musicVol/100f;
		introM.volume = music.volume;
		
		introM.Play();
		music.PlayDelayed(introM.clip.length-.2f);
		
		// Restores the editor list scroll position saved when a custom level was opened.
		if(ps.custVector != null)
			scrollVector = ps.custVector;
		
		// Done here because the unlock state in ps.saveData is only valid after ps has loaded.
		checkNavUnlocks();
		
	}
	
	/// <summary>
	/// Enables the online entry collider and renderer only if ps reports an online connection. If
	/// it does not, that entry stays disabled for the whole scene.
	/// </summary>
	public virtual IEnumerator  loadOnline (){
		while(!ps.loadedOnline)
			yield return null;
		
		isOnline = ps.online;
		if(isOnline){
			lvs = ps.getLvsD();
			oCol.enabled = true;
			toOnl.enabled = true;
		}
	}
	/// <summary>
	/// Same as loadOnline, but shows the loading label meanwhile and resets the result scroll. It
	/// is used after a search or page change, which set ps.loadedOnline again once done.
	/// </summary>
	public virtual IEnumerator  waitForOnline (){
		loading = true;
		while(!ps.loadedOnline)
			yield return null;
		
		isOnline = ps.online;
		if(isOnline){
			lvs = ps.getLvsD();
			toOnl.enabled = true;
			oCol.enabled = true;
			scrollVector2 = Vector2.zero;
		}
		loading = false;
	}
	
	/// <summary>
	/// Typed characters build up each frame, trimmed to the last 20. Once they contain the phrase,
	/// admin is set, which unlocks all worlds in checkNavUnlocks and navNP.
	/// </summary>
	public virtual void  checkCheats (){
		code += Input.inputString;
		if(code.Length > 20)
			code = code.Substring(code.Length-20);
		
		if(code.Contains("yourworld")){
			ps.admin = true;
			code = String.Empty;
			checkNavUnlocks();
			buttonSound();
		}
	}
	
	public virtual void  Update (){
		
		if(fade.dark && fade.completed && gameReq){
			// The cast truncates, so a fraction like 2.5 is saved as 2; Start reads this back to
			// restore the screen.
			ps.menu = (int)menu;
			Application.LoadLevel("MainGame");
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
			StartCoroutine(buttonPress(0));
		if(Input.GetKeyDown(KeyCode.LeftArrow))
			StartCoroutine(buttonPress(6));
		if(Input.GetKeyDown(KeyCode.RightArrow))
			StartCoroutine(buttonPress(7));
		
		checkCheats();
		
		// Restarts the looping track if it stopped, except while audio is paused or the intro is
		// still playing.
		if(ps.loaded && !music.isPlaying && !AudioListener.pause && !introM.isPlaying)
			music.Play();
		
		// Each frame menuCo moves 10% of the remaining distance toward goal, and snaps once within
		// 1 pixel. On settling, 2.5 becomes 2 and 3.5 becomes 3, while 2.2 or 3.2 fall back to 0;
		// menu 1 is left as it is.
		if(!settled) if( (goal - menuCo).magnitude <= 1 ){ 
				settled = true;
				menuCo = goal;
				if((menu%1) == 0.5f)
					menu -= 0.5f;
				else if(menu != 1)
					menu = 0;
			}else{
				settled = false;
				Vector2 dif = goal - menuCo;
				menuCo += dif*0.1f;
			}
		
	}
	/// <summary>
	/// Lists the custom level folder and then creates the three online search dropdowns. Each
	/// dropdown gets the other two as siblings, and each value array lines up by index with its
	/// label array, with -1 for "----".
	/// </summary>
	public virtual void  setupCLevs (){
		string path = Application.dataPath + "/uData/Levels/World9/";
		Debug.Log("Looking for "+path);
		if(Directory.Exists(path)) {
			DirectoryInfo dir = new DirectoryInfo(path);
			FileInfo[] info = dir.GetFiles("*");
			clevels = new List<FileInfo>();
			foreach (FileInfo f in info){
				if(f.Extension != ".meta")
					clevels.Add(f);
			}
			clevels.Sort(this.ByName);
			
			
		}
		else{
			clevels = new List<FileInfo>();
			Debug.LogError(path+" Could not be found");
		}	
		
		
		toolSel = gameObject.AddComponent<guiExtnd>();
		toolSel.setT(uAr,dAr);	
		toolSel.setH(100);
		toolSel.side = true;

		s1Sel = gameObject.AddComponent<guiExtnd>();
		s1Sel.setH(100);
		s1Sel.setT(uAr,dAr);
		s1Sel.side = true;
	
		s2Sel = gameObject.AddComponent<guiExtnd>();
		s2Sel.setH(100);
		s2Sel.setT(uAr,dAr);
		s2Sel.side = true;

		toolSel.setSiblings(new guiExtnd[]{
			s1Sel,
			s2Sel

		});
		s1Sel.setSiblings(new guiExtnd[]{
			toolSel,
			s2Sel

		});
		s2Sel.setSiblings(new guiExtnd[]{
			toolSel,
			s1Sel

		});
		
		// X is placed relative to the online panel, which is Screen.width*2 to the right of the
		// menu origin.
		toolSel.setVars(new Vector2(menuCo.x+Screen.width*2+20,440),new int[]{-1,0,1,2,4,5,6,7,8,9,10,11,12,13}, new string[]{"----","Velocity","Rocket","Planet Rocket","Gravity","Pause","Teleport","Laser","Missle","Size","Black Hole","Wall","Shield","Drag Planet"},"Tool:");

		s1Sel.setVars(new Vector2(menuCo.x+Screen.width*2+20,475),new int[]{-1,0,1,2,3,4,5,6,7}, new string[]{"----","Best Rating","Worst Rating","Most Rated","Least Rated","Hardest","Easiest","Newest","Oldest"},"Sort:");
		s2Sel.setVars(new Vector2(menuCo.x+Screen.width*2+20+40,510),new int[]{-1,0,1,2,3,4,5,6,7}, new string[]{"----","Best Rating","Worst Rating","Most Rated","Least Rated","Hardest","Easiest","Newest","Oldest"},String.Empty);

	}
	
	
	/// <summary>
	/// Comparison for List.Sort, ordering files by name only.
	/// </summary>
	public virtual int  ByName (FileInfo i1, FileInfo i2){
		return i1.Name.CompareTo(i2.Name);
	}
	
	/// <summary>
	/// Takes volumes already on a 0–1 scale, unlike loadPs which divides ps values by 100.
	/// </summary>
	public virtual void  updateOpts ( float mv ,  float sv  ){
		music.volume = mv;
		introM.volume = mv;
		sounds.volume = sv;
	}
	
	/// <summary>
	/// Single dispatcher for every menu action. It always plays a click first, then runs a switch
	/// case. Numeric ranges then apply: 50–59 select a world, 60–69 enter or focus a world, 100–149
	/// start a level. Nested calls start new coroutines instead of recursing directly.
	/// </summary>
	public virtual IEnumerator  buttonPress ( int id  ){
		buttonSound();
		
		switch(id){
			// Escape: close any open window first, then wait a frame so those closes run before
			// stepping back out of the editor, online browser, focused world or world picker.
			case 0:
				if(optsWin.display)
					StartCoroutine(buttonPress(4));
				if(achWin.display)
					StartCoroutine(buttonPress(5));
				yield return null;
				if(menu == 2 || menu == 2.5f)
					StartCoroutine(buttonPress(11));
				if(menu == 3 || menu == 3.5f)
					StartCoroutine(buttonPress(13));
				if(worlds.focused)
					StartCoroutine(buttonPress(9));
				if(menu == 1)
					StartCoroutine(buttonPress(15));
				
				if(menu != 1)
					hideNav();
				break;
			case 1:
				// Ignored while either window is tweening. If achievements are open it swaps to
				// options; otherwise it toggles options and dims the background while open.
				if(!achWin.tweening && !optsWin.tweening){
					if(achWin.display){
						achWin.hide();
						optsWin.show();
					}
					else{
						pop = optsWin.toggle();
						if(pop){
							pFade.fTo(0.75f);
							pFade.collider.enabled = true;
							hideNav();
							if(worlds.focused)
								levels.hide();
							menuB.show();
						}
						else{
							// The dimmer stays on above menu 1 because the editor and online
							// panels keep it up themselves.
							if(menu < 2){
								pFade.fIn();
								pFade.collider.enabled = false;
							}
							if(menu == 1)
								showNav();
							if(worlds.focused)
								levels.show();
							if(menu == 0)
								menuB.hide();
						}
					}
				}
				break;
			case 2:
				if(!achWin.tweening && !optsWin.tweening){
					// Mirror of case 1 with the two windows swapped; closing here does not hide
					// menuB.
					if(optsWin.display){
						optsWin.hide();
						achWin.show();
					}
					else{
						pop = achWin.toggle();
						if(pop){
							pFade.fTo(0.75f);
							pFade.collider.enabled = true;
							hideNav();
							if(worlds.focused)
								levels.hide();
							menuB.show();
						}
						else{
							if(menu < 2){
								pFade.fIn();
								pFade.collider.enabled = false;
							}
							if(menu == 1)
								showNav();
							if(worlds.focused)
								levels.show();
						}
					}
				}
				break;
			case 3:
				// Options Save: stores the values, then restores the screen under the window like
				// cases 4 and 5.
				optsWin.saveVals();
				optsWin.hide();
				if(menu < 2){
					pFade.fIn();
					pFade.collider.enabled = false;
				}
				if(menu == 1)
					showNav();
				if(menu == 0)
					menuB.hide();
				if(worlds.focused)
					levels.show();
				pop = false;
				break;
			case 4:
				// Options Cancel: setVals and setMVals run before hiding, and pop is only cleared
				// if the window was actually open.
				if(optsWin.display)
					pop = false;
				optsWin.setVals();
				optsWin.setMVals();
				optsWin.hide();
				if(menu < 2){
					pFade.fIn();
					pFade.collider.enabled = false;
				}
				if(menu == 1)
					showNav();
				if(menu == 0)
					menuB.hide();
				if(worlds.focused)
					levels.show();
				break;
			case 5:
				if(achWin.display)
					pop = false;
				achWin.hide();
				if(menu < 2){
					pFade.fIn();
					pFade.collider.enabled = false;
				}
				if(menu == 1)
					showNav();
				if(menu == 0)
					menuB.hide();
				if(worlds.focused)
					levels.show();
				break;
			case 6:
				// Left arrow or prev button. In the picker it moves one world back, but only when
				// navNP allowed it; in the online browser it returns to the main menu.
				if(menu == 1 && prev){
					world--;
					selWorld();
				}
				else if(menu == 3 || menu == 3.5f)
					StartCoroutine(buttonPress(13));
				break;
			case 7:
				// Right arrow: next world when unlocked, or back from the editor list, which sits
				// on the opposite side.
				if(menu == 1 && next){
					world ++;
					selWorld();
				}
				else if(menu == 2 || menu == 2.5f)
					StartCoroutine(buttonPress(11));
				break;
			case 8:
				if(menu == 1)
					focusWorld();
				break;
			case 9:
				unfocusWorld();
				break;
			case 10:
				// Slide to the editor list: goal 0 brings menuCo.x from -Screen.width to 0, and
				// the .5 makes Update settle menu at 2.
				menu = 2.5f;
				goal = new Vector2(0,0);
				settled = false;
				logo.hide();
				pFade.fTo(0.75f);
				pFade.collider.enabled = true;
				menuB.show();
				break;
			case 11:
				// The .2 fraction makes Update set menu to 0 once the slide back settles.
				menu = 2.2f;
				goal = new Vector2(-Screen.width,0);
				settled = false;
				logo.show();
				pFade.fIn();
				pFade.collider.enabled = false;
				menuB.hide();
				break;
			case 12:
				menu = 3.5f;
				// The online panel is drawn at Screen.width*2, so a menuCo.x of -2*Screen.width
				// centres it.
				goal = new Vector2(-Screen.width*2,0);
				settled = false;
				logo.hide();
				pFade.fTo(0.75f);
				pFade.collider.enabled = true;
				menuB.show();
				break;
			case 13:
				menu = 3.2f;
				goal = new Vector2(-Screen.width,0);
				settled = false;
				logo.show();
				pFade.fIn();
				pFade.collider.enabled = false;
				menuB.hide();
				break;
			case 14:
				// Enters the world picker at world 0, with worlds moving at a 1.1 speed
				// multiplier.
				menu = 1;
				world = 0;
				worlds.speedMult = 1.1f;
				logo.hide();
				showNav();
				menuB.show();
				selWorld();
				break;
			case 15:
				menu = 0;
				world = -1;
				worlds.speedMult = 1f;
				hideNav();
				logo.show();
				menuB.hide();
				selWorld();
				break;
			case 16:
				Application.Quit();
				break;
			case 17:
				Application.OpenURL("https://social.example/game-page");
				break;
			case 18:
				Application.OpenURL("https://microblog.example/studio-page");
				break;
			case 19:
				Application.OpenURL("https://community.example/sharedfiles/filedetails/?id=1");
				break;
			case 20:
				// Starts the game with world -3 and no menu to return to.
				ps.world = -3;
				ps.menu = 0;
				loading = true;
				fade.fOut();
				gameReq = true;
				break;
		}
		
		// Example: id 53 selects world 3 directly, with no unlock check.
		if(id >= 50 && id < 60){
			world = id - 50;
			selWorld();
		}
		
		// Example: id 62 sets world 2. Outside the picker it opens the picker at world 2 if
		// unlocked, otherwise world becomes 0. Inside the picker it focuses world 2 if unlocked,
		// otherwise world reverts to worlds.cur.
		if(id >= 60 && id < 70){
			world = id - 60;
			if(menu != 1)
			if(ps.admin || world <= ps.saveData[9]){
				menu = 1;
				worlds.speedMult = 1.1f;
				showNav();
				logo.hide();
				menuB.show();
				selWorld();
			}else
				world = 0;
			else
			if(menu == 1)
				if(ps.admin || world <= ps.saveData[9])
					focusWorld();
				else
					world = worlds.cur;
			
			
		}
		
		
		// Example: id 104 starts level 4 of the current world.
		if(id >= 100 && id < 150){
			selLevel(id-100);
		}
		
	}
	
	public virtual void  hideNav (){
		navBar.hide();
		prevAr.hide();
		nextAr.hide();
	}
	
	/// <summary>
	/// Unlike hideNav, the arrows are not shown directly; navNP shows each one only if stepping
	/// that way is allowed.
	/// </summary>
	public virtual void  showNav (){
		navBar.show();
		navNP();
	}



	public virtual void  OnGUI (){
		GUI.skin = gameskin;
		
		// Every panel position adds menuCo, so a panel slides with menuCo while menu's integer
		// part still names it.
		if(loading){
			GUI.Label(new Rect(Screen.width/2-100,Screen.height/2-40,200,80), "LOADING...", GUI.skin.customStyles[2]);
		}else{
			// Editor list: every row button either opens the level for editing or, in delete mode,
			// deletes it. The "Delete" button toggles that mode, and a cursor icon shows while it
			// is on.
			if(Mathf.FloorToInt(menu) == 2 && !pop){
				string storage = null;
				string save = null;
				int p = 0;
				int x = 0;
				int y = 0;
			
				GUI.Label(new Rect(menuCo.x+Screen.width*.5f-200,menuCo.y+20,400,70),"Level Editor",GUI.skin.customStyles[2]);
				
				if(GUI.Button(new Rect(menuCo.x+Screen.width/2f+55,menuCo.y+95,90,50), "Delete"))
					delete = !delete;
			
				
				float width = Screen.width/2f;
				// Content height is 50 pixels per custom level, which matches the y += 50 row
				// step.
				scrollVector = GUI.BeginScrollView(new Rect(menuCo.x+Screen.width/2f-width*.5f,menuCo.y+150,width,Screen.height-200),scrollVector,new Rect(0, 0, width-20, clevels.Count*50));
				x = 20;
				y = 10;
				int i = 0;
				
				for(i =0 ; i < clevels.Count; i++){
					FileInfo f = clevels[i];
					// Names starting with a dot are not drawn, and they take no row space.
					if(f.Name.StartsWith(".")){
						continue;
					}
					if(GUI.Button(new Rect(x,y,(width)-60,40),string.Empty)){
						if(!delete){
							
							buttonSound();
							// Opening a level saves the scroll position so Start and loadPs can
							// restore it when returning.
							ps.levelN=f.Name;
							ps.custVector = scrollVector;
							ps.world = 9;
							ps.edit = true;
							GA.API.Design.NewEvent("LoadLevel:9:"+f.Name,ps.saveData[9]);
							fade.fOut();
							loading = true;
							gameReq = true;
						}else{
							// Deletes both the level file and the matching Text file of the same
							// name. It then clears delete mode and rebuilds clevels in the same
							// way as setupCLevs.
							storage = Application.dataPath + "/uData/Levels/World9/"+f.Name;
							if(File.Exists(storage))
								File.Delete(storage);
								
							storage = Application.dataPath + "/uData/Text/World9/"+f.Name;
							if(File.Exists(storage))
								File.Delete(storage);
								
							delete = false;
							
							DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/uData/Levels/World9");
							
							if(dir.Exists) {
								FileInfo[] info = dir.GetFiles("*");
								clevels = new List<FileInfo>();
								foreach (FileInfo f1 in info){
									if(f1.Extension != ".meta")
										clevels.Add(f1);
								}
								clevels.Sort(this.ByName);
							}
						}
					}
					GUI.Label(new Rect(x+10,y+10,(width)-100,60),f.Name);
					
					// A save file with this level's name marks it as played. Its first character
					// is parsed as a single digit and shown next to the mark.
					storage = Application.dataPath + "/uData/Saves/World9/"+f.Name;
					if(File.Exists(storage)){
						GUI.Label(new Rect(width-100,y+10,10,25), "X",GUI.skin.customStyles[1]);
						save =  File.ReadAllText(storage);
						p = int.Parse(save.Substring(0,1));
						GUI.Label(new Rect(width-85,y+10,40,25), p.ToString(),GUI.skin.customStyles[3]);
					}
					
					y+=50;
				}
				
				GUI.EndScrollView();
				
				if(GUI.Button(new Rect(menuCo.x+Screen.width/2f-145,menuCo.y+95,90,50), "New")){
				
					buttonSound();
					// After the loop i equals clevels.Count, so the new level takes the next
					// index.
					ps.level = i;
					ps.edit = true;
					ps.world = 9;
					// Picks the first unused CustomLevelN name starting at the list count. For
					// example, with 3 levels and CustomLevel3 already on disk, it tries
					// CustomLevel4 next.
					ps.levelN = "CustomLevel"+clevels.Count;			
					for(int n = clevels.Count; File.Exists(Application.dataPath + "/uData/Levels/World9/"+ps.levelN); n++)
						ps.levelN = "CustomLevel"+(n+1);
					fade.fOut();
					gameReq = true;
				}
				if(delete){
					Vector2 mouse = new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
					GUI.Label(new Rect(mouse.x-20,mouse.y-20,40,40),Del);
				}
				
				
				
			}
			// Online browser: sort buttons, a column header, a scaled result list, search fields
			// with dropdowns, and page arrows.
			if(Mathf.FloorToInt(menu) == 3 && !pop){
				string storage = null;
				string save = null;
				int p = 0;
				
				GUI.Label(new Rect(menuCo.x+Screen.width*2+20,140,185,50),"Simple Sort",GUI.skin.customStyles[5]);

				if(GUI.Button(new Rect(menuCo.x+Screen.width*2+20,180,80,30), "Top")){
					// Each simple sort replaces lvs with ps's results for that mode and copies
					// ps.totLvs into ps.numLvs.
					lvs = ps.getLvs(0);
					ps.numLvs = ps.totLvs;
				}
				if(GUI.Button(new Rect(menuCo.x+Screen.width*2+105,180,80,30), "New")){
					lvs = ps.getLvs(1);
					ps.numLvs = ps.totLvs;
				}
				if(GUI.Button(new Rect(menuCo.x+Screen.width*2+20,215,80,30), "Name")){
					lvs = ps.getLvs(2);
					ps.numLvs = ps.totLvs;
				}
				if(GUI.Button(new Rect(menuCo.x+Screen.width*2+105,215,80,30), "Top New")){
					lvs = ps.getLvs(3);
					ps.numLvs = ps.totLvs;
				}
				
				
				int x = (int)(menuCo.x+Screen.width*2.5f-200);
				int y = 20;
				
				GUI.Label(new Rect(x,20,400,70),"Online",GUI.skin.customStyles[2]);
				
				Matrix4x4 temp = GUI.matrix;
			
				float scaleAmt;
				// Below 1200 px wide the table is scaled down so its 800 px fits in
				// Screen.width-400. For example, at width 1000 the scale is 0.75, and positions
				// are divided by scaleAmt so they still land at the intended screen pixels.
				if(Screen.width-400 < 800){
					scaleAmt = ((Screen.width-400)*1f)/800f;
					GUI.matrix = Matrix4x4.Scale(new Vector3(scaleAmt,scaleAmt,scaleAmt));
				}else
					scaleAmt = 1;
				
				x = (int)((menuCo.x+Screen.width*2.5f)/scaleAmt-370);
				GUI.Label(new Rect(x+10,80/scaleAmt,200,30),"Level Name",GUI.skin.customStyles[0]);
				GUI.Label(new Rect(x+10+210,80/scaleAmt,140,30),"Designed by",GUI.skin.customStyles[0]);
				GUI.Label(new Rect(x+10+210+160,80/scaleAmt,50,30),"Tool",GUI.skin.customStyles[0]);
				GUI.Label(new Rect(x+10+210+220,80/scaleAmt,100,30),"Submitted",GUI.skin.customStyles[0]);
				GUI.Label(new Rect(x+10+210+320,80/scaleAmt,70,30),"Average Rating",GUI.skin.customStyles[0]);
				GUI.Label(new Rect(x+10+210+410,80/scaleAmt,80,30),"Difficulty",GUI.skin.customStyles[0]);
				GUI.Label(new Rect(x+10+210+510,80/scaleAmt,80,30),"# of Ratings",GUI.skin.customStyles[0]);
				
			
				// Content height is 65 per row minus one row.
				scrollVector2 = GUI.BeginScrollView(new Rect(x,120f/scaleAmt,855,(Screen.height-150)/scaleAmt),scrollVector2,new Rect(0, 0, 825, 65*(lvs.Length)-65));
				x = 10;
				y = 0;
				// Starts at -1 so the first non-empty row gets index 0. A row that fails to parse
				// still advances i but draws nothing.
				int i = -1;
				foreach(string S in lvs){
					if(S.Length > 1){
					i++;
					// Fields by position: 0 name, 1 id, 2 average rating, 3 rating count, 4
					// submitted, 5 designer, 6 tool, 7 difficulty. Numbers are parsed with the
					// invariant culture.
					string[] Q = S.Split("\t".ToCharArray());
					int lvID;
					int Tool;
					int nOve;
					float avg;
					float diff;
					if(Q.Length < 8 || !int.TryParse(Q[1], out lvID) || !float.TryParse(Q[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out avg) || !int.TryParse(Q[3], out nOve) || !int.TryParse(Q[6], out Tool) || !float.TryParse(Q[7], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out diff))
						continue;
					
					
			
									
					if(GUI.Button(new Rect(x,y,800,60),string.Empty)){
						
						buttonSound();
						// Stores the chosen row and asks ps to load it; ps.menu 3 returns the
						// player to this browser afterwards.
						ps.levelN = Q[0];
						ps.world = 10;
						ps.menu = 3;
						ps.lvID = lvID;
						ps.lvIndex = i;
						GA.API.Design.NewEvent("LoadLevel:10:"+Q[0],ps.saveData[9]);
						StartCoroutine(ps.loadLv());
					}
					GUI.Label(new Rect(x+10,y,200,60),Q[0],GUI.skin.customStyles[0]);
					GUI.Label(new Rect(x+210,y,150,60),Q[5],GUI.skin.customStyles[0]);
					GUI.Label(new Rect(x+430,y,100,60),Q[4],GUI.skin.customStyles[0]);
					
					// The tool icon is drawn only for indexes inside the tools array.
					if(Tool >= 0 && Tool < tools.Length)
						GUI.Label(new Rect(x+365,y,50,60),tools[Tool],GUI.skin.customStyles[5]);
					
					
					// Local saves for online levels are keyed by level id, not name.
					storage = Application.dataPath + "/uData/Saves/World10/"+Q[1];
					if(File.Exists(storage)){
						GUI.Label(new Rect(x+810,y,10,55), "√",GUI.skin.customStyles[1]);
						save =  File.ReadAllText(storage);
						p = int.Parse(save.Substring(0,1));
					}
					
					string avgS;
					string diffS;
					// Ratings are halved to a five-point scale. For example, an average of 7 shows
					// "3.5/5"; with no ratings both columns show "-".
					if(nOve > 0){
						avgS = (avg/2f).ToString("#.0");
						diffS = (diff/2f).ToString("#.0");
					}else{
						avgS = "-";
						diffS = "-";

					}
					GUI.Label(new Rect(x+530,y,80,60),avgS+"/5",GUI.skin.customStyles[5]);
					GUI.Label(new Rect(x+620,y,80,60),diffS+"/5",GUI.skin.customStyles[5]);
					GUI.Label(new Rect(x+720,y,70,60),Q[3],GUI.skin.customStyles[4]);
					
					
					y+=65;
					}
				}
				
				// A single near-empty row is taken to mean the search returned nothing.
				if(lvs.Length == 1 && lvs[0].Length < 2)
					GUI.Label(new Rect(350,120,100,25),"No Results Found");
				
				GUI.EndScrollView();
				
				// Restores the unscaled matrix so the search controls below use real pixels.
				GUI.matrix = temp;
				
				x = (int)(menuCo.x+Screen.width*2);
				y = 260;
				GUI.Label(new Rect(x+10,y-15,185,50),"Search",GUI.skin.customStyles[5]);
				GUI.Label(new Rect(x+20,y+33,80,30),"Level: ");
				sNm = GUI.TextField(new Rect(x+95,y+30,95,30),sNm);
				GUI.Label(new Rect(x+20,y+68,80,30),"Creator:");
				sDes = GUI.TextField(new Rect(x+95,y+65,95,30),sDes);
				
				s1Sel.popDownMenu(new Vector2(x+20,y+110));
				s2Sel.popDownMenu(new Vector2(x+65,y+145));
				toolSel.popDownMenu(new Vector2(x+20,y+180));
				
				if(GUI.Button(new Rect(menuCo.x+Screen.width*2+55,y+235,80,25),"Search")){
					// All three coroutines start together; waitForOnline shows the loading label
					// until ps sets loadedOnline.
					StartCoroutine(ps.advancedSearch(toolSel.getVal(),sDes,sNm,s1Sel.getVal(),s2Sel.getVal()));
					StartCoroutine(ps.numAdv());
					StartCoroutine(waitForOnline());
				}
				
				// Page arrows appear only when ps reports a next or previous page exists.
				if(ps.nextPage()){
					if(GUI.Button(new Rect(menuCo.x+Screen.width*3-160,Screen.height-160,150,150),"",GUI.skin.customStyles[6
					])){
						loading = true;
						StartCoroutine(ps.loadNextPage());
						StartCoroutine(waitForOnline());
					}
				}
				if(ps.prevPage()){
					if(GUI.Button(new Rect(menuCo.x+Screen.width*2+10,Screen.height-160,150,150),"",GUI.skin.customStyles[7])){
						loading = true;
						StartCoroutine(ps.loadPrevPage());
						StartCoroutine(waitForOnline());
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Records an analytics event, then starts the fade. Update loads the game once gameReq is set
	/// and the fade is dark.
	/// </summary>
	public virtual void  selLevel ( int l  ){
		ps.world = world;
		ps.level = l;
		ps.levelN = levels.getLev(l).levelName;
		GA.API.Design.NewEvent("LoadLevel:"+world.ToString()+":"+l.ToString(),ps.saveData[9]);
		loading = true;
		fade.fOut();
		gameReq = true;
	}
		
	/// <summary>
	/// Moves the world view to `world` and the nav highlight to its button. If a world is focused
	/// it also refreshes the level icons, and it updates which arrows are available.
	/// </summary>
	public virtual void  selWorld (){
		worlds.switchTo(world);
		if(world >= 0)
			navSel.goal = navButtons[world].goal;
		
		// Stepping to another world while one is focused keeps the level window open with the new
		// world's icons.
		if(worlds.focused){
			levels.setIcons(world);
			levels.show();
		}
		navNP();
	}

	public virtual void  focusWorld (){
		worlds.focus(world);
		if(world >= 0)
			navSel.goal = navButtons[world].goal;
		levels.setIcons(world);
		levels.show();
	}

	public virtual void  unfocusWorld (){
		worlds.unfocus(world);
		if(world >= 0)
			navSel.goal = navButtons[world].goal;
		levels.hide();
	}
	
	/// <summary>
	/// prev needs world above 0. next needs world below 8 and either admin or a world index below
	/// ps.saveData[9]. For example, with saveData[9] = 2, worlds 0 and 1 can advance, but world 2
	/// cannot.
	/// </summary>
	public virtual void  navNP (){
		if(world > 0){
			prev = true;
			prevAr.show();
		}else{
			prev = false;
			prevAr.hide();
		}
		if(world < 8 && (ps.admin || ps.saveData.Length >= 10 && world < ps.saveData[9])){
			next = true;
			nextAr.show();
		}
		else{
			next = false;
			nextAr.hide();
		}			
	}
		
	/// <summary>
	/// Worlds with index up to ps.saveData[9], or every world with admin, are enabled. Locked ones
	/// hide child 1's renderer and tint child 2 grey.
	/// </summary>
	public virtual void  checkNavUnlocks (){
		for(int i =0 ; i < navButtons.Length; i++){
			if(!(ps.admin || i<=ps.saveData[9])){
				navButtons[i].disable();
				navButtons[i].transform.GetChild(1).renderer.enabled=false;
				navButtons[i].transform.GetChild(2).renderer.material.SetColor("_Color",new Color(0.4f,0.4f,0.4f,1));
			}else{
				navButtons[i].enable();
				navButtons[i].transform.GetChild(1).renderer.enabled=true;
				navButtons[i].transform.GetChild(2).renderer.material.SetColor("_Color",Color.white);
			}
		}
	}	
		
	public virtual void  buttonSound (){
		// Random.value can return exactly 1, which would give an index equal to Length, so it is
		// pulled back by one.
		int x = Mathf.FloorToInt(UnityEngine.Random.value*buttonS.Length);
		if(x >= buttonS.Length)
			x--;
		sounds.PlayOneShot(buttonS[x],1);
	}

	public virtual void  Main (){}
}
