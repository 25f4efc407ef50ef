/*
 * Keeps one object alive across scenes that pools, batches and draws sprite-sheet effects with
 * immediate-mode GL. Start reads per-effect sheet rows from a text resource and preloads
 * materials. spawn takes an effectSc from ePool (or instantiates one), configures it and registers
 * it into actives, which is kept sorted by effectNum. Draw walks actives in that order and opens a
 * new quad batch only when the effect number changes, while each effect emits its own vertices.
 * Materials sit in mats sorted by two-digit name so findMat can stop early, and unloaded ones wait
 * in matPool for newMat to reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[System.Serializable]
public class effController : MonoBehaviour {
	/// <summary>
	/// Template copied by newMat when matPool is empty.
	/// </summary>
	public Material baseMat;
	public Transform effT;
	/// <summary>
	/// Sorted by name ("03" before "12" before "27"); findMat's early exit depends on this order.
	/// </summary>
	public List<Material> mats;
	public List<Material> matPool;
	/// <summary>
	/// One Rect per effect number: x is read as the frame count, y as the ratio from getRatio, and
	/// width and height hold 1 over the third and fourth numbers of the row.
	/// </summary>
	public List<Rect> spriteSheetInfo;
	/// <summary>
	/// Sorted by effectNum after every add so Draw can batch equal numbers together.
	/// </summary>
	public List<effectSc> actives;
	public List<effectSc> ePool;
	public int curNum;
	/// <summary>
	/// Tool whose extra materials are currently loaded; loadForTool compares against it.
	/// </summary>
	public int curTool;
	public Camera Cam2;
	/// <summary>
	/// Set while a camera-space matrix is pushed during Draw, so it is popped exactly once.
	/// </summary>
	public bool popM;
	
	public void  Start (){
		// Effect objects made by fillPool do not carry over, so OnLevelWasLoaded clears both lists
		// and refills the pool.
		DontDestroyOnLoad(this.gameObject);
		loadSpriteData();
		loadDefaultMats();
	}
	
	public void  OnLevelWasLoaded (){
		this.ePool.Clear();
		this.actives.Clear();
		this.fillPool();
	}
	
	public void  loadSpriteData (){
		string tSData = (Resources.Load("sprites", typeof(TextAsset)) as TextAsset).text;
		
		spriteSheetInfo = new List<Rect>();
		string[] rows = tSData.Split("\n".ToCharArray());
		int i;
		for(i=0;i<rows.Length;i++){
			// A row shorter than two characters stops parsing, so a trailing empty line ends the
			// list.
			if(rows[i].Length<2) return;
			string[] cs = rows[i].Split(" ".ToCharArray());
			// A row "16 1 4 4" would give Rect(16, 1, 0.25, 0.25): 16 frames, ratio 1, and steps
			// of a quarter of the sheet.
			spriteSheetInfo.Add(new Rect(float.Parse(cs[0]),float.Parse(cs[1]),1/float.Parse(cs[2]),1/float.Parse(cs[3])));
		}
	}
	
	public void  fillPool (){
		int i;
		for(i=0;i<10;i++){
			// Ten hidden effects linked to this controller; newEffect instantiates more once these
			// run out.
			effectSc EE = (GameObject.Instantiate(this.effT) as Transform).GetComponent(typeof(effectSc)) as effectSc;
			EE.display = false;
			EE.ec = this;
			this.ePool.Add(EE);
		}
	}
	
	public Rect getFrame (float ty,int frame){
		Rect r = spriteSheetInfo[Mathf.FloorToInt(ty)];
		
		// Frames run left to right, then down by row: width 0.25, height 0.25, frame 5 gives sp
		// 1.25, so row 1, x 0.25, y 1-(1+1)*0.25 = 0.5.
		float sp = 0 + (frame )*(r.width);
		r.y = 1-((Mathf.Floor(sp)+1) * r.height);
		r.x = sp % 1;
		return r;
		
	}
	
	public void  loadDefaultMats (){
		int i;
		for(i=0;i<15;i++) this.loadMat(i);
		this.loadMat(33);
		this.loadMat(34);
	}
	
	public void  loadForTool (int t){
		// Re-selecting the same tool keeps its materials; otherwise the previous tool's set is
		// unloaded first.
		if(curTool==t) return;
		this.unloadTool();
		int i=0;
		
		if( t == 1){this.loadMat(27); }
		else if (t == 2){ this.loadMat(27);}
		else if (t ==4){ this.loadMat(30);}
		else if (t==7){ for(i=25;i<27;i++) this.loadMat(i); }
		else if (t==10){ for(i=20;i<25;i++) this.loadMat(i); }
		else{ }
		curTool = t;
	}
	
	public void  unloadTool (){
		int i=0;
		
		if( curTool == 1){this.unloadMat(27);}
		else if (curTool ==2){this.unloadMat(27);}
		else if (curTool ==4){this.unloadMat(30);}
		else if (curTool==7){ for(i=25;i<27;i++) this.unloadMat(i); }
		else if (curTool==10){ for(i=20;i<25;i++) this.unloadMat(i); }
		else{ }
	}
	
	public float  getRatio (int i){
		return spriteSheetInfo[i].y;
	}
	
	public void  unloadMat (int i){
		int idx = this.findMat(i);
		if(idx<0) return;
		// Only the texture is released; the material itself is kept in matPool for reuse.
		Resources.UnloadAsset(this.mats[idx].mainTexture);
		this.matPool.Add(this.mats[idx]);
		this.mats.RemoveAt(idx);
	}
	
	public Material loadMat (int i){
		Material ret;
		int idx = this.findMat(i);
		if(idx<0){
			Material newMat = this.newMat();
			// The resource name is the two-digit number, so 7 loads "Sprites/07"; the sort below
			// keeps mats ordered for findMat.
			newMat.mainTexture = Resources.Load("Sprites/"+i.ToString("00"), typeof(Texture2D)) as Texture2D;
			this.mats.Add(newMat);
			newMat.name = i.ToString("00");
			
			this.mats.Sort(CompareMatByName);
			ret = newMat;
		}else{
			ret =  mats[idx];
		}
		return ret;
	}
	
	public Material newMat (){
		Material ret;
		if(matPool.Count>0){
			Material rE = matPool[0];
			this.matPool.RemoveAt(0);
			ret =  rE;
		}else{
			ret =  new Material(this.baseMat);
		}
		return ret;
	}
	
	public Material getMat (int i){
		int idx = this.findMat(i);
		return ((idx)>=0 ? this.mats[idx] : this.loadMat(i));

	}
	
	public int findMat (int n){
		int i;
		for(i=0;i<this.mats.Count;i++){
			if(this.mats[i].name==n.ToString("00")) return i;
			// Since mats is sorted, a name larger than n means n is not loaded, so the scan stops
			// there.
			if(float.Parse(this.mats[i].name)>n) return -1;
		}
		return -1;
	}
	
	public void  Draw (){
		// The camIndep flag of the first effect in each run decides whether the whole run is drawn
		// in camera space.
		if(actives.Count<=0) return;
		GL.PushMatrix();
		if(actives[0].camIndep){//moveToCamSpace
			GL.PushMatrix();
			GL.MultMatrix(Camera.main.cameraToWorldMatrix);
			if(Cam2 != null) GL.MultMatrix(Cam2.worldToCameraMatrix);
			popM = true;
		}
		curNum = (int)actives[0].effectNum;
		
		int q = 0;
		getMat(curNum).SetPass(0);		
		GL.Begin(GL.QUADS);
		GL.Color(new Color(0.9f,0.9f,0.9f,1));
		int i;
		for(i=0;i<actives.Count;i++){
			// Hidden effects never start a new batch, so their number does not switch materials.
			if(actives[i].effectNum!=curNum&&actives[i].display){
				q +=1;
				GL.End();
				// The camera-space matrix belongs only to the run that pushed it and is popped
				// before the next run begins.
				if(popM){ GL.PopMatrix(); popM = false;}
				curNum = (int)actives[i].effectNum;
				getMat(curNum).SetPass(0);
				if(actives[i].camIndep){//moveToCamSpace
					GL.PushMatrix();
					GL.MultMatrix(Camera.main.cameraToWorldMatrix);
					if(Cam2 != null) GL.MultMatrix(Cam2.worldToCameraMatrix);
					popM = true;
				}
				GL.Begin(GL.QUADS);
				GL.Color(new Color(0.9f,0.9f,0.9f,1));
			}
			if(actives[i].display) actives[i].draw();
			
		}
		GL.End();
		
		if(popM){ GL.PopMatrix(); popM = false;}
		// Matches the outer PushMatrix at the start of Draw.
		GL.PopMatrix();
	}
	
	public Transform spawn (int eNum,Vector3 pos,float scale){
		Transform efT = this.newEffect();
		var spC = efT.GetComponent(typeof(effectSc)) as effectSc;
		spC.ec = this;
		spC.effectNum = eNum;
		
		efT.position = pos;
		efT.localScale = (Vector3.one*scale);
		
		spC.numFrames = (int)spriteSheetInfo[eNum].x; 
		
		// Listed numbers get no random rotation and a fixed rate; others keep what the object
		// holds, and a pooled effect has randA true and frameRate 0, which setup raises to 30.
		if( eNum == 0){}
		else if (eNum == 5){ spC.randA = false; spC.frameRate = 30;}
		else if (eNum == 7){ spC.randA = false; spC.frameRate = 30;}
		else if (eNum == 12){spC.randA = false; spC.frameRate = 30;}
		else if (eNum == 13){ spC.randA = false; spC.frameRate = 30;}
		else if (eNum == 14){spC.randA = false; spC.frameRate = 30;}
		else if (eNum == 26){spC.randA = false; spC.frameRate = 60;}
		else if ( eNum == 33){spC.randA = false; spC.frameRate = 30;}
		else{ }
		
		// setup runs after the fields above are set because it reads numFrames, frameRate and
		// randA.
		spC.setup();
		this.register(spC);
		return efT;
	}
	
	public void  register (effectSc e){
		e.display = true;
		// A second register of the same effect only sets display; it is not added twice.
		if(actives.IndexOf(e)<0){
			this.actives.Add(e);
			this.actives.Sort(this.CompareEffByNum);
		}
	}
	
	public void  unregister (effectSc e){
		e.display = false;
		this.actives.Remove(e);
	}
	
	public Transform newEffect (){
		Transform ret;
		if(this.ePool.Count>0){
			effectSc eo = ePool[0];
			this.ePool.RemoveAt(0);
			ret =  eo.transform;
		}else{
			ret =  Instantiate(effT) as Transform;
		}
		return ret;
	}
	
	/// <summary>
	/// Resets frame, transform and fields so the next spawn starts clean, and takes the effect out
	/// of actives so Draw skips it.
	/// </summary>
	public void  pool (effectSc e){
		e.display = false;
		e.frame = 0;
		e.frameLag = 0;
		e.transform.parent = null;
		e.transform.localScale = Vector3.one;
		e.transform.rotation = Quaternion.identity;
		e.defaults();
		if(this.ePool.IndexOf(e)<0) this.ePool.Add(e);
		this.actives.Remove(e);
	}
	
	public int CompareMatByName (Material i1,Material i2){
		return(i1.name.CompareTo(i2.name));
	}
	
	public int CompareEffByNum (effectSc i1,effectSc i2){
		return(i1.effectNum.CompareTo(i2.effectNum));
	}
}
