/*
 * Reads player input once per frame and acts on it according to gameMode: 1 is live play, 0 is the
 * home screen that doubles as the level editor, 3 is the won screen, 2 is paused and -2 is
 * pre-start. Scroll-wheel zoom runs before the mode branches in any mode of 0 or above once the
 * fade has completed. In play, two-point tools keep state across frames: b1 and b1set are set on a
 * left press, and the object is built from b1 and the release point b2 on a later left release. A
 * right click cancels a pending point. The rocket, split, laser and scale request flags are
 * cleared each frame before the mouse checks, so a request is visible only until the next Update.
 * On the home screen, clicks either place editor objects through addPlanet, addMoon and addCollect
 * description strings, start or finish a box selection, or drag the camera target.
 */
using UnityEngine;
using System.Globalization;
 
public partial class LevelController : MonoBehaviour{


/// <summary>
/// The gameMode branches form one else-if chain, so each frame runs one mode's input at most. The
/// scroll zoom before the chain and the notValidTilUp reset after it run separately.
/// </summary>
public virtual void Update(){
	// While credits is set, nothing below runs, including the notValidTilUp reset at the end.
	if(credits) return;
	float scrollForce;
	if(gameMode>=0&&fade.completed){
		// The axis is negated so that scrolling up gives a negative force, which lowers the zoom
		// distance and moves the camera closer.
		scrollForce = -Input.GetAxis("Mouse ScrollWheel");
		if(scrollForce!=0 && validClick()){
			if(edit){
				
				useLvCam = true;
				
				// The step is scaled by the natural log of the current zoom, so zoom is fine near
				// and coarse far. Example: camZoom 100 with an axis of 0.1 gives 100 - 0.1*4.605 =
				// 99.54, while at camZoom 5 the same scroll moves only 0.16. The 5 to 500 clamp
				// keeps the log positive.
				camZoom = camZoom + scrollForce * Mathf.Log(camZoom);
				if(camZoom<5) camZoom = 5;
				if(camZoom>500) camZoom = 500;
		
				camSc.setZ(-camZoom);//actual camera zoom
				// The text copy is kept in step with camZoom whenever the editor zoom changes.
				camStr = camZoom.ToString();
			}
			else{//normal camera zoom
				// In play, camZoom itself is left unchanged and only the camera target depth
				// moves. It is held between 0.9 and 2 times camZoom; for camZoom 50 that range is
				// 45 to 100.
				float lastZ = -camSc.target.z;
				lastZ += scrollForce*Mathf.Log(lastZ);
				if(lastZ<camZoom*.9f) lastZ = camZoom*.9f;
				if(lastZ>camZoom*2) lastZ = camZoom*2;
				camSc.setZ(-lastZ);
			}
		}
	}
	// Gameplay input waits until inputBuffer has run down to zero or below.
	if(gameMode==1 && inputBuffer<=0){//in actual game
		if(Time.timeScale>0){//sun only rotates when game is not paused
			// Dividing by timeScale turns scaled frame time back into real time, so the sun turns
			// at timeRate per real second even during fast-forward. The timeScale check also keeps
			// this division from being by zero.
			sun.Rotate(0, Time.deltaTime/Time.timeScale*timeRate, 0);
		}
		if(Input.GetKeyDown(KeyCode.Escape)) pause();
		
		//endless detector
		bool isAMoon = false;
		// Every Moon-tagged object is scanned each frame, and the scan stops at the first one
		// inside the bounds.
		foreach(GameObject maybeAMoon in GameObject.FindGameObjectsWithTag("Moon")){
			if(inBounds((Vector2)maybeAMoon.transform.position)){
				isAMoon = true;
				break;
			}
		}if(!isAMoon && moonLen!=0 && !ending){
			//then the game would be unsolvable, there are no more moons
			endCondition = 2;
			end();
		}
		
		
		// inputLag counts down in real seconds and gates the left-press tools further below.
		if(inputLag>0) inputLag -= Time.deltaTime/Time.timeScale;
		// Tab advances selected with wrap-around, stopping at the first PlanetScript for the
		// planet tools 2, 4, 12 and 13, or the first MoonScript for other tools. The tries bound
		// limits this to one lap. Example: three selectables, selected 1 and no match gives 2, 0,
		// 1, ending back at the start. An empty list does nothing.
		if(Input.GetKeyDown(KeyCode.Tab)) if(!selectAll || tool==13) for(int tries = 0; tries < selects.Count; tries++){//this cycles through the selectable objects
			selected++;
			if(selected >= selects.Count) selected = 0;
			if(tool==2||tool==4||tool==12||tool==13) {// when it's a planet action,         
			   if(selects[selected].GetComponent(typeof(PlanetScript))!=null){
				   // With staticCam set, the selection changes but the camera is not told to
				   // focus.
				   if(!staticCam) camSc.focused = true;
				   break;
			   }
			}
			else {
				if(selects[selected].GetComponent(typeof(MoonScript))!=null){
					if(!staticCam) camSc.focused = true;
					break;
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.Space)){
			// Space restarts the level in play and counts a retry.
			StartCoroutine(restart());
			retrys += 1;
		}
		
		
		//test fast-forward
		if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)) Time.timeScale = timeSpd*2;
		// Releasing shift sets the speed back to timeSpd, not to whatever the scale was before
		// shift was pressed.
		if(Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift)) Time.timeScale = timeSpd;
		
