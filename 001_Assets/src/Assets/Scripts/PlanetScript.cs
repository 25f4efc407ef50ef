/*
 * Drives one planet body through the shared LevelController. In gameMode 1, FixedUpdate pulls its
 * Rigidbody toward enabled planets, moons and tempG-tagged objects with an inverse-square force.
 * In the same mode, Update animates spin and scale easing and applies the active tool: moving,
 * shield aiming, gravity-multiplier tuning or rocket firing. In gameMode 0, Update eases the
 * transform toward target, while the mouse handlers edit velocity, position or selection rotation;
 * the mode saved in OnMouseDown decides which drag path runs. vArr and the velocity drag path draw
 * an arrow and a predicted path by stepping the same gravity sum forward, and collisions call
 * explode or implode, which end the level and hand the transform to the controller's pool.
 */
using UnityEngine;
using System;

[Serializable]
public class PlanetScript : MonoBehaviour {

	public LevelController Controller;

	/// <summary>
	/// Copied from Controller.G once in Start, so later changes to the controller's value do not
	/// reach this planet.
	/// </summary>
	public float G;
	public float rotationalV = 70;
	public float gravMult = 1;
	public bool selectable = true;
	public bool selected = true;
	public int fuel;
	public int texture;

	public Rigidbody rig;
	public Transform tran;
	public bool isStatic = false;

	public GameObject vArrow;

	public Camera cam;
	public Transform shield;

	public Transform dark;
	public Transform ring;
	public Transform face;

	public Transform gmCircle;

	public Material gmMat;
	public Material gmMat2;

	public Transform myRing;
	public bool ringed = false;

	public TrailRenderer trail;

	/// <summary>
	/// Also serves as the rotation source for the ring and clouds in gRotate, which copy face's
	/// Euler angles.
	/// </summary>
	public Quaternion baseRot;

	public Vector3 target;
	/// <summary>
	/// oldAng and oldMag hold the velocity direction in degrees and the speed captured when Shift
	/// went down; zAng marks that capture as active until Shift or the mouse is released.
	/// </summary>
	public float oldAng;
	public float oldMag;
	public bool zAng;

	/// <summary>
	/// Negative means no scale ease is running; startEase sets it to 0 and Update counts it up
	/// until it passes 0.5.
	/// </summary>
	public float easeT;

	public Vector3 destSc;
	public int pTy;

	public bool trailFix;

	public Transform traj;
	public Transform trajPre;

	public Transform dunTele;

	public float goalMass;

	public int objId;

	public bool passedE = false;
	public bool teled;

	public Quaternion faceRot;

	public Transform clouds;

	public Renderer atmo;
	public Renderer glow;

	/// <summary>
	/// The gameMode at the moment of the mouse press, so a drag keeps following the mode it began
	/// in even if the mode changes mid-drag.
	/// </summary>
	public int mouseDownGM;

	/// <summary>
	/// target starts at the current x and y with z forced to 0, so the gameMode 0 easing in Update
	/// holds the planet still until a drag moves target.
	/// </summary>
	new public void Start() {
		this.easeT = -1;
		this.passedE = false;

		this.G = this.Controller.G;

		this.trailFix = false;

		this.trail = (TrailRenderer)(this.GetComponent(typeof(TrailRenderer)));

		this.target = new Vector3(this.tran.position.x, this.tran.position.y, 0);

		this.gRotate();
	}
	
	/// <summary>
	/// face is reset to faceRot before undoing the controller's global rotation, so repeated calls
	/// do not stack. The ring takes face's angles plus 96 degrees about x, and the clouds copy
	/// face's angles exactly.
	/// </summary>
	public virtual void gRotate() {
		this.face.rotation = this.faceRot;
		this.face.Rotate(-this.Controller.global_rotation);

		if (this.texture == 6) { this.face.Rotate(new Vector3(90, 0, 0), Space.World); }
		if (this.ringed) { this.myRing.localEulerAngles = this.face.localEulerAngles + new Vector3(96, 0, 0); }
		if (this.clouds != null) { this.clouds.localEulerAngles = this.face.localEulerAngles; }
	}
	
