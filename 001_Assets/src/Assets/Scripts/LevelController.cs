/*
 * Holds the level controller's shared state along with its setup, play-clock and click-filter
 * methods. Start reads world, level, volumes and edit mode from the scene-passing object, and
 * loads and name-sorts the sound effects and moon textures. It then takes one of two paths: play
 * mode reads the level file and starts the loadLevel coroutine. The editor path builds its menus
 * and either loads a file or calls newLevel for a blank level. FixedUpdate drains the level timer
 * during play, and validClick decides whether a mouse click reaches the level or is taken by a
 * window or button.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public partial class LevelController : MonoBehaviour {

	public float G = 667.3f;
	public PassScript Passed;
	public effController ec;
	public tutSc tutor;
	public FadeSc fade;
	/// <summary>
	/// validClick refuses every click while this is true, and loadLevel clears it when it finishes.
	/// </summary>
	public bool loading = false;
	public bool ending = false;
	public string errorStr;
	public playButtonScript pb;
	public topBar top;
	public botBar bot;
	public fuelBar fbar;
	public goldsScript thegolds;
	public Transform lpsT;
	public effectSc unJ;
	public effectSc perf;
	public effectSc succ;
	public effectSc go;
	public LaserScript tup;
	public Vector2 dirPt = new Vector2(0, 0);
	/// <summary>
	/// Real seconds during which validClick ignores clicks; FixedUpdate counts it down.
	/// </summary>
	public float inputBuffer = 0f;
	public float inputLag = 0f;
	public float mInputLag = 0f;
	public bool b1set = false;
	public objPool oPool;
	public ChatSc chatter;
	public bool tempHide = false;
	
	public Transform Arrow;
	public Transform deathWall;
	public Material playerWorm;
	public Transform wallSq;
	public Transform wallT;
	public Transform tempG;
	public Transform laser;
	public Transform shield;
	public Transform vArrowT;
	public Transform tutT;
	public tutScript tutSc;
	public int bordWidth;
	public int bordHeight;
	public string bwStr;
	public string bhStr;
	public float mouseMult = 1f;
	public BoundScript boundsBox;
	public Transform grid;
	public bool gB = false;
	public Transform urRing;
	public Transform satRing;
	public Transform gmC;
	public Transform lagCur;
	public Transform bhcT;
	public Transform bhpT;
	public Transform redCur;
	public Transform porCur;
	public Transform cursor;
	public Transform slowT;
	public Transform speedT;
	public Transform growthT;
	public Transform shrinksT;
	public Transform shootJT;
	public Transform bHole;
	public Transform rocketT;
	public Transform pauseT;
	public Transform playT;
	public Transform boomMT;
	public Transform boomLT;
	public Transform mClick;
	public Transform wallGhost;
	public Transform valHold;
	public Transform wGhost;
	public Transform okF;
	public Transform wallF;
	public Transform sphere;
	public Transform clouds;
	public int fuel;
	public int maxFuel;
	public string fuelString;
	public int maxGoal = 0;
	public int maxGoalP = 0;
	public bool mOver = false;
	
	public int id;
	public string oldLevName;
	public string levName;
	public int diff;
	public int oldDif;
	public int oldRating;
	public int rating;
	public int rated;
	
	
	
	public Texture2D starE1;
	public Texture2D starE2;
	public Texture2D starF1;
	public Texture2D starF2;
	public Texture2D starE0;
	public Texture2D starF0;
	
	public BGScript1 zBG;
	public BGNebSc nebBG;
	public int[] pCols;
	
	public bool showGUI = true;
	public Texture2D selTex;
	public Texture2D mFusTex;
	
	public Material bgMat;
	public Camera cam;
	public Camera mguiCam;
	public AudioSource sounds;
	public AudioSource music;
	public AudioSource head;
	public AudioClip shead;
	public int musicT = 0;
	public int oldMusic;
	public CamScript camSc;
	public Vector3 old;
	public Vector3 oldPos;
	public historySc hist;
	public List<Transform> hio;
	public int curAction;
	public GUISkin gameSkin;
	public int tool = 0;
	public string[] toolNames;
	public guiExtnd toolSel;
	public Texture2D curToolTex;
	public Texture2D fBarOR;
	public Texture2D fBarO;
	public Texture2D fBar;
	
	public Texture2D uAr;
	public Texture2D dAr;
	public Vector3 b1;
	public Vector3 b2;
	public bool holdDrag = false;
	/// <summary>
	/// -1, as set in Start, means no background has been loaded yet.
	/// </summary>
	public int bgTex;
	public bool selectAll = true;
	public bool staticCam;
	public int timeLim = 1000;
	public string timeString;
	public bool mFusion = true;
	public bool ratedT = false;
	
	public bool saved = false;
	public Texture2D savedIco;
	public int unlock;
	public string endStr;
	public string endCom;
	public List<int>[] endAvail;
	public int endFace;
	public int oldEnd;
	public Texture2D endTex;
	public int golds;
	public float time;
	public int recordG;
	public float recordT;
	public bool record = false;
	public Texture2D timeIco;
	public string pCom;
	public Texture2D pface;
	
	public bool allowMDrag = true;
	/// <summary>
	/// While set, validClick refuses every click.
	/// </summary>
	public bool notValidTilUp = false;
	public bool mSel = false;
	public List<Transform> mSelList;
	public Vector2 mSelAv = new Vector2(0, 0);
	public Vector2 mSelPt = new Vector2(0, 0);
	public bool setpt1;
	public List<Transform> selects;
	public List<PlanetScript> pList;
	public List<MoonScript> mList;
	public int selected;
	public int moonLen;
	public int gameMode = 1;
	public int endCondition;
	public int curWorld;
	public int curLevel;
	public bool edit;
	/// <summary>
	/// Level data as token rows; loadLevel reads these rows and may rewrite them in place.
	/// </summary>
	public List<string[]> objects;
	public string brief = "";
	public List< string > briefParts;
	public int briefPos = 0;
	public List< string > hints;
	public int hint;
	public bool seenBriefing = false;
	
	public bool invincible = false;
	public int olDrag;
	public int retrys = 0;
	public List<UnityEngine.AudioClip> songs;
	public string[] songsN;
	public AudioClip song;
	public UnityScript.Lang.Array clips;
	public AudioClip[] buttonS;
	public float sfVol = 1;
	public float mVol = 1;
	public int oldGM;
	
	public List<Texture2D> BGTexs;
	public List<Texture2D> MTexs;
	public List<Texture2D> PTexs;
	public List<Texture2D> endTexs;
	public bool reVar = false;
	
	public Rect briefWinRect;
	public Transform sun;
	
	/// <summary>
	/// setGR holds the rotation read from the level, or (0,0,-1) when the level sets none.
	/// </summary>
	public Vector3 global_rotation = new Vector3(0, 0, 0);
	public Vector3 setGR;
	public bool saveRot = false;
	public float timeRate;
	
	public Vector2 pmScrollVec = Vector2.zero;
	
	public Vector2 colScrollVec = Vector2.zero;
	public bool confirmOverWin = false;
	public Rect confWinRect;
	public string levData;
	public bool submitWin = false;
	public Rect subWinRect;
	public string designerName;
	
	public bool unlockWin = false;
	public Rect unWinRect;
	public Texture2D unEnd;
	public Texture2D unWorld;
	
	public bool toCut = false;
	
	public Rect exitWinRect;
	public bool exitWin = false;
	
	public bool hintWin = false;
	public Rect hintWinRect;
	public string copyObj;
	public int copyType;
	public string cSubTy;
	public Vector2 copyVec = new Vector2(0, 0);
	public List<string[]> copyLs;
	public Vector2 centerPos;
	public Rect infoWinRect;
	public bool infoWin = false;
	public Transform infoObj;
	public int ioType;
	public int dragMode;
	public string posX;
	public string posY;
	public string velX;
	public string velY;
	public string colScStr;
	public string colAgStr;
	public char[] bannedChars;
	public Rect[] rects;
	public Rect[] gRects;
	public bool texWin = false;
	public Rect texWinRect;
	public Transform texObj;
	public int texType;
	
	public bool foF = false;
	public bool fieldWin = false;
	public Rect fieldWinRect;
	public int fieldType;
	public string fieldString;
	public float ccmass = 0.0002f;
	public int ccCount = 1;
	public string ccCountStr = "1";
	public bool ccStatic = true;
	public int ccTy;
	public string[] mTyStr;
	public string[] tyString;
	public bool tyWin = false;
	public Rect tyWinRect;
	public CollectScript theTele;
	public bool pWin = false;
	public Rect pWinRect;
	
	public int addT;
	public int subT;
	
	public guiExtnd addTM;
	public guiExtnd subTM;
	
	public bool nextLev = false;
	public bool prevLev = false;
	
	public bool laserRequest;
	public bool splitRequest;
	public bool rocketRequest;
	
	public bool scaleReq = false;
	public float gravMult = 1f;
	public Vector2 gMultPt = new Vector2(0, 0);
	public float scaleMult = 1f;
	public bool freezeC = false;
	
	public Rect LevBounds;
	public Color col = Color.white;
	
	/// <summary>
	/// True when the level fixes the camera zoom; planet types then leave the camera depth alone.
	/// </summary>
	public bool useLvCam = false;
	public float camZoom = 40;
	public string camStr = "";
	public string vmStr = "";
	
	/// <summary>
	/// True when the level fixes the time speed; planet types then leave timeSpd alone.
	/// </summary>
	public bool useLvTime = false;
	public float timeSpd = 0.6666667f;
	public string timeScStr = "";
	public float velSc = 0.5f;
	/// <summary>
	/// loadLevel treats -1 as unset and fills it from the control row's default of 20.
	/// </summary>
	public float velMax = 26;
	
	public bool showLevelOpts = false;
	public bool credits = false;
	public Transform creditsText;
	public Transform thect;
	/// <summary>
	/// Builds an empty editor level: a default control row, then three static gold collectables in
	/// a column at x = -10 and y = 0, 3, -3. The control string uses loadLevel's layout. It sets
	/// tool 0; "11" for a static camera and select-all; 30 for the time limit; and "0" for fusion
	/// off with velMax unset. Unset speed, zoom and id are -1, followed by 70 by 70 bounds. Only
	/// tool, time limit and fusion are read from it here; the rest is set directly.
	/// </summary>
	public void newLevel() {
		objects = new List<string[]>();
		hints = new List<string>();
		hints.Add("");
		hints.Add("");
		string tControl = "3 0 11 30 0 1 0 2 -1 -1 -1 70 70";
		string[] conts = tControl.Split(" ".ToCharArray());
		
		fbar.setF(6);
		selectAll = true;
		staticCam = true;
		tool = int.Parse(conts[1]);
		// Same fuel bar rule as loadLevel: hidden for tools 0, 4, 9, 12 and 13.
		if(tool > 0 && tool != 4 && tool != 9 && tool != 13 && tool != 12) fbar.show();
		else fbar.hide();
		timeLim = int.Parse(conts[3]);
		mFusion = (int.Parse(conts[4])==1);
		
		oldLevName = "";
		levName = "Untitled";
		bordWidth = 70;
		bordHeight = 70;
		bwStr = "70";
		bhStr = "70";
		setBounds();
		
		useLvCam = false;
		useLvTime = false;
		bgTex = 1;
		
		
		fuelString = "6";
		
		brief = "";
		objects.Add(conts);
		// Each string follows the collect row layout: type 2, position, zero velocity, mass 2,
		// static, name Gold, scale 2.
		addCollect("2 2 -10 0 0 0 2 1 Gold 2", true);
		addCollect("2 2 -10 3 0 0 2 1 Gold 2", true);
		addCollect("2 2 -10 -3 0 0 2 1 Gold 2", true);
		infoWin = false;
		gameMode = 0;
		Time.timeScale = 0;
		// The camera is centred on the origin without focusing on any object.
		camSc.targetPt(new Vector2(0, 0));
		cam.transform.position = camSc.target;
		
		camSc.focused = false;
		chatter.editHide = true;
		tutor.loadTut(9, 0, "", 0, false);
		
		
		
		musicT = 0;
		// Credits reuse this blank level. toCredits reloads objects, edit is turned off, the title
		// track (index 9) is chosen, and restart runs as a coroutine.
		if(credits){
			toCredits();
			edit = false;
			musicT = 9;
			grid.renderer.enabled = false;
			StartCoroutine(restart());
			
			top.hide(); 
			bot.hide();
			pb.switchMode(4);
		}
		startMusic(musicT);
		oldMusic = musicT;
	}
	public void Start() {
		Time.timeScale = 0;
		endAvail = new List<int>[8];
		for(int i = 0; i < 8; i++) endAvail[i] = new List<int>();
		// A fixed ordering of 0–8.
		pCols = new int[] {8, 5, 4, 2, 6, 1, 0, 3, 7};
		
		thegolds.setInvis();
		oldMusic = -1;
		
		ratedT = false;
		saved = false;
		
		ccStatic = true;
		bgMat = RenderSettings.skybox;

		retrys = 0;
		infoWin = false;
		// Forces loadLevel to load the background for the first level.
		bgTex = -1;
		mOver = false;
		toCut = false;
		
		unJ.hide();
		perf.hide();
		succ.hide();
		tup.hide();
		
		// Measures how many screen pixels one world unit covers on mguiCam, then scales lpsT by 80
		// over that. If one unit spans 40 pixels, the scale is 2.
		Vector2 op = (Vector2)mguiCam.WorldToScreenPoint(transform.position);
		Vector2 l = (Vector2)mguiCam.WorldToScreenPoint(transform.position+new Vector3(0, 1, 0));
		float size = (op - l).magnitude;
		lpsT.localScale = Vector3.one * (80f/size);
		copyLs = new List<string[]>();
		bannedChars = System.IO.Path.GetInvalidPathChars();
		id = -1;
		
		
		
		seenBriefing = false;
		
		curToolTex = (Texture2D)Resources.Load("Tools/0", typeof(Texture2D));
		
		Passed = (PassScript)GameObject.Find("Passer").transform.GetComponent(typeof(PassScript));
		
		ec = (effController)GameObject.FindWithTag("effectController").GetComponent(typeof(effController));
		ec.Cam2 = mguiCam;
		
		music = cam.gameObject.audio;
		music.volume = Passed.musicVol/100f;
		head.volume = music.volume;
		sounds = gameObject.audio;
		sfVol = Passed.soundVol/100f;
		
		mouseMult = Passed.mmult/100f;
		
		designerName = Passed.desName;
		
		
		object[] effects = Resources.LoadAll("Sounds/Effects", typeof(AudioClip));
		
		clips = new UnityScript.Lang.Array();
		
		List<AudioClip> sortedClips = new List<AudioClip>();
		foreach( object tx in effects ) sortedClips.Add((AudioClip)tx);
		// Sound effects are sorted by name before being pushed, so each clip's index in clips
		// follows name order.
		sortedClips.Sort(this.CompareListByNameA);
		foreach( AudioClip tx in sortedClips ) clips.push(tx);
		
		briefWinRect = new Rect(Screen.width/2 - 350, Screen.height/2 - 150, 700, 300);
		
		infoWinRect = new Rect(Screen.width/2 - 350, Screen.height/2 - 120, 310, 350);
		
		exitWinRect = new Rect(Screen.width/2f - 100, Screen.height/2f - 50, 200, 100);
		
		texWinRect = new Rect(Screen.width/2 + 75, Screen.height/2 - 150, 200, 130);
		
		fieldWinRect = new Rect(Screen.width/2 + 75, Screen.height/2 - 150, 220, 80);

		curWorld = Passed.world;
		curLevel = Passed.level;
		edit = Passed.edit;
		// World -3 marks credits, which then run as world 9 through the editor path with credits
		// set.
		if(curWorld == -3){
			credits = true;
			curWorld = 9;
			edit = true;
		}
		
		levName = Passed.levelN;
		top.setLName(levName, curWorld);
		top.editHide(edit);
		camSc = (CamScript)cam.GetComponent(typeof(CamScript));
	
		songsN = new string[] {"Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto", "Title", "Title"};
		
		oldEnd = -1;
		endFace = 9;
		
		UnityEngine.Object[] temp = null;
		tyString = new string[] {"Nice", "Mine", "Gold", "Slow", "Boost", "Tele", "Redirect", "DeathWall"};
		
		toolNames = new string[] {"Velocity", "Rocket", "Planet Rocket" ,"Split", "Gravity", "Pause", "Teleport", "Laser", "Missile", "Density", "Black Hole", "Wall", "Shield", "Drag Planet", "Wormholes", "Redirect"};

		MTexs = new List<Texture2D>();
		
		temp = Resources.LoadAll("Textures/Moons", typeof(Texture2D));
		foreach(UnityEngine.Object t in temp){ 
			MTexs.Add((UnityEngine.Texture2D)t);
		}
		
		// Moon rows index MTexs, so the sort fixes which texture each index means.
		MTexs.Sort(this.CompareListByName);
		
		newLv();
		
		gRects = new Rect[] {new Rect(Screen.width - 50, Screen.height - 50, 50, 50)};
		
		// Players who are not editing take the play path, unless they are admins outside a beta
		// build; everyone else takes the editor path.
		if((!edit && !Passed.admin)||(Passed.beta && !edit)){
			rects = new Rect[] {new Rect(Screen.width - 370, Screen.height-70, 210, 70), new Rect(Screen.width-50, Screen.height-50, 50, 50), new Rect(10, Screen.height-70, 60, 60)};
			grid.renderer.enabled = false;
		
			objects = loadLevelFile();
			StartCoroutine(loadLevel());
		}else{
			
			mTyStr = new string[] {"Moon", "Umbriel", "Calisto", "Deimos", "Dione", "Enceladus", "Europa", "Ganymede", "Iapetus", "Io", "Mimas", "Miranda", "Ariel", "Oberon", "Phobos", "Rhea", "Tethys", "Titania", "Triton", "Titan", "Bowling", "Basaltia", "BH4", "BrooksieWooksie", "Eleonora", "Jalmer", "Just Rog", "Kellys Roost", "Lucy", "Morbidus", "Nix", "Red Rock", "Rufus", "Swery", "Tema", "???"};
			tyWinRect = new Rect(120, 230, 370, 150);
		
			toolSel = (guiExtnd)gameObject.AddComponent(typeof(guiExtnd));
			toolSel.setT(uAr, dAr);
			toolSel.setH(120);
			toolSel.setVars(new Vector2(120, 50), Passed.getVals(3), Passed.getNames(3), "");
		
			addTM = (guiExtnd)gameObject.AddComponent(typeof(guiExtnd));
			addTM.setT(uAr, dAr);
			addTM.setH(50);
			addTM.setVars(new Vector2(130, 255), new int[] {0, 1, 2}, new string[] {"Planet", "Moon", "Collect"}, "");
		
			subTM = (guiExtnd)gameObject.AddComponent(typeof(guiExtnd));
			subTM.setT(uAr, dAr);
			subTM.setH(90);
			subTM.setVars(new Vector2(260, 255), Passed.getVals(0), Passed.getNames(0), "");

			mSelList = new List<Transform>();

			rects = new Rect[] {new Rect(Screen.width - 50, Screen.height-50, 50, 50), new Rect(10, 140, 100, 100), new Rect(10, 250, 100, 100), new Rect(10, 360, 100, 90), new Rect(120, 10, 190, 70), new Rect(10, Screen.height-70, 60, 60), new Rect(Screen.width-220, 50, 110, 160), new Rect(Screen.width-115, 50, 110, 140), new Rect(Screen.width-70, Screen.height-510, 60, 350), new Rect(Screen.width - 300, Screen.height-70, 60, 60)};

			// && binds tighter than ||, so worlds above 10 load without the file check. Worlds
			// below 9 need the file, world 9 needs a user level named levName, and world 10 always
			// loads. Anything else gets a blank level.
			if(curWorld < 9 && System.IO.File.Exists((Application.dataPath + "/uData/Levels/World" + curWorld +  "/" + Passed.levelN) ) || curWorld > 10){
				objects = loadLevelFile();
				StartCoroutine(loadLevel());
			}else if(curWorld == 9 && System.IO.File.Exists((Application.dataPath + "/uData/Levels/World9/" + levName) )){
				objects = loadLevelFile();
				StartCoroutine(loadLevel());
			}else if(curWorld == 10){
				objects = loadLevelFile();
				StartCoroutine(loadLevel());
			}else{
				newLevel();
			}
			PTexs = new List<Texture2D>();
			
			temp = Resources.LoadAll("Textures/Planets", typeof(Texture2D));
			foreach(UnityEngine.Object t in temp){ 
				PTexs.Add((UnityEngine.Texture2D)t);
			}
			
			BGTexs.Sort(this.CompareListByName);
			PTexs.Sort(this.CompareListByName);
			
			
			if(Passed.admin) grid.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Switches to credits mode: GUI and bars are hidden, the briefing is marked seen, objects are
	/// reloaded, and a credits text object is created and linked to this controller.
	/// </summary>
	public void toCredits(){
		credits = true;
			curWorld = -3;
			edit = false;
			showGUI = false;
			top.hide(); 
			bot.hide();
			Vector3 temp = pb.transform.position;
			// Parks the play button 10 units to the right of its home position.
			temp.x = pb.home.x+10;
			pb.transform.position = temp;
			
			chatter.editHide = true;
			seenBriefing = true;
			
			objects = loadLevelFile();
			
			thect = (Transform)Instantiate(creditsText);
			thect.position = Vector3.zero;
			((creditSc)thect.GetComponent(typeof(creditSc))).Controller = this;
	}
	
	/// <summary>
	/// Frees the cursor and returns to the menu scene with menu 0 selected.
	/// </summary>
	public void exitCredits(){
		Screen.lockCursor = false;
		Passed.menu = 0;
		Application.LoadLevel("MenuNew");
	}
	
	/// <summary>
	/// Worlds below 9 restart their own music, while from world 9 on both sources are stopped;
	/// newLv runs either way.
	/// </summary>
	public void loadTexs(){
		if(curWorld < 9) {
			startMusic(curWorld);
		}
		if(curWorld >= 9) {
			head.Stop();
			music.Stop();
		}
		newLv();
	}
	/// <summary>
	/// Plays track i from songsN, and a negative index picks 9, "Title". If a "&lt;name&gt;_Head"
	/// clip exists, it plays first and the main clip starts 0.1 s before the head ends; otherwise
	/// the main clip plays at once. For example, index 2 loads "Sounds/Music/Earth" and
	/// "Sounds/Music/Earth_Head".
	/// </summary>
	public void startMusic(int i) {
		music.Stop();
		head.Stop();
		if(i < 0)	i = 9;
		song = (AudioClip)Resources.Load("Sounds/Music/"+songsN[i], typeof(AudioClip));
		
		music.clip = song;
		shead = (AudioClip)Resources.Load("Sounds/Music/"+songsN[i]+"_Head", typeof(AudioClip));
		if(shead != null) {
			head.clip = shead;
			head.Play();
			music.PlayDelayed(shead.length-0.1f);
		}else music.Play();
	}
	/// <summary>
	/// Name order for List.Sort via String.CompareTo, which compares by the current culture.
	/// </summary>
	public int CompareListByName(UnityEngine.Texture2D i1, UnityEngine.Texture2D i2){
		return i1.name.CompareTo(i2.name);
	}
	
	public int CompByNameFI(System.IO.FileInfo i1, System.IO.FileInfo i2){
		return i1.Name.CompareTo(i2.Name);
	}
	
	public int CompareListByNameA(UnityEngine.AudioClip i1, UnityEngine.AudioClip i2){
		return i1.name.CompareTo(i2.name);
	}
	public void FixedUpdate() {
		// Nothing here runs during credits.
		if(credits) return;
		
		if(gameMode == 1) {
			float oT = time;
			// In FixedUpdate, Time.deltaTime is the fixed step in game time, and dividing by
			// timeScale turns it into real time. At scale 0.5 with a 0.02 step, 25 steps per real
			// second each take 0.04. When the scale differs from the level's speed, the clock
			// drains twice as fast.
			if(Time.timeScale == timeSpd) time -= Time.deltaTime/Time.timeScale;
			else time -= (2f*Time.deltaTime/Time.timeScale);
			// A timeout sets end condition 3. In the last six seconds, a sound plays whenever the
			// clock crosses a quarter-second mark, passing the quarter of the old value within its
			// second. Going from 5.30 to 5.24 crosses 5.25 and passes floor(0.30/0.25) = 1.
			if(time <= 0) {
				endCondition = 3;
				timeupJ();
				timeOutSound();
				end();
			}else if(time <= 6 && Mathf.FloorToInt(oT/0.25f) != Mathf.FloorToInt(time/0.25f))
				lowTimeSound(Mathf.FloorToInt((oT%1)/0.25f));
		}
		
		if(inputBuffer > 0){
			float temp = Time.timeScale;
			// A frozen game is treated as scale 1, so the division stays defined.
			if(temp == 0) temp = 1;
			inputBuffer -= Time.fixedDeltaTime/temp;
		}
	}
	/// <summary>
	/// Rejects a click while clicks are held, while loading, or inside the input buffer, and also
	/// when the chat or tutor panel takes it; otherwise the game mode picks which areas block it.
	/// </summary>
	public bool validClick() {	
		if(notValidTilUp) return false;
		if(loading) return false;
		if(inputBuffer > 0) return false;
		Vector3 temp = Input.mousePosition;
		// Flips y so the point matches GUI rectangles, whose origin is the top-left.
		temp = new Vector3(temp.x, Screen.height-temp.y, 0);	
		
		if(chatter.mouseHit(temp)) return false;
		if(tutor.mouseHit(temp)) return false;
		
		// In game mode 0, every button rect and the play button block the click. In the editor, so
		// do each open window and the tool selector.
		if(gameMode == 0){
			foreach(Rect t in rects){
				if(rContainsSc(t, temp)) return false;
			}
			if(Passed.edit || edit){
				if(showLevelOpts && rContainsSc( new Rect(120, 120, 350, 200), new Vector2(temp.x, temp.y))) return false;
				if(infoWin && rContainsSc(infoWinRect, new Vector2(temp.x , temp.y))) return false;
				if(texWin && rContainsSc(texWinRect, new Vector2(temp.x , temp.y))) return false;
				if(fieldWin && rContainsSc(fieldWinRect, new Vector2(temp.x , temp.y))) return false;
				if(tyWin && rContainsSc(tyWinRect, new Vector2(temp.x, temp.y))) return false;
				if(pWin && rContainsSc(pWinRect, new Vector2(temp.x, temp.y))) return false;
				if(hintWin && rContainsSc(hintWinRect, new Vector2(temp.x, temp.y))) return false;
				if(submitWin && rContainsSc(subWinRect, new Vector2(temp.x, temp.y))) return false;
				if(rContainsSc(toolSel.getR(), new Vector2(temp.x, temp.y))) return false;
			}
			if(pb.hit()) return false;
			return true;
		}else if(gameMode == 1){
			foreach(Rect t in gRects){
				if(rContainsSc(t, temp)) return false;
			}
			if(pb.hit()) return false;
			
			if(tutSc != null) passE(1);
			return true;
		}
		// Any other game mode, such as the briefing's -3, rejects every click.
		return false;
	}
}
