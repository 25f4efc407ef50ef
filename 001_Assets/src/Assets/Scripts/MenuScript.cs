using UnityEngine;
using System.Collections.Generic;
using System.IO;

//script for the main menu of the game

[System.Serializable]
public class MenuScript : MonoBehaviour {

    //[links]
    public Transform Passer; //loads the pass script located within the pass transform
    public PassScript ps; //saving and loading info
    public GUISkin gameskin; //guiskin
    public guiExtnd toolSel,s1Sel, s2Sel; //the dropdown boxes on search menu
    public pbtScript planetButtonsT; //everything related to the planet buttons on the main menu
    public bool beta = true; //beta check
    public menuCamScript camSc; //camera
    public levScript levSel; //the level select grid that appears after selecting a planets
    public AudioSource introM,music,sounds; //everything's audiosources
    public float sfVol = 0.5f,mVol = 0.5f,mouseMult = 1f; //volume settings
    public int menu, oldM; //menu states
    public AudioClip song,buttonS; //menu music and button sounds
    public Texture2D Del; //delete menu symbol
    public Vector2 scrollVector = Vector2.zero; //custom levels scroll vector
    public Vector2 scrollVector2 = Vector2.zero; //levels where loaded from the online server vector2
    /// <summary>
    /// b2menu is positioned and hidden in b2mStart. b2menu2's offset there depends on beta.
    /// </summary>
    public buttonSc b2menu,b2menu2; //the back to menu button (1) and the edit level button (2) on the game over info box
    public pgScroller pgS; //page scroller
    public FadeSc fade,fadePt; //fade for between scenes
    public TitleSc titlesc; //move all title text

    public bool gameReq;     //go to game
    public bool cutReq;    //go to intro/creds cutscene
    public bool betaReq;     //go to beta ending 

    public Texture2D[] tools; //the icons for the different tools
    /// <summary>
    /// Ten names. The entry at index 9 is never read by moveMenu, which reads names only for worlds
    /// under 9.
    /// </summary>
    public string[] worldNames = {"Mercury","Venus","Earth","Mars","Jupiter","Saturn","Uranus","Neptune","Pluto","Custom"}; //name of each planet

    public oRingSc[] worldRings; //the orbits
    public buttonSc[] worldButtons;
    public buttonSc wbSel;
    public bool loaded; //if the saved options have been loaded
    public infoWinSc iwin; //the infowin on the left
    public int pw; //cheat code int
    public menuOrbitSc orbits; //orbit object
    public Texture2D levelIco; //level preview icon
    public bool loading; //set when loading a level
    public bool delete; //set in delete mode
    public bool onlineError; //set on online timeout
    public List<FileInfo> levels; //list of files in the current level
    public int cpage = 0; //current page
    public Texture2D uAr,dAr; //up/down white arrows
    public string sNm, sDes; //name and designer for advanced search
    public buttonSc nextAr,prevAr; //left/right arrows
    public string[] lvs; //string array of level results from server
    public bool loadReq; //load a level from a srever
    public int sort,page; //advanced search sort number, results page number
    public Texture2D title; //title image
    public Texture2D[] worlds; //world images
    public Vector3 old; //just a checker
    public Vector3 oldPos; //the size of the planet/level circle
    public float creditsY; //y position of credits text
    public string creditsStr; //credits text from variable
    public bool settled; //camera settled to position
    public Vector2 goal = new Vector2(-Screen.width,0); //goal for main menu slide
    public Vector2 menuCo = new Vector2(-Screen.width,0); //main interger for slide
    public string debugMsg = string.Empty; //debug string, set to empty for release

    //get names for sorting
    public int ByName(FileInfo i1, FileInfo i2) {
        return i1.Name.CompareTo(i2.Name);
    }

