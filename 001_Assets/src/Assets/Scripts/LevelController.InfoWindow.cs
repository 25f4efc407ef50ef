/*
 * Draws the contents of the inspector window for the selected object with Unity's immediate-mode
 * GUI, so it runs on every GUI event and rebuilds all of its controls each time. ioType picks the
 * layout: 0, 1 and 2 inspect one object through its PlanetScript, MoonScript or CollectScript,
 * while 3 and above apply edits to every Transform in mSelList. Text fields keep their strings in
 * shared fields (posX, posY, velX, velY, colScStr, colAgStr), and these are parsed into the
 * objects only when GUI.changed shows that group was edited. Edits go through hist.addE with a
 * numeric action code and a Vector3 array of values. Repeated edits of the same kind on the same
 * object are merged by checking curAction and hist.lastT(). Larger edits are handed to other
 * windows by setting fieldString, fieldType, fieldWin, foF, texWin and related fields.
 */
using UnityEngine;

public partial class LevelController: MonoBehaviour {
	
	// Shows the window for info of selected object
	public void infoWinHandler ( int id ) {
		// The X in the title corner goes through closeWindows(), while the Close button at the
		// bottom only clears infoWin and holdDrag.
		if(GUI.Button(new Rect(294,1,15,15),"X", GUI.skin.customStyles[1])){//500
			closeWindows();
		}
		
		// GUI.changed is cleared before each group of fields so that the value read afterwards
		// reflects only that group; without the reset, an earlier change in the same pass would
		// count as a position edit.
		bool changedPos = false;
		GUI.changed = false;
		// changedPos stays false for ioType 3 and above, so position is never edited for a
		// multi-selection.
		if(ioType < 3) //Pos and velocity changed for all but Individual group
		{
			GUI.Label(new Rect(10,5,150,25),"Name: " + infoObj.name);
			GUI.Label(new Rect(10,50,50,25),"Pos: ( ");
			// The typed text lives in posX and posY between passes and is parsed only further
			// down, in a branch where changedPos is true.
			posX = GUI.TextField(new Rect(60,50,75,25),posX);
			GUI.Label(new Rect(137,50,5, 25), ",");
			posY = GUI.TextField(new Rect(144,50,75,25),posY);
			GUI.Label(new Rect(215,50,80,25)," ) 1e8 m");
			//GUI.changed only set to true if one of the textfields is changed, we need to update all text fiels with it's respective values
			changedPos = GUI.changed;
		}
		
		bool changedVel = false;//must reset and check for changes each control
		GUI.changed = false;
		GUI.Label(new Rect(10,80,50,25),"Vel: ( ");
		velX = GUI.TextField(new Rect(60,80,75,25),velX);
		GUI.Label(new Rect(137,80,5,25), ",");
		velY = GUI.TextField(new Rect(144,80,75,25),velY);
		GUI.Label(new Rect(215,80,120,25)," ) 1e2 m/s");
		// The velocity row is drawn for every ioType, so changedVel drives the velocity code in
		// each branch below.
		changedVel = GUI.changed;
		
		//each of the 4 types of inspecable objects contain different information
		if(ioType < 2)//planet, moon
		{
			// Displayed mass is rigidbody.mass times 10000 in units of 1e21 kg: a mass of 0.5
			// shows as 5000.
			GUI.Label(new Rect(10,110,200,25),"Mass: " + (infoObj.rigidbody.mass * 10000) + " e21 kg");
			// Radius is localScale.x times 2000 km with two decimals: a scale of 0.25 shows
			// 500.00.
			GUI.Label(new Rect(10,140,200,25),"Radius: " + (infoObj.transform.localScale.x * 2000).ToString("#.00") + " km");
			
			if(edit) {
				// Each Edit button copies the current value into fieldString and sets fieldWin,
				// foF and a fieldType code (1 mass, 2 radius, 3 spin, 5 goal in this method).
				if( GUI.Button(new Rect(240, 110, 60, 25), "Edit")){//500
					buttonSound();
					fieldString = (infoObj.rigidbody.mass * 10000).ToString();
					fieldWin = true;
					foF = true;
					fieldType = 1;
				}
			
				if( GUI.Button(new Rect(240, 140, 60, 25), "Edit")){//500
					buttonSound();
					fieldString = (infoObj.transform.localScale.x * 2000).ToString("#.00");
					fieldWin = true;
					foF = true;
					fieldType = 2;
				}
			}
		}
		
		// The TryParse results land in these locals, and the rigidbody velocity is assigned from
		// them once both components have been read.
		float velXF, velYF;//don't set directly: changes values for infowin, flickers
		float setSc;
		int i;
		Vector3[] undoVArr;
		
		if(ioType == 0)//planet
		{
			PlanetScript plScrp = infoObj.GetComponent<PlanetScript>();
			if(changedPos) {
				// A history entry is added unless the last one is already a position edit (action
				// 0) on this same object, so typing several characters into a field gives one undo
				// step holding the position from before the first keystroke.
				if(curAction != 0 || hist.lastT() != infoObj.name)
					hist.addE(hio, 0, new string[]{""}, new Vector3[]{infoObj.position});
				// TryParse writes straight into the target and leaves 0 there on failure. The
				// partial inputs "-", "", "." and "-." keep their text so typing can continue, but
				// any other unparsable text is replaced by the target value, which is then 0:
				// "abc" becomes "0".
				if(!float.TryParse(posX, out plScrp.target.x) && posX != "-" && posX != "" && posX != "." && posX != "-.")//let us put negative numbers and get zero if empty string 
					posX = plScrp.target.x.ToString() ;//default, planets should never be sent where they can't go
				if(!float.TryParse(posY, out plScrp.target.y) && posY != "-" && posY != "" && posY != "." && posY != "-.")
					posY = plScrp.target.y.ToString() ;
			}
			if(changedVel) { 
				if(curAction != 1 || hist.lastT() != infoObj.name)
					hist.addE(hio, 1, new string[]{""}, new Vector3[]{infoObj.rigidbody.velocity});
				velXF = 0f;
				velYF = 0f;
				// On a failed parse velXF is 0, and for text other than the partial inputs the
				// field is reset to the current velocity component, read before the new velocity
				// is assigned.
				if(!float.TryParse(velX, out velXF) && velX != "-" && velX != "" && velX != "." && velX != "-.")
					velX = infoObj.rigidbody.velocity.x.ToString();//put back to style
				if(!float.TryParse(velY, out velYF) && velY != "-" && velY != "" && velY != "." && velY != "-.")
					velY = infoObj.rigidbody.velocity.y.ToString();
				
				// The velocity is applied even when a component failed to parse, so a lone "-" in
				// the X field sets X velocity to 0 until a digit follows.
				infoObj.rigidbody.velocity = new Vector3(velXF, velYF,0);
				plScrp.vArr();
			}
			GUI.Label(new Rect(10,170,200,30),"Spin: " + plScrp.rotationalV + " °/1e6s");
			
			// Goal is the mass still needed to reach goalMass, in the same 1e4 scaling: goalMass
			// 0.8 with mass 0.5 shows 3000.
			if(mFusion)
				GUI.Label(new Rect(10,200,200,25),"Goal: " + Mathf.RoundToInt((plScrp.goalMass - infoObj.rigidbody.mass) * 10000) + " e21 kg");
			
			if(edit) {				
				// Clear V adds a history entry on every click, with no merging. It then zeroes the
				// velocity, hides the vArrow child and its shaft, and destroys any trajectory
				// object.
				if( GUI.Button(new Rect(10,245,80,25),"Clear V")){
					velX = "0";//set graphics back to 0
					velY = "0";
					hist.addE(hio, 1, new string[]{""}, new Vector3[]{infoObj.rigidbody.velocity});
					buttonSound();
					infoObj.rigidbody.velocity = new Vector3(0,0,0);
					infoObj.FindChild("vArrow").renderer.enabled = false;
					infoObj.FindChild("vArrow").FindChild("shaft").renderer.enabled = false;
					if(plScrp.traj != null) 
						Destroy(plScrp.traj.gameObject);
				}
				// Comparing before and after means history is written only on the pass where the
				// click happens; Vector3.one is stored when the flag has just been switched on.
				bool slbool = plScrp.selectable;//must have a bool because setting it can't be done directly with custom set { }
				plScrp.selectable = GUI.Toggle(new Rect(100,280,95,20),plScrp.selectable,"Selectable");
				if(slbool != plScrp.selectable)
					hist.addE(hio, 6, new string[]{""}, new Vector3[]{!slbool ? Vector3.one : Vector3.zero});//getting the opposite from when it's clicked
				
				slbool = plScrp.isStatic;
				plScrp.isStatic = GUI.Toggle(new Rect(100,245,70,20),plScrp.isStatic,"Static");
				if(slbool != plScrp.isStatic)//only add history if changed
					hist.addE(hio, 4, new string[]{""}, new Vector3[]{!slbool ? Vector3.one : Vector3.zero});//getting the opposite from when it's clicked
				
				if(GUI.Button(new Rect(10,280,80,25),"Texture")){
					buttonSound();
					// Action 8 stores the current texture index in x, and texType 0 marks the
					// target as a planet.
					hist.addE(hio, 8, new string[]{""}, new Vector3[]{new Vector3(plScrp.texture, 0, 0)});//planet and run from 0-1
					texType = 0;
					texObj = infoObj;
					closeWindows();
					texWin = true;
				}
			
				// Delete uses delIO(true) for the inspected object and always follows it with
				// reMaxGoal().
				if( GUI.Button(new Rect(10,315,60,25),"Delete")){//500
					buttonSound();
					delIO(true);
					reMaxGoal();
				}
				
				if( GUI.Button(new Rect(240,170,60,25),"Edit")){//500
					buttonSound();
					fieldString = plScrp.rotationalV.ToString();
					fieldWin = true;
					foF = true;
					fieldType = 3;
				}
				
				// Because && short-circuits, this Edit button is drawn only when mFusion is on,
				// matching the Goal label above.
				if ( mFusion && GUI.Button(new Rect(240,200,60,25),"Edit")){//500
					buttonSound();
					fieldString = Mathf.RoundToInt((plScrp.goalMass - infoObj.rigidbody.mass) * 10000).ToString();
					fieldWin = true;
					foF = true;
					fieldType = 5;
				}
			}
		}
		
		else if(ioType == 1)//moon
		{
			// The moon branch follows the planet branch, but reads goalWeight, always shows the
			// goal, and has no Static toggle.
			MoonScript moonScrp = infoObj.GetComponent<MoonScript>();
			if(changedPos) {
				if(curAction != 0 || hist.lastT() != infoObj.name)
					hist.addE(hio, 0, new string[]{""}, new Vector3[]{infoObj.position});
				if(!float.TryParse(posX, out moonScrp.target.x) && posX != "-" && posX != "" && posX != "." && posX != "-.")//let us put negative numbers and get zero if empty string 
					posX = moonScrp.target.x.ToString() ;//default, planets should never be sent where they can't go
				if(!float.TryParse(posY, out moonScrp.target.y) && posY != "-" && posY != "" && posY != "." && posY != "-.")
					posY = moonScrp.target.y.ToString() ;
			}
			if(changedVel) {
				if(curAction != 1 || hist.lastT() != infoObj.name)
					hist.addE(hio, 1, new string[]{""}, new Vector3[]{infoObj.rigidbody.velocity});
				// velXF and velYF are not preset here; the out parameter of TryParse assigns them
				// on every path.
				if(!float.TryParse(velX, out velXF) && velX != "-" && velX != "" && velX != "." && velX != "-.")
					velX = infoObj.rigidbody.velocity.x.ToString() ;//put back to style
				if(!float.TryParse(velY, out velYF) && velY != "-" && velY != "" && velY != "." && velY != "-.")
					velY = infoObj.rigidbody.velocity.y.ToString();
				
				infoObj.rigidbody.velocity = new Vector3(velXF, velYF,0);
				moonScrp.vArr();
			}
			GUI.Label(new Rect(10,170,200,30),"Spin: " + moonScrp.rotationalV + " °/1e6s");
						
			GUI.Label(new Rect(10,200,200,30),"Goal: " + Mathf.RoundToInt((moonScrp.goalWeight - infoObj.rigidbody.mass) * 10000) + " e21kg");
			
			if(edit) {
				bool mslbool = moonScrp.selectable;
				moonScrp.selectable = GUI.Toggle(new Rect(100,245,100,20),moonScrp.selectable,"Selectable");
				if(mslbool != moonScrp.selectable)
					hist.addE(hio, 6, new string[]{""}, new Vector3[]{!mslbool ? Vector3.one : Vector3.zero});
				
				if( GUI.Button(new Rect(10,245,80,25),"Clear V")){
					buttonSound();
					velX = "0";//set graphics back to 0
					velY = "0";
					hist.addE(hio, 1, new string[]{""}, new Vector3[]{infoObj.rigidbody.velocity});
					infoObj.rigidbody.velocity = new Vector3(0,0,0);
					infoObj.FindChild("vArrow").renderer.enabled = false;
					infoObj.FindChild("vArrow").FindChild("shaft").renderer.enabled = false;
					if(moonScrp.traj != null) 
						Destroy(moonScrp.traj.gameObject);
				}
				if(GUI.Button(new Rect(10,280,80,25),"Texture")){
					buttonSound();
					hist.addE(hio, 8, new string[]{""}, new Vector3[]{new Vector3(moonScrp.texture, 0, 0)});//planet and run from 0-1
					// texType 1 marks the texture target as a moon.
					texType = 1;
					texObj = infoObj;
					closeWindows();
					texWin = true;
				}
				
				if( GUI.Button(new Rect(10,315,60,25),"Delete")){//500
					buttonSound();
					delIO(true);
					reMaxGoal();
				}
				
				if( GUI.Button(new Rect(240,170,60,25),"Edit")){//500
					buttonSound();
					fieldString = moonScrp.rotationalV.ToString();
					fieldWin = true;
					foF = true;
					fieldType = 3;
				}
				
				if( GUI.Button(new Rect(240,200,60,25),"Edit")){//500
					buttonSound();
					fieldString = Mathf.RoundToInt((moonScrp.goalWeight - infoObj.rigidbody.mass) * 10000).ToString();
					fieldWin = true;
					foF = true;
					fieldType = 5;
				}
			}
				
		}
		
		else if(ioType == 2)//individual collectible
		{
			// Nothing in this branch checks edit, so static, scale, angle, mass, Clear V and
			// Delete are always offered for a collectible.
			CollectScript colScrp = infoObj.GetComponent<CollectScript>();
			bool colbool = colScrp.isStatic;//must have a bool because setting it can't be done directly with custom set { }
			colScrp.isStatic = GUI.Toggle(new Rect(10,190,100,20), colScrp.isStatic, "Static");
			if(colbool != colScrp.isStatic) {//only add history if changed
				hist.addE(hio, 4, new string[]{""}, new Vector3[]{!colbool ? Vector3.one : Vector3.zero});//getting the opposite from when it's clicked
				// The static marker, when present, is set to the new value so it matches the
				// toggle.
				if(colScrp.staticMark != null)
					colScrp.staticMark.setS(colScrp.isStatic);
			}
			if(changedPos) {
				if(curAction != 0 || hist.lastT() != infoObj.name)
					hist.addE(hio, 0, new string[]{""}, new Vector3[]{infoObj.position});
				
				if(!float.TryParse(posX, out colScrp.target.x) && posX != "-" && posX != "" && posX != "." && posX != "-.")//let us put negative numbers and get zero if empty string 
					posX = colScrp.target.x.ToString() ;//default, planets should never be sent where they can't go
				if(!float.TryParse(posY, out colScrp.target.y) && posY != "-" && posY != "" && posY != "." && posY != "-.")
					posY = colScrp.target.y.ToString() ;
			}
			if(changedVel) {
				if(curAction != 1 || hist.lastT() != infoObj.name)
					hist.addE(hio, 1, new string[]{""}, new Vector3[]{infoObj.rigidbody.velocity});
				if(!float.TryParse(velX, out velXF) && velX != "-" && velX != "" && velX != "." && velX != "-.")
					velX = infoObj.rigidbody.velocity.x.ToString();//put back to style
				if(!float.TryParse(velY, out velYF) && velY != "-" && velY != "" && velY != "." && velY != "-.")
					velY = infoObj.rigidbody.velocity.y.ToString();
				
				infoObj.rigidbody.velocity = new Vector3(velXF, velYF,0);
				colScrp.vArr();
			}
			GUI.changed = false;
				GUI.Label(new Rect(10,120,100,25),"Scale: " );
				colScStr = GUI.TextField(new Rect(60,120,40,25),colScStr);
				// Scale is applied only when the text parses, so partial input leaves the object
				// as it is. Types 5 and 7 also give the same uniform scale to exit, and both rings
				// are resized.
				if(GUI.changed && float.TryParse(colScStr, out setSc)) {//changed a number in the text field
					if(curAction != 2 || hist.lastT() != infoObj.name)
						hist.addE(hio, 2, new string[]{""}, new Vector3[]{infoObj.localScale});
					infoObj.localScale = new Vector3(setSc, setSc, setSc);
					infoObj.GetComponent<CollectScript>().reSizeRing();
					if(colScrp.type == 5 || colScrp.type == 7) {
						colScrp.exit.localScale = new Vector3(setSc, setSc, setSc); 
						colScrp.exit.GetComponent<CollectScript>().reSizeRing();
					}
				}
			
			// The angle field appears only for types 4 and 6. Action 9 stores boost x and y as
			// soon as the text changes, before the parse is tried, and rotMe then vArr run only
			// for a parsable angle.
			if(colScrp.type == 4 || colScrp.type == 6) {
				GUI.changed = false;//force default back to false
				GUI.Label(new Rect(110,120,100,25),"Angle: " );
				colAgStr = GUI.TextField(new Rect(155,120,40,25),colAgStr);
				if(GUI.changed) {
					if(curAction != 9 || hist.lastT() != infoObj.name)
						hist.addE(hio, 9, new string[]{""}, new Vector3[]{new Vector3(colScrp.boost.x, colScrp.boost.y, 0)});
					float setAg;
					if(float.TryParse(colAgStr, out setAg)) {
						colScrp.rotMe(setAg);
						colScrp.vArr();
					}
				}
			}
			GUI.Label(new Rect(10,150,60,25),"Mass: " );
			// Mass steps by 0.0001, one displayed unit: 0.0005 (shown as 5) becomes RoundToInt(5 -
			// 1) / 10000 = 0.0004. The minus button is not drawn once mass is 0.0001 or less, so
			// stepping down stops at a display of 1.
			if(infoObj.rigidbody.mass > 0.0001f && GUI.Button(new Rect(70,150,20,20),"-")){
				if(curAction != 3 || hist.lastT() != infoObj.name)
					hist.addE(hio, 3, new string[]{""}, new Vector3[]{new Vector3(infoObj.rigidbody.mass, 0, 0)});
				infoObj.rigidbody.mass = Mathf.RoundToInt(infoObj.rigidbody.mass * 10000 - 1) / 10000f;
				infoObj.GetComponent<CollectScript>().setCRing(maxGoal);}
			// The label rounds mass times 10000 to a whole number, so float error in the stored
			// mass is not shown.
			GUI.Label(new Rect(111,150,50,20),Mathf.RoundToInt(infoObj.rigidbody.mass * 10000).ToString());
			if(GUI.Button(new Rect(140,150,20,20),"+ ", GUI.skin.customStyles[1])){
				if(curAction != 3 || hist.lastT() != infoObj.name)
					hist.addE(hio, 3, new string[]{""}, new Vector3[]{new Vector3(infoObj.rigidbody.mass, 0 , 0)});
				infoObj.rigidbody.mass = Mathf.RoundToInt(infoObj.rigidbody.mass * 10000 + 1) / 10000f;
				infoObj.GetComponent<CollectScript>().setCRing(maxGoal);}
			GUI.Label(new Rect(180,150,50,25),"e21 kg");
				
			if(GUI.Button(new Rect(10,235,80,25),"Clear V")){
				buttonSound();
				velX = "0";//set graphics back to 0
				velY = "0";
				hist.addE(hio, 1, new string[]{""}, new Vector3[]{infoObj.rigidbody.velocity});
				infoObj.rigidbody.velocity = new Vector3(0,0,0);
				infoObj.FindChild("vArrow").renderer.enabled = false;
				infoObj.FindChild("vArrow").FindChild("shaft").renderer.enabled = false;
				if(colScrp.traj != null) 
					Destroy(colScrp.traj.gameObject);
			}
			
			if( GUI.Button(new Rect(10,315,60,25),"Delete")){//500
				buttonSound();
				delIO(true);
				reMaxGoal();
			}
		}	
		else if(ioType >= 3)//Set selected objects to it's specific values
		{
			//grab changes in velocity
			if(changedVel) {
				// The parsed velocity goes to every selected body. Old velocities are collected in
				// list order and history is added after the loop, merged against the name of
				// mSelList[0], so this path relies on mSelList holding at least one entry.
				if(!float.TryParse(velX, out velXF) && velX != "-" && velX != "" && velX != "." && velX != "-.")
					velX = infoObj.rigidbody.velocity.x.ToString();//put back to style
				if(!float.TryParse(velY, out velYF) && velY != "-" && velY != "" && velY != "." && velY != "-.")
					velY = infoObj.rigidbody.velocity.y.ToString();
				i = 0;
				undoVArr = new Vector3[mSelList.Count];
				foreach(Transform c in mSelList) {
					undoVArr[i] = c.rigidbody.velocity;
					i++;
					c.rigidbody.velocity = new Vector3(velXF, velYF, 0);
				}if(curAction != 1 || hist.lastT() != mSelList[0].name)
					hist.addE(mSelList, 1, new string[]{""}, undoVArr);
			}
			// The Set buttons open the field window with an empty fieldString because a selection
			// has no single current value; fieldType uses the same codes as the single-object Edit
			// buttons.
			if(ioType < 5) {//5- set goal mass => no need for these
				if(GUI.Button(new Rect(10,120,80,25),"Set Mass")){
					buttonSound();
					fieldString = "";
					fieldType = 1;
					fieldWin = true;
					foF = true;
				}
			
				if(GUI.Button(new Rect(10,150,80,25),"Set Radius")){
					buttonSound();
					fieldString = "";
					fieldType = 2;
					fieldWin = true;
					foF = true;
				}
			
				if(GUI.Button(new Rect(100,120,80,25),"Set Spin")){
					buttonSound();
					fieldString = "";
					fieldType = 3;
					fieldWin = true;
					foF = true;
				}
				if(GUI.Button(new Rect(100,150,80,25),"Set Goal")){
					buttonSound();
					fieldString = "";
					fieldType = 5;
					fieldWin = true;
					foF = true;
				}
			}
			
			// Objects with neither PlanetScript nor CollectScript are skipped, but i still
			// advances so undoVArr stays aligned with mSelList by index; skipped slots stay
			// Vector3.zero. Each slot holds the flag from before the change, and history is added
			// on every click.
			if(ioType == 3 || ioType == 5) {//only individuals
				GUI.Label(new Rect(10,185,80,25), "Static");
				if(GUI.Button(new Rect(10, 210,80,25),"Set True")){
					buttonSound();
					i = 0;
					undoVArr = new Vector3[mSelList.Count];
					foreach(Transform c in mSelList) {
						//depending on the type, some objects don't have a static and should be avoided by the if loop.
						if(c.GetComponent<PlanetScript>() != null) {
							undoVArr[i] = c.GetComponent<PlanetScript>().isStatic ? Vector3.one : Vector3.zero;
							c.GetComponent<PlanetScript>().isStatic = true;}
						else if(c.GetComponent<CollectScript>()) {
							undoVArr[i] = c.GetComponent<CollectScript>().isStatic ? Vector3.one : Vector3.zero;
							c.GetComponent<CollectScript>().isStatic = true;
							if(c.GetComponent<CollectScript>().staticMark != null) {
								c.GetComponent<CollectScript>().staticMark.setS(true);}
						}
						i++;
					}hist.addE(mSelList, 4, new string[]{""}, undoVArr);
				}
			
				if(GUI.Button(new Rect(10, 240,80,25),"Set False")){
					buttonSound();
					i = 0;
					undoVArr = new Vector3[mSelList.Count];
					foreach(Transform c in mSelList) {
						if(c.GetComponent<PlanetScript>() != null) {
							undoVArr[i] = c.GetComponent<PlanetScript>().isStatic ? Vector3.one : Vector3.zero;
							c.GetComponent<PlanetScript>().isStatic = false;}
						else if(c.GetComponent<CollectScript>()) {
							undoVArr[i] = c.GetComponent<CollectScript>().isStatic ? Vector3.one : Vector3.zero;
							c.GetComponent<CollectScript>().isStatic = false;
							if(c.GetComponent<CollectScript>().staticMark != null) {
								c.GetComponent<CollectScript>().staticMark.setS(false);}
						}
						i++;
					}hist.addE(mSelList, 4, new string[]{""}, undoVArr);
				}
			}
			
			//individuals and groups
			if(ioType == 3 || ioType == 4) {//individual 3 or group 4
				GUI.Label(new Rect(100,185, 85,25),"Selectable");
				// Only PlanetScript and MoonScript objects get the selectable flag; other objects
				// keep a zero slot in undoVArr, as in the Static buttons.
				if(GUI.Button(new Rect(100,210,80,25),"Set True")){
					buttonSound();
					i = 0;
					undoVArr = new Vector3[mSelList.Count];
					foreach(Transform c in mSelList) {
						if(c.GetComponent<PlanetScript>() != null) {
							undoVArr[i] = c.GetComponent<PlanetScript>().selectable ? Vector3.one : Vector3.zero;
							c.GetComponent<PlanetScript>().selectable = true;}
						else if(c.GetComponent<MoonScript>()) {
							undoVArr[i] = c.GetComponent<MoonScript>().selectable ? Vector3.one : Vector3.zero;
							c.GetComponent<MoonScript>().selectable = true;}
						i++;
					}hist.addE(mSelList, 6, new string[]{""}, undoVArr);
				}
				
				if(GUI.Button(new Rect(100,240,80,25),"Set False")){
					buttonSound();
					i = 0;
					undoVArr = new Vector3[mSelList.Count];
					foreach(Transform c in mSelList) {
						if(c.GetComponent<PlanetScript>() != null) {
							undoVArr[i] = c.GetComponent<PlanetScript>().selectable ? Vector3.one : Vector3.zero;
							c.GetComponent<PlanetScript>().selectable = false;}
						else if(c.GetComponent<MoonScript>()) {
							undoVArr[i] = c.GetComponent<MoonScript>().selectable ? Vector3.one : Vector3.zero;
							c.GetComponent<MoonScript>().selectable = false;}
						i++;
					}hist.addE(mSelList, 6, new string[]{""}, undoVArr);
				}
			}
			// ccmass is one mass applied to every selected object, and each of them must carry
			// CollectScript because setCRing is called without a check. Steps use Mathf.Round:
			// 0.0003 becomes Round(3 - 1) / 10000 = 0.0002.
			if(ioType == 5) {//5- set goal mass => not used 0-4
				GUI.Label(new Rect(10,150,60,25),"Mass: " );
				if(ccmass > 0.0001f && GUI.Button(new Rect(70,150,20,20),"-")){
					ccmass = Mathf.Round(ccmass * 10000 - 1) / 10000f;
					i = 0;
					undoVArr = new Vector3[mSelList.Count];
					foreach(Transform c in mSelList) {
						undoVArr[i] = new Vector3(c.rigidbody.mass, 0, 0);
						c.rigidbody.mass = ccmass;
						c.GetComponent<CollectScript>().setCRing(maxGoal);
						i++;
					}hist.addE(mSelList, 3, new string[]{""}, undoVArr);}	
				GUI.Label(new Rect(111,150,50,25),(ccmass * 10000).ToString());
				if(GUI.Button(new Rect(140,150,20,20),"+ ", GUI.skin.customStyles[1])){
					ccmass = Mathf.Round(ccmass * 10000 + 1) / 10000f;
					i = 0;
					undoVArr = new Vector3[mSelList.Count];
					foreach(Transform c in mSelList) {
						undoVArr[i] = new Vector3(c.rigidbody.mass, 0, 0);
						c.rigidbody.mass = ccmass;
						c.GetComponent<CollectScript>().setCRing(maxGoal);
						i++;
					}hist.addE(mSelList, 3, new string[]{""}, undoVArr);}
				GUI.Label(new Rect(180,150,50,25),"e21 kg");
					
				GUI.changed = false;
				GUI.Label(new Rect(10,120,100,25),"Scale: " );
				colScStr = GUI.TextField(new Rect(75,120,40,25),colScStr);
				// A parsable scale is applied uniformly to each selected object and its ring is
				// resized. History is added after the loop with the old scales and merged against
				// the name of mSelList[0].
				if(GUI.changed && float.TryParse(colScStr, out setSc)) {//changed a number in the text field
					i = 0;
					undoVArr = new Vector3[mSelList.Count];
					foreach(Transform c in mSelList) {
						undoVArr[i] = c.localScale;
						i++;
						c.localScale = new Vector3(setSc, setSc, setSc);
						c.GetComponent<CollectScript>().reSizeRing();
					}if(curAction != 2 || hist.lastT() != mSelList[0].name)
						hist.addE(mSelList, 2, new string[]{""}, undoVArr);
				}
			}
			
			
			if(GUI.Button(new Rect(10, 280,80,25),"Clear V")){
				buttonSound();
				velX = "0";//set graphics back to 0
				velY = "0";
				i = 0;
				undoVArr = new Vector3[mSelList.Count];
				foreach(Transform c in mSelList) {
					undoVArr[i] = c.rigidbody.velocity;
					i++;
					c.rigidbody.velocity = new Vector3(0, 0, 0);
					c.FindChild("vArrow").renderer.enabled = false;
					c.FindChild("vArrow").FindChild("shaft").renderer.enabled = false;
					// The trajectory is looked up through PlanetScript, then MoonScript, and
					// otherwise CollectScript, so each selected object is expected to carry one of
					// the three.
					if(null != c.GetComponent<PlanetScript>()) {
						if(c.GetComponent<PlanetScript>().traj != null)
							Destroy(c.GetComponent<PlanetScript>().traj.gameObject);//since we know it is a planet we can do it without delaying
					}else if(c.GetComponent<MoonScript>() != null) {
						if(c.GetComponent<MoonScript>().traj != null) 
							Destroy(c.GetComponent<MoonScript>().traj.gameObject);
					}else if(c.GetComponent<CollectScript>().traj != null) 
						Destroy(c.GetComponent<CollectScript>().traj.gameObject);
				}
				hist.addE(mSelList, 1, new string[]{""}, undoVArr);
			}
			
			// A multi-selection is removed through delSel(true) rather than delIO, and reMaxGoal()
			// follows as in the single-object branches.
			if( GUI.Button(new Rect(10,315,60,25),"Delete")){//500
				buttonSound();
				delSel(true);
				reMaxGoal();
			}
			
		}
		
		// Closing also clears holdDrag, so closing the window also ends any hold set by holdDrag.
		if( GUI.Button(new Rect(240,315,60,25),"Close")){//500
			buttonSound();
			infoWin = false;
			holdDrag = false;
		}
		
		// DragWindow comes last so the controls drawn above get their clicks first; with no rect,
		// the whole window acts as a drag handle.
		GUI.DragWindow();
	}
}
