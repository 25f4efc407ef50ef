/*
 * Builds a level's scene from objects, a list of space-split token rows, inside a coroutine that
 * keeps Time.timeScale at 0 throughout. The first token of each row picks a branch: 0 places a
 * pooled planet, 1 a pooled moon, 2 a pooled collectable (two linked pieces for types 5 and 7),
 * and any other value marks the control row. That row holds tool, timer, fuel, camera, background,
 * music, rotation and bounds. Rows in older, shorter layouts are widened and written back into
 * objects. After the loop the method sets selection, camera focus, music, tutorial and briefing,
 * then waits one frame before the goal pass and clearing loading.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

public partial class LevelController : MonoBehaviour {
	/// <summary>
	/// Row order matters. The control row sets tool, velMax, useLvCam and useLvTime, and planet,
	/// moon and collect rows read those values. Those rows therefore see this level's settings only
	/// if the control row came first, as newLevel arranges.
	/// </summary>
	public virtual IEnumerator loadLevel(){
		int model;
		CollectScript eScript = null;
		// Rebuilt on each load; only selectable planets and moons are added, in row order.
		selects = new List<Transform>();
		int i = 0;
		// Stays true until the first planet row is handled, so only that planet's type can set the
		// camera depth.
		bool soloP = true;
		// Physics time stays frozen for the whole load; nothing in this method sets it back.
		Time.timeScale = 0;
		if( edit) chatter.editHide = true;
		zBG.reset();
		maxGoal = 0;
		maxGoalP = 0;
		// objList is the same list object as objects, so assigning objList[oi] below replaces rows
		// in objects itself, and later readers of objects see the widened rows.
		IList objList = objects;
		for( int oi = 0; oi < objList.Count; oi++ ){
			string[] ar = objList[oi] as String[];
			// A null row, or one with an empty first token, still takes an id, so objId stays
			// equal to the row's index in objects, control row included.
			if( ar == null || ar[0] == String.Empty ) {
				i++;
			} else {
				int texInt;
				Texture2D tex;
				float sc;
				Transform vArrow;
				Transform shaft;
				float arrSc;
				float angle;
				Vector2 speed;
				float shaftLen;
				// Planet row: 1,2 position; 3,4 velocity; 5 mass; 6 scale; 7 spin; 8 selectable
				// flag; 9 name; 10 goal mass; 11 texture; 12 planet type; 13 static flag in newer
				// rows.
				if( int.Parse(ar[0]) == 0 ){
					bool ignoreRot = false;
					Transform p = oPool.getP(); 
					PlanetScript ps = p.gameObject.GetComponent<PlanetScript>();
					int pTy = int.Parse(ar[12]);
					// Type 0, or any unlisted type, leaves camera, speed and velMax as they are.
					// Each listed type sets velSc and sets timeSpd unless the control row fixed
					// the speed. It moves the camera to its depth only for the first planet and
					// only without a level zoom. It fills velMax only while that is still -1,
					// which cannot happen once the control row has been read, since that row
					// replaces -1 with 20.
					switch( pTy ){
						case 1: 
						if( !useLvCam ){
							if(soloP) camSc.setZ(-23);
						}
						velSc = .3f;
						if( !useLvTime) timeSpd = 1.5f;
						if( velMax == -1) velMax = 15; break;
						case 2: 
						if( !useLvCam ){
							if(soloP) camSc.setZ(-25);
						}
						if( !useLvTime ) timeSpd = .75f;
						velSc = .75f;
						if( velMax == -1) velMax = 20; break;
						case 3: 
						if( !useLvCam ){
							if(soloP) camSc.setZ(-30);
						}
						if( !useLvTime) timeSpd = .66f;
						velSc = 1;
						if( velMax == -1) velMax = 26; break;
						case 4: 
						if( !useLvCam ){
							if(soloP) camSc.setZ(-20);
						}
						if( !useLvTime) timeSpd = .8f;
						velSc = .6f;
						if( velMax == -1) velMax = 18; break;
						case 5: 
						if( !useLvCam ){
							if(soloP) camSc.setZ(-100);
						}
						if( !useLvTime) timeSpd = .6f;
						velSc = 2;
						if( velMax == -1) velMax = 40; break;
						case 6: 
						if( !useLvCam ){
							if(soloP) camSc.setZ(-80);
						}
						if( !useLvTime) timeSpd = .7f;
						velSc = 2;
						if( velMax == -1) velMax = 40; break;
						case 7: 
						if( !useLvCam ){
							if(soloP) camSc.setZ(-60);
						}
						if( !useLvTime) timeSpd = .7f;
						velSc = 1.5f;
						if( velMax == -1) velMax = 30;; break;
						case 8: 
							if( !useLvCam ){
								if(soloP) camSc.setZ(-60);
							}
							if( !useLvTime) timeSpd = .7f;
							velSc = 1.5f;
							if( velMax == -1) velMax = 30; break;
							case 9: 
								if( !useLvCam ){
									if(soloP) camSc.setZ(-15);
								}
								if( !useLvTime) timeSpd = 1;
								velSc = .4f;
								if( velMax == -1) velMax = 10; break;
							default:break;
					}
					soloP = false;
					texInt = int.Parse(ar[11]);
					// A nonzero type overrides the texture token: pTy 3 gives texInt 2, which the
					// two-digit format turns into "Textures/Planets/02".
					if( pTy > 0 ) texInt = pTy - 1;
					tex = (Texture2D)Resources.Load("Textures/Planets/" + String.Format("{0:0#}" , texInt ), typeof(Texture2D)); 
					ps.Controller = this;
					// Pooled planets keep their face between loads, so the sphere is instantiated
					// only the first time this pooled object is used.
					if( ps.face == null){ //hasn't been set up yet
						Transform face = (Transform)Instantiate(sphere);
						face.position = p.position;
						face.parent = p;
						ps.face = face;
						ps.face.localScale = new Vector3(.5f, .5f, .5f);
					}
					ps.face.renderer.material.mainTexture = tex;
					ps.texture = texInt;
					Transform ring;
					// Per-texture tints for the atmosphere rim and the glow, with 0–255 channels
					// divided by 256. Textures outside 0–8 keep whatever colours the pooled planet
					// last had.
					switch( texInt ){
						case 0:
						ps.atmo.material.SetColor("_RimColor", new Color( 57/256f, 122/256f, 188/256f, 105/256f));
						ps.glow.material.SetColor("_Color", new Color( 197/256f, 123/256f, 55/256f, 171/256f));
						ps.glow.material.SetColor("_Highlight", new Color( 255/256f, 69/256f, 0, 144/256f));
						break;
						case 1:
						ps.atmo.material.SetColor("_RimColor", new Color( 57/256f, 122/256f, 188/256f, 105/256f));
						ps.glow.material.SetColor("_Color", new Color( 232/256f, 125/256f, 189/256f, 120/256f));
						ps.glow.material.SetColor("_Highlight", new Color( 122/256f, 91/256f, 116/256f, 141/256f));
						break;
						case 2:
						ps.atmo.material.SetColor("_RimColor", new Color( 57/256f, 122/256f, 188/256f, 105/256f));
						ps.glow.material.SetColor("_Color", new Color( 232/256f, 125/256f, 189/256f, 120/256f));
						ps.glow.material.SetColor("_Highlight", new Color( 122/256f, 91/256f, 116/256f, 141/256f));
						// Clouds are made once per pooled planet and only re-enabled when it is
						// reused.
						if( ps.clouds == null){ //create clouds
							Transform cl = (Transform)Instantiate(clouds);
							cl.parent = ps.face;
							cl.localPosition = Vector3.zero;
							cl.localScale = Vector3.one * 2.05f;
							ps.clouds = cl;
						} else ps.clouds.renderer.enabled = true;
						break;
						case 3:
						ps.atmo.material.SetColor("_RimColor", new Color( 58/256f, 115/256f, 255/256f, 141/256f));
						ps.glow.material.SetColor("_Color", new Color( 87/256f, 212/256f, 47/256f, 120/256f));
						ps.glow.material.SetColor("_Highlight", new Color( 156/256f, 204/256f, 92/256f, 141/256f));
						break;
						case 4:
						ps.atmo.material.SetColor("_RimColor", new Color( 144/256f, 255/256f, 68/256f, 141/256f));
						ps.glow.material.SetColor("_Color", new Color( 182/256f, 47/256f, 212/256f, 120/256f));
						ps.glow.material.SetColor("_Highlight", new Color( 166/256f, 92/256f, 204/256f, 141/256f));
						break;
						case 5: //ringed
						ps.atmo.material.SetColor("_RimColor", new Color( 206/256f, 149/256f, 236/256f, 105/256f));
						ps.glow.material.SetColor("_Color", new Color( 178/256f, 167/256f, 73/256f, 92/256f));
						ps.glow.material.SetColor("_Highlight", new Color( 255/256f, 189/256f, 17/256f, 86/256f));
						// Ringed textures 5 and 6 each parent a new ring instance to the planet
						// and record it in myRing.
						ring = (Transform)Instantiate(satRing);
						ring.position = p.position;
						ring.parent = p; 
						ps.ringed = true;
						ps.myRing = ring;
						break;
						case 6: //ringed
						ps.atmo.material.SetColor("_RimColor", new Color( 155/256f, 167/256f, 58/256f, 141/256f));
						ps.glow.material.SetColor("_Color", new Color( 101/256f, 56/256f, 180/256f, 120/256f));
						ps.glow.material.SetColor("_Highlight", new Color( 80/256f, 65/256f, 193/256f, 141/256f));
						ring = (Transform)Instantiate(urRing);
						ring.position = p.position;
						ring.parent = p; 
						ps.ringed = true;
						ps.myRing = ring;
						break;
						case 7:
						ps.atmo.material.SetColor("_RimColor", new Color( 192/256f, 92/256f, 255/256f, 141/256f));
						ps.glow.material.SetColor("_Color", new Color( 40/256f, 55/256f, 202/256f, 120/256f));
						ps.glow.material.SetColor("_Highlight", new Color( 80/256f, 124/256f, 227/256f, 141/256f));
						break;
						case 8:
						ps.atmo.material.SetColor("_RimColor", new Color( 106/256f, 150/256f, 165/256f, 141/256f));
						ps.glow.material.SetColor("_Color", new Color( 152/256f, 142/256f, 156/256f, 120/256f));
						ps.glow.material.SetColor("_Highlight", new Color( 186/256f, 206/256f, 234/256f, 141/256f));
						break;
						default:break;
					}
					
					ps.pTy = pTy;
					// Bodies sit on the z = 0 plane. Every float uses the invariant culture, so a
					// "." decimal separator parses the same under any system locale.
					p.position = new Vector3( float.Parse(ar[1], CultureInfo.InvariantCulture), float.Parse(ar[2], CultureInfo.InvariantCulture), 0);
					p.rigidbody.isKinematic = false;
					p.rigidbody.velocity = new Vector2( float.Parse(ar[3], CultureInfo.InvariantCulture), float.Parse(ar[4], CultureInfo.InvariantCulture));
					p.rigidbody.mass = float.Parse(ar[5], CultureInfo.InvariantCulture);
					ps.goalMass = float.Parse(ar[10], CultureInfo.InvariantCulture);
					sc =  float.Parse(ar[6], CultureInfo.InvariantCulture);
					p.localScale = new Vector3( sc, sc, sc);
					ps.fixGlow();
					if( ignoreRot ) ps.rotationalV = 0;
					else ps.rotationalV = float.Parse(ar[7], CultureInfo.InvariantCulture);
					
					ps.cam = cam;
					ps.selectable = int.Parse (ar[8]) == 1;
					ps.objId = i;
					ps.faceRot = ps.face.rotation;
					ps.gRotate();
					// uName's result replaces the name token in the row as well as naming the
					// object, so the stored row carries the same name.
					ar[9] = uName(ar[9]);
					p.name =  ar[9];
					if( ps.selectable) selects.Add(p.transform);
					ps.target = p.position;
					// Rows without the static token get one derived from selectable, so
					// non-selectable planets become static, and the widened row is stored back.
					// For example, a 13-token row gets " 1" or " 0" appended, making 14 tokens.
					if( ar.Length < 14){ //old version
						ps.isStatic = !ps.selectable;
						ar = (String.Join(" " , ar) + (ps.isStatic ? " 1" : " 0")).Split(" "[0]);
						objList[oi] = ar;
					} else ps.isStatic = int.Parse(ar[13]) == 1;
					vArrow = p.FindChild("vArrow");
					shaft = vArrow.FindChild("shaft");
					// Arrow scale relative to the planet's world scale. When both scales are 0 the
					// division gives NaN, and 0.01 is used instead.
					arrSc = vArrow.lossyScale.x / p.lossyScale.x;
					if( float.IsNaN(arrSc) ) arrSc = .01f;
					vArrow.localScale = new Vector3( arrSc, arrSc, arrSc);
					if( p.rigidbody.velocity.magnitude > 0 ){
						angle = Mathf.Atan2(p.rigidbody.velocity.y, p.rigidbody.velocity.x) * Mathf.Rad2Deg;
						// Arrow length comes from speed scaled by 15/velMax. With velMax 30 and
						// velocity (6, 0), speed magnitude is 3. If the arrow's world scale x is
						// 0.1, shaftLen is -0.5 + 3/0.1/10 = 2.5, the shaft moves to x = -12.5,
						// and its texture tiles RoundToInt(6.25) = 6 times.
						speed = p.rigidbody.velocity * (15 / velMax); //math
						shaftLen = (-.5f + speed.magnitude / vArrow.transform.lossyScale.x / 10.0f);
						shaft.localScale = new Vector3( shaftLen, 1, 0.25f);
						shaft.localPosition = new Vector3( -5 * shaftLen, 0, 0);
						shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(shaftLen * 2.5f), 1); 
						// The fixed tilt and the offset along local x are set first. RotateAround
						// then turns the whole arrow about the planet's centre by the velocity
						// angle in degrees.
						vArrow.transform.localRotation = new Quaternion(.7f, 0, 0, .7f);
						vArrow.transform.localPosition = new Vector3( -0.42f + speed.magnitude / p.transform.lossyScale.x, 0, 0);
						vArrow.transform.RotateAround( p.transform.position, new Vector3(0, 0, 1), angle);
					}else{
						// A body at rest shows no arrow.
						shaft.renderer.enabled = false;
						vArrow.renderer.enabled = false;	
					}
				}//planet
				else if( int.Parse(ar[0]) == 1 ){
					// Moon row: 1,2 position; 3,4 velocity; 5 mass; 6 scale, also kept as baseR; 7
					// spin; 8 selectable; 9 name; 10 fuel; 11 texture index; 12 goal weight.
					Transform m = oPool.getM(); 
					MoonScript ms = m.gameObject.GetComponent<MoonScript>();
					m.position = new Vector3( float.Parse(ar[1], CultureInfo.InvariantCulture), float.Parse(ar[2], CultureInfo.InvariantCulture), 0);
					m.rigidbody.isKinematic = false;
					m.rigidbody.velocity = new Vector2( float.Parse(ar[3], CultureInfo.InvariantCulture), float.Parse(ar[4], CultureInfo.InvariantCulture));
					m.rigidbody.mass = float.Parse(ar[5], CultureInfo.InvariantCulture);
					ms.goalWeight = float.Parse(ar[12], CultureInfo.InvariantCulture);
					ms.setR1(0,0,0);
					sc =  float.Parse(ar[6], CultureInfo.InvariantCulture);
					m.localScale = new Vector3( sc, sc, sc);
					ms.baseR = sc;
					ms.rotationalV = float.Parse(ar[7], CultureInfo.InvariantCulture);
					ms.Controller = this;
					ms.cam = cam;
					ms.selectable = int.Parse (ar[8]) == 1;
					ms.objId = i;
					ar[9] = uName(ar[9]);
					m.name =  ar[9];
					if( ms.selectable) selects.Add(m.transform);
					ms.fuel = int.Parse( ar[10]);
					ms.target = m.position;
					ms.reSizeRing();
					texInt = int.Parse(ar[11]);
					// MTexs is sorted by name in Start, so the index is the texture's place in
					// name order.
					tex = MTexs[texInt];
					ms.sphere.renderer.material.mainTexture = tex;
					ms.texture = int.Parse( ar[11]);
					vArrow = m.FindChild("vArrow");
					shaft = vArrow.FindChild("shaft");
					arrSc = vArrow.lossyScale.x / m.localScale.x;
					vArrow.localScale = new Vector3( arrSc, arrSc, arrSc);
					ms.baseRotS = ms.sphere.rotation;
					ms.gRotate();
					// Moons that can be steered with the Velocity tool (tool 0) get red arrows;
					// tool comes from the control row.
					if( tool == 0 && ms.selectable ){
						vArrow.renderer.material.SetColor("_Color", new Color(1,0,0,1));
						shaft.renderer.material.SetColor("_Color", new Color(1,0,0,1));
					}
					if( m.rigidbody.velocity.magnitude > 0 ){
						//remove the vertical stretching from the arrow
						if( tool == 0 && ms.selectable && !edit){
							// In play with the Velocity tool, the moon's own arrow is hidden and a
							// separate vArrowT copy is built at 40% alpha. The copy starts
							// unparented, with the old arrow's world scale as its scale, and is
							// parented to the moon only after it is placed and turned; ms.tvarr
							// keeps it.
							Transform vOld = vArrow;
							vArrow = (Transform)Instantiate(vArrowT);
							shaft.renderer.enabled = false;
							vOld.renderer.enabled = false;
							shaft = vArrow.FindChild("shaft");
							vArrow.position = vOld.position;
							vArrow.localScale = vOld.lossyScale;
							vArrow.renderer.material.SetColor("_Color", new Color(1,0,0,0.4f));
							shaft.renderer.material.SetColor("_Color", new Color(1,0,0,0.4f));
							//do the math here
							angle = Mathf.Atan2(m.rigidbody.velocity.y, m.rigidbody.velocity.x) * Mathf.Rad2Deg;
							speed = m.rigidbody.velocity * (15 / velMax); //math
							shaftLen = (-.5f + speed.magnitude / vOld.transform.lossyScale.x / 10.0f);
							shaft.localScale = new Vector3( shaftLen, 1, 0.25f);
							shaft.localPosition = new Vector3( -5 * shaftLen, 0, 0);
							shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(shaftLen * 2.5f), 1); 
							// The hidden original is still moved, so its new world position can
							// place the copy. On moons the offset runs along local z: with speed
							// magnitude 3 and moon world scale 1, z = -3 + 0.44 = -2.56.
							vOld.localPosition = new Vector3( 0, 0, -(speed.magnitude / m.transform.lossyScale.x) + 0.44f);
							vArrow.position = vOld.position;
							vArrow.transform.RotateAround( m.transform.position, new Vector3(0,0,1), angle);
							vArrow.parent = m;
							ms.tvarr = vArrow;
						}else{
							angle = Mathf.Atan2(m.rigidbody.velocity.y, m.rigidbody.velocity.x) * Mathf.Rad2Deg;
							speed = m.rigidbody.velocity * (15 / velMax); //math
							shaftLen = (-.5f + speed.magnitude / vArrow.transform.lossyScale.x / 10.0f);
							shaft.localScale = new Vector3( shaftLen, 1, 0.25f);
							shaft.localPosition = new Vector3( -5 * shaftLen, 0, 0);
							shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(shaftLen * 2.5f), 1); 
							// Same offset as the copy branch, along local z: 0.44 minus speed over
							// the moon's world scale.
							vArrow.transform.localPosition = new Vector3( 0, 0, 0.44f - speed.magnitude / m.transform.lossyScale.x);
							vArrow.transform.RotateAround( m.transform.position, new Vector3(0, 0, 1), angle);
						}
					
					}else{
						shaft.renderer.enabled = false;
						vArrow.renderer.enabled = false;	
					}
				}//moon
				else if( int.Parse(ar[0]) == 2){
					Transform c = null;
					Transform ePiece = null;
					// ar[1] packs the collect type and a model. "1.3" gives val 1 and, for types 0
					// and 1, model RoundToInt(13) % 10 = 3; a model of 0 picks a random one.
					float ty = float.Parse(ar[1], CultureInfo.InvariantCulture);
					int val = Mathf.FloorToInt(ty);
					string line;
					int loc;
					switch( val ){
						case 0: c = oPool.getC(0); 
							model = Mathf.RoundToInt(ty * 10) % 10;
							if( model > 0) c.gameObject.GetComponent<CollectScript>().setModel(model);
							else c.gameObject.GetComponent<CollectScript>().randModel();
							break;
						case 1: c = oPool.getC(1); 
							model = Mathf.RoundToInt(ty * 10) % 10;
							if( model > 0) c.gameObject.GetComponent<CollectScript>().setModel(model);
							else c.gameObject.GetComponent<CollectScript>().randModel();
							break;
							case 2: c = oPool.getC(2); break;
							case 3: c = oPool.getC(3); break;
							case 4: c = oPool.getC(4); break;
							// Types 5 and 7 take a second pooled piece as the far end, and the two
							// pieces point at each other through exit.
							case 5: c = oPool.getC(5); ePiece = oPool.getC(5);
							 	if( ar.Length < 12){ //old version
							 		ePiece.position = new Vector3( float.Parse(ar[9], CultureInfo.InvariantCulture), float.Parse(ar[10], CultureInfo.InvariantCulture), 0);
									line = String.Join(" " , ar);
									loc = line.LastIndexOf(" ");
									loc = line.LastIndexOf(" ", loc - 1);
									// Inserts a scale token "2" before the last two tokens, so the
									// exit position moves to 10,11: "... Name 4 5" becomes "...
									// Name 2 4 5". The widened row is stored back.
									line = line.Substring(0, loc) + " 2" + line.Substring(loc);
									ar = line.Split(" "[0]);
									objList[oi] = ar;
								} else {
									ePiece.position = new Vector3( float.Parse(ar[10], CultureInfo.InvariantCulture), float.Parse(ar[11], CultureInfo.InvariantCulture), 0);
									sc =  float.Parse(ar[9], CultureInfo.InvariantCulture);
									ePiece.localScale = new Vector3( sc, sc, sc);
									c.localScale = ePiece.localScale;
								}
								// The far piece is static, flagged amExit and typed 5, and its
								// arrow stays hidden.
								eScript = ePiece.gameObject.GetComponent<CollectScript>();
								eScript.isStatic = true;
								eScript.Controller = this;
								eScript.cam = cam;
								eScript.type = 5;
								eScript.name = ar[8] + " Exit";
								eScript.exit = c;
								eScript.amExit = true;
								eScript.target = ePiece.position;
								vArrow = ePiece.FindChild("vArrow");
								shaft = vArrow.FindChild("shaft");
								shaft.renderer.enabled = false;
								vArrow.renderer.enabled = false;
								arrSc = vArrow.lossyScale.x / c.localScale.x;
								vArrow.localScale = new Vector3( arrSc, arrSc, arrSc);
								
							c.gameObject.GetComponent<CollectScript>().exit = ePiece;
							break;
						case 6: c = oPool.getC(6); break;
						// Type 7 pieces share the scale from ar[9], and the far piece gets the
						// same mass as c, ar[6] / 10000.
						case 7: c = oPool.getC(7); ePiece = oPool.getC(7); 
							//black holes
							ePiece.position = new Vector3( float.Parse(ar[10], CultureInfo.InvariantCulture), float.Parse(ar[11], CultureInfo.InvariantCulture), 0);
							eScript = ePiece.gameObject.GetComponent<CollectScript>();
							eScript.target = ePiece.position;
							eScript.isStatic = true;
							eScript.Controller = this;
							eScript.cam = cam;
							eScript.type = 7;
							eScript.name = ar[8] + " EPT";
							eScript.exit = c;
							eScript.amExit = true;
							ePiece.rigidbody.mass = float.Parse(ar[6], CultureInfo.InvariantCulture) / 10000;
							sc =  float.Parse(ar[9], CultureInfo.InvariantCulture);
							ePiece.localScale = new Vector3( sc, sc, sc);
							c.localScale = new Vector3( sc, sc, sc);
							// A pooled far piece may still hold a wall from its last use, so that
							// wall is destroyed; this pair's wall is attached to c further down.
							if( eScript.dtthis != null) Destroy(eScript.dtthis.gameObject);
							vArrow = ePiece.FindChild("vArrow");
								shaft = vArrow.FindChild("shaft");
								shaft.renderer.enabled = false;
								vArrow.renderer.enabled = false;
							c.gameObject.GetComponent<CollectScript>().exit = ePiece;
						break;
					}
					// Shared collect fields: 2,3 position; 4,5 velocity; 6 mass divided by 10000
					// (2 gives 0.0002); 7 static flag; 8 name; 9 scale where read.
					c.position = new Vector3( float.Parse(ar[2], CultureInfo.InvariantCulture), float.Parse(ar[3], CultureInfo.InvariantCulture), 0);
					c.rigidbody.isKinematic = false;
					c.rigidbody.velocity = new Vector2( float.Parse(ar[4], CultureInfo.InvariantCulture), float.Parse(ar[5], CultureInfo.InvariantCulture));
					c.rigidbody.mass = float.Parse(ar[6], CultureInfo.InvariantCulture) / 10000;
					CollectScript cs = c.gameObject.GetComponent<CollectScript>();
					
					// staticMark, when present, is updated to show the flag.
					cs.isStatic = float.Parse(ar[7], CultureInfo.InvariantCulture) == 1;
					if( cs.staticMark != null) cs.staticMark.setS( cs.isStatic);
					cs.Controller = this;
					cs.objId = i;
					cs.cam = cam;
					cs.type = Mathf.FloorToInt(float.Parse(ar[1], CultureInfo.InvariantCulture));
					cs.target = c.position;
					ar[8] = uName(ar[8]);
					c.name = ar[8];
					// The far-piece names set above used the raw token; this reapplies them with
					// the name uName returned.
					if( ePiece != null) eScript.name = ar[8] + (val == 7 ? " EPT" : " Exit");
					// Types 0–3 keep a scale token at 9. Short rows get "2" appended, and a stored
					// scale of 0 is replaced by 2 in the row too.
					if( val < 4){
						if( ar.Length < 10){ //old version
							ar = (String.Join(" " , ar) + " 2").Split(" "[0]);
							objList[oi] = ar;
						} else {
							sc =  float.Parse(ar[9], CultureInfo.InvariantCulture);
							if( sc == 0){
								sc = 2;
								ar[9] = sc.ToString(CultureInfo.InvariantCulture);
							}
							c.transform.localScale = new Vector3( sc, sc, sc);
						}
					}
					// Types 4 and 6 carry a boost vector at 10,11, or at 9,10 in older rows, which
					// get the same scale insert as type 5. The piece is turned to the boost's
					// angle. A static type 4 uses effect 34, a moving one effect 4.
					if( ty == 4 || ty == 6 ){
						if( ty == 4 && cs.isStatic ) cs.seff.effectNum = 34;
						else if( ty == 4 && !cs.isStatic ) cs.seff.effectNum = 4;
						if( ar.Length < 12){ //old version
							cs.boost = new Vector2( float.Parse(ar[9], CultureInfo.InvariantCulture), float.Parse(ar[10], CultureInfo.InvariantCulture));
							line = String.Join(" " , ar);
							loc = line.LastIndexOf(" ");
							loc = line.LastIndexOf(" ", loc - 1);
							line = line.Substring(0, loc) + " 2" + line.Substring(loc);
							ar = line.Split(" "[0]);
							objList[oi] = ar;
						} else {
							cs.boost = new Vector2( float.Parse(ar[10], CultureInfo.InvariantCulture), float.Parse(ar[11], CultureInfo.InvariantCulture));
							sc =  float.Parse(ar[9], CultureInfo.InvariantCulture);
							c.localScale = new Vector3( sc, sc, sc);
						}
						angle = Mathf.Atan2(cs.boost.y, cs.boost.x) * Mathf.Rad2Deg;
						cs.rotMe(angle);
					}else if( ty == 7){
						// The near piece of a type 7 pair is not an exit. Its wall is built once
						// per pooled c or re-enabled on reuse, and in both cases is re-linked to
						// this pair's two pieces.
						cs.amExit = false;
						//Instantiate the deathwall here
						deathwallSc ds;
						if( cs.dtthis == null){
							Transform dt = (Transform)Instantiate(deathWall);
							cs.dtthis = dt;
							dt.parent = c;
							dt.localScale = Vector3.one;
							ds = dt.GetComponentInChildren<deathwallSc>();
							ds.Controller = this;
							ds.node1 = c;
							ds.node2 = ePiece;
						}
						else {
							ds = cs.dtthis.GetComponentInChildren<deathwallSc>();
							ds.enabled = true;
							ds.Controller = this;
							ds.node1 = c;
							ds.node2 = ePiece;
						}
							cs.setWall();
					}
					cs.reSizeRing();
					
					vArrow = c.FindChild("vArrow");
					
					shaft = vArrow.FindChild("shaft");
					arrSc = vArrow.lossyScale.x / c.localScale.x;
					vArrow.localScale = new Vector3( arrSc, arrSc, arrSc);
					
					if( c.rigidbody.velocity.magnitude > 0 ){
						angle = Mathf.Atan2(c.rigidbody.velocity.y, c.rigidbody.velocity.x) * Mathf.Rad2Deg;
						// For types 4 and 6 the arrow angle is taken relative to the boost:
						// velocity at 90 degrees with the boost at 0 gives 90 - (0 + 180) = -90.
						if( ty == 4 || ty == 6) angle -= Mathf.Atan2(cs.boost.y, cs.boost.x) * Mathf.Rad2Deg + 180;
						if( ty == 4 && cs.isStatic ) cs.seff.effectNum = 34;
						else if( ty == 4 && !cs.isStatic ) cs.seff.effectNum = 4;
						speed = c.rigidbody.velocity * (15 / velMax); //math
						shaftLen = (-.5f + speed.magnitude / vArrow.transform.lossyScale.x / 10.0f);
						shaft.localScale = new Vector3( shaftLen, 1, 0.25f);
						shaft.localPosition = new Vector3( -5 * shaftLen, 0, 0);
						shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(shaftLen * 2.5f), 1);
						vArrow.transform.localPosition = new Vector3(-0.15f + speed.magnitude / c.transform.lossyScale.x, 0, 0);
						vArrow.transform.RotateAround(c.transform.position, new Vector3(0,0,1), angle);
					}else{
						shaft.renderer.enabled = false;
						vArrow.renderer.enabled = false;
					}
				}//collect
					//tools/metrics
				else{
					// Short control rows are padded with "-1" through index 13, so a 9-token row
					// gets five pads and ends with 14 tokens. Later checks treat a negative value
					// as unset.
					if( ar.Length < 13){
						string tempAr = String.Join(" " , ar);
						for( int u = ar.Length; u <= 13; u++) tempAr += " -1";
						ar = tempAr.Split(" "[0]);
					}
					tool = int.Parse( ar[1]);
					// The fuel bar is hidden for tools 0, 4, 9, 12 and 13 and shown for every
					// other tool.
					if( tool > 0 && tool != 4 && tool != 9 && tool != 13 && tool != 12) fbar.show();
					else fbar.hide();
						ec.loadForTool(tool);
						if( toolSel!=null) toolSel.selectVal(tool);
						curToolTex = (Texture2D)Resources.Load("Tools/" + tool.ToString(), typeof(Texture2D)); 
						top.setTool( curToolTex, toolNames[tool]);
						// Two digits pack staticCam then selectAll, so "01" gives a moving camera
						// with select-all on. A single digit sets selectAll and leaves the camera
						// static.
						if( ar[2].Length > 1){
							string ztemp = ar[2].Substring(1,1);
							selectAll = int.Parse( ztemp ) == 1;
							ztemp = ar[2].Substring(0,1);
							staticCam = int.Parse( ztemp ) == 1;
						}else{
							selectAll = int.Parse( ar[2] ) == 1;
							staticCam = true;
						}
						timeLim = int.Parse(ar[3]);
						timeString = ar[3];
						// A multi-character token packs velMax with the fusion flag as its last
						// digit, so "251" gives velMax 25 and fusion on. One character leaves
						// velMax at -1, to be filled later.
						if( ar[4].Length > 1){ //velMax FUSION!!!!!
							velMax = float.Parse( ar[4].Substring(0, ar[4].Length - 1), CultureInfo.InvariantCulture );
							mFusion = int.Parse( ar[4].Substring(ar[4].Length - 1) ) == 1;
						} else {
							velMax = -1;
							mFusion = mFusion = int.Parse( ar[4] ) == 1;
						}
						// The token reads "background.music", so "4.2" picks background 4 and
						// track 2, and the track is clamped to the last song name. Without a music
						// part the world number is used, capped at 8.
						string[] tmp = ar[5].Split('.');
						// The background is reloaded only when its number changes; Start sets
						// bgTex to -1, so the first load always reads it.
						if( bgTex != int.Parse( tmp[0]) ){
							bgTex = int.Parse(tmp[0]) ;
							tex = (Texture2D)Resources.Load("Textures/BG/" + String.Format("{0:0#}" , bgTex ), typeof(Texture2D)); 
							bgMat.SetTexture("_FrontTex", tex);
						}
						if( tmp.Length > 1){
							musicT = int.Parse(tmp[1]);
							if( musicT > songsN.Length - 1 ) musicT = songsN.Length - 1;
						}
						else {
							musicT = curWorld;
							if( musicT > 8) musicT = 8;//no gravity was last added
						}
						// An "x,y" token fixes global_rotation and sets saveRot; anything else
						// stores the sentinel.
						tmp = ar[6].Split(',');
						if( tmp.Length > 1) {
							setGR = new Vector3(float.Parse(tmp[0], CultureInfo.InvariantCulture), float.Parse(tmp[1], CultureInfo.InvariantCulture), 0);
							global_rotation = setGR;
							saveRot = true;
						}
						else {
							setGR = new Vector3(0,0, -1); //impossible value to test for
							saveRot = false;
						}
						fuel = int.Parse(ar[7]);
						maxFuel = fuel;
						fbar.setF(fuel);
						fuelString = ar[7];
						float test = float.Parse(ar[8], CultureInfo.InvariantCulture);
						// A negative time speed marks the speed as unset, so planet types may
						// supply it; both branches still store the raw value.
						if( test < 0 ){
							useLvTime = false;
							timeScStr = ar[8];
							timeSpd = test;
						} else{
							useLvTime = true;
							timeSpd = test;
							timeScStr = ar[8];
						}
						test = float.Parse(ar[9], CultureInfo.InvariantCulture);
						// A negative zoom falls back to camera depth 30; otherwise the camera sits
						// at -zoom. insta() is called in both cases.
						if( test < 0){
							useLvCam = false;
							camStr = "30";
							camZoom = 30;
							camSc.setZ(-30);
						} else {
							useLvCam = true;
							camZoom = test;
							camStr = ar[9];
							camSc.setZ(-camZoom);
							cam.orthographicSize = camZoom / 2.3f * -1;
						}
						camSc.insta();
						if( ar.Length > 11 ){
							id = int.Parse(ar[10]);
							bordWidth = int.Parse( ar[11] );
							bordHeight = int.Parse( ar[12] );
							// Negative bounds fall back to 70; the string copies feed the editor
							// fields.
							if( bordWidth < 0 ) bordWidth = 70;
							if( bordHeight < 0 ) bordHeight = 70;
							bwStr = bordWidth.ToString();
							bhStr = bordHeight.ToString();
						}else{
							id = -1;
							bordWidth = 70; 
							bordHeight = 70;
							bwStr = "70";
							bhStr = "70";
						}
						// An unset velMax becomes 20 here, so rows after this one never see -1.
						if( velMax == -1) velMax = 20;
						sun.localEulerAngles = Vector3.zero;
						// The sun is reset, turned by the negated rotation in world space, then
						// turned again about its own y by 1.2 times the rotation's y.
						sun.Rotate(-global_rotation, Space.World);
						sun.Rotate(0,global_rotation.y*1.2f, 0);
				}//special load
				i++;
			}
		}//end special loads
		if(timeSpd.ToString() == String.Empty ){ //old version
			timeSpd = -1;
			useLvCam = false;
			timeScStr = timeSpd.ToString();
		}
		// In the editor the text fields are refreshed from the values the rows produced.
		if( edit ){ 
			camStr = (-camSc.target.z).ToString();
			vmStr = velMax.ToString();
			timeScStr = timeSpd.ToString();
		}
		checkNP();
		setBounds();
		pb.switchMode(0);
		// Without select-all the main object is selected, and unless the camera is static the view
		// jumps straight to it.
		if( !selectAll){
			selectMain();
			if( !staticCam){
			camSc.targetPt( getSelected().position);
			cam.transform.position = camSc.target;
			camSc.focused = false;
			}
		} else {
			camSc.targetPt(new Vector2(0,0));
			cam.transform.position = camSc.target;
			camSc.focused = false;
		}
		// loadTexs runs only when the end face changed since the last load.
		if( endFace != oldEnd) loadTexs();
		// From world 9 on, the music restarts only when the track differs from the one already
		// playing.
		if( curWorld >= 9 && musicT != oldMusic){
			startMusic(musicT);
			oldMusic = musicT;
		}
		gameMode = 0;
		// Any tutorial object from a previous load is removed before a new one may be made.
		if( tutSc != null) Destroy(tutSc.gameObject);
		// Tutorials come from a text file for each world and level under the data folder, and only
		// outside the editor.
		if( !edit && System.IO.File.Exists(Application.dataPath+"/uData/Tutorial/"+curWorld+"/"+curLevel+"/Text.txt")){
			tutSc = (tutScript)((Transform)Instantiate(tutT)).GetComponent(typeof(tutScript));
			tutSc.Controller = this;
			tutSc.load(curWorld, curLevel);
		}
		// The briefing shows once per controller. Game mode -3 holds play while it is up, and
		// world 9 always uses the level-0 briefing.
		if( !seenBriefing ){
		gameMode = -3;
		if( curWorld == 9) curLevel = 0;
		tutor.loadTut(curWorld, curLevel, brief, 0, false);
			seenBriefing = true;
			if( Passed.world == 10) StartCoroutine( Passed.loadNP() );
			pb.switchMode(4);
		} 
		// The goal pass, plus the trajectory preview for the Velocity tool, runs one frame later,
		// when the coroutine resumes.
		if( tool == 0){
			yield return null;
			ghostTraj();
			reMaxGoal();
		}else{ 
			yield return null;
			reMaxGoal();
		}
		Debug.Log("Level Loaded");
		// validClick rejects clicks while loading is true; clearing it here ends that.
		loading = false; 
	}
}
