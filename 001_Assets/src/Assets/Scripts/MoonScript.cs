using UnityEngine;

[System.Serializable]
public class MoonScript : MonoBehaviour {
	public LevelController Controller; //contains a reference to the main game controller script
	public float G; //gravitational constant
	public int fuel; //fuel remaining for guided missiles
	public float rotationalV=150; //mass-sphere's rotational velocity around it's z-axis
	public int texture; //numerical value specifically for the tutorial of the variable (X>0: nothing special, X=2: text should say to drag the object in place, X=3: text should say to double-click to freeze an object in place, X=-7: text should say to throw the object to set a velocity)
	public Transform tran; //tran is the transform of the object
	public Rigidbody rig; //rig is the rigidbody of the object
	public Transform missile, sphere, rings, ring; //missile is a refernce to the missile prefab. sphere and rings are children of the mass.
	public Renderer glow; //glow is the renderer of the glow child object
	public Transform glowT; //glowT is the transform of the glow child object
	public TrailRenderer trail; //reference to the trail renderer
	public cRingSc ring1; //script on the c-ring for the level completion support
	public Transform traj, trajPre; //traj is the treail attached to an object when you drag it. trajPre is a reference to a prefab of the trajectory object.
	public float oldAng=0,oldMag=0; //holds the old values of angle and magnitude of an objects velocity when you drag it and accidently let go
	public bool zAng=false; //bool that determines if an object is holding its original angle or not when you drag it
	public Quaternion baseRot; 
	public bool gotV=false; 
	public GameObject arrow,vArrow; //arrow is the tutorial arrow, vArrow is the arrow that shows the velocity of the object
	public Transform shield, tvarr;
	public Camera cam; 
	public Vector3 target; //used during sandbox to slowly ease an object into place when you're dragging it to prevent lapping
	public Transform dunTele; //used in tutorial to represent the user desired location of an object
	public bool selectable=true; //determines if the player can ever select the object
	public bool selected=true; //only used in sandbox for if an object is selected and following the mouse and placing it
	public float easeT,Omass=0f,goalWeight=0; //easeT determines how close to the beginning or end of the animation the player is. Omass is the original mass of an object.  goalWeight is useful for gravitational singularites
	public bool goalReached=false; //applies to any object with a goal mass. True means the goal has been reached.
	public float baseR=0f,oldMult; //baseR is used only in fusion and represents how much bigger the object allowed to get. oldMult is just used to store the last values of how big an object should be in certain contexts
	public bool trailFix=false; //used to hide trails when the objects are teleporting
    public Vector3 baseSc,baseScS; //baseSc is the scale of the object's transform when it was first created. baseScS is the same but for the sphere.
    public Quaternion baseRotS; // same as BaseSc but for rotations
    public SphereCollider sColl; // collider for a mass. We changed to it so the object didn't shake as much when scaling larger
    public bool passedE=false; // used in the tutorial to determine if a certain event has passed already
	public int objId; // id references for teleporter objects 
	public float shAngle; // stores where the shield is currently pointed when using a shield
	public void Start(){
		glowT = glow.transform; // gets the transform of the glow object
		easeT = -1; // setting the easeT to a negative value so it wont immediately act on start
		passedE = false;// prepares the event bool
		G = Controller.G; // base value for G which is used in the orbitting
		if(selectable)
			gotV = false; // prepares if it's ready to look at velocity or not
		else
			gotV = true; // if it's not selectable then it's ready to go
		oldMult = 1;  // color ring object sizing
		baseSc = tran.localScale; //sets the base scale and such
		baseScS = sphere.localScale;
		trail = this.GetComponent(typeof(TrailRenderer)) as TrailRenderer; //prepares the trail renderer
		gRotate(); // applies the base rotation of the mass-sphere
		// A target at the origin counts as unset and is replaced with the current position.
		if(target==null || target == Vector3.zero) target = new Vector3(tran.position.x, tran.position.y, 0f); //sets the target of the mass to itselft
	}
	public void gRotate(){ //resets the mass-sphere to its base rotation and applies the global rotation
		sphere.rotation=baseRotS;
		sphere.Rotate(-Controller.global_rotation, Space.World);
	}
	public void FixedUpdate () { 
		//performs universal gravity constant independantly by applying a force based on the force of gravity the every other planet has (that's participating in the scene)
		if(Controller.gameMode==1)
        {
            foreach(PlanetScript p in Controller.pList){ //for every PlanetScript in the LevelController's list of referene PlanetScript's
                if(!p.enabled) continue; // ignores and goes to the next object if not enabled
				float m1=p.gravMult; // reference gravitational multiplier 
				Vector3 dir = p.rig.position - rig.position; // vector dir represents the directional vector from the object we're doing universial gravity on to the other object
				// Only planets are scaled by gravMult. Moons and singularities below pull with
				// plain G.
				float FORCE = m1 * G * p.rig.mass * rig.mass / (dir.magnitude * dir.magnitude); // the force of gravity times the gravity constant and times the two masses (both the object we're simulating the universal gravity for and the other object) all divided by the distance betweent the objects squared. 
				rig.AddForce(FORCE * dir.normalized); // the other object applys the gravitational force to the object we're simulating the universial gravity for
			}
			foreach(MoonScript p in Controller.mList){ //same as above except for every MoonScript in the LevelController's list of MoonScript's
			    if(!p.enabled) continue;
				Vector3 dir = p.rig.position - rig.position;
				// Zero distance skips the pair, which also skips this moon if it is in mList, so
				// the force never divides by zero.
				if(dir.magnitude<=0) continue;
				float FORCE = G * p.rig.mass * rig.mass / (dir.magnitude * dir.magnitude);
				rig.AddForce(FORCE * dir.normalized);
			}
			GameObject[] tempG = GameObject.FindGameObjectsWithTag("tempG"); //same as above except for all of the objects with the tag 'tempG' which are gravitational singularities
			foreach (GameObject p in tempG) {
				Vector3 dir = p.rigidbody.position - rig.position;
				float FORCE = G * p.rigidbody.mass * rig.mass / (dir.magnitude * dir.magnitude);
				rig.AddForce(FORCE * dir.normalized);
			}

			if(easeT>=0){ // eases the mass-sphere's scale with a damped sine wobble
				// Dividing by timeScale keeps the wobble at real-time speed when the game is
				// slowed or sped up.
				easeT=easeT+Time.deltaTime/Time.timeScale; //advances easeT independently of the time scale
				// At easeT 0 the scale is 1.25. The sine swing shrinks as 1/(easeT+1), and after
				// about half a second of real time the scale snaps back to 1.
				float inc=(.25f*(1+Mathf.Sin(20*easeT)))*(1/(easeT+1)); //calculates the damped sine wave which dictates how big this object is scaled to
				Vector3 sc=(1+inc)*Vector3.one; //stores the sine wave as a vector 3
				sphere.localScale=sc; // applies the value to the local scale of the mass-sphere
				if(easeT>.5f){ //this determines where the sine wave should end at. 
					easeT=-1;
					sphere.localScale=Vector3.one; // sets the objects scale perfectly to account for potential creep or errors applying the sine wave
				}
			}
		} 
    }
	public void Update () {
		float f=0; //scaling value used by the resizing tool
		if(Controller.reVar && Controller.gameMode==0) vArr(); // refreshes the view of the vector arrow if the value of rVar is changed 
		// Trail width follows the sphere's world size, at 1.5×.
		trail.startWidth=sphere.lossyScale.x*1.5f; // updates the trail width based on the mass-sphere size
		Vector2 anch; //used to determine the location of the anchor/base of something in world space
		Vector2 dir; // direction calculation varaible
	    if(Input.GetKeyDown(KeyCode.P)) reSizeRing(); //resizes the color ring object if P is pressed (mainly used as a debug tool)
		if((selectable && Controller.tool==0 && Controller.gameMode==0 && !Controller.edit) || (Controller.gameMode==0 && Controller.edit && Controller.dragMode==1 && Controller.holdDrag)){
			if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)){ //if shift pressed down store what the angle and magnitude initially is
				oldAng=Mathf.Atan2(rig.velocity.y,rig.velocity.x)*Mathf.Rad2Deg; 
				oldMag=rig.velocity.magnitude;
				zAng=true;
			}
			if(Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift)) zAng=false; // then release it releases the angle hold
		}
		if(Controller.gameMode==1){ //all the tools below only work in game and when the mass object are selectable
			//Controller.inputBuffer is a bit that is set when the there is a tutorial message being typed out. That bit prevents them from using any tool.
			if(trailFix==true){ // used because when changing the trail renderers at the momment of switching the mass-object, they get an ugly line. This method nullifies that
				// Steps trail.time through 0, then .01, then 3 on successive frames before
				// clearing trailFix. A value of -1 goes to 0 first, which adds one extra frame.
				if(trail.time==0)
					trail.time=.01f;
				else if(trail.time==.01f)
					trail.time=3;
				else if(trail.time==-1)
					trail.time=0;
				else
					trailFix=false;
			}
			if(Controller.inputBuffer<=0 && selectable && (Controller.selectAll || Controller.isSelected(tran))){
				//power application through left-clicking (see firebar script)
				if(Controller.tool==9 && Controller.scaleReq){ 
					if(!Controller.fbar.use()) { // attempts to use the firebar
						Controller.outOfAmmoSound(); // if out of ammo, play sound
					} else {
						Vector3 v1=rig.position; // stores the rig position
						sphere.localScale=baseScS; //resets the sphere and the rings
						rings.localScale=baseScS;
						sColl.radius=.5f; // resets radius
						tran.localScale=Controller.scaleMult*baseSc; // sets a new scale for the mass
						// Position is written back after the scale change so resizing never moves
						// the body.
						rig.position=v1; // resets the rig's position
						if(oldMult>=Controller.scaleMult)
							Controller.shrinkJ(tran.position,tran.localScale.x/2).parent=tran; // effect object for shrinking
						else
							Controller.growJ(tran.position,tran.localScale.x/2).parent=tran;
						oldMult=Controller.scaleMult; // sets the last value of Mult to the new Mult, or in other words oldMult 'is' the current Mult
						if(Controller.wGhost!=null){ // sets the information to the resizer gauge on the world if it is present
							Controller.wGhost.GetComponent<xvalHold>().screenRatio=oldMult-.5f;
							Controller.wGhost.GetComponent<xvalHold>().val=oldMult;
						}
					}
				}else if(Controller.tool==9 && !(Controller.scaleMult>=0)){
					//power application through scaling (see firebar script)
					float mv=Input.GetAxis("Mouse X");
					// Maps oldMult to f: above 1 directly, below 1 stretched by 6. With f clamped
					// to [-5, 5], oldMult stays within [1/6, 6]. For example oldMult 0.5 gives f
					// -3.
					if(oldMult>=1) f=oldMult-1;
					if(oldMult<1) f=6*(oldMult-1);
					f=f+mv*.2f*Controller.mouseMult;
					if(f>5) f=5; if(f<-5) f=-5;
					if(f<0) oldMult=f/6+1;
					else oldMult=f+1;
					Controller.gravMult=oldMult;
					rings.localScale=oldMult*baseScS;
					sphere.localScale=oldMult*baseScS;
					glow.transform.localScale=oldMult*baseScS;
					sColl.radius=(sphere.localScale.x*.5f); // bring collider radius with it
					if(Controller.wGhost!=null){ // sets the information to the resizer gauge on the world if it is present
						// Gauge position .5+.1f runs from 0 at f=-5 to 1 at f=5.
						Controller.wGhost.GetComponent<xvalHold>().screenRatio=.5f+.1f*f;
						Controller.wGhost.GetComponent<xvalHold>().val=oldMult;
					}
				}
				//power application through left-clicking (see firebar script)
				if(Input.GetMouseButtonDown(0)){
					 //left clicking to teleport the mass via the 'REARRANGE' tool
					 if(Controller.tool==6 && Controller.validClick() && Controller.inputLag<=0) { //verifies that the player can click and that it's a cool time
						if(!Controller.fbar.use()) { //attempts to use firebar
							Controller.outOfAmmoSound(); //see ammo text above
						} else {
							Vector3 ncur=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-cam.transform.position.z)); //screen position to world position
							trail.time=0;  // to stop the telepoting trail from showing
							tran.position = new Vector3(ncur.x, ncur.y,0); //perform the shift
							trailFix=true; // call this to reset the bugged trail state
							Controller.inputLag=Controller.mInputLag;
							Controller.teleSound();
						}
					 }
					//left clicking to fire missiles/laser via the 'LAUNCH' tool
					 if(Controller.tool==8 && Controller.laserRequest){ 
						if(!Controller.fbar.use()) { // attempts to use fire bar 
							Controller.outOfAmmoSound(); // see ammo text above
						} else {
							Transform temp=(Transform)Instantiate(missile); //initializes the missile
							anch=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-cam.transform.position.z)); // gets the world position of the mouse
							dir=(anch-(Vector2)tran.position); // sets direction of the missile being fired to the direction of the mouse
							float ang=Mathf.Atan2(dir.y,dir.x)*Mathf.Rad2Deg; //calculates the angle of the shot
							//sets the size of the missile to the size of the mass
							if(tran.localScale.x<=1) temp.localScale=tran.localScale.x*temp.localScale;
							else temp.localScale=(tran.localScale.x*.4f)*temp.localScale;
							//applies the missile force and direction
							temp.position = tran.position + tran.lossyScale.x*new Vector3(0,1.17f,0)+new Vector3(0,temp.transform.localScale.y*1.2f,0); // sets the pos of the missile to the tip of the mass
							temp.RotateAround(tran.position,new Vector3(0,0,1),ang-90); // applies everything
							temp.rigidbody.AddForce(0.5f*dir.normalized); // applies force
							(temp.GetComponent(typeof(MissileScript)) as MissileScript).src=tran; // marks this mass as the source so the missile can't hit it
							// Recoil equal and opposite to the missile push.
							rig.AddForce(-0.5f*dir.normalized); // applies an oppisite force to the parent mass
							Controller.inputLag=Controller.mInputLag;
							Controller.mClickJuice(); // overcharge effect for the mass-sphere
						}
					}else if(Controller.tool==7 && Controller.laserRequest){
						//left clicking to fire missiles/laser via the 'LAUNCH' tool
						if(!Controller.fbar.use()) {
							Controller.outOfAmmoSound();
						} else {
							Transform temp=(Transform)Instantiate(Controller.laser);
							anch=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-cam.transform.position.z)); //same as above
							Vector2 dirM=(anch-(Vector2)tran.position); //almost the same as above 
							float ang=Mathf.Atan2(dirM.y,dirM.x)*Mathf.Rad2Deg; // angle calculation
							temp.localScale=(tran.localScale.x*.5f)*temp.localScale; // scales the laser to the mass
							temp.position = tran.position + tran.lossyScale.x*new Vector3(0,.53f,0)+new Vector3(0,temp.transform.localScale.y*1.2f,0); //same as above
							temp.RotateAround(tran.position,new Vector3(0,0,1),ang-90); // same as above
							// Launch speed grows with the mass's world scale and shrinks with the
							// laser's own mass.
							temp.rigidbody.velocity=tran.lossyScale.x*dirM.normalized * 2.5f*(Time.fixedDeltaTime/temp.rigidbody.mass); // pushes the laser towards the mouse (the speed this force gives in one step)
							//accurately applies the velocity of the mass object to the laser when it is fired making it more logical as well
							if(((temp.rigidbody.velocity.magnitude<rig.velocity.magnitude))){
								if(temp.rigidbody.velocity.y>0 && rig.velocity.y>0){
									if(temp.rigidbody.velocity.x>0 && rig.velocity.x>0){
										float mult=((rig.velocity.magnitude*1.5f)/(temp.rigidbody.velocity.magnitude));
										temp.rigidbody.velocity=(temp.rigidbody.velocity)*mult;
									}else if(temp.rigidbody.velocity.x<0 && rig.velocity.x<0){
								 		float mult=((rig.velocity.magnitude*1.5f)/(temp.rigidbody.velocity.magnitude));
										temp.rigidbody.velocity=(temp.rigidbody.velocity)*mult;
									}
								}else if(temp.rigidbody.velocity.y<0 && rig.velocity.y<0){
									if(temp.rigidbody.velocity.x>0 && rig.velocity.x>0){
										float mult=((rig.velocity.magnitude*1.5f)/(temp.rigidbody.velocity.magnitude));
										temp.rigidbody.velocity=(temp.rigidbody.velocity)*mult;
									}else if(temp.rigidbody.velocity.x<0 && rig.velocity.x<0){
									 	float mult=((rig.velocity.magnitude*1.5f)/(temp.rigidbody.velocity.magnitude));
										temp.rigidbody.velocity=(temp.rigidbody.velocity)*mult;
									}
								}
							}
							(temp.GetComponent(typeof(MissileScript)) as MissileScript).src=tran; // same as above
							Transform l1=Controller.lasarJ(tran.position+(Vector3)(2.5f*dirM.normalized*(tran.localScale.x/2)),tran.localScale.x/2); // effect display for the laser
							float toAng=Mathf.Atan2(dirM.y,dirM.x)*Mathf.Rad2Deg;
							l1.rotation=Quaternion.identity; // lots of rotations to display the object correctly
							l1.Rotate(0,0,toAng,Space.World);
							Controller.laserSound();
							Controller.mClickJuice(); // overcharge displahy
							Controller.inputLag=Controller.mInputLag;
						}
					}
				}
				//updates field rotation while a mouse button is held. This update must avoid triggering an input lag to not deplete firebar.
				if(Input.GetMouseButton(0) && Controller.validClick() && Controller.tool==12){
					anch=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-cam.transform.position.z)); // sets the angle of the field relative to the mouse angle
					dir=(anch-(Vector2)tran.position); //figures out relative distance
					shAngle=Mathf.Atan2(dir.y,dir.x)*Mathf.Rad2Deg; // sets the angle so it can be accessed outside of the scope
				}
				if(Controller.tool==12){ //constantly updates the field's angle depending on what was last defined outside of the scope
					// Reset to identity and to one unit right of the center every frame, so
					// RotateAround applies shAngle once instead of adding it up frame after frame.
					shield.rotation=new Quaternion(0,0,0,-1);
					shield.position=tran.position+new Vector3(1,0,0);
					shield.RotateAround(tran.position,new Vector3(0,0,1),shAngle);
				}
			}
			float angle = rotationalV*Time.deltaTime; // calculates the rotational velocity
			sphere.Rotate(0, -angle, 0); // applies said velocity to the mass spherer
			if(selectable && (Controller.selectAll || Controller.isSelected(tran))){ //verifies selectable and either an all select is requested (See Platform class) or the object is selected in the selection list
				 //a split is requested via the tool 'SPLIT' tool and the mass is greate enough to split
				if(Controller.splitRequest && rig.mass>37 &&  Controller.tool==3) Split(); // calls split if true
				if(Controller.rocketRequest && Controller.tool==1) {  // calls rocket when tool is selected and makes a verification 
					if(!Controller.fbar.use()) { 
						Controller.outOfAmmoSound(); // ammo sounds
					} else {
						Controller.rocketSound();
						float ang=Mathf.Atan2(Controller.dirPt.y-tran.position.y,Controller.dirPt.x-tran.position.x)*Mathf.Rad2Deg; // translates the direction point to an angle
						if(Controller.Passed.inv) ang+=180; // turns the flame around when the direction is inverted
						Transform temp=Controller.rocketJ(); // initiates rocket effect
						// Put one scale to the left, then rotated by ang. The flame ends up on the
						// side away from dirPt, opposite the push from Propel.
						temp.position = tran.position + (Vector3)(new Vector2(-tran.localScale.x/1f,0)); // puts it in the right spots
						temp.RotateAround(tran.position,new Vector3(0,0,1),ang);
						temp.localScale=tran.localScale; // copies and pastes the scale for the object
						temp.rigidbody.velocity=rig.velocity;  // copies and pastes the velocity for the object
						Propel(.6f); // propels the mass object
					}
				}
			}
		} else if(Controller.gameMode==0){ //sandbox mode
			if(selectable && Controller.tool==0 && !gotV) glowT.localScale=baseScS*(1+Mathf.Sin(Time.realtimeSinceStartup*5)*.1f);
			if(tran.position!=target){ //eases the object towards its target position
				// Closes 10% of the remaining gap each frame. A gap of 1 falls below .001 after
				// about 66 frames, and then the position snaps onto target.
				tran.position=tran.position+(target-tran.position)*.1f;
			    if((target-tran.position).magnitude<0.001f) tran.position=target; // prevents objects from not becoming exactly on their new position so this is the cleanup
			  }
			// Small edited objects get a collider with a world radius of 0.7. At scale .5 the
			// local radius becomes 1.4.
			if(Controller.edit && selectable==true) if(tran.lossyScale.x<1) sColl.radius=.7f/tran.lossyScale.x; // deals with sphere collider radius
		} 
	}
	/// <summary>
	/// goalReached is set before the scan. A second call returns at once even when this scan found
	/// other goals still open.
	/// </summary>
	public void reachGoal(){ // triggered when the goal mass is reached
		if(goalReached) return; // does nothing if the goal has been alread achieved
		goalReached=true;
		bool reach=true;
		//goes through each mass and makes sure that all masses have reached their goal
		GameObject[] moons = GameObject.FindGameObjectsWithTag("Moon");
		foreach(GameObject moon in moons){
			// A moon passes when it is flagged or its mass has reached goalWeight.
			if(moon.GetComponent<MoonScript>().goalReached==false && !(moon.GetComponent<MoonScript>().goalWeight<=moon.rigidbody.mass) ){
				reach=false;
				break;
			}
		}
		//same as the for loop above but for planets
		if(Controller.mFusion){
		GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet");
		foreach(GameObject planet in planets){
			// Shortfall counted in 1/10000 units. A gap below 0.00005 rounds to 0 and counts as
			// reached.
			if(Mathf.RoundToInt(10000*(planet.GetComponent<PlanetScript>().goalMass-planet.rigidbody.mass))>0){
				reach=false;
				break;
			}
		}}
		if(reach) {//if reach is true after both iterative for loops, do this. The level is complete.
			Controller.endCondition=4; 
			Controller.end();
		}
	}
	public void Propel(float might){ // pushes the mass towards the direction point (or away from it when inverted) with the given force
		float ang = Mathf.Atan2(Controller.dirPt.y-tran.position.y,Controller.dirPt.x-tran.position.x)*Mathf.Rad2Deg;
		// Goes back to a unit vector, so the force equals might no matter how far dirPt is.
		Vector2 dirM = new Vector2(Mathf.Cos(ang*Mathf.Deg2Rad),Mathf.Sin(ang*Mathf.Deg2Rad));
		if(Controller.Passed.inv) dirM=-dirM;
		rig.AddForce(might*dirM);
	}
	/// <summary>
	/// Halves mass and scale. Instantiate copies the whole object, this script included, so the
	/// part starts with the already-halved values.
	/// </summary>
	public void Split(){ //initializes the split mass
		rig.mass=rig.mass/2; //cuts the mass's mass
		Vector3 dir = rig.velocity.normalized; 
		// Perpendicular to the velocity. With zero velocity both dir and dir2 are zero, so the
		// halves are not moved apart.
		Vector3 dir2 = new Vector3(-dir.y,dir.x,0); // all to seperate the split objects from each other
		tran.localScale=.5f*tran.localScale; //each objects scale half their size
		tran.Translate(.5f*tran.localScale.x*dir2);
		Rigidbody part =(Rigidbody)Instantiate(rig,tran.position-(1.5f*tran.localScale.x*dir2),tran.rotation ); // instantiates the split object
		part.velocity=rig.velocity; // carries over velocity of the parent object
		part.name=name+".part"; //sets the name
		Controller.addSelectable(part.transform); // adds it to the gravitationing list and the LevelControllerRef
			
		// Each half is pushed 45 degrees off its heading, toward its own side, with force 3000.
		Vector3 nVec=Vector3.RotateTowards(dir,dir2,Mathf.Deg2Rad*45,1);
		rig.AddForce(3000*nVec);
		nVec=Vector3.RotateTowards(dir,(-1)*dir2,Mathf.Deg2Rad*45,1);
		part.AddForce(3000*nVec);
		if(selectable==true && Controller.tool==12){ //this code creates a new field on the child object if the parent has one
			Transform shie=(Transform)Instantiate(Controller.shield);
			(part.GetComponent(typeof(MoonScript)) as MoonScript).shield=shie;
			shie.position=part.transform.position + new Vector3(1,0,0);
		}
	}
	public void OnCollisionEnter(Collision other){
		GameObject other2 = other.gameObject; // shorter named reference to the collided object
		float mlt; //multiplyer for the mass
		Vector3 velo; //tester for velocity of a collided object
		bool allowed; 
		if(other2.CompareTag("Moon")) { //if the object has the tag Moon
			if(Controller.mFusion) { //if we're using fusion mass physics
				// Both moons run this handler on the same contact. The check decides which side
				// keeps the combined mass and which destroys itself.
				if(other2.rigidbody.mass==rig.mass){ //if both object have the same mass
					if(rig.velocity.magnitude>other2.rigidbody.velocity.magnitude || (rig.velocity.magnitude==other2.rigidbody.velocity.magnitude && GetInstanceID()>other2.GetInstanceID())){ // the faster mass absorbs the other one (at equal speeds, the one with the higher instance id)
					    mlt = 1; // goal mass multipliers
					    // Momentum-weighted velocity. Masses 2 and 1 moving at 3 and 0 end at 2.
					    velo=(rig.mass*rig.velocity+other2.rigidbody.mass*other2.rigidbody.velocity)/(rig.mass+other2.rigidbody.mass); // averages two velocities for the two combined objects
						rig.mass=rig.mass+other2.rigidbody.mass; // combines the masses
						rig.velocity=velo; //sets the velocity
						// Goals add up, and goalReached is cleared so checkGoal can fire again for
						// the larger target.
						goalWeight+=other2.GetComponent<MoonScript>().goalWeight; // transmits the goal mass of the absorbed object
						goalReached=false; // fails the goalcomplete state if it was achieved and we've added more mass
						if(Controller.tool==9) baseR*=1+mlt; // changes the base scaling value to account for the lapping issues and scaling issues
					}else{
						//removes this object, the other one absorbs it
						Controller.remSelectable(tran);
						if(Controller.tool==7) {
						} else if(Controller.tool==12)
							Destroy(shield.gameObject); //applies the shield destruction cleanup
						Destroy(this.gameObject);
					}
				} else if(rig.mass>other2.rigidbody.mass){ // for when they're not the same mass, the heavier one absorbs the other
					// Ratio of the absorbed mass to this mass. Absorbing 5 into 10 gives .5, so
					// baseR grows by 1.5×.
					mlt = other2.rigidbody.mass/rig.mass;
					velo=(rig.mass*rig.velocity+other2.rigidbody.mass*other2.rigidbody.velocity)/(rig.mass+other2.rigidbody.mass); //same as above with two masses
					rig.mass=rig.mass+other2.rigidbody.mass; //same as above with two masses
					rig.velocity=velo; //same as above with two masses
					goalWeight+=other2.GetComponent<MoonScript>().goalWeight; //same as above with two masses
					goalReached=false; //same as above with two masses
					if(Controller.tool==9) baseR*=1+mlt; // same as above with two masses
				} else {
						Controller.remSelectable(tran);
						if(Controller.tool==7) {
						} else if(Controller.tool==12)
							Destroy(shield.gameObject);
						Destroy(this.gameObject);
				}
			}else{
				//if fusion isn't enable, when two masses collider the two masses get destroyed and the player loses
				explode();
				// Only moons carrying a goal above their starting mass end the level. The
				// endCondition marks the cause: 7 moon crash, 5 weapon or singularity, 1 planet.
				if(goalWeight-Omass>0){
					Controller.endCondition=7;
					Controller.end();
				}
			}
		} else if(other2.CompareTag("weapon")){
			allowed=true;
			// Projectiles never hit their source. With invincible set, the projectile still
			// explodes but this moon survives.
			if((other.transform.GetComponent(typeof(MissileScript)) as MissileScript)!=null){ //only the owner of the projectile can't be hit by it
				if((other.transform.GetComponent(typeof(MissileScript)) as MissileScript).src==tran) allowed=false;
				if(allowed)
					(other.transform.GetComponent(typeof(MissileScript)) as MissileScript).explode();
			}
			if(!Controller.invincible){
				if(allowed) {
					explode();
					if(goalWeight-Omass>0){
						Controller.endCondition=5;
						Controller.end();
					}
				}
			}
		} else if(other2.CompareTag("Planet")){ //same as other points about mass transmission
			if(Controller.mFusion){ // the planet absorbs the moon and grows by the cube root of its relative mass increase
				PlanetScript temp=other2.transform.GetComponent(typeof(PlanetScript)) as PlanetScript; // a reference to the script on the planet we're colliding with
				velo=(rig.mass*rig.velocity+other2.rigidbody.mass*other2.rigidbody.velocity)/(rig.mass+other2.rigidbody.mass); // averages the velocity of the two combined objects
				other2.rigidbody.velocity=velo; //sets the velocity
				// Scale follows the cube root of the mass ratio. A moon as heavy as the planet
				// grows it by about 1.26×.
				temp.startEase(other2.transform.localScale.x*Mathf.Pow(1+rig.mass/other2.rigidbody.mass,1f/3f)); //calculates how the planet is supposed to scale in the realm of mass modification by dealing with the cube root of how or what it's relative mass increase is
				other2.rigidbody.mass=other2.rigidbody.mass+rig.mass; //mass gets added to the planet
				// Checked after the mass is added, at 1/10000 precision.
				if(Mathf.RoundToInt((10000)*(temp.goalMass-other2.rigidbody.mass))<=0) { // if it's over the goal mass then reach the goal
					// Cleared first so reachGoal does not return early.
					goalReached=false;
					reachGoal();
				}
				//deletes the moon from the cleanup stuff 
				Controller.remSelectable(tran);
				if(Controller.tool==12)
					Destroy(shield.gameObject);
				Destroy(this.gameObject);
			}else if(!Controller.invincible){
				//without fusion the moon is destroyed when it hits a planet
				explode();
				if(goalWeight-Omass>0){
					Controller.endCondition=1;
					Controller.end();
				}
			}
		} else if(other2.CompareTag("tempG") && !Controller.invincible){
			//absorbs moon into a gravitational singularity and moon recieves no mass.
			implode();
			if(goalWeight-Omass>0){
				Controller.endCondition=5;
				Controller.end();;
			}
		}
	}
	public void implode(){
		Controller.suckSound();
		// Pooled like explode but without the explosion effect.
		Controller.oPool.toPool(tran,1);
	}
	public void OnMouseOver(){ // when mouse is over the object
		if(Controller.gameMode==0 && Controller.edit==true){
			Controller.allowMDrag=false;
			// Right click opens the info pane only outside multi-select. Left click in
			// multi-select adds to the selection and starts a hold.
			if(Input.GetMouseButtonDown(1) && !Controller.mSel){ //right clicking summons the infopane
				Controller.selectObj(tran,1);
				Controller.infoWin=true;
			}
			if(Input.GetMouseButtonDown(0) && Controller.dragMode==0 && Controller.mSel){
				Controller.addInfSel(tran);
				Controller.calcMAv();
				Controller.holdDrag=true;
			}
		}
		if(Controller.gameMode==0) Controller.mOver=true;
	}
	public void OnMouseExit(){
		if(Controller.gameMode==0 && Controller.edit==true)
			Controller.allowMDrag=true; //must have centered on the mass when released to commit to using an operator
		if(Controller.gameMode==0)
			Controller.mOver=false; //maintains a state of no-mouse over anything in the world
	}
	public void OnMouseUp(){ //when the mouse isn't clicked anymore, releases the angle hold
		zAng=false;
	}
	public void OnMouseDrag(){ //when the mouse is dragged into a state of left mouse button down
		if(selectable && Controller.tool==0 && Controller.gameMode==0 && !Controller.edit || (Controller.gameMode==0 && Controller.edit && Controller.dragMode==1)) { //allows actions if in dynamics and editing tools
			if(!Controller.mSel){ //doesn't do it if the mouse tool is in effect
				if(Controller.isSelected(tran) && Controller.mSelList.Count>0){ //schecks if this object is in fact selected
					//computes angle between the mass and the mouse and the magnitude of the direction vector so we can apply it as a velocity
					Vector3 dir=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-cam.transform.position.z))-tran.position;
					dir=new Vector3(dir.x,dir.y,0f);
					if(dir.magnitude>15) dir=dir.normalized*15; //scales the size of the arrow to a maximum length
					// saveVel runs once per hold, on its first drag frame, because holdDrag is
					// then set.
					if(!Controller.holdDrag)
						Controller.saveVel(); //allows you to save the velocity and applies a forced state so you can sort of plan out the selected objects faster if they're in the same "class"
					Controller.holdDrag=true;
					Controller.setVSel(dir);
				}else{
					Controller.clearMSel();
					if(Controller.gameMode==0 && Controller.edit) Controller.selectObj(tran,1);
					if(!Controller.holdDrag)
						Controller.saveVel();
					Controller.holdDrag=true;
					if(Controller.gameMode==0 && Controller.edit) Controller.selectObj(tran,1); // to be edited for inf selection
					if(passedE==false){ //passes the tutorial event once
						Controller.passE(2);
						passedE=true;
					}
					float ang;
					vArrow.renderer.enabled=true;//displays arrow in world space to display velocity
					gotV=true;
					Vector3 dir=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-cam.transform.position.z))-tran.position;
					dir=new Vector3(dir.x,dir.y,0f); // other sources calculated angle differently. didn't need to be 3D
					if(zAng){ // calcuations maintain the mass's angle of velocity while changing the scalar to something new
						ang = Mathf.Atan2(dir.y,dir.x)*Mathf.Rad2Deg;
						float bet=(ang-oldAng)/2; //this statement makes sure that most angle changes are 180 degrees or less
						while(Mathf.Abs(bet)>180){
							if(bet<0) bet+=360;
							else if(bet>0) bet-=360;
						}
						ang=oldAng+bet;
						rig.velocity=oldMag*(new Vector3(Mathf.Cos(ang*Mathf.Deg2Rad),Mathf.Sin(ang*Mathf.Deg2Rad),0f)); // calculates and applies velocity
						dir=rig.velocity/(Controller.velMax/15); // 
					}else{
						if(dir.magnitude>15) dir=dir.normalized*15; // calculates max length of arrow
						rig.velocity=dir*(Controller.velMax/15); // applies velocity to mass
						ang = Mathf.Atan2(dir.y,dir.x)*Mathf.Rad2Deg; // calculates the angle across all non-eulers
					}
					float m = vArrow.transform.lossyScale.x/tran.localScale.x; // calculation for stretching and shrinkeing the arrow to match mass' scale
					vArrow.transform.localScale=new Vector3(m,m,m); // dealing with relative scaling
					Transform shaft=vArrow.transform.FindChild("shaft");
					shaft.renderer.enabled=true; // sets the shaft (arrow end) to be active or not. This was added because the player can push some asteroids really far, makes it look more proper
					// Shaft length factor. A 15-unit arrow at lossyScale 1 gives 1.
					float mult=-0.5f+(dir.magnitude)/vArrow.transform.lossyScale.x/10; // calculates mode length scale scalar value
					shaft.localScale=new Vector3(mult,1,0.25f); // calculates mode length scale scalar value
					shaft.localPosition=new Vector3(-5*mult,0,0); // calculates mode length scale scalar value
					shaft.renderer.material.mainTextureScale=new Vector2(Mathf.RoundToInt(mult*2.5f),1); // calculates mode length scale scalar value
					vArrow.transform.localRotation=new Quaternion(0.5f,0.5f,-0.5f,0.5f); // rotations so it's not the @%$# sphere.
					vArrow.transform.localPosition=new Vector3(0,0,.44f-dir.magnitude/tran.lossyScale.x); // some translations so it's not colliding with the objects mesh
					vArrow.transform.RotateAround(tran.position,new Vector3(0,0,1),ang);
					//logic for the drawing of the future orbitting path of the mass
					int i=0; // iterates through the function to apply later operations to 500 or less times
					Vector3 pos=tran.position; // starts over from where the mouse is
					Vector2 vel=rig.velocity; // starts form where the velocity is
					Vector2 dire; // calculation for the directional vector
					bool hitmass=false; // first assume the asteroid doesn't hit another asteroid
					float timeBase=0.02f; // how fast the orbit projection goes
					if(traj==null) traj=(Transform)Instantiate(trajPre); // perpares the trail renderer from the predictive prefab for the line to be drawn in world space
					traj.GetComponent<LineRenderer>().SetPosition(0,pos); //sets the base position to the location the mass is at right now
					i=1; // that was the 0th iteration now we're on 1
					for(;i<500;i++){
						// After the path reaches a planet, pos stops changing, so the remaining
						// points pile up at the stop.
						if(hitmass==false){
							GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet"); 
							foreach(GameObject plan in planets){ //stops the calculation so the orbit ends at the surface of the first body with physcs it hits
								dir=plan.rigidbody.position-pos; // calculates distance 
								// Contact is judged against this object's scale, not the planet's
								// size.
								if(dir.magnitude<tran.localScale.x){
									hitmass=true;
									break;
								}
								float dirMag=G*(plan.rigidbody.mass)*rig.mass/(dir.magnitude*dir.magnitude); // calculats magnitude
								dire=(dirMag*dir.normalized); // calculates direction
								// Mass cancels out of force/mass, so the predicted path does not
								// depend on rig.mass.
								vel=vel+(timeBase*(1/rig.mass)*dire); //alters velocity
							}
							GameObject[] moons = GameObject.FindGameObjectsWithTag("Moon");
							foreach(GameObject moon in moons){ //same as above but with all the Moon scripts
								dir=moon.rigidbody.position-pos;
								if(moon==gameObject || dir.magnitude<=0) continue;
								float dirMag=G*moon.rigidbody.mass*rig.mass/(dir.magnitude*dir.magnitude);
								dire=(dirMag*dir.normalized);
								vel=vel+(timeBase*(1/rig.mass)*dire);
							}
							GameObject[] tempG = GameObject.FindGameObjectsWithTag("tempG");
							foreach (GameObject p in tempG) { //gravity singularities pull like normal masses
								dir=p.rigidbody.position-pos;
								float dirMag=G*p.rigidbody.mass*rig.mass/(dir.magnitude*dir.magnitude);
								dire=(dirMag*dir.normalized);
								vel=vel+(timeBase*(1/rig.mass)*dire);
							}
							pos=pos+(Vector3)(timeBase*vel); // calculates the next position
						}
						if(i%10==0) traj.GetComponent<LineRenderer>().SetPosition(i/10,pos); // logic for the orbit trajectory's display
						if(Controller.isSelected(tran)){
							Controller.ioType=1;
							Controller.loadInfoObjStr();
						}
					}
				}
			}
		}else if(Controller.gameMode==0 && Controller.edit && Controller.dragMode==0){
			if(!Controller.mSel){ // go through each one selected objects and decide on a position for them
				if(Controller.isSelected(tran) && Controller.mSelList.Count>0){
					if(!Controller.holdDrag)
						Controller.savePos();
					Controller.holdDrag=true;
					Vector3 dir=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-cam.transform.position.z));
					// Offset of the mouse from this object's target, applied to the whole
					// selection.
					dir=new Vector3(dir.x,dir.y,0f)-target; // verifies that moving them matches the delta between the parent and where everything else was relative to it
					Controller.moveSel(dir);
				}else{
					Controller.clearMSel();
					Controller.selectObj(tran,1);
					if(!Controller.holdDrag)
						Controller.savePos();
					Controller.holdDrag=true;
					target=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-cam.transform.position.z));
					target=new Vector3(target.x,target.y,0f);
					vArr(); // finally this situations just centers the position of the objcet used to editing and goes to vArr below
				}
			}
		}else if(Controller.gameMode==0 && Controller.edit && Controller.dragMode==2 && !Controller.mSel){
			if(Controller.isSelected(tran) && Controller.mSelList.Count>0){ // same as above for mSel=false in the object drag mode but replaced with rotations
				if(!Controller.holdDrag)
					Controller.savePos();
				Controller.holdDrag=true;
				Vector3 dir=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-cam.transform.position.z))-(Vector3)Controller.mSelAv;
				dir=new Vector3(dir.x,dir.y,0f);
				// The rotation passed on is the mouse's angle around the selection center minus
				// this object's angle around it.
				float ang=Controller.fixAng(Mathf.Atan2((tran.position-(Vector3)Controller.mSelAv).y,(tran.position-(Vector3)Controller.mSelAv).x)*Mathf.Rad2Deg); //angle of this object around the selection's center
				float an=Controller.fixAng(Mathf.Atan2(dir.y,dir.x)*Mathf.Rad2Deg);// validates the angle
				an=an-ang;
				Controller.rotateSel(Controller.fixAng(an)); // forces the angle into a limited state
			}else{
				Controller.clearMSel();
				Controller.selectObj(tran,1);
				if(!Controller.holdDrag)
					Controller.saveVel();
				Controller.holdDrag=true;
				Vector3 dir=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-cam.transform.position.z))-tran.position; //^^
				dir=new Vector3(dir.x,dir.y,0f);
				float mag = rig.velocity.magnitude;
				// Only the direction changes. Speed is kept, and a resting object stays at rest.
				rig.velocity=dir.normalized*mag; // proper calculation of rotation representations
				vArr();
			}
		}
	}

	/// <summary>
	/// Effect sized from the current scale before the object is pooled. The shield is removed only
	/// while tool 12 is active.
	/// </summary>
	public void explode(){
		Controller.boomM(tran.position,tran.localScale.x); // initiates the explosion effect
		if(Controller.tool==7) {
		} else if(Controller.tool==12)
			Destroy(shield.gameObject);
		Controller.oPool.toPool(tran,1);
	}

	public void vArr(){ //sets the velocity arrow based on the current velocity of the object. Used in many methods. Uses the same relative calculations and rotations.
		if(rig.velocity.magnitude>0){ 
			vArrow.renderer.enabled=true;
			gotV=true;
			// Scaled so that velMax draws a 15-unit arrow.
			Vector3 dir = rig.velocity*(15f/Controller.velMax);
			Transform shaft=vArrow.transform.FindChild("shaft");
			shaft.renderer.enabled=true;
			float mult=-0.5f+(dir.magnitude)/vArrow.transform.lossyScale.x/10;
			shaft.localScale=new Vector3(mult,1,0.25f);
			shaft.localPosition=new Vector3(-5*mult,0,0);
			shaft.renderer.material.mainTextureScale=new Vector2(Mathf.RoundToInt(mult*2.5f),1);
			float ang = Mathf.Atan2(dir.y,dir.x)*Mathf.Rad2Deg;
			vArrow.transform.localRotation=new Quaternion(0.5f,0.5f,-0.5f,0.5f);
			vArrow.transform.localPosition=new Vector3(0,0,.44f-dir.magnitude/tran.lossyScale.x);
			vArrow.transform.RotateAround(tran.position,new Vector3(0,0,1),ang);
			int i=0;
			Vector3 pos=tran.position;
			Vector2 vel=rig.velocity;
			Vector2 dire;
			bool hitmass=false;
			float timeBase=0.02f;
			if(traj==null) traj=(Transform)Instantiate(trajPre);
			traj.GetComponent<LineRenderer>().SetPosition(0,pos);
			i=1;
			for(;i<500;i++){
				if(hitmass==false){
					GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet");
					foreach(GameObject plan in planets){
						dir=plan.rigidbody.position-pos;
						if(dir.magnitude<tran.localScale.x){
							hitmass=true;
							break;
						}
						float dirMag=G*(plan.rigidbody.mass)*rig.mass/(dir.magnitude*dir.magnitude);
						dire=(dirMag*dir.normalized);
						vel=vel+(timeBase*(1/rig.mass)*dire);
					}
					GameObject[] moons = GameObject.FindGameObjectsWithTag("Moon");
					foreach(GameObject moon in moons){
						dir=moon.rigidbody.position-pos;
						if(moon==gameObject || dir.magnitude<=0) continue;
						float dirMag=G*moon.rigidbody.mass*rig.mass/(dir.magnitude*dir.magnitude);
						dire=(dirMag*dir.normalized);
						vel=vel+(timeBase*(1/rig.mass)*dire);
					}
					GameObject[] tempG = GameObject.FindGameObjectsWithTag("tempG");
					foreach (GameObject p in tempG) {
						dir=p.rigidbody.position-pos;
						float dirMag=G*p.rigidbody.mass*rig.mass/(dir.magnitude*dir.magnitude);
						dire=(dirMag*dir.normalized);
						vel=vel+(timeBase*(1/rig.mass)*dire);
					}
					pos=pos+(Vector3)(timeBase*vel);
				}
				if(i%10==0) traj.GetComponent<LineRenderer>().SetPosition(i/10,pos);
			}
		}
	}
	/// <summary>
	/// Each call makes a new line instead of reusing traj.
	/// </summary>
	public void addTraj(){ //spawns a trajectory line from the current position and velocity that stays after the object is released
			int i=0;
			Vector3 pos=tran.position;
			Vector2 vel=rig.velocity;
			Vector2 dir;
			bool hitmass=false;
			float timeBase=0.02f;
			Transform trojj = (Transform)Instantiate(trajPre); //instantiates
			LineRenderer lr = trojj.GetComponent<LineRenderer>();
			lr.SetPosition(0,pos);
			lr.SetColors(new Color(1f,.4f,.4f,.9f),new Color(1f,.4f,.4f,.1f)); // colors the trajectory lighter and more transluscent to represent a future option
			i=1;
			for(;i<500;i++){
				if(hitmass==false){
					GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet");
					foreach(GameObject plan in planets){
						dir=plan.rigidbody.position-pos;
						if(dir.magnitude<tran.localScale.x){
							hitmass=true;
							break;
						}
						float dirMag=G*(plan.rigidbody.mass)*rig.mass/(dir.magnitude*dir.magnitude);
						dir=(dirMag*dir.normalized);
						vel=vel+(timeBase*(1/rig.mass)*dir);
					}
					GameObject[] moons = GameObject.FindGameObjectsWithTag("Moon");
					foreach(GameObject moon in moons){
						dir=moon.rigidbody.position-pos;
						if(moon==gameObject || dir.magnitude<=0) continue;
						float dirMag=G*moon.rigidbody.mass*rig.mass/(dir.magnitude*dir.magnitude);
						dir=(dirMag*dir.normalized);
						vel=vel+(timeBase*(1/rig.mass)*dir);
					}
					GameObject[] tempG = GameObject.FindGameObjectsWithTag("tempG");
					foreach (GameObject p in tempG) {
						dir=p.rigidbody.position-pos;
						float dirMag=G*p.rigidbody.mass*rig.mass/(dir.magnitude*dir.magnitude);
						dir=(dirMag*dir.normalized);
						vel=vel+(timeBase*(1/rig.mass)*dir);
					}
					pos=pos+(Vector3)(timeBase*vel); // calculates position to draw everything to 
				}
				if(i%10==0) lr.SetPosition(i/10,pos); //draws line for the traj
			}
	}
	
	public void startEase(float sc){ //used to prepare the mass spere to ease in size to the goal mass when mass are combined in fusion mode
		easeT=0;
		tran.localScale=new Vector3(sc,sc,sc);
	}
	public void nom(float massIncrease){ //grows the object relative to the mass it absorbed
		// Grows by two thirds of the relative gain. A gain of .3 scales by 1.2.
		startEase((1+massIncrease*.66666666f)*tran.localScale.x);
	}
	public void checkGoal(){ //checks with rounding whether the goal mass has been reached
		if(Mathf.RoundToInt((goalWeight-rig.mass)*10000)<=0)
			reachGoal();
	}
	public void setR1(float a, int c , int i){ //sets the colors and the angle of the c-ring
		if(ring1!=null){
			ring1.addColors(c,i);
			ring1.setAngle(a);
		}
	}
	public void setCRing(int mGoal){ //controls how much of what color the c-ring should represent to translate to useful information
		// A goal of 0 is treated as 10, so the division below never uses zero.
		if(mGoal==0) mGoal=10;
		float toGoal=Mathf.RoundToInt((goalWeight-rig.mass)*10000);
		float degs=360f/mGoal;
		// Goals under 72 give segments over 5 degrees each. Larger goals are drawn as one arc.
		if(degs>5)
			ring1.setupAng(degs,(int)toGoal);
		else
			ring1.setupAng((toGoal/mGoal)*360,1);
	}
	public void reNomBar(int c, int i){ //updates the c-ring with the mass gained relative to the maximum goal
		// Gain in 1/10000 units. A gain of .05 gives 500, and with maxGoal 1000 that is 180
		// degrees.
		int mass=Mathf.RoundToInt((rig.mass-Omass)*10000);
		float ang = mass/(float)Controller.maxGoal*360;
		setR1(ang,c,i);
	}
	public void reSizeRing(){ //resizes the c-ring so it stays visible on screen
		Vector2 s1 = cam.WorldToScreenPoint(tran.position);
		Vector2 st1 =cam.WorldToScreenPoint(tran.position + new Vector3(1f,0,0));
		float mag=(s1-st1).magnitude;
		float scalark;
		// mag is pixels per world unit. The ring grows so it stays at least 40 px: mag 20 at scale
		// 1 gives 2, and otherwise it stays at 1.3.
		if(mag*tran.localScale.x*1.3f<40 && ring1!=null){
			scalark=40/(mag*tran.localScale.x);
			ring1.transform.localScale=scalark*Vector3.one;
		}else if(ring1!=null)
			ring1.transform.localScale=new Vector3(1.3f,1.3f,1.3f);
	}
	/// <summary>
	/// Restores flags and child scales to their starting values. Mass and the object's own scale
	/// are not touched here.
	/// </summary>
	public void reset(){ //resets everything to do with the mass and makes it so it's fresh and ready for use
		gotV=false;
		goalReached=false;
		easeT=-1;
		dunTele=null;
		passedE=false;
		if(rings!=null) rings.localScale=Vector3.one;
		sphere.localScale=Vector3.one;
		glow.transform.localScale=Vector3.one;
		sColl.radius=.5f;
		oldMult=1;
	}
}
