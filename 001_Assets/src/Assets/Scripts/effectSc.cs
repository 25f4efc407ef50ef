/*
 * Animates one sprite-sheet effect and supplies its textured quads to effController.Draw. Update
 * advances frameLag in unscaled time, calcFrame turns it into a frame index and applies the loop,
 * die, freeze or hide rule at the end of the range, and calcPt fills tex and pos with four corners
 * per tile. ec provides sheet rectangles and the width ratio, while register, unregister and pool
 * keep the controller's actives list in step with display.
 */
using UnityEngine;

[System.Serializable]
public class effectSc : MonoBehaviour {
	public effController ec;
	/// <summary>
	/// A float, floored by getFrame and cast to int by Draw and calcPt.
	/// </summary>
	public float effectNum;
	public int frame;
	public float frameLag;
	public float frameRate;
	/// <summary>
	/// start and end of -1 mean unset; calcFrame replaces them with 0 and numFrames.
	/// </summary>
	public int start;
	public int end;
	public int numFrames;
	/// <summary>
	/// Four texture coordinates and four positions per tile, in the same corner order.
	/// </summary>
	public Vector3[] tex;
	public Vector3[] pos;
	public bool re;
	public bool die;
	public bool reverse;
	public bool freeze;
	public bool killP;
	public bool poolMe;
	public bool randS;
	public bool randA;
	public bool camIndep;
	public bool hideOnWake;
	public bool colord;
	public Color tint_color;
	/// <summary>
	/// Number of copies laid side by side; a fractional part draws one last partial copy.
	/// </summary>
	public float tile;
	public Transform src;
	public bool display;

	public effectSc (){
		this.start = -1;
		this.end = -1;
		//must setup any changes to effect post object creation
		this.killP = true;
		this.tint_color =  Color.white;
	}
	
	public void  Start (){
		this.setup();
	}
	
	public void  setup (){
		this.frame = 0;
		this.frameLag = 0;
		// A non-positive tile becomes 1 and a zero frameRate becomes 30.
		if(!(tile>0)) tile = 1;
		if(this.frameRate==0) this.frameRate = 30;
		this.tex = new Vector3[4*(int)Mathf.Ceil(this.tile)];
		this.pos = new Vector3[4*(int)Mathf.Ceil(this.tile)];
		
		//ignore start on first cycle
		if(this.randS){
			int sT = (int)Mathf.Max(0,this.start);
			// With numFrames 20, start 2 and end 15, sT is 2+5 = 7, so RS falls in 0..13 and the
			// animation begins that many frames in.
			if(this.end>0) sT +=(this.numFrames-this.end);
			int RS = Mathf.RoundToInt(UnityEngine.Random.value*(this.numFrames-sT));
			this.frameLag = RS/(this.frameRate+0);
		}
		if(this.randA){
			// Adds a random turn about world z to the current rotation.
			float RA = UnityEngine.Random.Range(-180,180);
			this.transform.Rotate(Vector3.forward*RA,Space.World);
		}
		//retriveController
		if(this.ec ==null){
			this.ec = GameObject.FindWithTag("effectController").GetComponent(typeof(effController)) as effController;
			this.activate();
		}
		if(this.hideOnWake) this.hide();
	}
	
	public void  reset (){
		this.frame = 0;
		this.frameLag = 0;
		if(!(tile>0)) tile = 1;
		// Same as setup except the default rate is 40, the random start spans all numFrames and
		// nothing is registered.
		if(this.frameRate==0) this.frameRate = 40;
		this.tex = new Vector3[4*(int)Mathf.Ceil(this.tile)];
		this.pos = new Vector3[4*(int)Mathf.Ceil(this.tile)];
		
		//ignore start on first cycle
		if(this.randS){
			int RS = Mathf.RoundToInt(UnityEngine.Random.value*this.numFrames);
			this.frameLag = RS/(this.frameRate+0);
		}
		if(this.randA){
			float RA = UnityEngine.Random.Range(-180,180);
			this.transform.Rotate(Vector3.forward*RA,Space.World);
		}
		//retriveController
		if(this.ec ==null) this.ec = GameObject.FindWithTag("effectController").GetComponent(typeof(effController)) as effController;
	}
	
	public void  Update (){
		if(this.display){
			if(Time.timeScale>0){
				
				// Dividing by timeScale gives unscaled time, so animations keep normal speed in
				// slow motion; at timeScale 0 a fixed 1/60 s is added per frame.
				this.frameLag += Time.deltaTime/Time.timeScale; //being affected by timeScale
			} else {
				this.frameLag += .0166666f;
			}
			this.calcFrame();
			this.calcPt();
		}
	}
	