    public void Start () {
        ps = Passer.GetComponent(typeof(PassScript)) as PassScript;
        beta = ps.beta;

        creditsStr = ((TextAsset)Resources.Load("credits",typeof(TextAsset))).text; //load credits from location

        b2mStart(); //have the back to menu button float in the correct spot

        arrowPos(); //move arrows into the correct spot

        Screen.showCursor = true; //set mouse visable 

        string folder = Application.dataPath + "/uData/Levels/World9/"; //check if this path exists
        Debug.Log("Looking for "+folder);
        if (Directory.Exists(folder)) {
            DirectoryInfo di = new DirectoryInfo(folder); //Open directory
            FileInfo[] files = di.GetFiles("*"); //Get all files in folder

            levels = new List<FileInfo>(); //create a list of all files in the directory
            // Unity's .meta files are left out so only level files are listed.
            foreach (FileInfo f in files) if (f.Extension != ".meta") levels.Add(f); //add files to list as long as they are not meta data
            // string.CompareTo compares with the current culture, not numerically, so
            // "CustomLevel10" sorts before "CustomLevel2".
            levels.Sort(ByName); //sort list by name
        }else { levels = new List<FileInfo>(); Debug.LogError(folder+" Could not be found"); }
        cpage = 0;

        menuCo = new Vector2(-Screen.width,0); //set the main slide interger off screen on the left

        toolSel = this.gameObject.AddComponent(typeof(guiExtnd)) as guiExtnd; //brings in the drop down boxes for searching
        toolSel.setT(uAr,dAr);
        toolSel.setH (100);
        toolSel.side = true;
        s1Sel = this.gameObject.AddComponent(typeof(guiExtnd)) as guiExtnd;
        s1Sel.setH (100);
        s1Sel.setT(uAr,dAr);
        s1Sel.side = true;
        s2Sel = this.gameObject.AddComponent(typeof(guiExtnd)) as guiExtnd;
        s2Sel.setH (100);
        s2Sel.setT(uAr,dAr);
        s2Sel.side = true;

        // Each dropdown is given the other two as siblings.
        toolSel.setSiblings(new guiExtnd[]{s1Sel,s2Sel});
        s1Sel.setSiblings(new guiExtnd[]{toolSel,s2Sel});
        s2Sel.setSiblings(new guiExtnd[]{toolSel,s1Sel});

        // Values and labels pair by position. -1 is shown as "----".
        toolSel.setVars( new Vector2(menuCo.x+Screen.width*2+20,440),new int[]{-1,0,1,2,4,5,6,7,8,9,10,11,12,13},new string[]{"----","Velocity","Rocket","Planet Rocket","Gravity","Pause","Teleport","Laser","Missle","Size","Black Hole","Wall","Shield","Drag Planet"},"Tool:");
        s1Sel.setVars( new Vector2(menuCo.x+Screen.width*2+20,475),new int[]{-1,0,1,2,3,4,5,6,7},new string[]{"----","Highest Rated","Lowest Rated","Most Rated", "Least Rated", "Hardest", "Easiest", "Newest", "Oldest"},"Sort:");
        s2Sel.setVars( new Vector2(menuCo.x+Screen.width*2+20+40,510),new int[]{-1,0,1,2,3,4,5,6,7},new string[]{"----","Highest Rated","Lowest Rated","Most Rated", "Least Rated", "Hardest", "Easiest", "Newest", "Oldest"},"");
 
        loaded = false; //options havent been loaded

        sounds = this.gameObject.audio;//sets the current audiosource to the planet's audio
        music = planetButtonsT.transform.audio;
        sfVol = 0.5f;
        mVol = 0.5f;

        Time.timeScale = 1; //set time to current speed

        if (menu == 0) titlesc.goCenter(); //if on the main menu the move title text to center

        // Only worlds 0–8 have rings. Worlds 9, 10 and 12 have none, hence the bound of 9.
        for (int i = 0; i < 9; i++) worldRings[i].instaDisable(); //disable world rings
    }
	