		// These flags are reset here and set again only by the mouse checks below, so each request
		// lasts a single frame.
		rocketRequest = false;			//this just clears the requests
		splitRequest = false;
		laserRequest = false;
		scaleReq = false;
		
		// The mouse-movement tools act only while the cursor is locked. Any horizontal motion sets
		// the multiplier to -1 for tool 4 and tool 9.
		if(Screen.lockCursor) switch(tool){
		case 4:
			{
				if(Input.GetAxis("Mouse X") != 0) gravMult = -1;
			}break;
		case 9:
			{
				if(Input.GetAxis("Mouse X") != 0) scaleMult = -1;
			}break;
		case 13://mouse control of grav object
			{
				// getSelected() must return an object for tool 13. Planets follow the mouse by
				// shifting their target, and other objects are ignored.
				if(getSelected().GetComponent(typeof(PlanetScript)) != null){
					// Axis units are turned into world units in proportion to zoom, then scaled by
					// mouseMult. Example: camZoom 60 with mouseMult 1 moves the target one world
					// unit per axis unit.
					float pixelToWorld = (camZoom/60f);
					((PlanetScript)getSelected().GetComponent(typeof(PlanetScript))).target += new Vector3(Input.GetAxis("Mouse X")*pixelToWorld*mouseMult, Input.GetAxis("Mouse Y")*pixelToWorld*mouseMult);
				}
			}break;
		}
		