	public void  draw (){
		// The tint applies only to this effect's vertices, and the grey Draw uses is restored
		// afterwards.
		if(this.colord) GL.Color(this.tint_color);
		int i;
		
		for(i=0;i<4*Mathf.Ceil(this.tile);i++){
			GL.TexCoord(this.tex[i]);
			GL.Vertex(this.pos[i]);
		}
		if(this.colord) GL.Color(new Color(.9f,.9f,.9f,1));
	}
	
	public void  calcPt (){
		//find tile point
		int tileCount = (int)Mathf.Ceil(this.tile);
		// Arrays are regrown if tile grew since setup sized them.
		if(this.tex==null||this.pos ==null||this.tex.Length <4*tileCount||this.pos.Length<4*tileCount){
			this.tex = new Vector3[4*tileCount];
			this.pos = new Vector3[4*tileCount];
		}
		
		// T is the fractional part: tile 2.5 gives full tiles 0 and 1 and a partial tile 2 whose
		// right edge is at half the frame width.
		var T = (this.tile%1);
		Rect texFrame = this.ec.getFrame(this.effectNum,this.frame);
		
		int i;
		for(i=0;i< (this.tile-T) ;i++){
			this.tex[i*4].x =texFrame.x;
			this.tex[i*4].y = texFrame.y;
			this.tex[i*4+1].x = texFrame.x;
			this.tex[i*4+1].y = texFrame.y+texFrame.height;
			this.tex[i*4+2].x = texFrame.x+texFrame.width;
			this.tex[i*4+2].y = texFrame.y+texFrame.height;
			this.tex[i*4+3].x = texFrame.x+texFrame.width;
			this.tex[i*4+3].y = texFrame.y;
		}
		if(T!=0){
			this.tex[i*4].x =texFrame.x;
			this.tex[i*4].y = texFrame.y;
			this.tex[i*4+1].x = texFrame.x;
			this.tex[i*4+1].y = texFrame.y+texFrame.height;
			this.tex[i*4+2].x = texFrame.x+(texFrame.width*T);
			this.tex[i*4+2].y = texFrame.y+(texFrame.height);
			this.tex[i*4+3].x = texFrame.x+(texFrame.width*T);
			this.tex[i*4+3].y = texFrame.y;
			//directFrame
		}
		
		var zRot = this.transform.eulerAngles.z * Mathf.Deg2Rad;
		var sc = this.transform.lossyScale;
		
		var ratio = this.ec.getRatio((int)this.effectNum);
		if(this.tile==1){
			//single tile
			var A = Mathf.Atan2(sc.y,ratio*sc.x);
			var r = new Vector2( ratio*sc.x,sc.y).magnitude;
			
			// Corners sit at distance r around the center; zRot 0, ratio 1 and scale 1 give A =
			// π/4, r = √2 and corners (-1,-1), (-1,1), (1,1), (1,-1), matching the order of tex.
			float ang = zRot- ( Mathf.PI-A);
			this.pos[0] = this.transform.position + new Vector3(r*Mathf.Cos(ang),r*Mathf.Sin(ang),-5);
			ang -= 2*A;
			this.pos[1] = this.transform.position + new Vector3(r*Mathf.Cos(ang),r*Mathf.Sin(ang),-5);
			ang -= ((Mathf.PI)-2*A);
			this.pos[2] = this.transform.position + new Vector3(r*Mathf.Cos(ang),r*Mathf.Sin(ang),-5);
			ang -= 2*A;
			this.pos[3] = this.transform.position + new Vector3(r*Mathf.Cos(ang),r*Mathf.Sin(ang),-5);
			
		}else{
		
			var hs = new Vector2(ratio*(sc.x/this.tile),sc.y);
			var dist = hs.magnitude; 
			var alph = zRot;
			var A = Mathf.Atan2(sc.y,ratio*(sc.x/this.tile));
			var dir = new Vector2(Mathf.Cos(zRot),Mathf.Sin(zRot));
			
			// Starting (tile+1) half-widths back and stepping two each time centers the strip:
			// tile 3 with hs.x 1 puts centers at -2, 0 and 2.
			Vector3 centPt = this.transform.position-(Vector3)(((this.tile+1)*hs.x)*dir);
			for(i=0;i<(this.tile-T);i++){
				centPt += (Vector3)((2*hs.x)*dir);
				alph = zRot - ( Mathf.PI-A);
				this.pos[i*4] = centPt+new Vector3(dist*Mathf.Cos(alph),dist*Mathf.Sin(alph),-5);
				alph -= 2*A;
				this.pos[i*4+1] = centPt+new Vector3(dist*Mathf.Cos(alph),dist*Mathf.Sin(alph),-5);
				alph -= ((Mathf.PI)-2*A);
				this.pos[i*4+2] = centPt+new Vector3(dist*Mathf.Cos(alph),dist*Mathf.Sin(alph),-5);
				alph -= 2*A;
				this.pos[i*4+3] = centPt+new Vector3(dist*Mathf.Cos(alph),dist*Mathf.Sin(alph),-5);
			}
			if(0 < T){
				//adjust for remainder
				centPt += (Vector3)((1+T)*hs.x*dir);
				hs = new Vector2(ratio*(sc.x/this.tile)*T,sc.y);
				dist = hs.magnitude; 
				A = Mathf.Atan2(sc.y,(ratio*(sc.x/this.tile)*T));
				alph = zRot - ( Mathf.PI-A);
				this.pos[i*4] = centPt+new Vector3(dist*Mathf.Cos(alph),dist*Mathf.Sin(alph),-5);
				alph -= 2*A;
				this.pos[i*4+1] = centPt+new Vector3(dist*Mathf.Cos(alph),dist*Mathf.Sin(alph),-5);
				alph -= ((Mathf.PI)-2*A);
				this.pos[i*4+2] = centPt+new Vector3(dist*Mathf.Cos(alph),dist*Mathf.Sin(alph),-5);
				alph -= 2*A;
				this.pos[i*4+3] = centPt+new Vector3(dist*Mathf.Cos(alph),dist*Mathf.Sin(alph),-5);
				
			}
		}
	}
		