	public void Update () {
        if (Input.GetKeyDown(KeyCode.L)) arrowPos(); //level editor arrows info updates

        //when loaded, set audio
        if (ps.loaded && !loaded) {
            sfVol = ps.soundVol/100.0f;
            mVol = ps.musicVol/100.0f;
            mouseMult = ps.mmult/100.0f;
            loaded = true;
            music.volume = mVol;
            introM.volume = mVol;
            introM.Play();
        }
        else if (loaded && !music.isPlaying && !AudioListener.pause && !introM.isPlaying) music.Play();

        // The scene change waits until the fade is fully dark. The request flags pick the scene.
        if (fade.dark && fade.completed) { //when a fade is sucessful then load each possable level
            if (gameReq) Application.LoadLevel("MainGame");
            if (cutReq) Application.LoadLevel("Movie");
            if (betaReq) Application.LoadLevel("Outro");
        }

        // Eases 10% of the remaining distance per frame, e.g. 100 → 90 → 81. Once within 2 pixels
        // it snaps to goal, and settled gates the Space and Escape keys.
        if ((goal-menuCo).magnitude > 2) { //slide menu easing
            settled = false;
            Vector2 temp = goal-menuCo;
            menuCo += temp*0.1f;
        }else { //when it gets close enough, just set it
            settled = true;
            menuCo = goal;
        }

        // Cheat sequence via pw: Up Up Down Down Left Right Left Right B A moves pw
        // 0→1→2→3→4→5→6→7→8→9, and A at 9 unlocks all planets. A third Up restarts at 1, and any
        // wrong arrow resets pw to 0.
        if (Input.GetKeyDown(KeyCode.UpArrow)) { //moves selector up <~~~~
            if (menu == 1) moveMenu(ps.world,0);
            else if (menu == 2 && ps.world < 9) moveMenu(ps.world,1);
            else if (menu == 2 && ps.world >= 9 && pgS.upShown()) buttonHandler(8);
            if (pw == 0 || pw == 1) pw += 1;
            else pw = 1;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)) { //downarrow
            if (menu == 0) {
                // Leaving the main menu from the editor or online world returns to planet 0.
                if (ps.world >= 9) ps.world = 0;
                moveMenu(ps.world,1);
                ps.edit = false;
            }else if (menu == 1) moveMenu(ps.world,2);
            else if (menu == 2 && ps.world >= 9 && pgS.dnShown()) buttonHandler(7);
            else if (menu == 6) moveMenu(ps.world,0);
            if (pw == 2 || pw == 3) pw += 1;
            else pw = 0;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow)) { //rightarrow
            if (menu == 0 && ps.online) {
                moveMenu(10,2);
                ps.edit = false;
            }else if (ps.world == 9 && menu == 2) moveMenu(0,0);
            else {
                // Moving right needs the current planet to be below the unlocked index, unless
                // admin.
                if (menu == 1 && ps.world < 8) { if (ps.world <  ps.saveData[9] || ps.admin) moveMenu(ps.world+1,1); }
                else if (menu == 2 && ps.world < 8) if (ps.world <  ps.saveData[9] || ps.admin) moveMenu(ps.world+1,1);
            }
            if (pw == 5 || pw == 7) pw += 1;
            else pw = 0;
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow)) { //leftarrow
            if (menu == 0) {
                moveMenu(9,2);
                ps.edit = true;
            }else if (ps.world == 10  && menu == 2){
                moveMenu(0,0);
                ps.edit = false;
            }else if (menu == 1 && ps.world > 0) moveMenu(ps.world-1,1);
            else if (menu == 2 && ps.world > 0 && ps.world <  9) moveMenu(ps.world-1,1);
            if (pw == 4 || pw == 6) pw += 1;
            else pw = 0;
        }
        checkPW(); //cheat codes
        if (Input.GetKeyDown(KeyCode.Space))  //if in menu, open up planet
            if (settled && planetButtonsT.settled && menu == 1 && ps.world < 9) moveMenu(ps.world,2);
        
        if (Input.GetKeyDown(KeyCode.Escape) && settled)
            if (!beta) { //esc and beta
                if (menu == 2 && ps.world < 9) moveMenu(ps.world,1); //esc from planet selecting moves to planet
                else if (menu == 2 && ps.world > 8) {
                    moveMenu(0,0);
                    ps.edit = false;
                }else moveMenu(ps.world,0);
            }
	}
    /// <summary>
    /// Runs after the arrow handling in the same frame. L always restarts this second sequence at
    /// 10, unless pw is 14. L U N A P L S takes pw 10→11→12→13→14→15, and S at 15 sets admin.
    /// </summary>
    public void  checkPW () {
        if (Input.GetKeyDown(KeyCode.B)) if (pw == 8) pw++ ; else pw = 0;
        if (Input.GetKeyDown(KeyCode.A)) //ALL LEVELS COMPLETE CODE
            if (pw == 9) { ps.saveData[9] = 9; Debug.Log ("KONAMI"); }
            else if (pw == 12) pw++ ;
            else pw = 0;
        if (Input.GetKeyDown(KeyCode.L)) //open up all planets codes
            if (pw == 14) pw++ ;
            else pw = 10;
        if (Input.GetKeyDown(KeyCode.U)) 
            if (pw == 10) pw++ ;
            else pw = 0;
        if (Input.GetKeyDown(KeyCode.N)) 
            if (pw == 11) pw++ ;
            else pw = 0;
        if (Input.GetKeyDown(KeyCode.P)) 
            if (pw == 13) pw++ ;
            else pw = 0;
        if (Input.GetKeyDown(KeyCode.S))     //admin mode code, sets admin to true 
            if (pw == 15) ps.admin = true;
            else pw = 0;
    }

    public void  OnGUI () {
        GUI.skin = gameskin; //set gui skin from css script

        GUI.Label(new Rect(5,30,300,1000),debugMsg); //debug string, normally empty

        Color old = GUI.color; //saves old color for other sections of the script (normally white)

        if (menu == 1 && beta && ps.world == 12) { //if in beta and in beta message world (12)
            if (!loading) {
                GUI.Label(new Rect(Screen.width/2f-300,Screen.height/2f-140,600,30),"Hi Playtest Team! Thanks for testing this out for us, we really appreciate your feedback!",GUI.skin.customStyles[5]);
                GUI.Label(new Rect(Screen.width/2f-300,Screen.height/2f-170,600,200),"The word \"Planet\" comes from the Greek term \"πλανήτης, \" \"planētēs\", meaning \"wanderer,\" as ancient astronomers noted how certain lights moved across the sky with the other stars. They called these objects \"asteres planetai,\" or \"wandering stars.\"",GUI.skin.customStyles[5]);
                GUI.Label(new Rect(Screen.width/2f-300,Screen.height/2f-120,600,400),"Disclaimer:\n\nThis game is still a work in progress! Sizeable parts of it will be altered by release, including art and music.\n\nStill, we're sure you'll enjoy how far the game has come already. Enjoy!",GUI.skin.customStyles[5]);

                if (GUI.Button(new Rect(-40+Screen.width/2f,180+Screen.height/2f,80,30),"Okay!")) { //if this button is pressed, go into eelt mode at the first level
                    ps.level = 1;
                    ps.world = 0;
                    ps.beta = false;
                    fade.completed = true;
                    loading = true;
                    gameReq = true;
                }
            }

            GUI.Label(new Rect(Screen.width/2f-300,15,600,150),title,GUI.skin.customStyles[5]);
        }

        if (!loading && GUI.Button(new Rect(Screen.width-45,10,35,35),"",GUI.skin.customStyles[8])) { //open the options menu
            sounds.PlayOneShot(buttonS,sfVol);
            moveMenu(ps.world,3);
        }
        // Ties GUI alpha to the fade so controls vanish as the screen darkens.
        if (fade.dark || !fade.completed) GUI.color = new Color(1,1,1,1-fade.alpha); //fade GUI out as the level changes

        //everything above when too far off the left side of the menu
        if (menuCo.y > -Screen.height) {
            if (menu == 0) { //draw the beta message
                string s = "Thank you for playtesting the beta of Luna's Wandering Stars!\n\nOnce you've played this beta to your satisfaction, please take this questionnaire so that we can improve all aspects of the game for its final release in March:";
                Vector2 wto = new Vector2(Screen.width/2f+50,Screen.height/2f-30);
                GUI.Label(new Rect(wto.x-200,wto.y,740,240),"<size=24>"+s+"</size>");
                if (GUI.Button(new Rect(wto.x-40,wto.y+210,220,45),"<size=24>Take Survey</size>")) Application.OpenURL("http://survey.example/SE/?SID=SURVEY_ID");
            }

            string sd=null,d=null;int dd;
            // The editor panel is drawn only while the slide is right of the main menu position.
            // Online is drawn only while it is left of it, see below.
            if (menuCo.x > -Screen.width) {
                GUI.Label(new Rect(menuCo.x+Screen.width*0.5f-200,menuCo.y+20,400,70),"Level Editor",GUI.skin.customStyles[2]);
                if (GUI.Button(new Rect(menuCo.x+Screen.width/2f-45,menuCo.y+95,90,50),"Delete")) delete = !delete; //delete or not
                        //created based on the amount of levels in the custom folder, pages and all
                float a = Screen.width/2.0f;
                scrollVector = GUI.BeginScrollView(new Rect(menuCo.x+Screen.width/2f-a*0.5f,menuCo.y+150,a,Screen.height-200),scrollVector,new Rect(0,0,a-20,1000));
                int h = 20; int v = 10;
                int i;
                // 20 levels per page, e.g. cpage 2 covers indices 40–59. The break stops at the
                // end of a short last page.
                for (i = cpage*20; i < cpage*20+20; i++) {
                    if (i >= levels.Count) break;
                    FileInfo f = levels[i];
                    if (GUI.Button(new Rect(h,v,a-60,40),"")) { 
                        if (!delete) { //load level request if not
                            sounds.PlayOneShot(buttonS,sfVol);
                            ps.levelN = f.Name;
                            ps.custVector = scrollVector;
                            ps.custPg = cpage;
                            fade.fOut();
                            loading = true;
                            gameReq = true;
                        }else{
                            // Deleting removes both the level file and the text file of the same
                            // name. The list is then rebuilt with the same filter and sort as
                            // Start.
                            d = Application.dataPath + "/uData/Levels/World9/"+f.Name; //delte level request if so
                            if (File.Exists(d)) File.Delete(d);
                            d = Application.dataPath + "/uData/Text/World9/"+f.Name;
                            if (File.Exists(d)) File.Delete(d);
                            delete = false;
                            DirectoryInfo di = new DirectoryInfo(Application.dataPath+"/uData/Levels/World9"); //refresh level list
                            if (di.Exists) {                                
                                FileInfo[] files = di.GetFiles("*"); //Get all files in folder
                                levels = new List<FileInfo>();
                                foreach (FileInfo fl in files) if (fl.Extension != ".meta") levels.Add(fl); //refresh level list
                                levels.Sort(ByName);
                            }
                        }
                    }
                    GUI.Label (new Rect(h+10,v+10,a-100,60),f.Name); //show existing levels
                    d = Application.dataPath + "/uData/Saves/World9/"+f.Name;
                    if (File.Exists(d)) { //show a checkbox if level exists
                        GUI.Label(new Rect(a-100,v+10,10,25),"√",GUI.skin.customStyles[1]);
                        sd = File.ReadAllText(d);
                        // Only the first character of the save file is read, as a digit from 0 to
                        // 3. An empty file makes Substring throw.
                        dd = int.Parse(sd.Substring(0,1));
                        GUI.Label(new Rect(a-85,v+10,40,25),dd.ToString()+"/3",GUI.skin.customStyles[3]);
                    }
                    v += 50; //go down a line for each custom level
                }
                GUI.EndScrollView();

                if (GUI.Button(new Rect(menuCo.x+Screen.width/2f-145,menuCo.y+95,90,50),"New")) { //new custom level request
                    sounds.PlayOneShot(buttonS,sfVol);
                    // i is the index after the last row this page drew, e.g. 7 levels on page 0
                    // gives 7.
                    ps.level = i;
                    ps.levelN = "CustomLevel"+levels.Count.ToString();
                    // Starts from the current count and counts up until no file of that name
                    // exists, e.g. 5 levels with CustomLevel5 taken gives CustomLevel6.
                    for (int n = levels.Count; File.Exists(Application.dataPath + "/uData/Levels/World9/"+ps.levelN); n++)
                        ps.levelN = "CustomLevel"+(n+1);
                    fade.fOut();
                    gameReq = true;
                }
                if (delete) { //delete mode, show outline of trashcan icon
                    // Mouse y counts from the bottom and GUI y from the top, hence the flip.
                    Vector2 ac = new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y);
                    GUI.Label(new Rect(ac.x-20,ac.y-20,40,40),Del);
                }
            }

            //regular online search options
            if (menuCo.x < -Screen.width && ps.online) {
                GUI.Label(new Rect(menuCo.x+Screen.width*2+20,155,185,50),"Simple Sort",GUI.skin.customStyles[5]);
                if (GUI.Button(new Rect(menuCo.x+Screen.width*2+20,180,80,30),"Top")) {lvs = ps.getLvs(0);ps.numLvs = ps.totLvs;}
                if (GUI.Button(new Rect(menuCo.x+Screen.width*2+105,180,80,30),"New")) {lvs = ps.getLvs(1);ps.numLvs = ps.totLvs;}
                if (GUI.Button(new Rect(menuCo.x+Screen.width*2+20,215,80,30),"Name")) {lvs = ps.getLvs(2);ps.numLvs = ps.totLvs;}
                if (GUI.Button(new Rect(menuCo.x+Screen.width*2+105,215,80,30),"Top New")) {lvs = ps.getLvs(3);ps.numLvs = ps.totLvs;}

                int x = (int) (menuCo.x+Screen.width*2.5f-200);
                GUI.Label(new Rect(x,20,400,70),"Online",GUI.skin.customStyles[2]); //online header

                Matrix4x4 me = GUI.matrix; //sets the new matrix to not lose it later, global scaling change

                // Shrinks the results table only when the screen is under 1200 wide, e.g. width
                // 1000 gives (1000-400)/800 = 0.75. sd is used here only as a flag, "1" when
                // scaled and "0" when not.
                if (Screen.width-400 < 800) { //global scaling of major elements rn
                    float scale = (Screen.width-400)/800.0f;
                    GUI.matrix = Matrix4x4.Scale(new Vector3(scale,scale,scale));
                    sd = "1";
                }else sd = "0";

                // GUI.matrix scales everything drawn after it, so each position is divided by the
                // same factor to land at the intended screen spot. Example: width 1000 gives scale
                // 0.75, and 80/0.75 ≈ 106.7 is drawn back at 80. The "sd != "0"" test picks the
                // divisor, or 1 when unscaled.
                x = (int) ((menuCo.x+Screen.width*2.5f)/((sd != "0")?((Screen.width-400)/800.0f):1)-370);
                //header names
                GUI.Label(new Rect(x+10,80/((sd != "0")?((Screen.width-400)/800.0f):1)   ,200,30),"Level Name",GUI.skin.customStyles[0]);
                GUI.Label(new Rect(x+10+210,80/((sd != "0")?((Screen.width-400)/800.0f):1),140,30),"Designed by",GUI.skin.customStyles[0]);
                GUI.Label(new Rect(x+10+370,80/((sd != "0")?((Screen.width-400)/800.0f):1),50,30),"Tool",GUI.skin.customStyles[0]);
                GUI.Label(new Rect(x+10+430,80/((sd != "0")?((Screen.width-400)/800.0f):1),100,30),"Submitted",GUI.skin.customStyles[0]);
                GUI.Label(new Rect(x+10+530,80/((sd != "0")?((Screen.width-400)/800.0f):1),70,30),"Average Rating",GUI.skin.customStyles[0]);
                GUI.Label(new Rect(x+10+620,80/((sd != "0")?((Screen.width-400)/800.0f):1),80,30),"Difficulty",GUI.skin.customStyles[0]);
                GUI.Label(new Rect(x+10+720,80/((sd != "0")?((Screen.width-400)/800.0f):1),80,30),"# of Ratings",GUI.skin.customStyles[0]);
                
                scrollVector2 = GUI.BeginScrollView(//begin scrolling list
                        new Rect(x,120f/((sd != "0")?((Screen.width-400)/800.0f):1),855,(Screen.height-150)/((sd != "0")?((Screen.width-400)/800.0f):1)),scrollVector2,
                        new Rect(0,0,825,65*lvs.Length-65));

                int h = 10; int v = 0; int r = -1;
                // Entries of length 0 or 1 are skipped. r counts only the drawn rows, so lvIndex
                // is the position among shown rows, not in lvs.
                foreach (string lev in lvs) if (lev.Length > 1) {
                    r++;
                    // Each result row is tab-separated and read by position: 0 name, 1 id (also
                    // the save file name), 2 rating, 3 rating count, 4 submitted, 5 designer, 6
                    // tool icon index, 7 difficulty. A row with fewer than 8 fields makes the
                    // indexing below throw.
                    string[] li = lev.Split("\t"[0]);
                    if (GUI.Button(new Rect(h,v,800,60),"")) { //load the level on request
                        sounds.PlayOneShot(buttonS,sfVol);
                        ps.levelN = li[0];
                        ps.lvID = int.Parse(li[1]);
                        ps.lvIndex = r;
                        StartCoroutine(ps.loadLv());
                    }

                    GUI.Label(new Rect(h+10,v,200,60),li[0],GUI.skin.customStyles[0]); //level name
                    GUI.Label(new Rect(h+210,v,150,60),li[5],GUI.skin.customStyles[0]); //designed by name
                    GUI.Label(new Rect(h+430,v,100,60),li[4],GUI.skin.customStyles[0]); //date submitted

                    // The parsed value indexes tools directly, so it must lie from 0 to
                    // tools.Length-1.
                    int rt = int.Parse(li[6]);
                    GUI.Label(new Rect(h+365,v,50,60),tools[rt],GUI.skin.customStyles[5]); //icon for recommended tool

                    d = Application.dataPath + "/uData/Saves/World10/"+li[1]; //icon for if level has been played or not
                    if (File.Exists(d)) {
                        GUI.Label(new Rect(h+810,v,10,55),"√",GUI.skin.customStyles[1]);
                        sd = File.ReadAllText(d);
                        dd = int.Parse(sd.Substring(0,1));
                    }

                    // Parsed with the invariant culture so a value like "3.5" reads the same on
                    // machines whose decimal separator is a comma.
                    float ra = float.Parse(li[2], System.Globalization.CultureInfo.InvariantCulture);
                    int ct = int.Parse(li[3]);
                    float diff = float.Parse(li[7], System.Globalization.CultureInfo.InvariantCulture);

                    string r1;
                    string r2;
                    if (ct > 0) {
                        // Server values are halved to show out of 5, e.g. 7 becomes "3.5". With no
                        // ratings (ct 0) both show "-".
                        r1=(ra/2).ToString("#.0");
                        r2=(diff/2).ToString("#.0");
                    }else{
                        r1="-";
                        r2="-";
                    }

                    //average rating
                    GUI.Label(new Rect(h+530,v,80,60),r1+"/5",GUI.skin.customStyles[5]);
                    //difficulty rating
                    GUI.Label(new Rect(h+620,v,80,60),r2+"/5",GUI.skin.customStyles[5]);
                    //number of ratings
                    GUI.Label(new Rect(h+720,v,70,60),li[3],GUI.skin.customStyles[4]);
                    v += 65; //go down a line for each level result
                }
                // The server's empty answer is taken to be a single entry shorter than 2
                // characters.
                if (lvs.Length == 1 && lvs[0].Length < 2) GUI.Label(new Rect(350,120,100,25),"No Results Found"); //say no results if no results
                GUI.EndScrollView();

                // Restores the unscaled matrix so the search controls keep their normal size.
                GUI.matrix = me;

                //draw search options
                x = (int) (menuCo.x+Screen.width*2);
                int y = 260;
                GUI.Label(new Rect(x+10,y+5,185,50),"Search",GUI.skin.customStyles[5]);
                GUI.Label(new Rect(x+20,y+33,80,30),"Level: ");
                sNm = GUI.TextField(new Rect(x+95,y+30,95,30),sNm);
                GUI.Label(new Rect(x+20,y+68,80,30),"Designer:");
                sDes = GUI.TextField(new Rect(x+95,y+65,95,30),sDes);
                s1Sel.popDownMenu(new Vector2(x+20,y+110));
                s2Sel.popDownMenu(new Vector2(x+60,y+145));
                toolSel.popDownMenu(new Vector2(x+20,y+180));
                if (GUI.Button(new Rect(menuCo.x+Screen.width*2+55,y+235,80,25),"Search")) {
                    StartCoroutine(ps.advancedSearch(toolSel.getVal(),sDes,sNm,s1Sel.getVal(),s2Sel.getVal()));
                    StartCoroutine(ps.numAdv());
                    loading = true;
                }
            }
        }
        if (menu == 3) { //sound settings menu
            GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-90,400,250),""); //draw box
            GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-90,400,250),""); //draw box
            GUI.Label(new Rect(Screen.width/2-190,Screen.height/2-65,80,50),"Sound"); //draw labels
            GUI.Label(new Rect(Screen.width/2-190,Screen.height/2-20,80,50),"Music");
            // Cleared first so GUI.changed reports only these two sliders.
            GUI.changed = false;
            sfVol = GUI.HorizontalSlider(new Rect(Screen.width/2-100,Screen.height/2-60,200,30),sfVol,0,1); //draw sliders
            mVol = GUI.HorizontalSlider(new Rect(Screen.width/2-100,Screen.height/2-15,200,30),mVol,0,1);
            if (GUI.changed) { //change sounds if so
                music.volume = mVol;
                introM.volume = mVol;
                sounds.volume = sfVol;
            }
            ps.inv = GUI.Toggle(new Rect(Screen.width/2-80,Screen.height/2+70,200,30),ps.inv,"  Inverted Rockets "); //toggle inverted rockets
            GUI.Label(new Rect(Screen.width/2+115,Screen.height/2-65,80,50),(sfVol*100).ToString("##")); //draw volume amount %'s
            GUI.Label(new Rect(Screen.width/2+115,Screen.height/2-20,80,50),(mVol*100).ToString("##"));
            GUI.Label(new Rect(Screen.width/2-190,Screen.height/2+25,100,50),"Slide Sensitivity"); //see above
            GUI.changed = false;
            // Sensitivity runs from 0.5 to 2, saved as 50–200.
            mouseMult = GUI.HorizontalSlider(new Rect(Screen.width/2-100,Screen.height/2+30,200,30),mouseMult,0.5f,2);
            GUI.Label(new Rect(Screen.width/2+115,Screen.height/2+25,80,50),(mouseMult*100).ToString("##")+" %");
            if (GUI.Button(new Rect(Screen.width/2-85,Screen.height/2+110,80,30),"Confirm")) { //save options, go back to where the menu was
                // Saved as whole percentages, truncated, e.g. 0.456 becomes 45.
                ps.soundVol = (int)(sfVol*100);
                ps.musicVol = (int)(mVol*100);
                ps.mmult = (int)(mouseMult*100);
                ps.saveOpts();
                moveMenu(ps.world,oldM);
                sounds.PlayOneShot(buttonS,sfVol);
            }
            if (GUI.Button(new Rect(Screen.width/2+5,Screen.height/2+110,80,30),"Cancel")) { //reset setting and return to last menu
                // Reverts the sliders and live volumes to the last saved values.
                sfVol = ps.soundVol/100.0f;
                mVol = ps.musicVol/100.0f;
                mouseMult = ps.mmult/100.0f;
                music.volume = mVol;
                introM.volume = mVol;
                sounds.volume = sfVol;
                moveMenu(ps.world,oldM);
                sounds.PlayOneShot(buttonS,sfVol);
            }
            if (GUI.Button(new Rect(Screen.width/2-40,Screen.height/2+170,80,30),"Credits")) { //see credits
                creditsY = Screen.height+20;
                moveMenu(ps.world,5);
                sounds.PlayOneShot(buttonS,sfVol);
            }
        }else if (menu == 5) { //roll credits text by 0.5 each frame and draw it
            GUI.BeginGroup(new Rect(140,creditsY,500,1000));
            GUI.Label (new Rect(10,10,480,980),creditsStr,GUI.skin.customStyles[0]);
            GUI.EndGroup();
            // OnGUI runs several times per frame, so the scroll steps only on Repaint, 0.5 per
            // frame, and stops at -930.
            if (Event.current.type == EventType.Repaint && creditsY > -930) creditsY -= 0.5f;
        }else if (menu == 6) { //ingame menu

        }
        if (loading) { //if loading then draw that things loading
            GUI.color = new Color(1,1,1,1);
            GUI.Label(new Rect(Screen.width/2-100,Screen.height/2-40,200,80),"LOADING...",GUI.skin.customStyles[2]);
        }
        GUI.color = old; //reset to old color
    }

    public void  buttonHandler (int i) { //menu selector thing, kinda fancy what is happening here tbh
         switch (i) { //flow options
            case 0: //exit button
                sounds.PlayOneShot(buttonS,sfVol); 
                Application.Quit();
                break;
            case 1: //options
                moveMenu(ps.world,3);
                sounds.PlayOneShot(buttonS,sfVol);
                break;
            case 2: //see credits
                creditsY = Screen.height+20;
                moveMenu(ps.world,5);
                sounds.PlayOneShot(buttonS,sfVol);
                break;
            case 3: //see intro/credts cutscene
                sounds.PlayOneShot(buttonS,sfVol);
                ps.cutScene = 0;
                cutReq = true;
                fade.fOut();
                break;
            case 4: //online mode
                sounds.PlayOneShot(buttonS,sfVol); 
                moveMenu(10,2);
                break;
            case 5: //edit mode
                sounds.PlayOneShot(buttonS,sfVol); 
                ps.edit = true;
                moveMenu(9,2);
                break;
            case 6: //back to classic game
                sounds.PlayOneShot(buttonS,sfVol); 
                ps.edit = false;
                // Worlds 9 and 10 are the editor and online, so the classic game restarts at
                // planet 0.
                if (ps.world > 8) ps.world = 0; //if >8 then go to first level
                moveMenu(ps.world,1);
                break;
            case 7:
                if (ps.world == 9) { //go to the next page of results
                    cpage++;
                    pgS.pgUp();
                    checkScArrs(9);
                    scrollVector = Vector2.zero;
                }else if (ps.world == 10) { //go to next page of online search results
                    loading = true;
                    StartCoroutine(ps.loadNextPage());
                    scrollVector2 = Vector2.zero;
                    pgS.pgUp();
                    checkScArrs(10);
                }
                break;
            case 8: //go to the last page of results
                if (ps.world == 9) {
                    cpage--;
                    pgS.pgDn();
                    checkScArrs(9);
                    scrollVector = Vector2.zero;
                }else if (ps.world == 10) { //go to the last page of online search results
                    loading = true;
                    StartCoroutine(ps.loadPrevPage());
                    scrollVector2 = Vector2.zero;
                    checkScArrs(10);
                    pgS.pgDn();
                }
                break;
            case 9: //go to the next clasic level
                if (ps.world < 8) if (ps.world <  ps.saveData[9] || ps.admin) {
                        sounds.PlayOneShot(buttonS,sfVol);
                        moveMenu(ps.world+1,1);
                }
                break;
            case 10: //go to the last classic level
                sounds.PlayOneShot(buttonS,sfVol); 
                moveMenu(ps.world-1,1);
                break;
            case 11: //return to menu from planet selection
                sounds.PlayOneShot(buttonS,sfVol); 
                moveMenu(ps.world,0);
                break;
            case 12: //return to planet selection from edit option
                sounds.PlayOneShot(buttonS,sfVol); 
                moveMenu(ps.world,0);
                break;
            case 13: //return to menu from beta 'congrats'
                sounds.PlayOneShot(buttonS,sfVol); 
                fade.fOut();
                betaReq = true;
                break;
            // Codes 20 and up pick planet i-20, e.g. 23 gives planet 3. Codes 14–19 do nothing.
            default: //if >19 then go to the planet in the buttonHandler variable
                if (i >= 20) { 
                    sounds.PlayOneShot(buttonS,sfVol);
                    moveMenu(i-20,1);
                }
                break;
        }
    }

    //move the camera and hide necessary options while moving the menu correctly
    public void  moveMenu (int worldN,int menuN) {   
        orbits.getTrack();
        levSel.hide();
        iwin.hide();
        pgS.hide();
        delete = false;
        // The back button shows only for the editor (9) or online (10) worlds off the main menu,
        // and never in beta.
        if ((worldN == 9 || worldN == 10) && menuN != 0 && !beta) b2menu.show(); else b2menu.hide();

        // Menu codes: 0 main, 1 planet view, 2 level select (editor or online for worlds 9 and
        // 10), 3 options, 5 credits, 6 in-game. World 12 is the beta message.
        if (menuN == 1 && worldN < 9) { //level/planet select page for normal planets
            titlesc.goUp(); //moves title up
            fadePt.fTo(0.45f); //fades the background darker depending on the planet for planet settings
            checkScArrs(worldN);
            // Slide goals: (-W,0) main menu, (0,0) editor, (-2W,0) online, (-W,-H) planet view.
            goal = new Vector2(-Screen.width,-Screen.height); //set menu handler to go off the left side of the screen down a bit 
            camSc.setTar(new Vector3(0,0,-50),new Vector3(0,0,0)); //set camera target
            iwin.show(); //show infowin
            iwin.setP(ps.world,worldN); 
            iwin.loadInfo(ps.saveData[worldN]);
            iwin.pname = worldNames[worldN];
            for (int i = 0; i < 9; i++) if (i != worldN) { //highlight ring and have it spin
                    if (!worldRings[i].showN) worldRings[i].show();
                    worldRings[i].unhighlight();
            }else worldRings[i].highlight();
            // Buttons follow the ring radius here and a twentieth of it when zoomed in below.
            planetButtonsT.scale(worldRings[worldN].r); //scale the orbit buttons to correctly move with the ring
            planetButtonsT.goHome();
            wbSel.goal = worldButtons[worldN].showPos;
            // A planet button shows only up to the unlocked index in saveData[9], or all of them
            // when admin.
            for (int i = 0; i < 9; i++) if (i > ps.saveData[9] && !ps.admin) worldButtons[i].hide(); else worldButtons[i].show(); //show buttons that are in reach
        }else if (menuN == 2 && worldN < 9) { //level select page for normal planets
            checkScArrs(worldN);
            fadePt.fTo(0.45f);
            // Places the level grid at the camera target's x and y with z set to 0.
            levSel.transform.position = camSc.target + new Vector3(0,0,-camSc.target.z);
            levSel.setStars(worldN);
            planetButtonsT.scale(worldRings[worldN].r/20.0f); //scale the orbit buttons to correctly move when planet is zoomed in
            planetButtonsT.targetR(worldRings[worldN].r);
            for (int i = 0; i < 9; i++) worldRings[i].disable(); //have the rings disappear
            wbSel.goal = worldButtons[worldN].showPos;
        }else if (menuN == 2 && worldN == 9) { //activated edit level by the level editor
            // Entering the editor turns admin on, which also lifts the planet unlock limits for
            // the rest of the session.
            ps.admin = true; //auto sets admin to true, so you can see the planets offscreen
            fadePt.fTo(0.5f);
            titlesc.goRight(); //have the title slide down the correct direction
            goal = new Vector2(0,0);
            pgS.show();
            checkScArrs(9);
            camSc.setTar(new Vector3(0,10,-50),new Vector3(0,0,0));
            camSc.insta();
            
        }else if (menuN == 2 && worldN == 10) { //online search select
            fadePt.fTo(0.5f);
            titlesc.goLeft();
            pgS.show();
            checkScArrs(10);
            goal = new Vector2(-Screen.width*2,0);
            camSc.setTar(new Vector3(0,10,-50),new Vector3(0,0,0));
            camSc.insta();
            // The top list is fetched only on the first visit, while lvs is empty. lvs must
            // already be non-null.
            if (lvs.Length == 0) {
                lvs = ps.getLvs(0);
                ps.numLvs = ps.totLvs;
            }
            
        }else if (menuN == 0) { //go back to menu
            fadePt.fIn();
            titlesc.goCenter();
            goal = new Vector2(-Screen.width,0);
            camSc.setTar(new Vector3(0,10,-50),new Vector3(0,0,0));
            for (int i = 0; i < 9; i++) worldRings[i].disable(); //disable world rings
        } else if (menuN == 3 || menuN == 5) {
            camSc.setTar(new Vector3(-15,0,-50),new Vector3(0,0,0));
            // Coming from options (3) keeps the earlier oldM, so Confirm or Cancel still returns
            // to the menu before options.
            if (menu != 3) oldM = menu; //save the last menu

        }else if (menuN == 6) {
            goal = new Vector2(-Screen.width,Screen.height);
            camSc.setTar(new Vector3(0,20,-50),new Vector3(0,0,0));
        }else if (menuN == 2 && worldN == 12) { //activated beta level select, which will always be the last level
            checkScArrs(worldN);
            fadePt.fTo(0.45f);
            fadePt.dark = false;
            titlesc.insta();
            goal = new Vector2(-Screen.width,-Screen.height);
            camSc.setTar(new Vector3(0,0,-50),new Vector3(0,0,0));
            levSel.transform.position = camSc.target + new Vector3(0,0,-camSc.target.z);
            levSel.setStars(worldN);
        }else if (menuN == 1 && worldN == 12) {
            fade.fOut();
            checkScArrs(worldN);
            titlesc.insta();
            goal = new Vector2(-Screen.width,-Screen.height);
            camSc.setTar(new Vector3(0,0,-50),new Vector3(0,0,0));
            levSel.transform.position = camSc.target + new Vector3(0,0,-camSc.target.z);
            levSel.setStars(worldN);
        }
        // menu and world are assigned last, so the branches above still read the previous menu and
        // world.
        camSc.settled = false;
        menu = menuN; //set menu int
        ps.world = worldN; //set world int
    }

    public void  b2mStart () { //move the back to menu button to the correect spot according to the camera, half sizes and all
        Vector2 c = Camera.main.WorldToScreenPoint(this.transform.position);
        Vector2 e = Camera.main.WorldToScreenPoint(this.transform.position+new Vector3(0,1,0));
        // d is the pixel length of one world unit at this object's depth.
        float d = (c-e).magnitude;
        // Places the button 0.7d from the left and 0.9d below the top, 3 units in front of the
        // camera.
        Vector2 ta = Camera.main.ScreenToWorldPoint(new Vector3(d*0.7f,Screen.height-d*0.9f,3));
        // Offsets keep the spot as if the camera sat at x 0, y 10.
        if (Camera.main.transform.position.x != 0 ) ta.x -= Camera.main.transform.position.x;
        if (Camera.main.transform.position.y != 10)   ta.y += (10-Camera.main.transform.position.y);
        b2menu.transform.position = ta;
        Vector3 temp = b2menu.transform.position;
        temp.z = 5;
        b2menu.transform.position = temp;
        b2menu.showPos = b2menu.transform.position;
        // Hiding moves the button 10 units up from its shown spot.
        b2menu.hidePos = b2menu.showPos + new Vector3(0,10,0);
        b2menu.hide();

        if (beta) {
            b2menu2.transform.position = ta+new Vector2(-20,-50);
            Vector3 temp2 = b2menu2.transform.position;
            temp2.z = 5;
            b2menu2.transform.position = temp2;
        } else {
            b2menu2.transform.position = ta+new Vector2(0,-10);
            Vector3 temp3 = b2menu2.transform.position;
            temp3.z = 5;
            b2menu2.transform.position = temp3;
        }
    }

    public void  selP () { //go to selected planet
        sounds.PlayOneShot(buttonS,sfVol); 
        moveMenu(ps.world,2);
    }

    public void  arrowPos () { //move arrows to correct spot where it is now

    }
    
    public void  checkScArrs (int world) { //if its the last planet or there are no more levels, then reveal arrows or arrow sides
        if (world == 9) {
            // The down arrow shows while entries remain past this page, e.g. 45 levels on page 1:
            // 40 < 45, so it shows.
            if ((cpage+1)*20 < levels.Count) pgS.showDn(); else pgS.hideDn();
            if (cpage > 0) pgS.showUp(); else pgS.hideUp();
        }else if (world == 10) {
            // Online paging asks PassScript whether further pages exist.
            if (ps.nextPage()) pgS.showDn(); else pgS.hideDn();
            if (ps.prevPage()) pgS.showUp(); else pgS.hideUp();
        }
        if (world > 0) prevAr.show(); else prevAr.hide();
        // The next arrow follows the same unlock rule as the right arrow key.
        if (world < 8 && (world <  ps.saveData[9] || ps.admin)) nextAr.show(); else nextAr.hide();
    }
}
