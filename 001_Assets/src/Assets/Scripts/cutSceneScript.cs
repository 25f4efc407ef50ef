/*
 * Plays a slideshow cut scene from Resources under Movies/<cutScene>. Its Text asset is split into
 * sections by '>' and each section into frames by '%'. Frame 0 holds the text position and later
 * frames hold captions. Each section uses one loaded Texture2D, and each caption advance plays the
 * next voice clip. A click, a key or the end of a clip advances; after the last frame a fade out
 * runs, and once dark, next loads the following scene.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class cutSceneScript : MonoBehaviour {
public AudioSource music;
public AudioSource audioS;
public List<AudioClip> voices;
public int audioFrame;
public int cutReturn;

public int cutScene;
public int section;
public object[] sections;
public float frameLag;
public string[] secString;
public string[] frames;
public int frame;
public Transform img;
public Transform textT;
public TextMesh[] texts;
public Transform pic;
public Material mat;

public FadeSc fade;
public string[] levs = new string[2] {"Menus", "MainGame" };

public float txX;
public float txY;

public PassScript Passed;

public GUISkin gameskin;
public bool loading;

// Use this for initialization
public virtual void Start () {
	mat = pic.renderer.material;
	// A Passer object supplies settings when present; otherwise the options file gives volumes,
	// with 0.5 and 0.45 as the fallback.
	var passer = GameObject.Find("Passer");
	if(passer != null) {
		Passed = ((PassScript)GameObject.Find("Passer").transform.GetComponent(typeof(PassScript)));
		cutScene = Passed.cutScene;
		cutReturn = Passed.cutReturn;
		if(cutReturn == 0)
			Passed.gameObject.name = "PasserM";
		audioS.volume = Passed.soundVol/100f;
		music.volume = Passed.musicVol/100f;
		// Voice takes the louder setting, floored at 0.4, and music sits at 85% of it; sound 30
		// and music 60 give voice 0.6 and music 0.51.
		audioS.volume = Mathf.Max(music.volume, audioS.volume);
		if(audioS.volume < 0.4f)
			audioS.volume = 0.4f;
		music.volume = audioS.volume*0.85f;
	}else {
		cutReturn = 0;
		cutScene = 0;
		string fname = Application.dataPath + "/uData/Saves/Options";
		if(File.Exists(fname)) {
	        string s = File.ReadAllText(fname);
	        string[] tmp = s.Split(" ".ToCharArray());
	        audioS.volume = int.Parse(tmp[0])/(100f);
	        music.volume = int.Parse(tmp[1])/(100f);
			audioS.volume = Mathf.Max(music.volume, audioS.volume);
			music.volume = audioS.volume*0.85f;
		}else {
			audioS.volume = 0.5f;
			music.volume = 0.45f;
		}
	}
	music.Play();
	section = 0;
	frameLag = 0;
	mat = pic.renderer.material;
	float screenAspect = (float)Screen.width/Screen.height;
	float camAspect = 16f/9f;
	// Screens narrower than 16:9 get a larger orthographic size so the width still fits.
	if(screenAspect < camAspect)
	    Camera.main.orthographicSize = 9.6f/screenAspect;
	voices = new List<AudioClip>();
	sections = Resources.LoadAll("Movies/" + cutScene, (typeof(AudioClip)));
	foreach(AudioClip s in sections)
		voices.Add(s);
	audioFrame = 0;	
	sections = Resources.LoadAll("Movies/" + cutScene, (typeof(Texture2D)));
	var t = ((TextAsset)Resources.Load("Movies/" + cutScene + "/Text", typeof(TextAsset))).text;
	secString = t.Split(">".ToCharArray());
	frames = secString[0].Split("%".ToCharArray());
	getCoords(frames[0]);
	textT.localPosition = new Vector3(txX, 0, txY);
	// Captions start at frame 1 because frame 0 of each section is the coordinate line that
	// getCoords reads.
	frame = 1;
	audioS.clip = voices[audioFrame];
	audioS.Play();
	mat.mainTexture = ((Texture2D)(sections[section]));
	for(int i = 0; i < texts.Length; i++)
		texts[i].text = frames[frame];
	fade.fIn();
}

// Update is called once per frame
public virtual void Update () {
	// Escape jumps to the last frame and section so the fade out ends the scene without stepping
	// through the rest.
	if(Input.GetKeyDown(KeyCode.Escape)) {
		frame = frames.Length-1;
		section = sections.Length-1;
		if(!fade.dark)
			fade.fOut();
	}
	if(Input.GetMouseButtonDown(0) || Input.anyKeyDown || !audioS.isPlaying) {
		if(frame > frames.Length-2) {
			if(!fade.dark)
				fade.fOut();
		}else
			next();
	}
	// With frame and section at their last values, this next call takes the else branch and loads
	// the following level.
	if(fade.completed && fade.dark) {
		fade.completed = false;
		next();
		fade.fIn();
	}	
}

public virtual void next()
{
	if(frame < frames.Length-1 || section < sections.Length-1) {
		frame++;
		// The voice index advances with every caption across sections, so voices needs one clip
		// per caption in total.
		audioFrame++;
		audioS.Stop();
		audioS.clip = voices[audioFrame];
		audioS.Play();
		if(frame > frames.Length-1) {
			frame = 1;
			section++;
			mat.mainTexture = ((Texture2D)(sections[section]));
			frames = secString[section].Split("%".ToCharArray());
			getCoords(frames[0]);
			textT.localPosition = new Vector3(txX, 0, txY);
		}
		for(int i = 0; i < texts.Length; i++)
			texts[i].text = frames[frame];
	}else {
		loading = true;
		// doubleCut chains once into the next cut scene number by reloading the Movie scene.
		if(Passed != null && Passed.doubleCut) {
			Passed.doubleCut = false;
			Passed.cutScene = Passed.cutScene+1;
			Application.LoadLevel("Movie");
		}else
			Application.LoadLevel(levs[cutReturn]);
	}
}

public virtual void OnDestroy()
{
	// renderer.material gives this script its own material instance, so it is destroyed here.
	Destroy(mat);
}

public virtual void OnGUI()
{
	GUI.skin = gameskin;
	if(loading)
	    GUI.Label(new Rect(( Screen.width / 2f)-100, (Screen.height / 2f)-50, 200, 100), "LOADING...", GUI.skin.customStyles[15]);
}

public virtual void getCoords(string t)
{
	// Expects at least two space-separated numbers, x then y; float.Parse throws otherwise.
	string[] ss = t.Split(" ".ToCharArray());
	txX = float.Parse(ss[0]);
	txY = float.Parse(ss[1]);
}

public virtual void load(int world, int lev)
{
}
}
