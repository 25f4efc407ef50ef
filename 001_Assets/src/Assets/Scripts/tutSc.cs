/*
 * Shows tutorial slide decks loaded as textures from Resources under Tutorial/world/level, records
 * the ones already seen in a space-separated save file, and draws a help menu for reopening them.
 * loadTut and loadRelevant fill texs, set gameMode to -3 and call show, which moves this panel to
 * the centre. hide moves it above the screen. Update runs two tweens, a 180-degree page flip that
 * swaps textures mid-turn and the panel move, then reads input while gameMode is -3. Saved
 * "world.level" entries are parsed by calcNums into per-world level lists for the menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class tutSc : MonoBehaviour
{
	
	public LevelController Controller;
	public ChatSc chatter;
	public FadeSc fade;
	public Camera mycam;
	public float ppu;
	public int fSize;
	
	public double ang;
	public float startAng;
	public float dRot;
	public bool rDone;
	
	public Vector3 startPos;
	public double pAng;
	public Vector3 dPos;
	public bool pDone;
	public List<string> saveData;
	
	public int gm2return;
	public int page;
	public List<Texture2D> texs;
	public string[] captions;
	
	public int curSlide;
	public Transform slides;
	public Transform slide1;
	public Transform slide2;
	public Material mat1;
	public Material mat2;
	public Transform header;
	
	public buttonSc b1;
	public buttonSc b2;
	public buttonSc b3;
	
	public string message;
	public bool hDisplay = false;
	public int hWorld = 0;
	public string[] worlds = new string[] {"Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto", "Editor"};
	public int maxW;
	public List<Rect> rects;
	public List<string[]> titles;
	public List<int>[] tutNums;
	public GUISkin style;
	/// <summary>
	/// If a level is running, this starts its restart and waits one frame. force skips the seen
	/// check and does not record the tutorial as seen.
	/// </summary>
	public virtual IEnumerator openThing(int i)
	{
		if(Controller.gameMode != 0){
			StartCoroutine(Controller.restart());
			yield return null;
		}
		Controller.gameMode = -3;
		loadTut(hWorld, tutNums[hWorld][i], string.Empty, 0, true);
		hDisplay = false;
	}
	public virtual void Start()
	{
		// loadSave also runs calcNums. calcRects and loadTitles must run before OnGUI indexes
		// rects and titles.
		loadSave();
		calcPPU();
		header.localScale = new Vector3((512f/10f)/ppu,1,(256f/10)/ppu);
		header.localPosition = new Vector3(-0.5f*(Screen.width/ppu)+header.localScale.x*4.5f,5-header.localScale.z*2,0);
		curSlide = 1;
		slide2.renderer.enabled = false;
		fSize = chatter.calcFontSize();
		resizeButtons();
		calcRects();
		loadTitles();
	}
	
	public virtual void loadSave()
	{
		string f = Application.dataPath + "/uData/Saves/tut";
		string data2;
		// A missing file is created empty. Empty tokens from repeated spaces are skipped.
		if(System.IO.File.Exists(f)){
			data2 = System.IO.File.ReadAllText(f);
			string[] split = data2.Split(" "[0]);
			saveData = new List<string>();
			for(int i = 0; i < split.Length; i++)
				if(split[i].Length > 0) saveData.Add(fix(split[i]));
			// Sorting groups the entries by world in ascending order, which calcNums relies on.
			saveData.Sort();
		}else{
			data2 = string.Empty;
			saveData = new List<string>();
			System.IO.File.WriteAllText(f,data2);
		}
		calcNums();
	}
	public virtual void save()
	{
		saveData.Sort();
		string data2 = string.Join(" ",saveData.ToArray());
		string path2 = Application.dataPath + "/uData/Saves/tut";
		System.IO.File.WriteAllText(path2,data2);
		calcNums();
	}
	/// <summary>
	/// Pads a one-digit level to two digits, so "3.5" becomes "3.05". Longer levels are returned
	/// unchanged.
	/// </summary>
	public virtual string fix(string s)
	{
		int dPos = s.IndexOf(".");
		if(s.Length > dPos+2) return s;
		string toEnd = s.Substring(dPos+1,s.Length-dPos-1);
		s = s.Substring(0,dPos+1)+"0"+toEnd;
		UnityEngine.Debug.Log(s);
		return s;
	}
	public virtual void OnGUI()
	{
		if(!hDisplay) return;
		if(Controller.gameMode == -3) return;
		if(Controller.gameMode == 1) return;
		
		GUI.skin = style;
		// rects[0] holds the title, rects[1..10] the world column and rects[11..] the tutorial
		// column. Worlds up to maxW are buttons. The selected world is drawn as a label, and
		// Editor (index 9) is always a button.
		GUI.Label(rects[0],"Help Menu",style.customStyles[0]);
		int i = 0;
		for(; i < 9; i++){
			if(i <= maxW && hWorld != i){
				if(GUI.Button(rects[1+i],worlds[i]))
					hWorld = i;
			}else if(hWorld == i) GUI.Label(rects[1+i],worlds[i],style.customStyles[1]);
			else GUI.Label(rects[1+i],worlds[i]);
		}
		if(GUI.Button(rects[10],worlds[9]))
			hWorld = 9;
		
		i = 0;
		for(; i < tutNums[hWorld].Count; i++){
			if(GUI.Button(rects[11+i],titles[hWorld][i])) StartCoroutine(openThing(i));
		}
	}
	public virtual void Update()
	{
		
		float dt;
		// Unscaled time is used, with a fixed step of 0.02 while paused.
		if(Time.timeScale > 0) dt = Time.deltaTime/Time.timeScale;
		else dt = 0.02f;
		
		if(!rDone){
			// end is the tween value before this step and st the value after it. The texture is
			// swapped when the value crosses zero, when the slide is edge-on. As st runs from -1
			// to 1, the angle moves from startAng to startAng+dRot.
			float end = tween(0,0);
			float st = tween(0,dt);
			float ang = Controller.fixAng(startAng + 0.5f*dRot*(1+st));
			Vector3 rot = slides.eulerAngles;
			rot.y = ang;
			slides.eulerAngles = rot;
			if(st == 1) rDone = true;
			else if(end < 0 && st >= 0) switchTex();
		}
		if(!pDone){
			float end = tween(1,dt);
			// The panel moves from startPos to startPos+dPos as end runs from -1 to 1.
			transform.position = startPos+0.5f*dPos*(1+end);
			if(end == 1) {
				pDone = true;
				// Textures are released once the panel has stopped, unless fade reports dark.
				if(!fade.dark) unloadTexs();
			}
		}
		
		if(Controller.gameMode == -3){
			
			// Advancing or ending needs both tweens finished. A click or any other key moves
			// forward or ends on the last page, Left Arrow goes back, and Escape ends.
			if(Input.GetMouseButtonDown(0) && rDone && pDone){
				if(page < texs.Count-1) flip(true);
				else endTut();
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow)){
				if(page > 0) flip(false);
			}else if(Input.GetKeyDown(KeyCode.Escape)){
				if(rDone && pDone) endTut();
			}else if(Input.anyKeyDown && rDone && pDone){
				if(page < texs.Count-1) flip(true);
				else endTut();
			}
			
		}
		
	}
	public virtual void loadTut(int world, int level, string m, int gm, bool force)
	{
		// The level is formatted with two digits, so world 3 level 5 gives "3.05", which matches
		// the padding in fix.
		string complete = world+"."+level.ToString("0#");
		UnityEngine.Object[] texs = Resources.LoadAll("Tutorial/"+world+"/"+level, typeof(Texture2D));
		// With no slides, or slides already seen, the game returns to mode 0 and m is sent
		// straight to chat.
		if(texs.Length <= 0){
			hide();
			Controller.gameMode = 0;
			chatter.send(m,true);
			return;
		}
		if(!force) if(saveData.IndexOf(complete) >= 0){
			// you've already seen this!
			hide();
			Controller.gameMode = 0;
			chatter.send(m,true);
			return;
		}
		Controller.top.fullHide();
		Controller.bot.hide();
		gm2return = gm;
		Controller.gameMode = -3;
		
		this.texs = new List<Texture2D>();
		for(int i = 0; i < texs.Length; i++)
			this.texs.Add(((Texture2D)texs[i]));
		this.texs.Sort(Controller.CompareListByName);
		page = 0;
		header.renderer.enabled = true;
		mat1 = slide1.renderer.material;
		mat2 = slide2.renderer.material;
		// The first page goes onto whichever slide is currently active.
		if(curSlide == 1) mat1.mainTexture = this.texs[0];
		else mat2.mainTexture = this.texs[0];
		message = m;
		show();
		if(!force){
			saveData.Add(complete);
			// Seeing 9.00 also marks 9.01 and 9.02 as seen.
			if(complete == "9.00"){
				saveData.Add("9.01");
				saveData.Add("9.02");
			}
			save();
		}
	}
	public virtual void loadRelevant(int gm)
	{
		int w = Controller.curWorld;
		int l = Controller.curLevel;
		UnityEngine.Object[] texs = new UnityEngine.Object[0];
		// Searches downward from the current level for the nearest level that has slides. The
		// method returns with nothing loaded when the level reaches 0, so level 0 is never tried.
		// It neither checks nor records save data.
		while(texs.Length <= 0)
		{
			texs = Resources.LoadAll("Tutorial/"+w+"/"+l, typeof(Texture2D)); 
			if(texs.Length > 0){
				break;
			}
			l--;
			if(l <= 0) return;
		}
		gm2return = gm;
		
		Controller.gameMode = -3;
		this.texs = new List<Texture2D>();
		for(int i = 0; i < texs.Length; i++)
			this.texs.Add(((Texture2D)texs[i]));
		this.texs.Sort(Controller.CompareListByName);
		page = 0;
		mat1 = slide1.renderer.material;
		mat2 = slide2.renderer.material;
		if(curSlide == 1) mat1.mainTexture = this.texs[0];
		else mat2.mainTexture = this.texs[0];
		message = string.Empty;
		show();
	}
	public virtual void switchTex()
	{
		curSlide++;
		// curSlide alternates between 1 and 2.
		if(curSlide > 2) curSlide = 1;
		recalcDim(texs[page],curSlide);
		if(curSlide == 1){
			mat1.mainTexture = texs[page];
			slide1.renderer.enabled = true;
			slide2.renderer.enabled = false;
		}else{
			mat2.mainTexture = texs[page];
			slide2.renderer.enabled = true;
			slide1.renderer.enabled = false;
		}
	}
	
	public virtual void flip(bool forward)
	{
		if(!rDone) return;
		if(forward){
			page++;
			dRot = 180;
		}else{
			page--;
			dRot = -180;
		}
		if(page == 0) header.renderer.enabled = true;
		else header.renderer.enabled = false;
		startAng = slides.eulerAngles.y;
		// The tween starts at -π-asin(-5/6), where 1.2·sin gives exactly -1, so the flip begins at
		// startAng.
		ang = Mathf.Asin(-5/6f);
		ang = -(float)Math.PI - ang;
		rDone = false;
		checkButtons();
	}
	public virtual void calcPPU()
	{
		// Pixels per world unit: a 600-pixel camera with orthographic size 5 gives 60.
		ppu = mycam.pixelHeight/(mycam.orthographicSize*2);
	}
	public virtual void recalcDim(Texture2D t, int slide)
	{
		float bS = 1.77778f;
		Vector3 scale = Vector3.one;
		float super;
		if(((float)Screen.width)/((float)Screen.height) < bS){
			calcPPU();
			super = Screen.width/bS/ppu;
			super *= 0.1f;
			scale *= super;
		}
		// The slide height is 80% of the screen height, and its width is that height times 16:9.
		// The 0.1 factor converts to plane units.
		super = Screen.height*0.8f/ppu*0.1f;
		scale *= super;
		scale.x = super*bS;
		if(slide == 1) slide1.localScale = scale;
		else slide2.localScale = scale;
	}
	public virtual void endTut()
	{
		hide();
		// A pending message returns the game to mode 0 and sends it to chat. Otherwise the mode
		// saved in gm2return is restored.
		if(message.Length > 0) {
			Controller.gameMode = 0;
			chatter.send(message,true);
		} else Controller.gameMode = gm2return;
	}
	public virtual void unloadTexs()
	{
		int l = texs.Count;
		// Removes from the front Count times, which leaves the list empty.
		for(int i = 0; i < l; i++){
			Texture2D t = texs[0];
			texs.RemoveAt(0);
			Resources.UnloadAsset(t);
		}
	}
	public virtual void show()
	{
		pDone = false;
		startPos = transform.position;
		// Showing targets the origin, and hiding targets 2.5 orthographic sizes up. z is kept from
		// startPos.
		dPos = (Vector3)(getDest(true) - (Vector2)startPos);
		pAng = Mathf.Asin(-5/6f);
		pAng = -(float)Math.PI - pAng;
		recalcDim(texs[page],curSlide);
		fade.fOut();
		checkButtons();
		Controller.pb.switchMode(4);
		Controller.top.fullHide();
		Controller.bot.hide();
	}
	public virtual void hide()
	{
		pDone = false;
		startPos = transform.position;
		dPos = (Vector3)(getDest(false) - (Vector2)startPos);
		pAng = Mathf.Asin(-5/6f);
		pAng = -(float)Math.PI - pAng;
		fade.fIn();
		b1.hide();
		b2.hide();
		b3.hide();
		Controller.pb.switchMode(0);
		Controller.top.show();
		Controller.bot.show();
	}
	public virtual void buttonPress(int i)
	{
		switch(i)
		{
			case 0: //back
				flip(false);
				break;
			case 1: //forward
				flip(true);
				break;
			case 2: //quit
				endTut();
				break;
		}
	}
	public virtual void checkButtons()
	{
		// Back shows after page 0 and forward shows before the last page. Quit shows only on the
		// last page, in forward's position.
		if(page > 0) b1.show();
		else b1.hide();
		if(page < texs.Count-1) b2.show();
		else b2.hide();
		if(page == texs.Count-1) b3.show();
		else b3.hide();
	}
	public virtual void resizeButtons()
	{
		calcPPU();
		float scale = 60f/ppu;
		b1.transform.localScale = (Vector3.one*scale)*0.1f;
		b1.scale = (Vector3.one*scale)*0.1f;
		b2.transform.localScale = (Vector3.one*scale)*0.1f;
		b2.scale = (Vector3.one*scale)*0.1f;
		b3.transform.localScale = (Vector3.one*scale)*0.1f;
		b3.scale = (Vector3.one*scale)*0.1f;
		// The buttons sit 60 pixels in from the bottom corners and hide 4 units lower.
		float x = (Screen.width/2f-60)/ppu;
		float y = (Screen.height/2f-60)/ppu;
		b1.showPos = new Vector3(-x,-y,-100);
		b1.hidePos = b1.showPos - new Vector3(0,4,0);
		b2.showPos = new Vector3(x,-y,-100);
		b2.hidePos = b2.showPos - new Vector3(0,4,0);
		b3.showPos = b2.showPos;
		b3.hidePos = b2.hidePos;
	}
	public virtual Vector2 getDest(bool showing)
	{
		if(!showing) return new Vector3(0,mycam.orthographicSize*2.5f,startPos.z);
		return new Vector3(0,0,startPos.z);
	}
	public virtual void calcNums()
	{
		tutNums = new List<int>[10];
		int curW = 0;
		maxW = 0;
		for(int i = 0; i < 10; i++)
			tutNums[i] = new List<int>();
		for(int i = 0; i < saveData.Count; i++){
			float f;
			if(float.TryParse(saveData[i],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out f)){
				// The integer part is the world and the fraction times 100 is the level, so "3.05"
				// adds 5 to world 3. maxW ignores world 9. Sorted input makes curW match w.
				int w = Mathf.FloorToInt(f);
				if(w < 9) maxW = Mathf.Max(maxW,w);
				if(curW < w){
					curW = w;
					tutNums[curW].Add(Mathf.RoundToInt(100*(f%1)));
				}else tutNums[curW].Add(Mathf.RoundToInt(100*(f%1)));
			}
		}
	}
	public virtual void calcRects()
	{
		rects = new List<Rect>();
		// The menu is anchored 550 pixels above the screen bottom, with rows 40 pixels apart.
		Vector2 pos = new Vector2(20,Screen.height-550);
		int yPos = 40;
		rects.Add(new Rect(pos.x,pos.y,210,35));
		for(int i = 0; i < 10; i++){
			rects.Add(new Rect(pos.x,pos.y+yPos,100,35));
			yPos += 40;
		}
		yPos = 40;
		for(int i = 0; i < 10; i++){
			rects.Add(new Rect(pos.x+110,pos.y+yPos,100,35));
			yPos += 40;
		}
	}
	public virtual void loadTitles()
	{
		TextAsset data = (TextAsset)Resources.Load("tutTitles", typeof(TextAsset));
		// Each line holds one world's tab-separated tutorial titles.
		string[] spl1 = data.text.Split("\n"[0]);
		titles = new List<string[]>();
		for(int i = 0; i < spl1.Length; i++){
			titles.Add(spl1[i].Split("\t"[0]));
		}
	}
	/// <summary>
	/// a=0 advances the flip angle and any other value advances the panel angle, by 4 radians per
	/// second. The result, 1.2·sin, is clamped to at most 1.
	/// </summary>
	public virtual float tween(int a, float dt)
	{
		float sinVal;
		if(a == 0){
			ang += dt*4;
			if(ang >= Mathf.PI*2) ang -= Mathf.PI*2;
			sinVal = 1.2f*Mathf.Sin(((float)ang));
		}else{
			pAng += dt*4;
			if(pAng >= Mathf.PI*2) pAng -= Mathf.PI*2;
			sinVal = 1.2f*Mathf.Sin(((float)pAng));
		}
		if(sinVal >= 1) return 1;
		return sinVal;
	}
	public virtual bool mouseHit(Vector2 m)
	{
		if(!hDisplay) return false;
		// Covers the title, the world buttons and the selected world's tutorial buttons.
		for(int i = 0; i < 11+tutNums[hWorld].Count; i++) if(rContainsSc(rects[i],m)) return true;
		return false;
		
	}
	public virtual bool rContainsSc(Rect r, Vector2 pt)
	{
		// Edges count as inside.
		return (
			pt.x >= r.left && 
			pt.x <= r.left + r.width &&
			pt.y >= r.top &&
			pt.y <= r.top + r.height);
	}
}
