/*
 * A pooled scene object whose behaviour is picked by the integer type. In edit mode
 * (Controller.gameMode 0) it eases toward a drag target, answers mouse drags by changing its
 * position, velocity or heading, and draws a velocity arrow plus a predicted path. In play mode
 * (gameMode 1) FixedUpdate pulls it toward every enabled planet, every moon and every
 * "tempG"-tagged body with inverse-square gravity, counts down decay, and freezes or restores its
 * velocity as Controller.freezeC changes. Collision and trigger handlers then switch on type to
 * merge into moons, explode, boost, teleport through a paired exit or redirect. Removed objects go
 * back to Controller.oPool under key 10 + type, and nearly all shared state (mode, selection,
 * holdDrag) lives on Controller.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class CollectScript : MonoBehaviour {
	
	// Initiate variables
	public LevelController Controller;
	/// <summary>
	/// Copied from Controller.G in Start, then used by both the live gravity in FixedUpdate and the
	/// path prediction.
	/// </summary>
	public float G;
	/// <summary>
	/// When true, FixedUpdate applies no gravity, a dragMode 1 single drag leaves the velocity
	/// alone, and type 4 pads do not boost it.
	/// </summary>
	public bool isStatic;
	
	/// <summary>
	/// Chooses behaviour: moon collisions handle 0 to 3, triggers handle 4 to 6, and 7 keeps a wall
	/// placed each Update. It is also added to 10 to form the pool key.
	/// </summary>
	public int type;
	public Transform tran;
	public Rigidbody rig;
	public staticGraphic staticMark;
	public effectSc seff;
	
	public TrailRenderer trail;
	/// <summary>
	/// Position that edit mode eases toward. Start sets it to the current x and y with z forced to
	/// 0.
	/// </summary>
	public Vector3 target;
	/// <summary>
	/// Heading used by types 4 and 6. Only its normalized direction matters in the trigger
	/// handlers, and rotMe rebuilds it with length 3.
	/// </summary>
	public Vector2 boost;
	
	public cRingSc ring;
	public Vector3 rBase;
	public Transform bgRing;
	
	public Renderer[] models;
	public int modelNum;
	/// <summary>
	/// oldAng and oldMag are captured when Shift goes down during a velocity drag, so the drag can
	/// turn the velocity while its speed stays fixed.
	/// </summary>
	public float oldAng;
	public float oldMag;
	public bool zAng;
	/// <summary>
	/// Velocity stored while Controller.freezeC holds the body asleep. The saved flag marks that it
	/// is valid.
	/// </summary>
	public Vector3 savedVel;
	public bool saved;
	
	/// <summary>
	/// Set to the exit when this object is teleported, so the exit's own trigger clears it instead
	/// of sending the object back.
	/// </summary>
	public Transform dunTele;
	/// <summary>
	/// On a type 5 exit this is the weapon just sent through it. On a type 7 object it is the wall
	/// transform that setWall positions.
	/// </summary>
	public Transform dtthis;
	/// <summary>
	/// Partner object: the teleport destination for type 5, and the far end of the wall for type 7.
	/// </summary>
	public Transform exit;
	/// <summary>
	/// Marks the far end of a pair. setWall does nothing on this end, and exploding this end hides
	/// the wall owned by its partner.
	/// </summary>
	public bool amExit;
	
	/// <summary>
	/// Transforms a type 6 object has already redirected. OnTriggerStay ignores them until
	/// OnTriggerExit removes them.
	/// </summary>
	public List<Transform> igT;
	/// <summary>
	/// Set after a teleport so Update can restore the trail over several frames.
	/// </summary>
	public bool trailFix;
	
	public GameObject vArrow;
	
	public Camera cam;
	
	public Transform traj;
	public Transform trajPre;
	/// <summary>
	/// Seconds left before the object is pooled. Values at or below zero, such as the -1 default,
	/// turn the countdown off.
	/// </summary>
	public double decay = -1;
	
	public effectSc eff;
	
	/// <summary>
	/// When true, a type 5 trigger returns early for planets and does not teleport them.
	/// </summary>
	public bool tempWorm = false;
	
	public int objId;
	
	void Start () {
		G = Controller.G;
		target = new Vector3(transform.position.x, transform.position.y, 0);
		trail = (TrailRenderer) GetComponent(typeof(TrailRenderer));
	}
	
	/// <summary>
	/// Runs every frame. In play mode, with trailFix set, it steps trail.time from 0 to 0.01 and
	/// then to 2.5 on later frames (or from -1 to 0), and clears trailFix once the time is at any
	/// other value. This keeps a just-teleported trail from drawing a line across the jump.
	/// </summary>
	void Update () {
		// Rebuild velocity arrow
		if (Controller.reVar && Controller.gameMode == 0)
			vArr();
			
		// Change trail width with size
		if (null != trail)
			trail.startWidth = 0.45f * tran.localScale.x;
		
		// Set deathwall
		if (type == 7)
			setWall();
		
		// Detect free rotation clockwise and couter-clockwise.
		if (Controller.gameMode == 0 && Controller.edit && Controller.dragMode == 1 && Controller.holdDrag) {
			// Shift only takes effect while a velocity drag is held. The angle and speed at that
			// moment become the base for the damped rotation in OnMouseDrag.
			if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)) {
				oldAng = Mathf.Atan2(rig.velocity.y, rig.velocity.x) * Mathf.Rad2Deg;
				oldMag = rig.velocity.magnitude;
				zAng = true;
			}
			if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift)) {
				zAng = false;
			}
		}
		
		if (Controller.gameMode == 0) {
			
			// Move planets towards target
			if (tran.position != target) {
				// Each frame covers 10% of the remaining gap. A gap of 1 becomes 0.9, then 0.81,
				// and so on. Below 0.001 it snaps to target, otherwise the approach would never
				// end exactly.
				tran.position = tran.position + (target - tran.position) * 0.1f;
				if ((target - tran.position).magnitude < 0.001f)
					tran.position = target;
			}
			
		} else if (Controller.gameMode == 1) {
			
			// Fix trail
			if (trailFix == true && null != trail)
				if (trail.time == 0)
					trail.time = 0.01f;
				else if (trail.time == 0.01f)
					trail.time = 2.5f;
				else if (trail.time == -1)
					trail.time = 0;
				else
					trailFix = false;
	
		}
	}
	
	/// <summary>
	/// Physics step for play mode: first the decay countdown and freeze handling, then gravity,
	/// which runs only when the object is not static and not frozen.
	/// </summary>
	void FixedUpdate () {
		
		// Do gravity here.
		if (Controller.gameMode == 1) {
			
			// Decay
			if (decay > 0) {
				double timeDif;
				// When timeScale equals Controller.timeSpd the step is deltaTime / timeScale,
				// otherwise it is doubled. For example, deltaTime 0.02 at timeScale 1 removes
				// 0.02, while 0.02 at a different timeScale of 0.5 removes 0.08.
				if (Time.timeScale == Controller.timeSpd)
					timeDif = Time.deltaTime / Time.timeScale;
				else
					timeDif = 2 * (Time.deltaTime / Time.timeScale);
				
				decay -= timeDif;
				// Crossing zero sends the object back to the pool, so it happens only once per
				// countdown.
				if (decay <= 0)
					Controller.oPool.toPool(tran, 10 + type);
			}
			
			// Freeze collectible
			if (Controller.freezeC && !saved) {
				// On the first frozen step the velocity is saved and the body put to sleep. On
				// unfreeze it is woken and given the saved velocity back. If anything wakes it
				// while still frozen, the saved velocity is reapplied and it is put back to sleep.
				savedVel = rig.velocity;
				rig.Sleep();
				saved = true;
			} else if (!Controller.freezeC && saved) {
				rig.WakeUp();
				rig.velocity = savedVel;
				saved = false;
			} else if (Controller.freezeC && !rig.IsSleeping()) {
				rig.velocity = savedVel;
				rig.Sleep();
			}
			
		}
		
		// Gravity
		if (!isStatic && Controller.gameMode == 1 && !Controller.freezeC) {
			
			// Add to array.
			foreach (PlanetScript artRef in Controller.pList) {
				// Disabled planets exert no pull.
				if (!artRef.enabled)
					continue;
					
				float gMult = artRef.gravMult;
				
				Vector3 dif = artRef.rig.position - rig.position;
				// Newtonian pull scaled by the planet's gravMult. With G = 1, masses 2 and 1,
				// distance 2 and gMult 1, the force is 2 / 4 = 0.5 along dif.
				float force = gMult * G * artRef.rig.mass * rig.mass / (dif.magnitude * dif.magnitude);
				rig.AddForce(force * dif.normalized);
			}
			
			foreach (MoonScript artRef in Controller.mList) {
				if (!artRef.enabled)
					continue;
				
				Vector3 dif = artRef.rig.position - rig.position;
				// Moons pull with no multiplier.
				float force = G * artRef.rig.mass * rig.mass / (dif.magnitude * dif.magnitude);
				rig.AddForce(force * dif.normalized);
			}
			
			// tempG bodies are found by tag on every physics step and always use a multiplier of
			// 1.
			GameObject[] tempGs = GameObject.FindGameObjectsWithTag("tempG");
			
			foreach (GameObject artRef in tempGs) {
				float gMult = 1;
				
				Vector3 dif = artRef.rigidbody.position - rig.position;
				float force = gMult * G * artRef.rigidbody.mass * rig.mass / (dif.magnitude * dif.magnitude);
				rig.AddForce(force * dif.normalized);
			}
			
		}
	}
	
	/// <summary>
	/// Collisions count only in play mode. Moon contacts switch on type, while weapons, planets and
	/// tempG bodies destroy this object.
	/// </summary>
	void OnCollisionEnter (Collision other) {
		GameObject otherG = other.gameObject;
		
		if (Controller.gameMode != 1)
			return;
		
		if (otherG.CompareTag("Moon")) {
			switch(type) {
				case 0:
					// Inelastic merge that conserves momentum. This object at mass 1 and velocity
					// (4,0) hitting a moon at mass 3 and rest gives the moon velocity (1,0) and
					// mass 4.
					otherG.rigidbody.velocity = (rig.mass * rig.velocity + otherG.rigidbody.mass * otherG.rigidbody.velocity) / (rig.mass + otherG.rigidbody.mass);
					otherG.rigidbody.mass = otherG.rigidbody.mass + rig.mass;
					((MoonScript) otherG.GetComponent(typeof(MoonScript))).reNomBar(1, ring.ringCount);
					Controller.eatSound();
					Controller.eatJ(otherG.transform.position, otherG.transform.localScale.x / 2, tran.position - otherG.transform.position, (MoonScript) otherG.GetComponent(typeof(MoonScript)));
					Controller.oPool.toPool(tran, 10 + type);
					break;
				case 1:
					// Unless Controller.invincible is set, the moon explodes, and a selectable
					// moon also ends the game with endCondition 5. This object explodes either
					// way.
					if (!Controller.invincible) {
						((MoonScript) otherG.GetComponent(typeof(MoonScript))).explode();
						if (((MoonScript) otherG.GetComponent(typeof(MoonScript))).selectable) {
							Controller.endCondition = 5;
							Controller.end();
						}
					}
					explode();
					break;
				case 2:
					// Same merge as type 0, but it also raises Controller.golds and plays its own
					// sound and sparkle.
					Controller.golds++;
					otherG.rigidbody.velocity = (rig.mass * rig.velocity + otherG.rigidbody.mass * otherG.rigidbody.velocity) / (rig.mass + otherG.rigidbody.mass);
					otherG.rigidbody.mass = otherG.rigidbody.mass + rig.mass;
					((MoonScript) otherG.GetComponent(typeof(MoonScript))).reNomBar(2, ring.ringCount);
					Controller.goldSound();
					Controller.sparkle(tran.position);
					Controller.eatJ(otherG.transform.position, otherG.transform.localScale.x / 2, tran.position - otherG.transform.position, (MoonScript) otherG.GetComponent(typeof(MoonScript)));
					Controller.oPool.toPool(tran, 10 + type);
					break;
				case 3:
					// Mass is added but momentum is not used. The moon's velocity is simply halved
					// after the mass is updated.
					otherG.rigidbody.mass = otherG.rigidbody.mass + rig.mass;
					((MoonScript) otherG.GetComponent(typeof(MoonScript))).reNomBar(3, ring.ringCount);
					otherG.rigidbody.velocity = otherG.rigidbody.velocity * 0.5f;
					Controller.slowJ(otherG.transform.position, otherG.rigidbody.velocity.normalized);
					Controller.eatSound();
					Controller.eatJ(otherG.transform.position, otherG.transform.localScale.x / 2, tran.position - otherG.transform.position, (MoonScript) otherG.GetComponent(typeof(MoonScript)));
					Controller.oPool.toPool(tran, 10 + type);
					break;
				default:

					break;
			}
		} else if (otherG.CompareTag("weapon")) {
			// A missile is only told to explode when the weapon carries a MissileScript.
			explode();
			if (other.transform.GetComponent(typeof(MissileScript)) != null)
				((MissileScript) other.transform.GetComponent(typeof(MissileScript))).explode();
		} else if (otherG.CompareTag("Planet") || otherG.CompareTag("tempG")) {
			explode();
		}
	}
	
	void OnTriggerEnter (Collider other) {
		GameObject otherG = other.gameObject;
		
		if (otherG.CompareTag("Moon") && Controller.gameMode == 1) {
			switch(type) {
				case 4:
					// The moon keeps its speed, takes the boost direction and gains 30%. A speed
					// of 5 becomes 6.5 along boost.
					otherG.rigidbody.velocity = boost.normalized * otherG.rigidbody.velocity.magnitude * 1.3f;
					Controller.speedJ(tran.position, boost.normalized);
					Controller.boostSound();
					break;
				case 5:
					// An object arriving at the exit has dunTele set to that exit. Entering the
					// exit's trigger only clears the mark, which stops it from bouncing straight
					// back.
					if (((MoonScript) otherG.GetComponent(typeof(MoonScript))).dunTele == tran) {
						((MoonScript) otherG.GetComponent(typeof(MoonScript))).dunTele = null;
					} else {
						// Teleportation startup				
						if (!Controller.staticCam && Controller.selectAll) {
							// When the camera is not static and selectAll is on, the moon is
							// selected and the camera focuses on it before it moves.
							Controller.selectObj(otherG.transform, 1);
							Controller.camSc.focus(Controller.getSelected());
						}
						
						// ref2 is the offset from this entrance and ref3 is the unit normal to the
						// moon's velocity. 2(ref2·ref3)ref3 − ref2 keeps the sideways part and
						// flips the part along the motion. Moving along (1,0) with offset (-1,0.5)
						// gives (1,0.5), so the moon comes out ahead of the exit on the same side.
						Vector2 ref2 = otherG.transform.position - tran.position;
						Vector2 ref3 = new Vector2(-otherG.rigidbody.velocity.y, otherG.rigidbody.velocity.x);
						ref3 = ref3.normalized;
						ref2 = 2 * (ref2.x * ref3.x + ref2.y * ref3.y) * ref3 - ref2;
		
						((MoonScript) otherG.GetComponent(typeof(MoonScript))).dunTele = exit;
						// The moon is placed at the exit plus the mirrored offset and keeps its
						// velocity. Its trail time is set to 0 and trailFix is set so Update
						// restores the trail afterward.
						otherG.transform.position = exit.position + (Vector3) ref2;
						((TrailRenderer) otherG.GetComponent(typeof(TrailRenderer))).time = 0;
						
						((MoonScript) otherG.GetComponent(typeof(MoonScript))).trailFix = true;
						
						Controller.teleSound();
						Controller.teleJ(tran.position, exit.position, tran.localScale.x);
					}
					break;
				default:

					break;
			}
		} else if (otherG.CompareTag("Collectible") && Controller.gameMode == 1) {
			switch(type) {
				case 4:
					// Static collectibles pass over the pad without being boosted.
					if (!((CollectScript) otherG.GetComponent(typeof(CollectScript))).isStatic) {
						otherG.rigidbody.velocity = boost.normalized * otherG.rigidbody.velocity.magnitude * 1.3f;
						Controller.speedJ(tran.position, boost.normalized);
						Controller.boostSound();
					}
					break;
				case 5:
					if (((CollectScript) otherG.GetComponent(typeof(CollectScript))).dunTele == tran) {
						((CollectScript) otherG.GetComponent(typeof(CollectScript))).dunTele = null;
					} else {
						// Teleportation startup				
						Vector2 ref2 = otherG.transform.position - tran.position;
						Vector2 ref3 = new Vector2(-otherG.rigidbody.velocity.y, otherG.rigidbody.velocity.x);
						ref3 = ref3.normalized;
						ref2 = 2 * (ref2.x * ref3.x + ref2.y * ref3.y) * ref3 - ref2;
	
						((CollectScript) otherG.GetComponent(typeof(CollectScript))).dunTele = exit;
						otherG.transform.position = exit.position + (Vector3) ref2;
						// Collectibles may have no TrailRenderer, so the trail is reset only when
						// one exists.
						if (((TrailRenderer) otherG.GetComponent(typeof(TrailRenderer))) != null) {
							((TrailRenderer) otherG.GetComponent(typeof(TrailRenderer))).time = 0;
							((CollectScript) otherG.GetComponent(typeof(CollectScript))).trailFix = true;
						}
		
						Controller.teleSound();
						Controller.teleJ(tran.position, exit.position, tran.localScale.x);
					}
					break;
				default:

					break;
			}
		} else if (otherG.CompareTag("weapon") && Controller.gameMode == 1) {
			switch(type) {
				case 4:
					explode();
					if (other.transform.GetComponent(typeof(MissileScript)) != null)
						((MissileScript) other.transform.GetComponent(typeof(MissileScript))).explode();
					break;
				case 5:
					// Weapons have no dunTele, so the exit's dtthis records the weapon instead.
					// When the weapon enters the exit's trigger, that field is cleared and no
					// return trip happens.
					if (dtthis == otherG.transform) {
						dtthis = null;
					} else {
						// Teleportation startup				
						Vector2 ref2 = otherG.transform.position - tran.position;
						Vector2 ref3 = new Vector2(-otherG.rigidbody.velocity.y, otherG.rigidbody.velocity.x);
						ref3 = ref3.normalized;
						ref2 = 2 * (ref2.x * ref3.x + ref2.y * ref3.y) * ref3 - ref2;
	
						((CollectScript) exit.GetComponent(typeof(CollectScript))).dtthis = otherG.transform;
						otherG.transform.position = exit.position + (Vector3) ref2;
	
						Controller.teleSound();
						Controller.teleJ(tran.position, exit.position, tran.localScale.x);
					}
					break;
				case 6:
					// Types 4 and 6 are destroyed by weapons and also detonate any missile.
					explode();
					if (other.transform.GetComponent(typeof(MissileScript)) != null)
						((MissileScript) other.transform.GetComponent(typeof(MissileScript))).explode();
					break;
				default:
					
					break;
			}
		} else if (otherG.CompareTag("Planet") && Controller.gameMode == 1) {
			switch(type) {
				case 4:
					// A static planet destroys the pad. A moving planet keeps its speed, takes the
					// boost direction and gains 40%.
					if (((PlanetScript) otherG.GetComponent(typeof(PlanetScript))).isStatic) {
						explode();
					} else {
						otherG.rigidbody.velocity = boost.normalized * otherG.rigidbody.velocity.magnitude * 1.4f;
						Controller.speedJ(tran.position, boost.normalized);
						Controller.boostSound();
					}
					break;
				case 5:
					if (((PlanetScript) otherG.GetComponent(typeof(PlanetScript))).dunTele == tran) {
						((PlanetScript) otherG.GetComponent(typeof(PlanetScript))).dunTele = null;
					} else {
						// tempWorm blocks planet teleports through this entrance. The return
						// leaves the rest of the handler unrun.
						if (tempWorm)
							return;
						
						// Teleportation startup
						
						if (!Controller.staticCam && ((PlanetScript) otherG.GetComponent(typeof(PlanetScript))).selectable && Controller.selectAll)
							Controller.camSc.focus(Controller.getSelected());
						
						Vector2 ref2 = otherG.transform.position - tran.position;
						Vector2 ref3 = new Vector2(-otherG.rigidbody.velocity.y, otherG.rigidbody.velocity.x);
						ref3 = ref3.normalized;
						ref2 = 2 * (ref2.x * ref3.x + ref2.y * ref3.y) * ref3 - ref2;
		
						((PlanetScript) otherG.GetComponent(typeof(PlanetScript))).dunTele = exit;
						// Besides the move and trail reset, the planet is marked teled and its
						// target is set to the new position, so edit-mode easing does not pull it
						// back to where it was.
						otherG.transform.position = exit.position + (Vector3) ref2;
						((TrailRenderer) otherG.GetComponent(typeof(TrailRenderer))).time = 0;
						
						((PlanetScript) otherG.GetComponent(typeof(PlanetScript))).trailFix = true;
						((PlanetScript) otherG.GetComponent(typeof(PlanetScript))).teled = true;
						((PlanetScript) otherG.GetComponent(typeof(PlanetScript))).target = otherG.transform.position;
	
						Controller.teleSound();
						Controller.teleJ(tran.position, exit.position, tran.localScale.x);
					}
					break;
				default:
					
					break;
			}	
		} else if (otherG.CompareTag("tempG") && Controller.gameMode == 1) {
			// Meeting a tempG trigger pools this object through implode instead of explode.
			implode();
		}
	}
	
	/// <summary>
	/// Type 6 redirect. While the body is farther from the centre than one physics step's travel
	/// (speed × fixedDeltaTime) but still inside the scaled collider radius, it is steered straight
	/// at the centre at its current speed. Once within that distance it snaps to the centre, leaves
	/// along boost and is added to igT. At speed 10 with a step of 0.02, the snap distance is 0.2.
	/// </summary>
	void OnTriggerStay (Collider other) {
		if (Controller.gameMode == 1) {
			Transform otherT = other.gameObject.transform;
			
			// Colliders without a rigidbody are ignored.
			if(otherT.rigidbody == null)
				return;
			
			switch(type) {
				case 6:
					if (otherT.rigidbody.velocity.magnitude > 0) {
						if (igT == null)
							igT = new List<Transform>();
						
						Vector2 playerDist = tran.position - otherT.position;
						float distMag = playerDist.magnitude;
						
						if (igT.IndexOf(otherT) < 0) {
							// The radius is the SphereCollider radius times localScale.x, so the
							// pull area grows with the object.
							if (distMag < ((SphereCollider) GetComponent(typeof(SphereCollider))).radius * tran.localScale.x && distMag > otherT.rigidbody.velocity.magnitude * Time.fixedDeltaTime)
								if (distMag > otherT.rigidbody.velocity.magnitude * Time.fixedDeltaTime) {
									otherT.rigidbody.velocity = playerDist.normalized * otherT.rigidbody.velocity.magnitude;
									return;
								}
							if (distMag <= otherT.rigidbody.velocity.magnitude * Time.fixedDeltaTime) {
								
								otherT.position = tran.position;
								
								otherT.rigidbody.velocity = boost.normalized * otherT.rigidbody.velocity.magnitude;
								igT.Add(otherT);
								Controller.redirJ(tran.position, boost, tran.localScale.x);
							}
						}
					}
					break;
			}		
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (Controller.gameMode == 1 && type == 6) {
			Transform otherT = other.gameObject.transform;
			// Leaving the trigger lets the same body be redirected again on its next entry.
			igT.Remove(otherT);
		}
	}
	
	/// <summary>
	/// In edit mode, a right click with multi-select off selects this object and opens the info
	/// window. A left click with multi-select on adds it to the selection, recomputes the average
	/// position and starts holdDrag, unless dragMode is 3. allowMDrag is cleared while hovering and
	/// set again in OnMouseExit.
	/// </summary>
	void OnMouseOver() {
		
		if (Controller.gameMode == 0 && Controller.edit) {
			Controller.allowMDrag = false;
			
			// Context Window
			if (Input.GetMouseButtonDown(1) && !Controller.mSel) {
				Controller.selectObj (tran, 2);
				Controller.infoWin = true;
			}
			
			// Make sure that you are allowed to select this.
			if (Input.GetMouseButtonDown(0) && Controller.dragMode != 3 && Controller.mSel) {
				Controller.addInfSel(tran);
				Controller.calcMAv();
				
				Controller.holdDrag = true;
			}
		}
		
		if (Controller.gameMode == 0)
			Controller.mOver = true;
	}
	
	void OnMouseExit() {
		if (Controller.gameMode == 0 && Controller.edit)
			Controller.allowMDrag = true;
		
		if (Controller.gameMode == 0)
			Controller.mOver = false;
	}
	
	/// <summary>
	/// Releasing the mouse always ends the damped Shift rotation.
	/// </summary>
	void OnMouseUp() {
		zAng = false;
	}
	
	/// <summary>
	/// Edit-mode drag: dragMode 1 sets velocity, 0 moves the object and 2 turns its heading. Each
	/// mode acts on the whole selection when this object is selected and the selection list is not
	/// empty, and on this object alone otherwise.
	/// </summary>
	void OnMouseDrag() {
		
		// Move
		if (Controller.gameMode == 0 && Controller.edit && Controller.dragMode == 1) {
			
			// Save velocity (once the dragged one is selected)
			bool saveV = !Controller.holdDrag;
			Controller.holdDrag = true;
			
			if (!Controller.mSel) {
			
				if (Controller.isSelected(tran) && Controller.mSelList.Count > 0) {
					// The depth -cam.transform.position.z maps the mouse onto the z = 0 plane when
					// the camera sits at negative z. The vector from this object to that point,
					// capped at 15, becomes the group velocity.
					Vector3 vel = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -cam.transform.position.z)) - tran.position;	
					vel = new Vector3(vel.x, vel.y, 0);
					if (vel.magnitude > 15)
						vel = vel.normalized * 15;
					if (saveV)
						Controller.saveVel();
					Controller.setVSel(vel);
				} else if (!isStatic) {
					// Move singular
					Controller.clearMSel();
					Controller.selectObj(tran, 2);
					if (Controller.gameMode == 0 && Controller.edit)
						Controller.selectObj(tran, 2);
					if (saveV)
						Controller.saveVel();
					
					vArrow.renderer.enabled = true;
					
					Vector3 vel = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -cam.transform.position.z)) - tran.position;
					vel = new Vector3(vel.x, vel.y, 0);
					float relAng = 0;
					
					// The angle change from oldAng is halved, then wrapped into ±180 degrees. With
					// oldAng 0 and the mouse at 90 degrees, the heading becomes 45 degrees, at
					// speed oldMag.
					if (zAng) {
						float curAng = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
						curAng = (curAng - oldAng) / 2;
						while (Mathf.Abs (curAng) > 180) {
							if (curAng >= 0)
								curAng -= 360;
							else if (curAng <= 0)
								curAng += 360;
						}
						
						relAng = oldAng + curAng;
						rig.velocity = oldMag * new Vector3(Mathf.Cos(relAng * Mathf.Deg2Rad), Mathf.Sin(relAng * Mathf.Deg2Rad), 0);
						
						// This converts the velocity back to arrow units, so the arrow and the
						// path below match the new velocity.
						vel = rig.velocity / (Controller.velMax / 15);
					} else {
						if (vel.magnitude > 15)
							vel = vel.normalized * 15;
						// An arrow length of 15 maps to Controller.velMax. With velMax 30, a
						// 7.5-unit drag gives speed 15.
						rig.velocity = vel * (Controller.velMax / 15);
						relAng = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
						
						if (type == 4 || type == 6) {
							// Types 4 and 6 rotate their own transform to match boost, so the
							// arrow angle is offset by boost's angle plus 180 to cancel that
							// rotation.
							relAng -= (Mathf.Atan2(boost.y, boost.x) * Mathf.Rad2Deg + 180);
						}
					}
					
					float arrowMoldScale = vArrow.transform.lossyScale.x / tran.localScale.x;
					vArrow.transform.localScale = new Vector3(arrowMoldScale, arrowMoldScale, arrowMoldScale);
					
					Transform shaft = vArrow.transform.FindChild("shaft");
					
					shaft.renderer.enabled = true;
					
					// The shaft's x scale follows the arrow length. At length 10 and a lossy scale
					// of 1 it is 0.5. The shaft is shifted by -5 times that scale, and the texture
					// repeats round(scale × 2.5) times.
					float newScale = -0.5f + vel.magnitude / vArrow.transform.lossyScale.x / 10;
					
					shaft.localScale = new Vector3 (newScale, 1, 0.25f);
					shaft.localPosition = new Vector3 (-5 * newScale, 0, 0);
					shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(newScale * 2.5f), 1);
		
					vArrow.transform.localRotation = new Quaternion (1, 0, 0, 0);
					vArrow.transform.localPosition = new Vector3 (-0.15f + vel.magnitude / tran.lossyScale.x, 0, 0);
					vArrow.transform.RotateAround (tran.position, new Vector3(0,0,1), relAng);
					
					int p = 0;
					Vector3 pos = tran.position;
					Vector2 force = rig.velocity;
	
					Vector2 forceAdd = new Vector2();
					bool collided = false;
					
					float dt = 0.02f;
					if (traj == null)
						traj = (Transform) Instantiate(trajPre);
					
					((LineRenderer) traj.GetComponent(typeof(LineRenderer))).SetPosition(0, pos);
					
					// Same forward prediction as in vArr, except moons at zero distance are not
					// skipped. While this object is selected, the info window text is reloaded on
					// every step.
					for (p = 1; p < 500; p++) {
						if (!collided) {
							// Planets
							GameObject[] artRefs = GameObject.FindGameObjectsWithTag("Planet");
							for (int ar2 = 0; ar2 < artRefs.Length; ar2++) {
								// Collision detect
								Vector3 dif2 = artRefs[ar2].rigidbody.position - pos;
								
								if (dif2.magnitude < tran.localScale.x) {
									collided = true;
									break;
								}
								
								// Gravity
								float force2 = G * artRefs[ar2].rigidbody.mass * rig.mass / (dif2.magnitude * dif2.magnitude);
								forceAdd = force2 * dif2.normalized;
								// force holds velocity: each step adds dt × F / m, and pos then
								// moves by dt × velocity. rig.mass cancels, so only the
								// attractor's mass and the distance matter.
								force += dt * (1 / rig.mass) * forceAdd;
							}
						
							// Moons
							GameObject[] artR;
							artR = GameObject.FindGameObjectsWithTag("Moon");
							for (int ar2 = 0; ar2 < artR.Length; ar2++) {
								Vector3 dif = artR[ar2].rigidbody.position - pos;
								float forceF = G * artR[ar2].rigidbody.mass * rig.mass / (dif.magnitude * dif.magnitude);
								forceAdd = forceF * dif.normalized;
								force += dt * (1 / rig.mass) * forceAdd;
							}
						
							// TempGs
							GameObject[] artRe;
							artRe = GameObject.FindGameObjectsWithTag("tempG");
							for (int ar2 = 0; ar2 < artRe.Length; ar2++) {
								Vector3 dif = artRe[ar2].rigidbody.position - pos;
								float forceF = G * artRe[ar2].rigidbody.mass * rig.mass / (dif.magnitude * dif.magnitude);
								forceAdd = forceF * dif.normalized;
								force += dt * (1 / rig.mass) * forceAdd;
							}
				
							// Move position accordingly.
							pos += (Vector3) (dt * force);
						}
						
						
						// Every tenth step writes one point, so with point 0 the line fills
						// positions 0 to 49.
						if (p % 10 == 0) {
							((LineRenderer) traj.GetComponent(typeof(LineRenderer))).SetPosition(p/10, pos);
						}
						
						if (Controller.isSelected(tran)) {
							// Update infoWin to reflect changes!
							Controller.ioType = 2;
							Controller.loadInfoObjStr();
						}
					}	
				}
			}
		} else if (Controller.gameMode == 0 && Controller.edit && Controller.dragMode == 0) {
			
			if (!Controller.mSel) {
				if (Controller.isSelected(tran) && Controller.mSelList.Count > 0) {
					if (!Controller.holdDrag)
						Controller.savePos();
					Controller.holdDrag = true;
					
					Vector3 mDist = cam.ScreenToWorldPoint (new Vector3(Input.mousePosition.x, Input.mousePosition.y, -cam.transform.position.z));
					// The offset from this object's target to the mouse is handed to
					// Controller.moveSel so the whole selection moves by it.
					mDist = new Vector3(mDist.x, mDist.y, 0) - target;
					Controller.moveSel(mDist);
				} else {
					Controller.clearMSel();
					Controller.selectObj(tran, 2);
					
					// Move singular
					if (!Controller.holdDrag)
						Controller.savePos();
					Controller.holdDrag = true;
					
					// Only target changes here. Update then eases the object toward it.
					target = cam.ScreenToWorldPoint (new Vector3(Input.mousePosition.x, Input.mousePosition.y, -cam.transform.position.z));
					target = new Vector3(target.x, target.y, 0);
					
					// Rebuild velocity arrow
					vArr();
				}
			}
			
		}  else if (Controller.gameMode == 0 && Controller.edit && Controller.dragMode == 2) {
			
			if (!Controller.mSel) {
				if (Controller.isSelected(tran) && Controller.mSelList.Count > 0) {
					// Rotate whole group
					if (!Controller.holdDrag)
						Controller.savePos();
					Controller.holdDrag = true;
					
					// The group turns about Controller.mSelAv by the angle between the mouse
					// direction and this object's direction from that centre.
					Vector3 mVec = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -cam.transform.position.z)) - (Vector3) Controller.mSelAv;
					mVec = new Vector3(mVec.x, mVec.y, 0);
					
					float oRelToSel = Controller.fixAng(Mathf.Atan2((tran.position - (Vector3) Controller.mSelAv).y, (tran.position - (Vector3) Controller.mSelAv).x) * Mathf.Rad2Deg);
					float mRelAng = Controller.fixAng(Mathf.Atan2(mVec.y, mVec.x) * Mathf.Rad2Deg);
					mRelAng -= oRelToSel;
					Controller.rotateSel(Controller.fixAng(mRelAng));
				} else {
					Controller.clearMSel();
					Controller.selectObj(tran, 2);
					
					// Rotate singular
					if (!Controller.holdDrag) {
						// On the first frame of a heading drag the velocity is saved. Types 4 and
						// 6 also log their boost to history as entry 9.
						Controller.saveVel();
						if (type == 4 || type == 6)
							Controller.hist.addE(Controller.hio, 9, new string[] { "" } , new Vector3[] { new Vector3(boost.x, boost.y, 0) });
					}
					Controller.holdDrag = true;
					
					Vector3 mVec = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -cam.transform.position.z)) - tran.position;
					mVec = new Vector3(mVec.x, mVec.y, 0);
					
					float mRelAng = Mathf.Atan2(mVec.y, mVec.x) * Mathf.Rad2Deg;
					
					float mag = rig.velocity.magnitude;
					// Speed is kept and only the direction follows the mouse.
					rig.velocity = mVec.normalized * mag;
					
					if (type == 4 || type == 6)
						rotMe(mRelAng);
					
					// Rebuild velocity arrow
					vArr();
				}
			}
			
		}
	}
	
	/// <summary>
	/// boost becomes a length-3 vector at the given angle. The transform is reset to a fixed base
	/// rotation and then turned about z by the same angle, and the effect is turned to match when
	/// present.
	/// </summary>
	public virtual void rotMe(float angle) {	
		// Rotate boost
		boost = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * 3;
			
		// Rotate arrows
		tran.localRotation = new Quaternion(0, 0.7f, 0.7f, 0);
		tran.RotateAround(tran.position, new Vector3 (0,0,1), angle);
		
		if (eff != null)
			eff.setRot(angle);
	}
	
	public virtual void explode() {
		// The blast size is a quarter of the radius (localScale.x / 8), and the object then
		// returns to the pool.
		Controller.boom(tran.position, tran.localScale.x / 8);
		Controller.oPool.toPool(tran, 10 + type);
		
		// When the far end of a type 7 pair dies, its partner's wall is moved to x = 10000 and its
		// deathwallSc is disabled.
		if (type == 7 && amExit) {
			int moveAway = 10000;
			
			Vector3 wallPos = ((CollectScript) exit.GetComponent(typeof(CollectScript))).dtthis.position;
			wallPos.x = moveAway;
			((CollectScript) exit.GetComponent(typeof(CollectScript))).dtthis.position = wallPos;
			((deathwallSc) ((CollectScript) exit.GetComponent(typeof(CollectScript))).dtthis.GetComponentInChildren(typeof(deathwallSc))).enabled = false;
		}
	}
	
	public virtual void implode() {
		// Same removal as explode, but with a suction sound instead of a blast, and the same wall
		// cleanup for type 7.
		Controller.suckSound();
		Controller.oPool.toPool(tran, 10 + type);
		
		if (type == 7 && amExit) {
			int moveAway = 10000;
			
			Vector3 wallPos = ((CollectScript) exit.GetComponent(typeof(CollectScript))).dtthis.position;
			wallPos.x = moveAway;
			((CollectScript) exit.GetComponent(typeof(CollectScript))).dtthis.position = wallPos;
			((deathwallSc) ((CollectScript) exit.GetComponent(typeof(CollectScript))).dtthis.GetComponentInChildren(typeof(deathwallSc))).enabled = false;
		}
	}
	
	/// <summary>
	/// The attached effect follows the object's enable state, so pooling an object also hides its
	/// effect.
	/// </summary>
	public virtual void OnEnable() {
		if (eff != null)
			eff.activate();
	}
	
	public virtual void OnDisable() {
		if (eff != null) {
			eff.deactivate();
			// colord is cleared on disable, so a reused object starts with it false.
			eff.colord = false;
		}
	}
	
	/// <summary>
	/// Runs only on the near end while the exit end is enabled. The wall is placed at the midpoint,
	/// turned along the line between the ends, and given an x scale of distance × 2 / localScale.x.
	/// Ends at (0,0) and (4,0) with scale 1 give a wall at (2,0), angle 0, x scale 8.
	/// </summary>
	public virtual void setWall() {
		if (amExit)
			return;

		if (!((CollectScript) exit.GetComponent(typeof(CollectScript))).enabled)
			return;

		Vector2 dif = exit.position - tran.position;

		// When the wall already sits exactly at the midpoint, nothing is recomputed.
		if (dtthis.position == tran.position + (Vector3) (dif * 0.5f))
			return;
		
		dtthis.position = tran.position + (Vector3) (dif * 0.5f);
		dtthis.rotation = new Quaternion(0, 0, 0, 1);
		float ang = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;

		dtthis.Rotate(new Vector3(0, 0, ang), Space.World);

		float wallLen = dif.magnitude * (2 / tran.localScale.x);
		Vector3 wallScale = dtthis.localScale;
		wallScale.x = wallLen;
		dtthis.localScale = wallScale;

		deathwallSc temp = (deathwallSc) dtthis.GetComponentInChildren(typeof(deathwallSc));
		temp.enabled = true;
		temp.shiftMat();
	}
	
	// Create velocity arrow based on velocity.
	public virtual void vArr() {
		
		// With zero velocity the arrow and the predicted path are left as they were. Otherwise the
		// velocity is scaled so velMax maps to an arrow length of 15.
		if (rig.velocity.magnitude > 0) {
			vArrow.renderer.enabled = true;
		
			// Calculate magnitude of velocity
			Vector3 vel = rig.velocity * (15 / Controller.velMax);
		
			// Our arrow is a length of 10.
			// Scale the shaft,
			Transform shaft = vArrow.transform.FindChild("shaft");
		
			shaft.renderer.enabled = true;
		
			float newScale = -0.5f + vel.magnitude / vArrow.transform.lossyScale.x / 10;
		
			shaft.localScale = new Vector3 (newScale, 1, 0.25f);
			shaft.localPosition = new Vector3 (-5 * newScale, 0, 0);
			shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(newScale * 2.5f), 1);
		
			// Relative angle of velocity
			float relAng = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
			
			if (type == 4 || type == 6) {
				relAng -= (Mathf.Atan2(boost.y, boost.x) * Mathf.Rad2Deg + 180);
			}
		
			// Rotate using setRotation, then center it in the midle of the sphere,
			// release the size of the sphere back to the arrow,
			// move the sphere out to the arrow length,
			// then move the sphere back along the arrow direction by the arrow length.
			vArrow.transform.localRotation = new Quaternion (1, 0, 0, 0);
			vArrow.transform.localPosition = new Vector3 (-0.15f + vel.magnitude / tran.lossyScale.x, 0, 0);
			vArrow.transform.RotateAround (tran.position, new Vector3(0,0,1), relAng);
			
			int p = 0;
			Vector3 pos = tran.position;
			Vector2 force = rig.velocity;

			Vector2 forceAdd = new Vector2();
			bool collided = false;
			
			float dt = 0.02f;
			if (traj == null)
				traj = (Transform) Instantiate(trajPre);
			
			((LineRenderer) traj.GetComponent(typeof(LineRenderer))).SetPosition(0, pos);
			
			// 499 Euler steps of 0.02 simulate about 10 seconds. Once a planet comes within
			// localScale.x, collided freezes pos, and the remaining points repeat the hit
			// position.
			for (p = 1; p < 500; p++) {
				if (!collided) {
					// Planets
					GameObject[] artRefs = GameObject.FindGameObjectsWithTag("Planet");
					for (int ar2 = 0; ar2 < artRefs.Length; ar2++) {
						// Collision detect
						Vector3 dif2 = artRefs[ar2].rigidbody.position - pos;
						
						if (dif2.magnitude < tran.localScale.x) {
							collided = true;
							break;
						}
						
						// Gravity
						float force2 = G * artRefs[ar2].rigidbody.mass * rig.mass / (dif2.magnitude * dif2.magnitude);
						forceAdd = force2 * dif2.normalized;
						force += dt * (1 / rig.mass) * forceAdd;
					}

					// Moons
					GameObject[] artR;
					artR = GameObject.FindGameObjectsWithTag("Moon");
					for (int ar2 = 0; ar2 < artR.Length; ar2++) {
						Vector3 dif = artR[ar2].rigidbody.position - pos;
						// A moon at exactly this point is skipped, which avoids dividing by zero.
						if (dif.magnitude <= 0) {
							continue;
						}
						float forceF = G * artR[ar2].rigidbody.mass * rig.mass / (dif.magnitude * dif.magnitude);
						forceAdd = forceF * dif.normalized;
						force += dt * (1 / rig.mass) * forceAdd;
					}

					// TempGs
					GameObject[] artRe;
					artRe = GameObject.FindGameObjectsWithTag("tempG");
					for (int ar2 = 0; ar2 < artRe.Length; ar2++) {
						Vector3 dif = artRe[ar2].rigidbody.position - pos;
						float forceF = G * artRe[ar2].rigidbody.mass * rig.mass / (dif.magnitude * dif.magnitude);
						forceAdd = forceF * dif.normalized;
						force += dt * (1 / rig.mass) * forceAdd;
					}

					// Move position accordingly.
					pos += (Vector3) (dt * force);
				}
				if (p % 10 == 0) {
					((LineRenderer) traj.GetComponent(typeof(LineRenderer))).SetPosition(p/10, pos);
				}
			}
		
		}
	}
	
	public virtual void setRing (float ang) {
		if (ring != null)
			ring.setAngle(ang);
	}
	
	/// <summary>
	/// A goal of 0 is treated as 10. Mass is scaled by 10000 and rounded. When each unit of goal is
	/// wider than 5 degrees (goals under 72), the ring is divided into steps; otherwise it gets one
	/// continuous arc. With goal 10 and mass 0.0005, the step is 36 degrees and the fill is 5 / 10
	/// × 360 = 180.
	/// </summary>
	public virtual void setCRing(int mGoal) {
		if (mGoal == 0)
			mGoal = 10;
		if (ring == null)
			return;
		int mass = Mathf.RoundToInt(rig.mass * 10000);
		float subDiv = (1f / mGoal) * 360;
		if (subDiv > 5)
			ring.setupAng(subDiv, mass);
		else
			ring.setupAng(((float) mass / mGoal) * 360, 1);
		setRing(((float) mass / mGoal) * 360);
	}
	
	public virtual void reSizeRing() {
		if (ring == null)
			return;
		
		// The two points give the screen pixels per world unit, which times localScale.x is the
		// object's size on screen.
		Vector2 cent = (Vector2) cam.WorldToScreenPoint(tran.position);
		Vector2 rand = (Vector2) cam.WorldToScreenPoint(tran.position + new Vector3(1,0,0));
		float ptSz = (cent - rand).magnitude * tran.localScale.x;
		
		// Below 70 pixels the ring scale is 7 / ptSz. At 35 pixels that is 0.2, which keeps the
		// ring readable on screen. Larger objects use a fixed scale: 0.12 for type 3, 0.075
		// otherwise.
		if (ptSz < 70 && ring != null) {
			float newSz = 7f / ptSz;
			ring.transform.localScale = newSz * Vector3.one;
		} else if (ring != null) {
			if (type == 3) {
				ring.transform.localScale = Vector3.one * 0.12f;
			} else {
				ring.transform.localScale = Vector3.one * 0.075f;
			}
		}
	}
	
	/// <summary>
	/// Only the renderer at index i stays on. An index outside the array turns every model off.
	/// </summary>
	public virtual void setModel(int i) {
		modelNum = i;
		
		for (i = 0; i < models.Length; i++) {
			if (i == modelNum)
				models[i].enabled = true;
			else
				models[i].enabled = false;
		}
	}
	
	public virtual void randModel() {
		if (models.Length > 0) {
			// Random.value can return exactly 1, so Min clamps that case to the last index.
			modelNum = Mathf.Min(Mathf.FloorToInt(models.Length * UnityEngine.Random.value), models.Length - 1);
			for (int i = 0; i < models.Length; i++) {
				if (i == modelNum)
					models[i].enabled = true;
				else
					models[i].enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Clears the per-use fields. igT must already exist, since Clear is called on it directly.
	/// </summary>
	public virtual void reset() {
		decay = -1;
		dunTele = null;
		tempWorm = false;
		igT.Clear();
	}
	
}
