/*
 * Stays loaded across scenes and holds the chosen world and level, the options and per-world
 * progress, read from uData/Saves on Awake and written back by save and saveOpts. It also talks to
 * the level server. ask and got bracket each request, so busy counts those still in flight and
 * loadedOnline turns true only when none remain. refresh fetches the level count and the first
 * page of the four sorts into sorted, and loadPage fills lvs for the current sort and page.
 * loadLv, loadNP and goOnline move between downloaded levels by their index in entries().
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

//carries the player's place, options and progress between scenes
[Serializable]
public class PassScript : MonoBehaviour {
	public int world;
	public int level;
	public string levelN;
	public bool edit;
	public bool admin;
	public bool beta;
	public bool inv;
	public int menu;
	public int cutScene;
	public int cutReturn;
	public bool doubleCut;
	public Vector2 custVector;
	public int custPg;
	public MenuScript2 ms;
	public string desName;
	public bool loaded;

	public int musicVol = 50;
	public int soundVol = 50;
	public int mmult = 100;

	//per world: levels beaten*100 + golds; [9] = highest open world
	public int[] saveData;

	public bool online;
	public bool loadedOnline;
	public bool nOnline;
	public bool pOnline;
	public int lvID;
	public int lvIndex;
	public int numLvs;
	public int totLvs;
	public int page;
	public string levelData;
	public string levelText;
	public string[] lvs = new string[] {""};

	public string host = "http://levels.example/scripts/";
	//the list shown: 0 Top, 1 New, 2 Name, 3 Top New, -1 the advanced search below
	public int sort;
	public int sTool = -1;
	public string sDes = "";
	public string sName = "";
	public int sort1 = -1;
	public int sort2 = -1;
	//first page of each simple sort, the neighbours of the level played, requests under way
	public string[][] sorted = new string[4][];
	public string nData;
	public string pData;
	public int busy;

	public virtual void Awake () {
		DontDestroyOnLoad(gameObject);
		// Thirteen slots; the Data file fills them in order, so a shorter file leaves the rest at
		// zero and any extra numbers are ignored.
		saveData = new int[13];
		string f = saves()+"Options";
		if(File.Exists(f)) {
			// Split into at most five parts so the fifth, the designer name, keeps its spaces. The
			// order matches saveOpts: sound, music, multiplier, inv as 1 or 0, name.
			string[] o = File.ReadAllText(f).Trim().Split(" ".ToCharArray(), 5);
			soundVol = int.Parse(o[0]);
			musicVol = int.Parse(o[1]);
			if(o.Length > 2) mmult = int.Parse(o[2]);
			if(o.Length > 3) inv = o[3] == "1";
			if(o.Length > 4) desName = o[4];
		}
		f = saves()+"Data";
		if(File.Exists(f)) {
			string[] d = File.ReadAllText(f).Trim().Split(" ".ToCharArray());
			for(int i = 0; i < d.Length && i < saveData.Length; i++) saveData[i] = int.Parse(d[i]);
		}
		loaded = true;
		StartCoroutine(refresh());
	}

	public virtual string saves () {
		string s = Application.dataPath+"/uData/Saves/";
		// Created on every call, so the first save works even when the folder is absent;
		// CreateDirectory does nothing when the folder already exists.
		Directory.CreateDirectory(s);
		return s;
	}

	public virtual void save () {
		// The numbers are joined by single spaces, the form Awake splits back apart.
		File.WriteAllText(saves()+"Data", string.Join(" ", Array.ConvertAll(saveData, x => x.ToString())));
	}

	public virtual void saveOpts () {
		File.WriteAllText(saves()+"Options", soundVol+" "+musicVol+" "+mmult+" "+(inv ? 1 : 0)+" "+desName);
	}

	//values and names for the editor's drop-downs: 0 planets, 1 moons, 2 collectibles, 3 tools
	public virtual string[] getNames (int i) {
		switch(i) {
			case 0: return new string[] {"Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto", "Planet"};
			case 1: return new string[] {"Ariel", "Umbriel", "Calisto", "Deimos", "Dione", "Enceladus", "Europa", "Ganymede", "Iapetus", "IO", "Mimas", "Miranda", "Moon", "Oberon", "Phobos", "Rhea", "Tethys", "Titania", "Triton", "Titan", "Bowling", "Basaltia", "BH4", "Glimmerdust", "Vesperine", "Quillstone", "Ash-Drift", "Frost-Hollow", "Pyrelle", "Morbidus", "Nix", "Red-Rock", "Cobalta", "Emberlith", "Tideglass", "???"};
			case 2: return new string[] {"Nice", "Mine", "Gold", "Slow", "Boost", "Tele", "Redirect", "DeathWall"};
			default: return new string[] {"Velocity", "Rocket", "Planet Rocket", "Split", "Gravity", "Pause", "Teleport", "Laser", "Missile", "Density", "Black Hole", "Wall", "Shield", "Drag Planet", "Wormholes", "Redirect"};
		}
	}

	public virtual int[] getVals (int i) {
		// The values are simply 0 to count-1, each one the index of its name in getNames.
		int[] v = new int[getNames(i).Length];
		for(int j = 0; j < v.Length; j++) v[j] = j;
		return v;
	}

	public virtual string[] getLvs (int sort) {
		this.sort = sort;
		page = 0;
		// Shows the cached first page of that sort when refresh got it; otherwise lvs keeps the
		// list that was last loaded.
		if(sorted[sort] != null) lvs = sorted[sort];
		return lvs;
	}

	public virtual string[] getLvsD () {
		return lvs;
	}

	public virtual bool nextPage () {
		// Twenty levels a page. With numLvs 25, page 0 has a next page (20 < 25) and page 1
		// doesn't (40 < 25 is false).
		return (page+1)*20 < numLvs;
	}

	public virtual bool prevPage () {
		return page > 0;
	}

	public virtual int getPage () {
		return page+1;
	}

	//requests to the level server: busy until every one is answered
	public virtual WWW ask (string path, WWWForm f) {
		busy++;
		loadedOnline = false;
		return new WWW(host+path, f);
	}

	public virtual bool got (WWW w) {
		// Every ask has to be matched by one got, even on an error, or busy stays above zero and
		// loadedOnline never turns true.
		busy--;
		loadedOnline = busy == 0;
		online = string.IsNullOrEmpty(w.error);
		return online;
	}

	public virtual WWWForm query (int s, int start) {
		WWWForm f = new WWWForm();
		if(s < 0) {
			f.AddField("tool", sTool);
			f.AddField("designer", sDes);
			f.AddField("name", sName);
			f.AddField("sort1", sort1);
			f.AddField("sort2", sort2);
		} else f.AddField("sort", s);
		f.AddField("start", start);
		f.AddField("count", 20);
		return f;
	}

	public virtual WWWForm idForm (int id) {
		WWWForm f = new WWWForm();
		f.AddField("id", id);
		return f;
	}

	//the list's entries as the menus count them (lvIndex), and one entry's fields
	public virtual string[] entries () {
		// Lines of one character or less, such as the empty piece after a trailing newline, are
		// dropped, so these indexes are the ones lvIndex and entry use.
		return Array.FindAll(lvs, s => s.Length > 1);
	}

	public virtual string[] entry (int i) {
		// Fields are tab-separated; goOnline takes field 0 as the level name and field 1 as its
		// id.
		return entries()[i].Split('\t');
	}

	//a level as getLevel.php answers it: its data with ">" for line ends, then its text
	public virtual void setLevel (string s) {
		int n = s.IndexOf('\n');
		// For "a>b", a newline and "text", levelData becomes a and b on two lines and levelText
		// becomes "text". With no newline, the whole answer is data and the text is "~".
		levelData = (n < 0 ? s : s.Substring(0, n)).Replace(">", "\n");
		levelText = n < 0 ? "~" : s.Substring(n+1);
	}

	public virtual IEnumerator loadPage () {
		WWW w = ask(sort < 0 ? "searchLevels.php" : "getLevels.php", query(sort, page*20));
		yield return w;
		if(got(w)) lvs = w.text.Split('\n');
		// An old-style MenuScript, if one is in the scene, gets the new list and its loading flag
		// is cleared.
		MenuScript old = (MenuScript)FindObjectOfType(typeof(MenuScript));
		if(old != null) {
			old.lvs = lvs;
			old.loading = false;
		}
	}

	public virtual IEnumerator loadNextPage () {
		page++;
		yield return StartCoroutine(loadPage());
	}

	public virtual IEnumerator loadPrevPage () {
		page--;
		yield return StartCoroutine(loadPage());
	}

	public virtual IEnumerator advancedSearch (int tool, string designer, string name, int sort1, int sort2) {
		sTool = tool;
		sDes = designer;
		sName = name;
		this.sort1 = sort1;
		this.sort2 = sort2;
		sort = -1;
		page = 0;
		yield return StartCoroutine(loadPage());
	}

	public virtual IEnumerator numAdv () {
		WWW w = ask("countLevels.php", query(-1, 0));
		yield return w;
		if(got(w)) int.TryParse(w.text.Trim(), out numLvs);
	}

	public virtual IEnumerator refresh () {
		// An extra count on busy for the whole refresh keeps loadedOnline false between its own
		// requests; without it, each got would bring busy back to zero.
		busy++;
		WWW w = ask("countLevels.php", new WWWForm());
		yield return w;
		if(got(w)) {
			int.TryParse(w.text.Trim(), out totLvs);
			numLvs = totLvs;
			for(int s = 0; s < 4; s++) {
				w = ask("getLevels.php", query(s, 0));
				yield return w;
				if(got(w)) sorted[s] = w.text.Split('\n');
			}
			// The search count is only needed when the current list is an advanced search.
			if(sort < 0) yield return StartCoroutine(numAdv());
			yield return StartCoroutine(loadPage());
		}
		busy--;
		loadedOnline = busy == 0;
	}

	//downloads the level lvID, then the menu that asked fades to the game
	public virtual IEnumerator loadLv () {
		WWW w = ask("getLevel.php", idForm(lvID));
		yield return w;
		if(!got(w)) yield break;
		setLevel(w.text);
		nOnline = pOnline = false;
		MenuScript old = (MenuScript)FindObjectOfType(typeof(MenuScript));
		// The menu stored in ms comes first; with none, any MenuScript found is used; with
		// neither, MainGame is loaded directly.
		if(ms != null) {
			ms.fade.fOut();
			ms.gameReq = true;
		} else if(old != null) {
			old.fade.fOut();
			old.gameReq = true;
		} else Application.LoadLevel("MainGame");
	}

	//fetches the levels before and after the one played, for nextOnline/prevOnline
	public virtual IEnumerator loadNP () {
		nOnline = pOnline = false;
		// The index is kept so an answer that arrives after the player has moved on is not marked
		// usable. got runs first in each &&, so busy is always balanced.
		int i = lvIndex;
		if(i+1 < entries().Length) {
			WWW w = ask("getLevel.php", idForm(int.Parse(entry(i+1)[1])));
			yield return w;
			nData = w.text;
			nOnline = got(w) && i == lvIndex;
		}
		if(i > 0 && i <= entries().Length) {
			WWW w = ask("getLevel.php", idForm(int.Parse(entry(i-1)[1])));
			yield return w;
			pData = w.text;
			pOnline = got(w) && i == lvIndex;
		}
	}

	public virtual void goOnline (int i, string data) {
		lvIndex = i;
		levelN = entry(i)[0];
		lvID = int.Parse(entry(i)[1]);
		setLevel(data);
		nOnline = pOnline = false;
	}

	public virtual void nextOnline () {
		goOnline(lvIndex+1, nData);
	}

	public virtual void prevOnline () {
		goOnline(lvIndex-1, pData);
	}

	//a rating changed on the server: its answer is the level's new list line, put in place of the old one
	public virtual void upLine (string line) {
		// Lines are matched on field 1, the id, in lvs and in each cached sort, and every match is
		// replaced by the trimmed answer. An answer without a tab changes nothing.
		string[] l = line.Trim().Split('\t');
		foreach(string[] a in new string[][] {lvs, sorted[0], sorted[1], sorted[2], sorted[3]})
			if(a != null && l.Length > 1)
				for(int i = 0; i < a.Length; i++)
					if(a[i].Split('\t').Length > 1 && a[i].Split('\t')[1] == l[1]) a[i] = line.Trim();
	}

	public virtual IEnumerator rateLevel (LevelController c, int rating, int diff) {
		WWWForm f = idForm(lvID);
		f.AddField("rating", rating);
		f.AddField("diff", diff);
		WWW w = ask("rateLevel.php", f);
		yield return w;
		if(!got(w)) yield break;
		upLine(w.text);
		// saveRating is called only after the server's answer came back without an error.
		c.saveRating();
	}

	public virtual IEnumerator upRating (LevelController c, int rating, int oldRating, int diff, int oldDif) {
		WWWForm f = idForm(lvID);
		f.AddField("rating", rating);
		f.AddField("oldRating", oldRating);
		f.AddField("diff", diff);
		f.AddField("oldDif", oldDif);
		WWW w = ask("updateRating.php", f);
		yield return w;
		if(!got(w)) yield break;
		upLine(w.text);
		c.saveRating();
	}
}