	new public void FixedUpdate() {
		// Forces are applied only while gameMode is 1, the body is not static and tool 13 is not
		// active.
		if (this.Controller.gameMode == 1 && !this.isStatic && this.Controller.tool != 13) {
			// With a single entry in pList there is no other planet to attract, so the branch
			// instead lets a non-selectable body sleep once its speed falls below 0.01.
			if (this.Controller.pList.Count > 1) {
				foreach (PlanetScript oth in this.Controller.pList) {
					if (!oth.enabled) {
						continue;
					}

					Vector3 diff = oth.rig.position - this.rig.position;

					// A zero distance would divide by zero, so any entry at this body's own
					// position is skipped; that includes this planet if pList contains it.
					// Example: G 1, masses 2 and 3, distance 2, gravMult 1 gives FG = 1*1*2*3/4 =
					// 1.5 along the unit direction.
					if (diff.magnitude > 0) {
						// The other planet's gravMult scales how strongly it pulls this one, not
						// the reverse.
						float gMul = oth.gravMult;

						float FG = gMul * this.G * oth.rig.mass * this.rig.mass / (diff.magnitude * diff.magnitude);
						
						this.rig.AddForce(FG * diff.normalized);
					}
				}
			} else if (!this.selectable) {
				if (this.rig.velocity.magnitude < 0.01f) {
					this.rig.Sleep();
				}
			}

			// Moon pulls use the same inverse-square law but no gravMult.
			foreach (MoonScript oth in this.Controller.mList) {
				if (!oth.enabled) {
					continue;
				}

				Vector3 diff = oth.rig.position - this.rig.position;
				
				if (diff.magnitude > 0) {
					float FG = this.G * oth.rig.mass * this.rig.mass / (diff.magnitude * diff.magnitude);
					
					this.rig.AddForce(FG * diff.normalized);
				}
			}

			// tempG objects are looked up by tag on every physics step, with a fixed multiplier of
			// 1.
			GameObject[] tempGs = GameObject.FindGameObjectsWithTag("tempG");

			for (int i = 0; i < tempGs.Length; i++) {
				float gMul = 1;

				Vector3 diff = tempGs[i].rigidbody.position - this.rig.position;

				float FG = gMul * this.G * tempGs[i].rigidbody.mass * this.rig.mass / (diff.magnitude * diff.magnitude);
				
				this.rig.AddForce(FG * diff.normalized);
			}
		}
	}

	new public void Update() {
		if (Input.GetKeyDown(KeyCode.U)) { Debug.Log(this.face.rotation); }

		if (this.Controller.reVar && this.Controller.gameMode == 0) { 
				this.vArr();
		}

		// Trail width follows the planet's scale: a scale of 2 gives a start width of 3.
		this.trail.startWidth = this.tran.localScale.x * 1.5f;

		// Shift is watched only while plain velocity dragging is possible, either tool 0 outside
		// edit mode or edit mode with dragMode 1 during a held drag.
		if (this.selectable && this.Controller.tool == 0 && this.Controller.gameMode == 0 && !this.Controller.edit
		||  this.Controller.gameMode == 0 && this.Controller.edit && this.Controller.dragMode == 1 && this.Controller.holdDrag) {
			if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)) {
				// The angle and speed saved here are what OnMouseDrag's zAng branch rotates from,
				// so Shift must go down before the drag moves.
				this.oldAng = Mathf.Atan2(this.rig.velocity.y, this.rig.velocity.x) * Mathf.Rad2Deg;
				this.oldMag = this.rig.velocity.magnitude;

				this.zAng = true;
			}

