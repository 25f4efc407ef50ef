/*
 * Checks a server for game updates, downloads each listed patch archive, applies it to the game's
 * data folder, and then shows a terms screen and launches the game. Start locates the game folders
 * and starts checkVersion, which runs applyAllPatches once for each downloaded archive.
 * applyAllPatches unzips the archive, writes binary deltas into a temporary folder, adds, removes
 * and moves files, and then renames the game folder to the new version. Because rename moves the
 * folder that gameDPath and appPath point into, setupPaths must run again before the next archive.
 * OnGUI reads the shared fields output, patchProg, done and requireAcceptance every frame to draw
 * progress, the changelog button and the accept/decline prompt.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System;
using System.IO;
using System.Diagnostics;
using BsDiff;
using Debug = UnityEngine.Debug;

public class PatchApplier : MonoBehaviour {

	/// <summary>
	/// Holds delta-patched files until movePatchedFiles copies them into the game data folder.
	/// </summary>
	string tmpPath;
	string gameDPath;
	/// <summary>
	/// Folder the downloaded archive is unzipped into; it holds the .patch, .add and .rem files.
	/// </summary>
	string patches;
	string touData;
	public TextAsset EULA;
	public TextAsset TOU;
	GUIContent disp;
	
	public GUISkin skinn;
	Vector2 scroll;
	
	/// <summary>
	/// 0 when a .app bundle was found, 1 for an .exe, 2 for an .x86; chooses how openGame launches
	/// and which prefix rename uses.
	/// </summary>
	int OS;
	
    WWW zip;
	string output;
	/// <summary>
	/// Set once checking or patching has ended, whether it succeeded, failed or was skipped;
	/// switches OnGUI from progress display to the Launch button.
	/// </summary>
	public bool done;
	/// <summary>
	/// Set only when the server listed at least one patch; enables the changelog button.
	/// </summary>
	bool patched;
	bool accepted;
	bool declined;
	public bool requireAcceptance;
	
	int patchesNum;
	int curPatch;
	
	/// <summary>
	/// Fraction from 0 to 1 that scales the progress bar width.
	/// </summary>
	float patchProg;
	string appPath;
	
	void Start()
	{
		done = false;
		patched = false;
		requireAcceptance = false;
		scroll = Vector2.zero;
		
		disp = new GUIContent();

		patchProg = 0;
		
		if(Application.isEditor)
		{
			tmpPath = "../../../../../Desktop/LWSPatchingA/Tmp/";
			gameDPath="../../../../../Desktop/LWSPatchingA/Game/Mac_0.7.9.9.app/Contents/Data/";
			patches = "../../../../../Desktop/LWSPatchingA/Patch/";
			touData = string.Empty;
			appPath = "../../../../../Desktop/LWSPatchingA/Game/Mac_0.7.9.9.app/Contents/MacOS/Luna's Wandering Stars";
		}else{
			tmpPath = Application.dataPath+"/Tmp/";
			patches = Application.dataPath+"/Patch/";
			
			// Bundle layout two levels up: the first .app folder wins, and the data folder sits
			// inside its Contents.
			if(System.IO.Directory.Exists(Application.dataPath+"/../../Game/"))
			{
				DirectoryInfo dir = new DirectoryInfo(Application.dataPath+"/../../Game/");
				DirectoryInfo[] info = dir.GetDirectories("*.app");
			
				if(info.Length > 0) { OS = 0; gameDPath = info[0].FullName+"/Contents/Data/"; appPath=info[0].FullName; touData = "../"; }
				else
				{
					// Indexing info[0] requires at least one *_Data folder here.
					dir = new DirectoryInfo(Application.dataPath+"/Game/");
					FileInfo[]  infoF = dir.GetFiles("*.exe");

					info = dir.GetDirectories("*_Data");
					gameDPath = info[0].FullName+"/";		
					
					touData = string.Empty;
					
					// An .exe stores its full path as OS 1; otherwise the first .x86 is used as OS
					// 2 and only its file name is kept, which openGame hands to the launch script.
					if(infoF.Length > 0) { OS = 1; appPath = infoF[0].FullName; }
					else {infoF = dir.GetFiles("*.x86");	OS = 2; appPath = infoF[0].Name;	}	
				}
			}else{
				DirectoryInfo dir = new DirectoryInfo(Application.dataPath+"/Game/");
				FileInfo[]  infoF = dir.GetFiles("*.exe");
				
				DirectoryInfo[] info = dir.GetDirectories("*_Data");
				
				gameDPath = info[0].FullName+"/";
				
				touData = string.Empty;
				if(infoF.Length > 0) { OS = 1; appPath = infoF[0].FullName; }
				else {infoF = dir.GetFiles("*.x86");	OS = 2; appPath = infoF[0].Name;		}	
			}
		}
		
		output = string.Empty;
		
		//Checks if initial config files are present
		if(File.Exists(Application.dataPath+"runLog"))
			accepted = File.ReadAllText(Application.dataPath+"runLog") == "InitialConfigSuccessful";
			
		// Started after accepted is read, because checkVersion skips the server for an unaccepted
		// first run of the bundle layout.
		StartCoroutine( checkVersion());
	}

    /// <summary>
    /// Repeats Start's path discovery; checkVersion calls it after each archive so later patches
    /// target the renamed folder.
    /// </summary>
    void setupPaths()
    {
        if(Application.isEditor)
		{
			tmpPath = "../../../../../Desktop/LWSPatchingA/Tmp/";
			gameDPath="../../../../../Desktop/LWSPatchingA/Game/Mac_0.7.9.9.app/Contents/Data/";
			patches = "../../../../../Desktop/LWSPatchingA/Patch/";
			touData = string.Empty;
			appPath = "../../../../../Desktop/LWSPatchingA/Game/Mac_0.7.9.9.app/Contents/MacOS/Luna's Wandering Stars";
		}else{
			tmpPath = Application.dataPath+"/Tmp/";
			patches = Application.dataPath+"/Patch/";
			
			if(System.IO.Directory.Exists(Application.dataPath+"/../../Game/"))
			{
				DirectoryInfo dir = new DirectoryInfo(Application.dataPath+"/../../Game/");
				DirectoryInfo[] info = dir.GetDirectories("*.app");
			
				if(info.Length > 0) { OS = 0; gameDPath = info[0].FullName+"/Contents/Data/"; appPath=info[0].FullName; touData = "../"; }
				else
				{
					dir = new DirectoryInfo(Application.dataPath+"/Game/");
					FileInfo[]  infoF = dir.GetFiles("*.exe");

					info = dir.GetDirectories("*_Data");
					gameDPath = info[0].FullName+"/";		
					
					touData = string.Empty;
					
					if(infoF.Length > 0) { OS = 1; appPath = infoF[0].FullName; }
					else {infoF = dir.GetFiles("*.x86");	OS = 2; appPath = infoF[0].Name;	}	
				}
			}else{
				DirectoryInfo dir = new DirectoryInfo(Application.dataPath+"/Game/");
				FileInfo[]  infoF = dir.GetFiles("*.exe");
				
				DirectoryInfo[] info = dir.GetDirectories("*_Data");
				
				gameDPath = info[0].FullName+"/";
				
				touData = string.Empty;
				if(infoF.Length > 0) { OS = 1; appPath = infoF[0].FullName; }
				else {infoF = dir.GetFiles("*.x86");	OS = 2; appPath = infoF[0].Name;		}	
			}
		}
    }
	
	void OnGUI()
	{
        GUI.skin = skinn; //sets skin
		
		GUI.Label(new Rect(20, 110, 600, 40), "Status : " + output); //Debug/information output
		
        if (!done)
        {
            GUI.Label(new Rect(20, 80, 160, 30), "Patch " + curPatch + " of " + patchesNum);
		
			// Bar width is 600 times progress, e.g. 0.5 gives a 300 px bar.
			if(patchProg > 0f)
				GUI.Box(new Rect(20, 160, 600 * patchProg, 30), string.Empty);
		}
		
		//If an update was attempted, display change logs
		if(patched && !requireAcceptance && GUI.Button(new Rect(10, 390, 300, 60), "What's New?\n<size=14>Read the changelog for this patch!</size>"))
			Application.OpenURL("http://www.gamestudio.example/games/lunaswanderingstars/updates.html");
		
		if(done)
		{
            if (!requireAcceptance)
            {
                if (GUI.Button(new Rect(530, 390, 100, 60), "Launch!"))
                {
                    if (!accepted)  //First time opening this game
                    {
                        StartCoroutine(AwaitAccept());

                    }else{
                        //Launches game
                        openGame();
                    }
                }
            }else{
            	
            	// Measures the terms text wrapped at 575 px so the scroll view's content area is
            	// tall enough to scroll through all of it.
            	int height = (int)  GUI.skin.label.CalcHeight(disp, 575);
            	scroll = GUI.BeginScrollView(new Rect(20,160,600,260), scroll, new Rect(0, 0, 580, height+50));
                GUI.Label(new Rect(5,0, 575,height+40), disp);
                GUI.EndScrollView();
                
            	
                // These flags are polled by AwaitAccept, which ends its wait on either one.
                if (GUI.Button(new Rect(Screen.width / 2f - 120, 425, 90, 50), "Accept"))
                {
                    accepted = true;
                    output = "Terms Accepted!";
                }

                if (GUI.Button(new Rect(Screen.width / 2f + 30, 425, 90, 50), "Decline"))
                {
                    declined = true;
                    output = "Please Accept the terms!";
                }
            }
		}
	}

    /// <summary>
    /// Polls once per frame. Declining clears requireAcceptance so the Launch button returns
    /// without anything being written. Accepting writes the runLog marker that Start reads on the
    /// next run to skip this prompt.
    /// </summary>
    IEnumerator AwaitAccept() //Waits for the player to accept the Terms Of Use
    {
        accepted = false; declined = false; requireAcceptance = true;

        output = "Accepting Terms";

        disp.text = EULA.text;
		  

        while (!accepted && !declined) { yield return null; }

        if (declined)
        {
            requireAcceptance = false;
            yield break;
        }
        File.WriteAllText(Application.dataPath + "runLog", "InitialConfigSuccessful");
        
        if (File.Exists(appPath))
        {
        	string path = appPath;
        	
        	// Long paths show only the part from index 50 on; a 70-character path displays its
        	// last 20 characters.
        	if(appPath.Length > 50)
        		path = appPath.Substring(50,appPath.Length-50);
        	
            output = "Opening Game :\n" + path;
        }else{
            output = "appPath is wrong";
        }

        openGame();
    }

    void openGame()
    {
    		
    	// OS 0 and 1 start appPath directly. OS 2 runs launch.sh from the folder above the data
    	// folder. The patcher quits in both cases.
    	string path = appPath;
        
        
    	if(appPath.Length > 50)
        	path = appPath.Substring(50,appPath.Length-50);
        	
       	output = "Opening Game :\n" + path;
        
        if(OS != 2)
        {
        	Process.Start(appPath);        	
        	Application.Quit();
        }else{
            Process runner = new Process();
            runner.StartInfo.FileName = gameDPath + "../launch.sh";
            Debug.Log(runner.StartInfo.FileName);
            // Passes appPath as one double-quoted argument with backslashes and quotes escaped,
            // e.g. a"b becomes "a\"b".
            runner.StartInfo.Arguments = "\""+appPath.Replace("\\", "\\\\").Replace("\"", "\\\"")+"\"";
            runner.StartInfo.WorkingDirectory = gameDPath + "/..";
            runner.Start();
            Application.Quit();
        }
    }

	/// <summary>
	/// Progress budget: 0.1 after unzipping, 0.6 shared over the .patch files, 0.1 after adds, 0.1
	/// after removals, then 1. With three patch files each step is 0.2, giving 0.3, 0.5, 0.7, then
	/// 0.8, 0.9 and 1. Deltas run first because they read the old files before adds, removals and
	/// moves change the folder.
	/// </summary>
	IEnumerator applyAllPatches() //Goes through every file and applies the applicable delta data
	{
		yield return StartCoroutine(unzipPatches());
		
		patchProg = 0.1f;
		
		if (!Directory.Exists(tmpPath))
		{
	    	Directory.CreateDirectory(tmpPath);
		}
      
   		System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(patches);
    	System.IO.FileInfo[] files = dir.GetFiles("*.patch");
        // With zero patch files this float division gives infinity, but the loop then never uses
        // it.
        float dp = 0.6f / files.Length;
    	for(int i = 0; i < files.Length; i++)
    	{
            patchProg += dp;
            output = "Patching "+files[i].Name+" ...\n";
            yield return StartCoroutine( apply(files[i].Name));
        }
        
        output = "Adding Files\n";
        // Yielding a frame lets OnGUI draw the new status before the file copies run.
        yield return 0;
        
        addNewFiles();
        
        patchProg += 0.1f;
        output = "Removing Files\n";
        yield return 0;
        remFiles();

        patchProg += 0.1f;
        output = "Finishing up\n";
        yield return StartCoroutine( movePatchedFiles() );
        
        // Runs after the move so the version text read from patch.ver is the one the copies left
        // behind.
        rename();
        clearPatches();
        
        patchProg = 1;
	}
	
	IEnumerator unzipPatches() //unzips patch into directory
	{
        if (!Directory.Exists(patches))
        {
            Directory.CreateDirectory(patches);
        }
        // Yields one frame before decompressing so the status can be drawn; the callback then
        // reports each file name.
        yield return 0;
        Zipper.DecompressToDirectory(Application.dataPath+"/patchfile.patch", patches,         
        
			delegate(String fileName)
        	{
            	 output = "Decompressing "+fileName+"...";
        	}
		);
	}

	IEnumerator checkVersion()
	{
	
        // An unaccepted bundle-layout run skips the server entirely; done shows Launch, which
        // leads to the terms prompt.
        if (OS == 0 && !accepted)
        {
            output = "Preliminary launch!";
            Debug.Log("First open");
            done = true;
			yield break;
        }
		
        output = "Checking for updates...\nVersion: "+File.ReadAllText(gameDPath+"patch.ver");
		WWWForm info = new WWWForm();
			// Posts the version text and the OS code so the server can choose patches.
			info.AddField("version", File.ReadAllText(gameDPath+"patch.ver"));
			Debug.Log(File.ReadAllText(gameDPath+"patch.ver"));
			Debug.Log(OS);
			info.AddField("OS", OS);
		WWW get = new WWW("http://gamestudio.example/scripts/verCheck.php", info);
		
		yield return get;
		
		if (!string.IsNullOrEmpty(get.error)) {
			output = "Could not connect to server.\nConnect to the server for free updates and patches.";
			Debug.Log("Got server Error");
			done = true;
			yield break;
    	} 
    	Debug.Log(get.text);
    	// One patch per line; empty lines are dropped.
    	string[] urls = get.text.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		
    	patchesNum = urls.Length;
    	// A first line of length 0 or 1 counts as no updates.
    	if (patchesNum == 0 || urls[0].Length <= 1)
    	{
    		output = "Up to date!";
    		Debug.Log("No patches found");
    		done = true;
    		yield break;
    	}
    	
    	patched = true;
    	for(int k = 0; k < patchesNum; k++)
    	{
    		curPatch = k + 1;
            // Drops the first three characters of the line and appends the rest to the server
            // base, e.g. "abcpatches/a.zip" gives base + "patches/a.zip".
            string zipUrl = "http://gamestudio.example/" + urls[k].Substring(3, urls[k].Length - 3);
        
        	zip = new WWW(zipUrl);        
        
       	 	output = "Downloading patch...";
       		yield return zip;
        	
        	// A failed download stops the loop; archives applied earlier stay applied.
        	if (!string.IsNullOrEmpty(zip.error)) {
        		output = "Could not download patch " + curPatch + ".\nConnect to the server for free updates and patches.";
        		done = true;
        		yield break;
        	}
        	
        	byte[] data = zip.bytes;
        
        	// Every archive is written to the same file, overwriting the previous one.
        	File.WriteAllBytes(Application.dataPath + "/patchfile.patch", data);
        
        	output = "Beginning patching...";
        	yield return StartCoroutine(applyAllPatches());
            setupPaths();
        	yield return null;
        }

        output = "Up to Date!";
		done = true;
	}
	
	/// <summary>
	/// Patch names encode target paths: "$$&amp;&amp;" becomes "..", "$&amp;#$" becomes "/", and
	/// ".patch" is dropped. For example, "sub$&amp;#$level0.patch" patches gameDPath + "sub/level0"
	/// but writes to tmpPath under the still-encoded name, which movePatchedFiles decodes later.
	/// The local stream named output hides the status field inside this method.
	/// </summary>
	IEnumerator apply(string patch) //converts old data into new data using the patch file
	{
        string patchFile = patches + patch;

        string newFile = tmpPath + patch;
        patch = patch.Replace("$$&&", "..").Replace("$&#$", "/").Replace(".patch", string.Empty);

		string oldFile = gameDPath + patch;
		using (var input = new FileStream(oldFile, FileMode.Open, FileAccess.Read, FileShare.Read))
		using (var output = new FileStream(newFile, FileMode.Create))
		yield return StartCoroutine( BinaryPatchUtility.Apply(input, () => new FileStream(patchFile, FileMode.Open, FileAccess.Read, FileShare.Read), output));
	}

	/// <summary>
	/// Each .add file overwrites its decoded target path in the game data folder.
	/// </summary>
	void addNewFiles()//Copies new files into game
	{
        DirectoryInfo dir = new DirectoryInfo(patches);
        FileInfo[] files = dir.GetFiles("*.add");


        for (int i = 0; i < files.Length; i++)
        {
            File.Copy(patches + files[i].Name, gameDPath +
                files[i].Name.Replace("$$&&","..").Replace("$&#$", "/")
                             .Replace(".add", string.Empty), true);
        }
	}
	
	/// <summary>
	/// Only the first .rem file is read. Each newline-separated entry has "$$&amp;&amp;" replaced
	/// with ".." and is joined to gameDPath; entries that don't exist as files are skipped.
	/// </summary>
	void remFiles()//deletes unused files
	{
        DirectoryInfo dir = new DirectoryInfo(patches);
        FileInfo[] files = dir.GetFiles("*.rem");
        if (files.Length == 0) return;

        string file;
        string[] names = File.ReadAllText(files[0].FullName).Split("\n".ToCharArray());

        for (int i = 0; i < names.Length; i++)
        {
            file = gameDPath + names[i].Replace("$$&&", "..");
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }
	}
	
	/// <summary>
	/// Copies each temporary file to its decoded path, overwriting, yields a frame, then deletes
	/// it; the whole temporary folder is removed afterwards.
	/// </summary>
	IEnumerator movePatchedFiles()//copies newly patched files into game directory
	{
        DirectoryInfo dir = new DirectoryInfo(tmpPath);
        FileInfo[] files = dir.GetFiles();

        for (int i = 0; i < files.Length; i++)
        {	
            File.Copy(tmpPath + files[i].Name, gameDPath +
                files[i].Name.Replace("$$&&", "..").Replace("$&#$", "/")
                             .Replace(".patch", string.Empty), true);

			yield return 0;
			
            File.Delete(tmpPath + files[i].Name);
        }
        
        Directory.Delete(tmpPath,true);
        
        yield return 0;
	}




    /// <summary>
    /// OS 0 renames the first bundle to Mac_&lt;version&gt;.app, OS 1 the first data folder to
    /// Win_&lt;version&gt;_Data, and OS 2 to Linux_&lt;version&gt;_Data.
    /// </summary>
    void rename () //Renames files and folders to denote this patch's version
	{
		string curVersion = File.ReadAllText(gameDPath+"patch.ver");
		if(OS == 0)
		{
			DirectoryInfo dir = new DirectoryInfo(Application.dataPath+"/../../Game/");
			DirectoryInfo[] info = dir.GetDirectories("*.app");
            Directory.Move(info[0].FullName, dir.FullName + "/Mac_" + curVersion + ".app");
		}else if (OS == 1)
		{
			 DirectoryInfo dir = new DirectoryInfo(Application.dataPath+"/Game/");			
			 DirectoryInfo[] info = dir.GetDirectories("*_Data");
			 Directory.Move(info[0].FullName, dir.FullName + "/Win_" + curVersion + "_Data");
		}else if(OS == 2)
		{
			 DirectoryInfo dir = new DirectoryInfo(Application.dataPath+"/Game/");			
			 DirectoryInfo[] info = dir.GetDirectories("*_Data");
			 Directory.Move(info[0].FullName, dir.FullName + "/Linux_" + curVersion + "_Data");
		}
	}

	/// <summary>
	/// The temporary folder is usually already gone after movePatchedFiles, so each delete is
	/// guarded by an existence check.
	/// </summary>
	void clearPatches() //Clears the patch files and folders from the patcher data.
	{
		
		string f = patches;
        if (Directory.Exists(f))
        {
            Directory.Delete(f, true);
        }

            f = tmpPath;
            if (Directory.Exists(f))
            {
                Directory.Delete(f, true);
            }
	}
}