	public void  calcFrame(){
		if(this.end<0) this.end = this.numFrames;
		if(this.start<0) this.start =0;
		if(this.frame<this.numFrames && !this.reverse){
			// frameRate 30 and frameLag 0.5 give frame 15.
			this.frame =Mathf.RoundToInt(this.frameLag*this.frameRate);
			//end it
			if(this.frame>=this.end){
				if(this.re){
					// Looping resets frameLag too, so the next Update counts on from start.
					this.frame = this.start;
					this.frameLag = this.frame/(this.frameRate+0);
				}else if(this.die){
					this.hide();
					// killP destroys the parent object and poolMe hands this effect back to the
					// controller pool.
					if(this.killP&&this.transform.parent!=null) Destroy(this.transform.parent.gameObject);
					if(this.poolMe) this.ec.pool(this);
				}else if(!this.freeze){
					this.display = false;
				}else if(this.freeze){
					// freeze holds the last frame of the range.
					this.frame = this.end-1;
				}
			}
		}else if(this.reverse){
			// Reverse counts down from numFrames-1 as frameLag grows.
			this.frame = this.numFrames-1 -  Mathf.RoundToInt(this.frameLag*this.frameRate);
			if(this.frame<this.start){
				if(re){
					this.frame = this.end-1;
					// frameLag is set so the formula above yields end-1 again.
					this.frameLag = (this.numFrames-1-this.frame)/(this.frameRate+0);
				}else if(die){
					this.hide();
					if(this.killP&&this.transform.parent!=null) Destroy(this.transform.parent.gameObject);
					if(this.poolMe) this.ec.pool(this);
				}else if(!this.freeze){
					this.display = false;
				}else if(freeze){
					this.frame = this.start;
				}
			}
		}
	}
	
	public void  toEnd (){
		if(this.end!=this.numFrames) this.end = this.numFrames;
		// The current pass runs to the last frame and then ends through the die branch.
		this.re = false;
		this.die =true;
	}
	
	public void  renew (float FR){
		frameRate = Mathf.RoundToInt(FR);
	}
	
	public void  reverseFL (){
		// Converts the current frame into reverse time so switching direction does not jump:
		// numFrames 20, frame 5 and rate 30 give 14/30, and the reverse formula returns 19-14 = 5.
		this.frameLag = (this.numFrames-this.frame-1)/this.frameRate;
	}
	
	public void  setRot (float ang){
		this.transform.rotation = Quaternion.identity;
		this.transform.Rotate(0,0,ang,Space.World);
	}
	
	public void  defaults (){
		this.start = -1;
		this.end = -1;
		this.numFrames = 0;
		this.frameRate = 0;
		this.re = false;
		// With die and poolMe set, a reused effect plays once and returns to the pool.
		this.die =true;
		this.reverse = false;
		this.freeze = false;
		this.killP = false;
		this.poolMe = true;
		this.randS = false;
		this.randA = true;
		this.colord = false;
		this.camIndep = false;
		this.src = null;
	}
	public void  show (){
		// Restarts from frame 0 but does not register with the controller.
		this.display = true;
		this.frameLag = 0;
		this.frame = 0;
	}
	
	public void  hide (){
		this.display = false;
	}
	public void  activate (){
		this.reset();
		this.ec.register(this);
	}
	public void  deactivate (){
		if(this.ec != null) this.ec.unregister(this);
	}
	
	public void  OnDestroy (){
		// Removes this effect from actives so Draw never touches a destroyed object.
		this.deactivate();
	}
}