			if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift)) {
				this.zAng = false;
			}
		}

		if (this.Controller.gameMode == 1) {
			//Easing functs:
			if (this.easeT >= 0) {
				// Dividing by timeScale makes the ease follow unscaled time while timeScale is
				// positive.
				this.easeT += Time.deltaTime / Time.timeScale;

				// A decaying sine wobble: at easeT 0 the face is scaled by 1.25, and the amplitude
				// shrinks as 1/(easeT+1) until the ease stops after 0.5 and the scale is reset to
				// 1.
				float age = 0.25f * (1 + Mathf.Sin(20 * this.easeT)) * (1 / (this.easeT + 1));
				this.face.localScale = (1 + age) * Vector3.one;

				if (this.easeT > 0.5f) {
					this.easeT = -1;
					this.face.localScale = Vector3.one;
				}
			}

			// Steps the trail time one stage per frame: -1 becomes 0, 0 becomes 0.01, 0.01 becomes
			// 2.5, and any other value clears trailFix.
			if (this.trailFix == true) {
				if (((TrailRenderer)(this.GetComponent(typeof(TrailRenderer)))).time == 0) { ((TrailRenderer)(this.GetComponent(typeof(TrailRenderer)))).time = 0.01f; }
				else if (((TrailRenderer)(this.GetComponent(typeof(TrailRenderer)))).time == 0.01f) { ((TrailRenderer)(this.GetComponent(typeof(TrailRenderer)))).time = 2.5f; }
				else if (((TrailRenderer)(this.GetComponent(typeof(TrailRenderer)))).time == -1) { ((TrailRenderer)(this.GetComponent(typeof(TrailRenderer)))).time = 0; }
				else { this.trailFix = false; }
			}

			// Tool input applies only after the controller's inputBuffer has run out and while
			// this planet is selectable and either everything or this transform is selected.
			if (this.Controller.inputBuffer <= 0 && this.selectable == true && this.Controller.selectAll == true || this.Controller.inputBuffer <= 0 && this.selectable == true && this.Controller.isSelected(this.tran)) {
				if (Input.GetMouseButtonDown(0) && this.Controller.tool == 6) {
					// The z argument is the camera's negated z, which places the world point on
					// the z = 0 plane when the camera sits at negative z looking along +z.
					Vector3 mPos = this.cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -this.cam.transform.position.z));
					
					this.tran.position = new Vector3(mPos.x, mPos.y, 0);
				}
				
				if (Input.GetMouseButton(0) && this.Controller.tool == 12) {
					Vector2 dir = (Vector2)(this.cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -this.cam.transform.position.z)) - this.tran.position);
					
					// This quaternion is equivalent to the identity rotation. The shield is placed
					// 1 unit to the right and then swung about the planet by the cursor angle, so
					// it ends 1 unit from the centre on the cursor's side.
					this.shield.rotation = new Quaternion(0, 0, 0, -1);
					
					float ang = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

					this.shield.position = this.tran.position + new Vector3(1, 0, 0);
					
					this.shield.RotateAround(this.tran.position, new Vector3(0, 0, 1), ang);
				}
			}

			
			if (!(Time.timeScale <= 0)) {
				this.face.Rotate(0, 0, -this.rotationalV * (Time.deltaTime / Time.timeScale));

				if (this.clouds != null) { this.clouds.Rotate(0, 0, -this.rotationalV * (Time.deltaTime / Time.timeScale) * 0.2f); }
			}

			// Runs only while this planet's multiplier differs from the controller's. Once they
			// match, the block stops, and so do the ring updates.
			if (this.selectable && this.Controller.tool == 4 && this.gravMult != this.Controller.gravMult) {
				float xMov = Input.GetAxis("Mouse X") * this.Controller.mouseMult * 1.5f;

				// A negative controller value means the player is tuning: horizontal mouse motion
				// changes gravMult and the result is copied back, which ends the tuning. Example:
				// xMov 10 lowers gravMult by 0.3, and the result is clamped to 0.5..1.5.
				if (this.Controller.gravMult < 0) {
					this.gravMult += xMov * -0.03f;

					if (this.gravMult > 1.5f) {
						this.gravMult = 1.5f;
					} if (this.gravMult < 0.5f) {
						this.gravMult = 0.5f;
					}

					this.Controller.gravMult = this.gravMult;
				} else {
					this.gravMult = this.Controller.gravMult;
				}

				// For gravMult 1 this gives 6 - 3 = 3 times the scale, so ringScale below becomes
				// 3/5 = 0.6.
				float GSize = this.tran.localScale.x * (6 - (this.gravMult - 0.25f) / 0.25f);

				// The circle is created lazily on first use and parented to the planet, 1 unit
				// behind it on z.
				if (this.gmCircle == null) {
					this.gmCircle = (Transform)Instantiate(this.Controller.gmC);
					this.gmCircle.position = this.tran.position + new Vector3(0, 0, 1);
					this.gmCircle.parent = this.tran;

					this.gmMat2 = this.gmCircle.GetChild(1).renderer.material;
				}

				if (this.gmMat2 == null) {
					this.gmMat2 = this.gmCircle.GetChild(1).renderer.material;
				}

				float ringScale;

				// At or beyond the clamp limits the ring is fixed at 1 for 0.5 and at 0.2 for 1.5,
				// the same values the formula gives at those two points.
				if (!(this.gravMult > 0.5f && this.gravMult < 1.5f)) {
					if (this.gravMult > 0.5f) {
						ringScale = 0.2f;
					} else {
						ringScale = 1;
					}
				} else {
					ringScale = GSize / 5 / this.tran.localScale.x;
				}

				this.gmCircle.FindChild("Ring").transform.localScale = new Vector3(ringScale / gmCircle.localScale.x, ringScale / gmCircle.localScale.x, ringScale / gmCircle.localScale.x);

				// Ring alpha is 1.1 - ringScale, so a smaller ring is more opaque: 0.6 gives 0.5.
				this.gmMat2.SetColor("_TintColor", new Color(0.75f, 0.75f, 0.75f, (1.1f - ringScale)));

				// T runs from 1 at gravMult 0.5 down to 0 at gravMult 1.5. Lerp returns its first
				// colour at T 0 and its second at T 1.
				float T = 1 - (this.gravMult - 0.5f);

				Color myRingCol = Color.Lerp(new Color(.78f, 0, 1, 0.75f), new Color(0, .34f, 1, 0.20f), T);

				((effectSc)this.gmCircle.GetComponentInChildren(typeof(effectSc))).tint_color = myRingCol;
			}

			if (this.selectable) {
				if (this.Controller.selectAll == true || this.Controller.isSelected(this.tran)) {
					if (this.Controller.rocketRequest == true && this.Controller.tool == 2) {
						// fbar.use() decides whether a rocket is available; a false result plays
						// the out-of-ammo sound and fires nothing.
						if (!this.Controller.fbar.use()) {
							this.Controller.outOfAmmoSound();
						} else {
							// The thrust passed to Propel is the body mass times 100, truncated to
							// an int: a mass of 1.5 gives 150.
							int mass = (int)(this.rig.mass * 100);

							this.Controller.rocketSound();

							float angl = Mathf.Atan2(this.Controller.dirPt.y - this.tran.position.y, this.Controller.dirPt.x - this.tran.position.x) * Mathf.Rad2Deg;

							if (this.Controller.Passed.inv) { angl += 180; }
							
							Transform temBul = this.Controller.rocketJ();
							
							// The rocket starts half a scale to the left of centre and is swung by
							// the angle toward dirPt, so it sits on the far side from dirPt. It
							// inherits the planet's velocity and is scaled to 0.4 of it.
							temBul.position = this.tran.position + (Vector3)new Vector2(-this.tran.localScale.x / 2, 0);
							temBul.RotateAround(this.tran.position, new Vector3(0, 0, 1), angl);
							temBul.localScale = this.tran.localScale * 0.4f;
							
							temBul.rigidbody.velocity = this.rig.velocity;
							
							this.Propel(mass);
						}
					}

					if (this.Controller.tool == 13) {
						// Each frame closes 75 percent of the remaining gap to target: a gap of 4
						// becomes 1.
						this.tran.position = this.tran.position + (this.target - this.tran.position) * 0.75f;
					}
				}
			}
		} else if (this.Controller.gameMode == 0) {
			if (this.tran.position != this.target) {
				// Closes 10 percent of the gap per frame and snaps to target once under 0.001, so
				// the equality check above stops further work.
				this.tran.position = this.tran.position + (this.target - this.tran.position) * 0.10f;

				if ((this.target - this.tran.position).magnitude < 0.001f) {
					this.tran.position = this.target;
				}
			}

			if (this.selectable) {
				if (this.Controller.selectAll == true || this.Controller.isSelected(this.tran)) {
					
				}
			}
		}
	}
	
	virtual public void Propel(float might)
	{
		// The degree angle toward dirPt is converted back to radians only to form a unit vector;
		// inv flips it, so the force points away from dirPt.
		float ang = Mathf.Atan2(this.Controller.dirPt.y - this.tran.position.y, this.Controller.dirPt.x - this.tran.position.x) * Mathf.Rad2Deg;
		
		Vector2 forces = new Vector2(Mathf.Cos(ang * Mathf.Deg2Rad), Mathf.Sin(ang * Mathf.Deg2Rad));
		if (this.Controller.Passed.inv) { forces = -forces; }
		
		this.rig.AddForce(might * forces);
	}
	
	/// <summary>
	/// With mFusion off, a Moon contact leaves the method at once. A weapon hit explodes the
	/// missile first, and then the planet unless the controller is invincible.
	/// </summary>
	virtual public void OnCollisionEnter(Collision other) 
	{
		if (other.gameObject.CompareTag("Moon")) {
			if (!this.Controller.mFusion) {
				return;
			}
		}

		if (other.gameObject.CompareTag("weapon")) {
			if ((MissileScript)(other.transform.GetComponent(typeof(MissileScript))) != null) {
				((MissileScript)(other.transform.GetComponent(typeof(MissileScript)))).explode();
			}

			if (!this.Controller.invincible) {
				explode();
			}
		}
		if (other.gameObject.CompareTag("Planet")) {
			if (!this.Controller.invincible) {
				explode();
			}
		}

		if (other.gameObject.CompareTag("tempG") && !this.Controller.invincible) {
			implode();
		}
	}
	
	/// <summary>
	/// Sets endCondition to 6 before calling end, frees both gravity-circle materials, then returns
	/// the transform to pool slot 0, the same order explode uses.
	/// </summary>
	virtual public void implode()
	{
		this.Controller.suckSound();
		
		this.Controller.endCondition = 6;
		this.Controller.end();
		
		Destroy(this.gmMat);
		Destroy(this.gmMat2);

		this.Controller.oPool.toPool(this.tran, 0);
	}

	/// <summary>
	/// In edit mode a right click selects this planet alone and opens the info window when
	/// multi-select is off. A left click with dragMode 0 and multi-select on adds it to the
	/// selection and recomputes the selection average.
	/// </summary>
	virtual public void OnMouseOver() {
		if (this.Controller.gameMode == 0 && this.Controller.edit) {
			this.Controller.allowMDrag = false;

			if (Input.GetMouseButtonDown(1) && this.Controller.mSel == false) {
				this.Controller.selectObj(this.tran, 0);
				this.Controller.infoWin = true;
			} 

			if (Input.GetMouseButtonDown(0) && this.Controller.dragMode == 0 && this.Controller.mSel == true) {
				this.Controller.addInfSel(this.tran);
				this.Controller.calcMAv();
				this.Controller.holdDrag = true;
			}
		}

		if (this.Controller.gameMode == 0) { this.Controller.mOver = true; }
	}

	virtual public void OnMouseExit() {
		if (this.Controller.gameMode == 0 && this.Controller.edit) {
			this.Controller.allowMDrag = true;
		}

		if (this.Controller.gameMode == 0) { this.Controller.mOver = false; }
	}

	virtual public void OnMouseUp() {
		this.zAng = false;
		this.teled = false;
	}

	virtual public void OnMouseDown() {
		this.mouseDownGM = this.Controller.gameMode;
	}

	/// <summary>
	/// Three paths: velocity dragging, edit-mode position dragging with dragMode 0, and the rest,
	/// which handles edit-mode rotation with dragMode 2. All of them key off mouseDownGM rather
	/// than the live gameMode.
	/// </summary>
	virtual	public void OnMouseDrag() {
		if ((this.selectable && this.Controller.tool == 0 && this.mouseDownGM == 0 && !this.Controller.edit || this.mouseDownGM == 0 && this.Controller.edit && this.Controller.dragMode == 1)) {
			if (this.Controller.mSel == false) {
				// When this planet belongs to a multi-selection, the capped cursor offset goes to
				// setVSel instead of changing only this body.
				if (this.Controller.isSelected(this.tran) && this.Controller.mSelList.Count > 0) {
					Vector3 vSub = this.cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -this.cam.transform.position.z)) - this.tran.position;
					
					vSub = new Vector3(vSub.x, vSub.y, 0);
					
					// Offsets are capped at 15 world units; velocity scales against this cap, so a
					// 15-unit drag means velMax.
					if (vSub.magnitude > 15) { vSub = vSub.normalized * 15; }
					
					// saveVel runs only on the first drag frame, before holdDrag is set, so the
					// saved state is the one from before the drag.
					if (this.Controller.holdDrag == false) { this.Controller.saveVel(); }

					this.Controller.holdDrag = true;

					this.Controller.setVSel((Vector2)vSub);
				} else {
					if (!this.isStatic) {
						this.Controller.clearMSel();
						this.Controller.selectObj(this.tran, 0);
					
						if (this.Controller.holdDrag == false) { this.Controller.saveVel(); }

						this.Controller.holdDrag = true;
						
						if (this.Controller.gameMode == 0 && this.Controller.edit) {
							this.Controller.selectObj(this.tran, 0);
						}
					
						this.vArrow.renderer.enabled = true;
						
						Vector3 sub = this.cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -this.cam.transform.position.z)) - this.tran.position;
						
						sub = new Vector3(sub.x, sub.y, 0);
						
						float angle = Mathf.Atan2(sub.y, sub.x) * Mathf.Rad2Deg;

						// With Shift held, the heading turns by half the cursor's angle offset and
						// the speed stays at oldMag. Example: oldAng 30 with the cursor at 90
						// gives difAng 30 and a new heading of 60 degrees.
						if (this.zAng) {
							float difAng = Mathf.Atan2(sub.y, sub.x) * Mathf.Rad2Deg;

							difAng = (difAng - this.oldAng) / 2;

							while (Mathf.Abs(difAng) > 180) {
								if (difAng < 0) { difAng += 360; }
								else if (difAng > 0) { difAng -= 360; }
							}

							angle = this.oldAng + difAng;

							this.rig.velocity = this.oldMag * new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);
	
							sub = this.rig.velocity / (this.Controller.velMax / 15);
						} else {
							if (sub.magnitude > 15) { sub = sub.normalized * 15; }
							
							this.rig.velocity = sub * (this.Controller.velMax / 15);
							
							angle = Mathf.Atan2(sub.y, sub.x) * Mathf.Rad2Deg;
						}

						float va = this.vArrow.transform.lossyScale.x / this.tran.localScale.x;
						
						this.vArrow.transform.localScale = new Vector3(va, va, va);
						
						Transform shaft = this.vArrow.transform.FindChild("shaft");
						
						shaft.renderer.enabled = true;
						
						// Shaft length grows with arrow length. Example: a 10-unit arrow at lossy
						// scale 1 gives newSca 0.5, a shaft shifted by -2.5, and round(1.25) = 1
						// texture tile.
						float newSca = -0.5f + (sub.magnitude / this.vArrow.transform.lossyScale.x) / 10;
						
						shaft.localScale = new Vector3(newSca, 1, 0.25f);
						
						shaft.localPosition = new Vector3(-5f * newSca, 0, 0);
						
						shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(newSca * 2.5f), 1);
						
						this.vArrow.transform.localRotation = new Quaternion(0.7f, 0, 0, 0.7f);
						
						// The arrow is laid out along +x from the planet and then swung about its
						// centre to the velocity angle.
						this.vArrow.transform.localPosition = new Vector3(-0.4f + sub.magnitude / this.tran.lossyScale.x, 0, 0);
						
						this.vArrow.transform.RotateAround(this.tran.position, new Vector3(0, 0, 1), angle);
						
						// Trajectories
						int ii = 0;
						Vector3 pastP = this.tran.position;
						Vector2 pastVel = this.rig.velocity;
						Vector2 grav = new Vector2();
						bool end = false;
						// The path is predicted with explicit Euler steps of 0.02. The line gets
						// index 0 plus one point every 10 steps, indices 1 to 49, which covers 9.8
						// time units.
						float deltaT = 0.02f;
						
						if (this.traj == null) { this.traj = (Transform)Instantiate(this.trajPre); }
						((LineRenderer)this.traj.GetComponent(typeof(LineRenderer))).SetPosition(0, pastP);
						
						for (ii = 1; ii < 500; ii++) {
							if (!end) {
								{
									// Get massive solars
									foreach (GameObject temp in GameObject.FindGameObjectsWithTag("Planet")) {
										Vector3 diff = temp.rigidbody.position - pastP;

										if (diff.magnitude > 0) {
											// Coming within one scale width of a planet stops the
											// prediction; break leaves only the planet loop, so
											// moons and tempG still act on that final step.
											if (diff.magnitude < this.tran.localScale.x) {
												end = true;
												break;
											}

											float FG = G * temp.rigidbody.mass * this.rig.mass / (diff.magnitude * diff.magnitude);
											
											grav = FG * diff.normalized;
											
											pastVel += deltaT * (1f/this.rig.mass) * grav;
										}
									}
								}
								
								{
									// Get Moons
									foreach (GameObject temp in GameObject.FindGameObjectsWithTag("Moon")) {
										Vector3 diff = temp.rigidbody.position - pastP;
										
										float FG = G * temp.rigidbody.mass * this.rig.mass / (diff.magnitude * diff.magnitude);
										
										grav = FG * diff.normalized;
										
										pastVel += deltaT * (1f/this.rig.mass) * grav;
									}
								}

								{
									// Get tempG
									foreach (GameObject temp in GameObject.FindGameObjectsWithTag("tempG")) {
										Vector3 diff = temp.rigidbody.position - pastP;
										
										float FG = G * temp.rigidbody.mass * this.rig.mass / (diff.magnitude * diff.magnitude);
										
										grav = FG * diff.normalized;
										
										pastVel += deltaT * (1f/this.rig.mass) * grav;
									}
								}
								
								pastP += (Vector3)(deltaT * pastVel);
							}
							
							// After end is set pastP no longer moves, so every remaining line
							// point is written at the stopping position.
							if (ii % 10 == 0) {
								((LineRenderer)this.traj.GetComponent(typeof(LineRenderer))).SetPosition(ii / 10, pastP);
							}
							
							// While this planet is selected, the info panel text is refreshed with
							// ioType 0 on each prediction step.
							if (this.Controller.isSelected(this.tran) == true) {
								this.Controller.ioType = 0;
								this.Controller.loadInfoObjStr();
							}
						}
					}
				}
			}
		} else if (this.mouseDownGM == 0 && this.Controller.edit && this.Controller.dragMode == 0) {
			if (this.Controller.mSel == false) {
				if (this.Controller.isSelected(this.tran) && this.Controller.mSelList.Count > 0) {
					if (this.Controller.holdDrag == false) { this.Controller.savePos(); }

					this.Controller.holdDrag = true;

					Vector3 vSub = this.cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -this.cam.transform.position.z));
					
					// Passes the offset from this planet's current target to the cursor, so
					// moveSel receives a displacement rather than an absolute point.
					vSub = new Vector3(vSub.x, vSub.y, 0) - this.target;
					
					this.Controller.moveSel((Vector2)vSub);
				} else {
					this.Controller.clearMSel();
					this.Controller.selectObj(this.tran, 0);
					
					if (this.Controller.holdDrag == false) { this.Controller.savePos(); }

					this.Controller.holdDrag = true;

					// Only target changes here; Update's 10 percent easing moves the transform,
					// and vArr redraws the arrow and path from the current transform position.
					this.target = this.cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -this.cam.transform.position.z));
					
					this.target = new Vector3(this.target.x, this.target.y, 0);
					
					this.vArr();
				}
			}
		} else {
			// Leaves at once for a drag that began in gameMode 1 with tool 13 while teled is
			// false.
			if (this.mouseDownGM == 1 && this.Controller.tool == 13 && !this.teled) {
				return;
			}

			if (this.mouseDownGM == 0 && this.Controller.edit && this.Controller.dragMode == 2) {
				if (this.Controller.mSel == false) {
					if (this.Controller.isSelected(this.tran) && this.Controller.mSelList.Count > 0) {
						if (this.Controller.holdDrag == false) { this.Controller.savePos(); }
						
						this.Controller.holdDrag = true;

						Vector3 vSub = this.cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -this.cam.transform.position.z)) - (Vector3)this.Controller.mSelAv;
						
						vSub = new Vector3(vSub.x, vSub.y, 0);

						// The selection turns by the change in angle about mSelAv from this
						// planet's position to the cursor, with both angles and their difference
						// passed through fixAng.
						float fA = this.Controller.fixAng(Mathf.Atan2((this.tran.position - (Vector3)this.Controller.mSelAv).y, (this.tran.position - (Vector3)this.Controller.mSelAv).x) * Mathf.Rad2Deg);
						float newA = this.Controller.fixAng(Mathf.Atan2(vSub.y, vSub.x) * Mathf.Rad2Deg);

						newA = newA - fA;

						this.Controller.rotateSel(this.Controller.fixAng(newA));
					} else {
						this.Controller.clearMSel();
						this.Controller.selectObj(this.tran, 0);
						
						if (this.Controller.holdDrag == false) { this.Controller.saveVel(); }

						this.Controller.holdDrag = true;

						Vector3 vSub = this.cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -this.cam.transform.position.z)) - this.tran.position;
						
						vSub = new Vector3(vSub.x, vSub.y, 0);

						float magni = this.rig.velocity.magnitude;

						// Only the heading changes: velocity points toward the cursor and keeps
						// its previous speed.
						this.rig.velocity = vSub.normalized * magni;

						this.vArr();
					}
				}
			}
		}
	}

	/// <summary>
	/// boomL is given the planet's position and half its scale, then the level ends as in implode
	/// and the transform goes back to pool slot 0.
	/// </summary>
	virtual public void explode() {
		this.Controller.boomL((Vector2)this.tran.position, this.tran.localScale.x / 2);
		
		Destroy(this.gmMat);
		Destroy(this.gmMat2);
		
		this.Controller.endCondition = 6;
		this.Controller.end();
		
		this.Controller.oPool.toPool(this.tran, 0);
	}

	virtual public void vArr() {
		// A resting body draws no arrow or path and leaves the existing ones unchanged.
		if (this.rig.velocity.magnitude > 0) {
			this.vArrow.renderer.enabled = true;
			
			// The inverse of the drag mapping: speed velMax gives a 15-unit arrow.
			Vector3 sub = this.rig.velocity * (15 / this.Controller.velMax);
			
			Transform shaft = this.vArrow.transform.FindChild("shaft");
			
			shaft.renderer.enabled = true;
			
			float newSca = -0.5f + (sub.magnitude / this.vArrow.transform.lossyScale.x) / 10;
			
			shaft.localScale = new Vector3(newSca, 1, 0.25f);
			
			shaft.localPosition = new Vector3(-5f * newSca, 0, 0);
			
			shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(newSca * 2.5f), 1);

			float angle = Mathf.Atan2(sub.y, sub.x) * Mathf.Rad2Deg;
			
			this.vArrow.transform.localRotation = new Quaternion(0.7f, 0, 0, 0.7f);
			
			this.vArrow.transform.localPosition = new Vector3(-0.4f + sub.magnitude / this.tran.lossyScale.x, 0, 0);
			
			this.vArrow.transform.RotateAround(this.tran.position, new Vector3(0, 0, 1), angle);
			
			// Trajectories
			int ii = 0;
			Vector3 pastP = this.tran.position;
			Vector2 pastVel = this.rig.velocity;
			Vector2 grav = new Vector2();
			bool end = false;
			float deltaT = 0.02f;
			
			if (this.traj == null) { this.traj = (Transform)Instantiate(this.trajPre); }
			((LineRenderer)this.traj.GetComponent(typeof(LineRenderer))).SetPosition(0, pastP);
			
			// Same 499-step Euler prediction as the drag path, without the info panel refresh.
			for (ii = 1; ii < 500; ii++) {
				if (!end) {
					{
						// Get massive solars
						foreach (GameObject temp in GameObject.FindGameObjectsWithTag("Planet")) {
							Vector3 diff = temp.rigidbody.position - pastP;

							if (diff.magnitude > 0) {
								if (diff.magnitude < this.tran.localScale.x) {
									end = true;
									break;
								}

								float FG = G * temp.rigidbody.mass * this.rig.mass / (diff.magnitude * diff.magnitude);
								
								grav = FG * diff.normalized;
								
								pastVel += deltaT * (1f/this.rig.mass) * grav;
							}
						}
					}
					
					{
						// Get Moons
						foreach (GameObject temp in GameObject.FindGameObjectsWithTag("Moon")) {
							Vector3 diff = temp.rigidbody.position - pastP;
							
							float FG = G * temp.rigidbody.mass * this.rig.mass / (diff.magnitude * diff.magnitude);
							
							grav = FG * diff.normalized;
							
							pastVel += deltaT * (1f/this.rig.mass) * grav;
						}
					}
					
					{
						// Get tempG
						foreach (GameObject temp in GameObject.FindGameObjectsWithTag("tempG")) {
							Vector3 diff = temp.rigidbody.position - pastP;
							
							float FG = G * temp.rigidbody.mass * this.rig.mass / (diff.magnitude * diff.magnitude);
							
							grav = FG * diff.normalized;
							
							pastVel += deltaT * (1f/this.rig.mass) * grav;
						}
					}
					
					pastP += (Vector3)(deltaT * pastVel);
				}
				
				if (ii % 10 == 0) {
					((LineRenderer)this.traj.GetComponent(typeof(LineRenderer))).SetPosition(ii / 10, pastP);
				}
			}
		}
	}
	
	virtual public void fixGlow() {
		float sc = this.tran.localScale.x;

		// Example: scale 11 gives 1 - ln(11)/4, about 0.40, which the 0.65 floor raises to 0.65.
		// Scales of 10 or less use 1.
		if (sc > 10) {
			float na = 1 - Mathf.Log(sc) / 4;
			na = Mathf.Max(0.65f, na);

			this.glow.material.SetFloat("_GlowPower", na);
		} else {
			this.glow.material.SetFloat("_GlowPower", 1);
		}
	}
	
	/// <summary>
	/// Sets the final uniform scale and restarts the face wobble; the wobble itself advances only
	/// in Update's gameMode 1 branch.
	/// </summary>
	virtual public void startEase(float sc) {
		this.easeT = 0f;
		
		this.tran.localScale = new Vector3(sc, sc, sc);
	}

	/// <summary>
	/// Removes the gravity circle and ring objects, hides the clouds, and returns gravMult, the
	/// ring, passedE and dunTele to their defaults.
	/// </summary>
	virtual public void reset() {
		if (this.gmCircle != null) { Destroy(this.gmCircle.gameObject); }
		if (this.clouds != null) { this.clouds.renderer.enabled = false; }
		if (this.ringed == true) { Destroy(this.myRing.gameObject); } 
		this.gravMult = 1;
		this.ringed = false;
		this.passedE = false;
		this.dunTele = null;
	}

	new public void Main() {

	}
}
