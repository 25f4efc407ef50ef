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

	public virtual void Awake () {
		DontDestroyOnLoad(gameObject);
		saveData = new int[13];
		string f = saves()+"Options";
		if(File.Exists(f)) {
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
		loadedOnline = true;
	}

	public virtual string saves () {
		string s = Application.dataPath+"/uData/Saves/";
		Directory.CreateDirectory(s);
		return s;
	}

	public virtual void save () {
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
		int[] v = new int[getNames(i).Length];
		for(int j = 0; j < v.Length; j++) v[j] = j;
		return v;
	}

	public virtual string[] getLvs (int sort) {
		page = 0;
		return lvs;
	}

	public virtual string[] getLvsD () {
		return lvs;
	}

	public virtual bool nextPage () {
		return (page+1)*20 < numLvs;
	}

	public virtual bool prevPage () {
		return page > 0;
	}

	public virtual int getPage () {
		return page+1;
	}

	public virtual void nextOnline () {
		lvIndex++;
	}

	public virtual void prevOnline () {
		lvIndex--;
	}

	public virtual IEnumerator loadLv () {
		yield return null;
	}

	public virtual IEnumerator loadNP () {
		yield return null;
	}

	public virtual IEnumerator advancedSearch (int tool, string designer, string name, int sort1, int sort2) {
		yield return null;
	}

	public virtual IEnumerator numAdv () {
		yield return null;
	}

	public virtual IEnumerator loadNextPage () {
		yield return null;
	}

	public virtual IEnumerator loadPrevPage () {
		yield return null;
	}

	public virtual IEnumerator rateLevel (LevelController c, int rating, int diff) {
		yield return null;
	}

	public virtual IEnumerator upRating (LevelController c, int rating, int oldRating, int diff, int oldDif) {
		yield return null;
	}

	public virtual IEnumerator refresh () {
		yield return null;
	}
}