		//checks for mouseBut down
		if(Input.GetMouseButton(0)) switch(tool){
		// A screen z of -cam z is the camera's distance to the z = 0 plane, so the returned point
		// lies on the play plane. Tools 1 and 2 track this point as dirPt while the button is
		// held.
		case 1:
			{
				dirPt = (Vector2) cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z));
			}break;
		case 2:
			{
				dirPt = (Vector2) cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z));
			}break;
		case 11: //the wall
			{
				// The ghost is stretched between b1 and the cursor. Example: b1 (0,0) and cursor
				// (3,4) give a midpoint of (1.5,2), a length of 5 and an angle of 53.13 degrees.
				if(b1set){
					Vector2 cur =  (Vector2) cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z));
					Vector2 vec = ( cur-(Vector2)b1);
					Vector2 mid = 0.5f*( cur+(Vector2)b1);
					//this just spins the 'ghost'
					wGhost.position = mid;
					wGhost.localScale = new Vector3(vec.magnitude,wGhost.localScale.y,wGhost.localScale.z);
					// The rotation is reset first because RotateAround adds to the current
					// rotation. Without the reset, the angle would pile up every frame.
					wGhost.rotation = new Quaternion(0,0,0,1);
					float angle = Mathf.Atan2(vec.y,vec.x)*Mathf.Rad2Deg;
					wGhost.RotateAround(wGhost.position,new Vector3(0,0,1),angle);
				}
			}break;
		}
		
		//all buttons down
		if(Input.GetMouseButtonDown(1) && validClick()){
			// A right click cancels a pending first point: b1set is cleared and the ghost is
			// removed.
			switch(tool){
			case 11:{
				if(b1set){
					b1set = false;
					if(cursor != null) if(tool==15) ((redirCur)cursor.GetComponent(typeof(redirCur))).unSet();
									   else if(tool==14)((portalCur) cursor.GetComponent(typeof(portalCur))).unSet();
					Destroy(wGhost.gameObject);
				}
				else if(tool==14 && theTele != null){//deletes a teleporter
					theTele.transform.position = new Vector3(10000,theTele.transform.position.y,theTele.transform.position.z);
					theTele.exit.position = new Vector3(10000,theTele.exit.position.y,theTele.exit.position.z);
				}
			}break;
			case 14:{
				if(b1set){
					b1set = false;
					if(cursor != null) if(tool==15) ((redirCur)cursor.GetComponent(typeof(redirCur))).unSet();
									   else if(tool==14)((portalCur) cursor.GetComponent(typeof(portalCur))).unSet();
					if(wGhost != null) Destroy(wGhost.gameObject);
				}
				else if(tool==14 && theTele != null){//deletes a teleporter
					theTele.transform.position = new Vector3(10000,theTele.transform.position.y,theTele.transform.position.z);
					theTele.exit.position = new Vector3(10000,theTele.exit.position.y,theTele.exit.position.z);
				}
			}break;
			case 15:{
				if(b1set){
					b1set = false;
					// For the redirect tool, cancelling resets the cursor marker and drops the
					// pending point.
					if(cursor != null) ((redirCur) cursor.GetComponent(typeof(redirCur))).unSet();
					if(wGhost != null) Destroy(wGhost.gameObject);
				}
			}break;
			}
		}
		
		// Button release fires the shooting tools. Tools 1 and 2 raise rocketRequest, and tool 3
		// raises splitRequest.
		if(Input.GetMouseButtonUp(0)) switch(tool){
		case 1:{
			mClickJuice();
			rocketRequest = true;
		}break;//rocket shoot
		case 2:{
			mClickJuice();
			rocketRequest = true;
			
		}break;
		case 3:{//split
			mClickJuice();
			splitRequest = true;
		}break;
		case 11://wall
		{
			if(b1set){
             b2 = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z));
             Vector2 vec = (Vector2)(b2-b1);
         	 Vector2 mid = 0.5f*(Vector2)(b2+b1);
			 Transform wall = (Transform)GameObject.Instantiate(wallT);
			 wall.position = mid;
			
			 wall.localScale = new Vector3(vec.magnitude,wall.localScale.y,wall.localScale.z);
			 float angle = Mathf.Atan2(vec.y,vec.x)*Mathf.Rad2Deg;
			 wall.RotateAround(wall.position,new Vector3(0,0,1),angle);
			 wallSound();
			 b1set = false;
			 fbar.use();
			 // Setting inputLag starts a cooldown, so a new left-press tool action waits until it
			 // has run out.
			 inputLag = mInputLag;
				Destroy(wGhost.gameObject);
				// passE reports a tutorial step only when a tutorial script is present.
				if(tutSc != null) passE(5);
			}
		}break;
		case 14:
		{
			if(b1set){
				b2 = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z));
				// An existing, enabled teleporter is moved to the new pair of points; otherwise
				// addTT builds one, and its CollectScript is kept in theTele.
				if(theTele != null && theTele.enabled){
					theTele.transform.position = b1;
					theTele.exit.position = b2;
				}else{
	         	    theTele = (CollectScript) addTT(b1,b2).GetComponent(typeof(CollectScript));
				}
				((portalCur)cursor.GetComponent(typeof(portalCur))).unSet();
         	    wallSound();
         		b1set = false;
				
				fbar.use();
				inputLag = mInputLag;
				if(tutSc != null) passE(6);
			}
		}break;
		case 15:
		{
			if(b1set){
             b2 = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z));
             Vector2 vec = (Vector2)(b2-b1);
			// The redirect sits at b1 and points along the drag. A zero-length drag gives a zero
			// direction, because normalizing a zero vector returns zero.
			addRD(b1,vec.normalized);
			 ((redirCur)cursor.GetComponent(typeof(redirCur))).unSet();
         	    wallSound();
         		b1set = false;
			fbar.use();
			inputLag = mInputLag;
				if(tutSc != null) passE(6);
         		}
		}break;
		}
		
		//all buttons down (click)
		if(Input.GetMouseButtonDown(0) && validClick() && inputLag  <= 0) switch(tool){
			case 5:{
				// The freeze toggles only if fbar.use() succeeds. freezeC records which state is
				// active, so the next successful click undoes it.
				if(fbar.use()) {
					if(freezeC) unPauseJ(); else pauseJ();
					freezeC = !freezeC;
					freezeSound();
					mClickJuice();
				}
				else {
					outOfAmmoSound();
				}
			}break;
			case 7:{
				laserRequest = true;
			}break;
			case 8:{
				laserRequest = true;
			}break;
		case 10:{
			// A second click removes the temporary object found by the tempG tag. A first click
			// costs fuel and places a tempG at the cursor with an 8-second DecayScript. The object
			// from bHoleJ is parented to it, so destroying the tempG also removes that child.
			if (b1set){
				inputLag = mInputLag;
				Destroy(GameObject.FindGameObjectWithTag("tempG"));
				b1set = false;
				bhDieSound();
			}else if (fbar.use()){
				Transform t = (Transform)Instantiate(tempG);
				Vector2 pos = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -cam.transform.position.z));
				t.position = pos;
				((DecayScript)t.GetComponent(typeof(DecayScript))).setTime(8);
				((DecayScript)t.GetComponent(typeof(DecayScript))).Controller = this; 
				bHoleJ(pos).parent = t;
				bhPlaceSound();
				b1set = true;
			} else {
				outOfAmmoSound();
			}
		}break;
		case 11:{
			// The first wall click only checks that fuel is above zero and sets up the ghost; fuel
			// is spent on release.
			if(fbar.getF() > 0) {
				b1 = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z));
				b1set = true;
				wGhost = (Transform) Instantiate(wallGhost);
				wGhost.position = b1;
			}
			else if(fbar.getF() <= 0) {
				 outOfAmmoSound();
			}
		}break; 
		case 14:{
			if(fbar.getF() > 0) {
				b1 = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z));
				b1set = true;
				((portalCur)cursor.GetComponent(typeof(portalCur))).setPt(b1);
				if(theTele != null){
					theTele.transform.position = new Vector3(10000,theTele.transform.position.y,theTele.transform.position.z);
					theTele.exit.position = new Vector3(10000,theTele.exit.position.y,theTele.exit.position.z);
				}
			}
			else if(fbar.getF() <= 0) {
				 outOfAmmoSound();
			}
		}break;
		case 15:{
			if(fbar.getF() > 0) {
				b1 = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z));
				b1set = true;
				((redirCur)cursor.GetComponent(typeof(redirCur))).setPt(b1);
			}
			else if(fbar.getF() <= 0) {
				 outOfAmmoSound();
			}
		}break;
		
	}
	} else if (gameMode == 0 && fade.completed) {//gameMode = home screen
			
			//home
			
			Time.timeScale = 0;//set time scale to zero so menu input doesn't get affected by paused velocities
			// timeScale was set to 0 just above, so the check is false here and inputBuffer always
			// counts down by fixedDeltaTime on this screen.
			if(inputBuffer>0) {if(Time.timeScale>0) inputBuffer-=(Time.deltaTime/Time.timeScale); else inputBuffer-=Time.fixedDeltaTime;//if the game is frozen, use some other (arbitrary) timeScale to decrement
			}
						
			
			//in the tutorial levels, 'u' accesses the editor background
			if (edit || Passed.admin) { 
				if (Input.GetKeyDown(KeyCode.U)) nebBG.switchCols(-1);
				if (Input.GetKeyDown(KeyCode.Y)) StartCoroutine(nebBG.setTransforms());
			}

			//'h' toggles the gui options (the top and bottom rows of little buttons)

			if (Input.GetKeyDown(KeyCode.H)){//h for hide
				// Hiding moves the hider button 10 units right of its home x, and showing puts it
				// back.
				showGUI = !showGUI;
				
				if(showGUI){ //move the 'hider button to home, and show the GUI elements'
					pb.transform.position = new Vector3(pb.home.x, pb.transform.position.y, pb.transform.position.z);
					top.show ();
					bot.show();
				}else{
					pb.transform.position = new Vector3(pb.home.x+10, pb.transform.position.y, pb.transform.position.z);
					top.hide();//hide the button row
					bot.hide();
				}
			} if(tool == 2 ||tool == 1)if (Input.GetKeyDown(KeyCode.T)) Passed.inv = !Passed.inv;//corpse waypoint tracking toggle

			
			// The arrow keys map to buttonPress 6 for right and 5 for left, the same mapping used
			// in the other modes.
			if (Input.GetKeyDown(KeyCode.RightArrow)) buttonPress(6);//right arrow

			if (Input.GetKeyDown(KeyCode.LeftArrow)) buttonPress(5);//left arrow
			
			
			
			//Editor

			if (Passed.edit || Passed.admin) {
				//'e' toggles the editor
				if (Input.GetKeyDown(KeyCode.E)) {
					// Leaving the editor saves the grid visibility in gB and hides the grid;
					// entering it restores the saved state. edit is read before it is flipped.
					if (edit){
						gB = grid.renderer.enabled;
						grid.renderer.enabled = false;
						chatter.editHide = false; //reset chatter to be shown or not
					}else{
						grid.renderer.enabled = gB;
						chatter.editHide = true;
					}
					edit = !edit;
					top.editHide(edit);
				}
				if (Input.GetKeyDown(KeyCode.R)) { 
					// R leaves the home screen straight into a restarted game.
					newGR();
					startGame();//advance from home-mode 
					StartCoroutine(restart());
				}
				if(edit){
					if((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && Input.GetKeyDown(KeyCode.Z)) hist.undo(); //control-Z, undo.
				}
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) closeWindows();
				//edit mode keyboard toolbars

				if (Input.GetKeyDown(KeyCode.G)) grid.renderer.enabled = !grid.renderer.enabled; //'g': grid toggle

				if (Input.GetKeyDown(KeyCode.I)) invincible = !invincible; //'i':invincible

				// dragMode is 0 to place, 1 for regions, 2 for groups and 3 for the add window.
				// Leaving mode 3 closes its window.
				if (Input.GetKeyDown(KeyCode.Alpha1)) {// 1: drag place moon
					if(dragMode == 3) closeWindows();
					dragMode = 0;
				}
				if (Input.GetKeyDown(KeyCode.Alpha2)) {// 2: region toggle
					if(dragMode == 3) closeWindows();
					dragMode = 1;
				}
				if (Input.GetKeyDown(KeyCode.Alpha3)) { //3: group toggle
					if(dragMode == 3) closeWindows();
					dragMode = 2;
				}
				// A opens the add window in dragMode 3, or closes it if it is already open. Either
				// way, the level options are hidden.
				if (Input.GetKeyDown(KeyCode.A)) { //'a': add
					if (!tyWin){
						closeWindows();
						tyWin = true;
						dragMode = 3;
					}else closeWindows();
					showLevelOpts = false;
				}
				// Q and L behave the same way: they close the level options if they are shown, or
				// close other windows, hide the tool selector and show the level options.
				if(Input.GetKeyDown(KeyCode.Q)) if(showLevelOpts) closeWindows();
				else{
					closeWindows();
					toolSel.hide();
					showLevelOpts = true;
				}
				if (Input.GetKeyDown(KeyCode.L)) if(showLevelOpts) closeWindows();
				else{
					closeWindows();
					toolSel.hide();
					showLevelOpts = true;
				}
				if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))  && Input.GetKeyDown(KeyCode.C))copyObjs();
				if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && Input.GetKeyDown(KeyCode.V))pasteObjs();
				if (Input.GetMouseButtonUp(2)) pasteObjs();
				// Holding left control drops to dragMode 0 and restores the saved mode on release.
				// Right control does not do this.
				if(Input.GetKeyDown(KeyCode.LeftControl)){//undrag while being pressed
					olDrag = dragMode;
					dragMode = 0;
				}if(Input.GetKeyUp(KeyCode.LeftControl)){
						dragMode = olDrag;
				}
				// Deleting acts only when no GUI control has keyboard focus, so typing in a text
				// field does not delete objects. A multi-selection is deleted if there is one;
				// otherwise delIO runs. reMaxGoal runs after either.
				if ((Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete)) && GUIUtility.keyboardControl == 0){
					if (mSelList.Count > 0) delSel (true);
					else  delIO(true);
         			reMaxGoal();
				}

				// Shift turns on box-select mode unless a drag is being held. Releasing shift also
				// drops a half-started box by clearing setpt1.
				if((Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)) && !holdDrag) mSel = true;
				if(Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
               	 {mSel = false;
                  setpt1 = false;
                 }

			}
			//misc editmode-gameplay crossovers: 'space' start, 'esc' exit
			
			if (Input.GetKeyDown(KeyCode.Space)&&!loading){if(!hintWin){startGame();goJ();} else {hintWin = false; holdDrag = false;}}//go when spacebar pressed
			
			// The menu to return to is chosen by curWorld: below 9 gives 1, 9 gives 2 and 10 gives
			// 3. Worlds above 10 leave Passed.menu unchanged.
			if (Input.GetKeyDown(KeyCode.Escape)) {
				
				if(curWorld<9) Passed.menu = 1;
				else if(curWorld==9) Passed.menu = 2;
				else if (curWorld == 10) Passed.menu = 3;
				
				
				
				// In the editor, Escape first closes open windows, and only with none open does it
				// show the exit window. Outside the editor it loads the menu scene.
				if(Passed.edit) if(openWindows())closeWindows(); else {closeWindows();exitWin = true;} else Application.LoadLevel("MenuNew");//menu with top-tabs to choose from all the selectable items
				
			}if(Input.GetMouseButtonUp(0)){
				// A release that ends a held drag only clears holdDrag. Any other release clears
				// the multi-selection and the info window.
				if(holdDrag) holdDrag = false;
				else {
					clearMSel();
					infoObj = null;
					infoWin = false;
				}
				// With tool 0 outside the editor, the game starts once every moon has gotV. With
				// no moons, allTarg stays false and nothing starts.
				if(tool == 0 && !edit){ //start mode, is tutorial anyway
					bool allTarg = false;
					GameObject[] moons = GameObject.FindGameObjectsWithTag("Moon");
					if(moons.Length > 0) allTarg = true;
					foreach(GameObject mMs in moons){
						if(!((MoonScript)mMs.GetComponent(typeof(MoonScript))).gotV) allTarg = false;
					}
					if(allTarg){
						startGame();
						
						goJ();
					
					}
				}
			
				
				// Box selection completes between the stored mSelPt and the release point.
				if(mSel && validClick() && setpt1){
					multSel((Vector2) cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z)),mSelPt);
					setpt1 = false;
				}
			}
			
			if (Input.GetMouseButtonDown(0)) {//'home' controller
				//cam drag start and middle drag
				oldPos = cam.transform.position;
				old = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-oldPos.z)); //set where there was

				//the tutorial and intro text, dissapears upon click, unless the click is placing a moon, or inside the GUI window
				if(Input.mousePosition.x < Screen.width-100 && Input.mousePosition.x > Screen.width-140 && Input.mousePosition.y>Screen.height - 160) holdDrag = true; //if it's in the window, set the 'drag', so the pullon text stays
				else if(!validClick()) holdDrag = true;// or if it's about to be outside the screen, make it invalid

				// Any valid click hides the tutor display.
				if(validClick())tutor.hDisplay = false;
				
				// Objects are added as space-separated description strings. Coordinates use the
				// invariant culture, so decimals are written with a point in any locale to match
				// the literal fields. The last planet field is 1 or 0 from ccStatic.
				if(validClick() && dragMode == 3){//if it's a place-point click
				    holdDrag = true; //make this the case of drag
					switch(addT){//'add T'
						case 0://planets
						{
						switch(subT){//planet type
			                	case 0:{//==type-0 inputs== mercury
										addPlanet("0 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 .033 1.22 50 1 Mercury 0 1 1 " + (ccStatic ? 1 : 0), true);
										break;}
			                	case 1:{//==type-1 inputs== venus
										addPlanet("0 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 .48685 3.03 50 1 Venus 0 2 2 " + (ccStatic ? 1 : 0), true);
										break;}
			                	case 2:{//==type-2 inputs== earth
										addPlanet("0 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 .59736 3.18 50 1 Earth 0 3 3 " + (ccStatic ? 1 : 0), true);
										break;}
			                	case 3:{//==type-3 inputs== mars
										addPlanet("0 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 .06419 1.7 50 1 Mars 0 4 4 " + (ccStatic ? 1 : 0), true);
										break;}
			                	case 4:{//==type-4 inputs== jupiter
										addPlanet("0 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 189.86 35 50 1 Jupiter 0 5 5 " + (ccStatic ? 1 : 0), true);
										break;}
			                	case 5:{//==type-5 inputs== saturn
										addPlanet("0 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 56.846 28.5 50 1 Saturn 0 6 6 " + (ccStatic ? 1 : 0), true);
										break;}
			                	case 6:{//==type-6 inputs== uranus
										addPlanet("0 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 8.681 12.7 50 1 Uranus 0 7 7 " + (ccStatic ? 1 : 0), true);
										break;}
			                	case 7:{//==type-7 inputs== neptune
										addPlanet("0 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 10.243 12.4 50 1 Neptune 0 8 8 " + (ccStatic ? 1 : 0), true);
										break;}
								case 8:{//==type-8 inputs== pluto
					        			addPlanet("0 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 .00131 .58 50 1 Pluto 0 9 9 " + (ccStatic ? 1 : 0), true);
					        			break;}
								case 9:{//==type-9 inputs== generic planet
							        		addPlanet("0 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 .59736 3.18 50 1 Planet 0 0 0 " + (ccStatic ? 1 : 0), true);
					        			break;}
			                }
							break;}
			        	case 1:{//moons
							        string temp = "1 " + old.x.ToString(CultureInfo.InvariantCulture) + " " + old.y.ToString(CultureInfo.InvariantCulture) + " 0 0 ";
			        				// subT values 0 to 34 pick a named entry. Any other value uses
			        				// the default line, whose index comes from Random.Range with
			        				// int arguments and so runs from 0 to 31.
			        				switch(subT){//choice of 35
			        					case 0:{temp+=".00014 .2895 110 "+ (ccStatic ? 1 : 0) +" Ariel 2 0 .00114";break;}
			        					case 1:{temp+=".00012 .2924 110 "+ (ccStatic ? 1 : 0) +" Umbriel 2 0 .00112";break;}
			        					case 2:{temp+=".0108 1.205 110 "+ (ccStatic ? 1 : 0) +" Calisto 2 1 .0118";break;}
			        					case 3:{temp+=".00000000015 .0031 110 "+ (ccStatic ? 1 : 0) +" Deimos 2 2 .00000000115";break;}
			        					case 4:{temp+=".00011 .2807 110 "+ (ccStatic ? 1 : 0) +" Dione 2 3 .00111";break;}
			        					case 5:{temp+=".000011 .126 110 "+ (ccStatic ? 1 : 0) +" Enceladus 2 4 .000111";break;}
			        					case 6:{temp+=".0048 .7804 110 "+ (ccStatic ? 1 : 0) +" Europa 2 5 .0058";break;}
			        					case 7:{temp+=".0148 1.317 110 "+ (ccStatic ? 1 : 0) +" Ganymede 2 6 .0158";break;}
			        					case 8:{temp+=".00018 .36725 110 "+ (ccStatic ? 1 : 0) +" Iapetus 2 7 .00118";break;}
			        					case 9:{temp+=".0089 .9105 110 "+ (ccStatic ? 1 : 0) +" IO 2 8 .0099";break;}
			        					case 10:{temp+=".0000037 .0991 110 "+ (ccStatic ? 1 : 0) +" Mimas 2 9 .0000137";break;}
			        					case 11:{temp+=".0000066 .1179 110 "+ (ccStatic ? 1 : 0) +" Miranda 2 10 .0000166";break;}
			        					case 12:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Moon 2 11 .008";break;}
			        					case 13:{temp+=".0003 .3807 110 "+ (ccStatic ? 1 : 0) +" Oberon 2 12 .0013";break;}
			        					case 14:{temp+=".0000000011 .00555 110 "+ (ccStatic ? 1 : 0) +" Phobos 2 13 .0000000111";break;}
			        					case 15:{temp+=".00023 .3819 110 "+ (ccStatic ? 1 : 0) +" Rhea 2 14 .00123";break;}
			        					case 16:{temp+=".00006 .2655 110 "+ (ccStatic ? 1 : 0) +" Tethys 2 15 .00016";break;}
			        					case 17:{temp+=".00035 .3942 110 "+ (ccStatic ? 1 : 0) +" Titania 2 16 .00135";break;}
			        					case 18:{temp+=".00214 .6765 110 "+ (ccStatic ? 1 : 0) +" Triton 2 17 .00314";break;}
			        					case 19:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Titan 2 18 .008";break;}
			        					case 20:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Bowling 2 19 .008";break;}
			        					case 21:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Basaltia 2 20 .008";break;}
			        					case 22:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" BH4 2 21 .008";break;}
			        					case 23:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Glimmerdust 2 22 .008";break;}
			        					case 24:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Vesperine 2 23 .008";break;}
			        					case 25:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Quillstone 2 24 .008";break;}
			        					case 26:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Ash-Drift 2 25 .008";break;}
			        					case 27:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Frost-Hollow 2 26 .008";break;}
			        					case 28:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Pyrelle 2 27 .008";break;}
			        					case 29:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Morbidus 2 28 .008";break;}
			        					case 30:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Nix 2 29 .008";break;}
			        					case 31:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Red-Rock 2 30 .008";break;}
			        					case 32:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Cobalta 2 31 .008";break;}
			        					case 33:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Emberlith 2 32 .008";break;}
			        					case 34:{temp+=".007 .8685 110 "+ (ccStatic ? 1 : 0) +" Tideglass 2 33 .008";break;}
			        					default:{temp+=".0086 1.05 110 "+ (ccStatic ? 1 : 0) +" Moon 2 "+Mathf.RoundToInt(Random.Range(0,32)) + " .0096";break;}//our random moon
			        				}
							        addMoon(temp,true);
				        			break;}
			        	case 2:{//options
							    // subT 3 is checked before subT < 4, so 3 gets 4 in its seventh
							    // field and 0 to 2 get 2. subT 4 and 6 append "-10 0". All others
							    // append a point 2 units below the click. tyString must have an
							    // entry for subT.
							    if(subT==3)addCollect("2 "+subT+" "+old.x.ToString(CultureInfo.InvariantCulture)+" "+old.y.ToString(CultureInfo.InvariantCulture)+" 0 0 4 "+(ccStatic ? 1 : 0) + " " + tyString[subT] +" 2", true);//'reset' type's auto type 2
							    else if(subT<4)addCollect("2 "+subT+" "+old.x.ToString(CultureInfo.InvariantCulture)+" "+old.y.ToString(CultureInfo.InvariantCulture)+" 0 0 2 "+(ccStatic ? 1 : 0) + " " + tyString[subT] +" 2", true);//3 objectives, type 2
							    else if (subT==4) addCollect("2 "+subT+" "+old.x.ToString(CultureInfo.InvariantCulture)+" "+old.y.ToString(CultureInfo.InvariantCulture)+" 0 0 2 "+(ccStatic ? 1 : 0) + " " + tyString[subT] +" 2 -10 0", true);//number-goal for this type only
			        			else if (subT==6) addCollect("2 "+subT+" "+old.x.ToString(CultureInfo.InvariantCulture)+" "+old.y.ToString(CultureInfo.InvariantCulture)+" 0 0 2 "+(ccStatic ? 1 : 0) + " " + tyString[subT] +" 2 -10 0", true);//4 objectives, type 2
			        			else addCollect("2 "+subT+" "+old.x.ToString(CultureInfo.InvariantCulture)+" "+old.y.ToString(CultureInfo.InvariantCulture)+" 0 0 2 "+(ccStatic ? 1 : 0) + " " + tyString[subT] +" 2 "+old.x.ToString(CultureInfo.InvariantCulture)+" "+(old.y-2).ToString(CultureInfo.InvariantCulture), true);//further options
			        			
			        			break;}
			        	}
				}else if(validClick() && dragMode<3 && mSel && allowMDrag)//secret multiple object select
				{setpt1 = true; holdDrag = true;
					mSelPt = (Vector2) cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -cam.transform.position.z));
				}
			}
			// The camera target moves opposite to the drag by four times the world offset from the
			// press point. Example: dragging 1 unit right sets the target 4 units left of oldPos.
			// Projecting at oldPos.z keeps both points at the same depth.
			if (Input.GetMouseButton(0)&&!holdDrag&&validClick()&&!mSel) {
				Vector2 res = (Vector2)cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -oldPos.z));
				res -= (Vector2)old;

				camSc.targetPt(oldPos-(Vector3)(res*4));
				camSc.focused = false;
			}
			// While box-select mode is on, the left button is used for the box, so the right
			// button pans the camera instead, using the same anchor and 4x rule.
			if (Input.GetMouseButtonDown(1) && mSel) {//'home' controller
				//cam drag start and middle drag
				oldPos = cam.transform.position;
				old = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-oldPos.z)); //set where there was
			}if (Input.GetMouseButton(1) && !holdDrag && mSel) {//rMB drag
				Vector2 res = (Vector2)cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, -oldPos.z));
				res -= (Vector2)old;
				
				camSc.targetPt(oldPos-(Vector3)(res*4));
				camSc.focused = false;
			}
			//end home
		
	} else if (gameMode == 3 && !loading && fade.completed) {
			//won
			if (Input.GetKeyDown(KeyCode.RightArrow)) buttonPress(6);//right arrow
			if (Input.GetKeyDown(KeyCode.LeftArrow)) buttonPress(5);
			// Space on the won screen hides the chatter, restarts and counts a retry.
			if (Input.GetKeyDown(KeyCode.Space)) {
				chatter.hide();
				StartCoroutine(restart());
				retrys += 1;
			}
			if (Input.GetKeyDown(KeyCode.Escape)){
				if(curWorld<9) Passed.menu = 1;
				else if(curWorld==9) Passed.menu = 2;
				else if (curWorld == 10) Passed.menu = 3;
				// In the editor, Escape toggles the exit window. When toCut is set, it goes to the
				// credits with cutReturn 0 and restarts; otherwise it loads the menu scene.
				if(Passed.edit) exitWin = !exitWin; else if (toCut){Passed.cutReturn = 0;toCredits();StartCoroutine(restart());}else Application.LoadLevel("MenuNew");
			
			}
	} else if (gameMode == 2 && !loading) {
			//paused
			if (Input.GetKeyDown(KeyCode.RightArrow)) buttonPress(6);//right arrow
			if (Input.GetKeyDown(KeyCode.LeftArrow)) buttonPress(5);
			// When paused, Escape toggles the exit window in the editor. Outside the editor, it
			// picks the return menu by curWorld and loads the menu scene.
			if (Input.GetKeyDown(KeyCode.Escape)) if(Passed.edit) exitWin = !exitWin; else {
				if(curWorld<9) Passed.menu = 1;
				else if(curWorld==9) Passed.menu = 2;
				else if (curWorld == 10) Passed.menu = 3;
				Application.LoadLevel("MenuNew");}
			// Space resumes from pause.
			if (Input.GetKeyDown(KeyCode.Space)) resume();
	} else if (gameMode == -2) {//-2 is pre-start
			// Before the start, Space, Escape or Return calls chatter.hideFinish, and a left click
			// calls chatter.insta.
			if (Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return)) chatter.hideFinish();
			if (Input.GetKeyDown(KeyCode.RightArrow)) buttonPress(6);//right arrow
			if (Input.GetKeyDown(KeyCode.LeftArrow)) buttonPress(5);
			if (Input.GetMouseButtonDown(0)) chatter.insta();
	}
	
	// notValidTilUp is cleared on any left release, in every mode, once the rest of the frame's
	// input has been handled.
	if(notValidTilUp && Input.GetMouseButtonUp(0)) notValidTilUp = false; 
}
}
