// Scene `MainGame`: a level (play, editor, credits): the LevelController and every object, prefab and field it and its parts look up, art as blank placeholders.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Setup fills the static gui and buttons fields that the helper methods below read, so the
	/// helpers work only inside or after Setup.
	/// </summary>
	public static class MainGameScene
	{
		static Camera gui;
		/// <summary>
		/// Every buttonSc made through Button is collected here so the end of Setup can give the
		/// ones not owned by the tutorial the LevelController.
		/// </summary>
		static List<buttonSc> buttons;

		public static void Setup()
		{
			Scene.Passer();
			buttons = new List<buttonSc>();
			RenderSettings.skybox = new Material((Shader)null) { name = "Skybox" };
			// Built only when no object tagged effectController is found, so Setup adds at most
			// one.
			if (GameObject.FindWithTag("effectController") == null)
			{
				var ec = Scene.Obj("EffectController", null, "effectController").AddComponent<effController>();
				ec.baseMat = new Material((Shader)null) { name = "Sprites" };
				ec.effT = Effect(Scene.Prefab("Effect")).transform;
			}

			// cameras: the level camera (perspective, looking along +z) and the GUI camera, whose short range keeps its mouse rays off the level
			GameObject mainGo = Scene.Obj("Main Camera", null, "MainCamera");
			// Thirty units back from the origin, where the level is laid out.
			mainGo.transform.position = new Vector3(0, 0, -30);
			Camera main = mainGo.AddComponent<Camera>();
			mainGo.AddComponent<AudioSource>();
			GameObject guiGo = Scene.Obj("MyGUICamera");
			guiGo.transform.position = new Vector3(0, 0, -100);
			gui = guiGo.AddComponent<Camera>();
			// An orthographic size of 5 shows 10 units of height. Depth 1 draws it over the main
			// camera, and Runner's OnScreen tries it first. From z -100, a far plane of 20 reaches
			// only to z -80, well short of the level near z 0.
			gui.orthographic = true; gui.orthographicSize = 5; gui.depth = 1; gui.farClipPlane = 20;
			AudioSource head = Scene.Obj("Head").AddComponent<AudioSource>();

			GameObject lcGo = Scene.Obj("LevelController");
			lcGo.AddComponent<AudioSource>();
			var skin = new GUISkin { name = "GameSkin" };

			var pool = Scene.Obj("Pool").AddComponent<objPool>();
			pool.Planet = Planet(); pool.Moon = Moon();
			pool.Asteroid = Collect("Asteroid", false, 2); pool.EvilAster = Collect("EvilAster", false, 2); pool.GoldAst = Collect("GoldAst", false, 0);
			pool.Slow = Collect("Slow", false, 0); pool.Boost = Collect("Boost", true, 0); pool.Tele = Collect("Tele", true, 0);
			pool.Redir = Collect("Redir", true, 0); pool.DeathWall = Collect("DeathWall", false, 0);

			FadeSc fade = Scene.Obj("Fade", guiGo.transform).AddComponent<FadeSc>();
			// One unit in front of the GUI camera, as its child, so it covers the whole view.
			fade.transform.localPosition = new Vector3(0, 0, 1);
			Renderer(fade.gameObject);

			var fbar = Scene.Obj("FuelBar", null).AddComponent<fuelBar>();
			// At(20, 60, 6) is the screen point 20 px from the left and 60 px from the top, 6
			// units in front of the GUI camera, at z -94. With a 16:9 view 10 units tall, that is
			// about x -8.6, y 4.2.
			fbar.transform.position = At(20, 60, 6);
			fbar.t = fbar.transform;
			fbar.fill = Part("fill", fbar.transform); fbar.empt = Part("empt", fbar.transform);
			fbar.text = Text("fuel", fbar.transform); fbar.bg = Renderer(Scene.Obj("bg", fbar.transform));
			fbar.bars = Tex("bars"); fbar.nobar = Tex("nobar");

			var chat = Scene.Obj("Chat").AddComponent<ChatSc>();
			chat.skin = skin;

			var tut = Scene.Obj("Tutorial").AddComponent<tutSc>();
			tut.transform.position = new Vector3(0, 12.5f, -90);
			tut.chatter = chat; tut.fade = fade; tut.mycam = gui; tut.style = skin;
			tut.slides = Scene.Obj("slides", tut.transform).transform;
			tut.slide1 = Part("slide1", tut.slides); tut.slide2 = Part("slide2", tut.slides); tut.header = Part("header", tut.transform);
			// its buttons slide up from below the screen; their show and hide points (z -100) are set from a holder in front of the GUI camera
			Transform tutButtons = Scene.Obj("TutorButtons").transform;
			tutButtons.position = new Vector3(0, 0, 5);
			// At z -95 these sit 5 units in front of the GUI camera, but y -20 is far below the -5
			// to 5 band it shows, so they start off-screen.
			tut.b1 = Button("Back", tutButtons, 0, true, new Vector3(0, -20, -95)); tut.b2 = Button("Forward", tutButtons, 1, true, new Vector3(0, -20, -95)); tut.b3 = Button("Done", tutButtons, 2, true, new Vector3(0, -20, -95));
			tut.b1.tutor = tut.b2.tutor = tut.b3.tutor = tut;
			tut.b1.tog = tut.b2.tog = tut.b3.tog = true;
			tut.rDone = tut.pDone = true;

			var pb = Scene.Obj("PlayButton").AddComponent<playButtonScript>();
			pb.cam = gui; pb.skin = skin; pb.go = Tex("go"); pb.re = Tex("restart"); pb.pause = Tex("pause");
			pb.timer = Ring("timer", pb.transform);

			var top = Scene.Obj("TopBar").AddComponent<topBar>();
			top.t = top.transform; top.cam = gui;
			// Added directly rather than through Button, so it has no collider, no id and no place
			// in buttons.
			top.bs = top.gameObject.AddComponent<buttonSc>(); top.bs.tog = true; top.bs.grows = false;
			top.bg = Part("bg", top.transform);
			top.pows = Part("tool", top.transform); top.pow = top.pows.renderer;
			top.mens = Button("Menu", top.transform, 3, true).transform;
			Button("Options", top.transform, 8, true, At(1110, 40, 5));
			// Eleven names: the nine worlds, then Custom and Online.
			top.wNames = new[] { "Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto", "Custom", "Online" };
			top.lname = Text("levelName", top.transform, At(640, 20, 5)); top.world = Text("worldName", top.transform, At(640, 20, 5)); top.power = Text("toolName", top.transform, At(60, 50, 5));

			var bot = Scene.Obj("BotBar").AddComponent<botBar>();
			bot.t = bot.transform;
			bot.bs = bot.gameObject.AddComponent<buttonSc>(); bot.bs.tog = true; bot.bs.grows = false;
			// A row 40 px above the bottom of the 720 px screen, with buttons 70 px apart from x
			// 40 to x 390.
			bot.prev = Button("Prev", bot.transform, 5, true, At(40, 680, 5));
			bot.next = Button("Next", bot.transform, 6, true, At(110, 680, 5));
			Button("Restart", bot.transform, 4, true, At(180, 680, 5));
			Button("Worlds", bot.transform, 2, true, At(250, 680, 5));
			Button("Help", bot.transform, 7, true, At(320, 680, 5));
			Button("Hint", bot.transform, 1, true, At(390, 680, 5));

			var golds = Scene.Obj("Golds").AddComponent<goldsScript>();
			golds.plus = 90; golds.baseTime = 0.5f;
			golds.gs = new Transform[3];
			// Three gold markers, each with an orb child that carries a trail and an InNOut.
			for (int i = 0; i < 3; i++)
			{
				golds.gs[i] = Scene.Obj("gold" + i, golds.transform).transform;
				GameObject orb = Scene.Obj("orb", golds.gs[i]);
				orb.AddComponent<TrailRenderer>();
				orb.AddComponent<InNOut>();
			}

			var zBG = Scene.Obj("Stars").AddComponent<BGScript1>();
			Renderer(zBG.gameObject);
			var neb = Scene.Obj("Nebula").AddComponent<BGNebSc>();
			neb.layers = new[] { Renderer(Scene.Obj("neb1", neb.transform)), Renderer(Scene.Obj("neb2", neb.transform)) };

			var cam = mainGo.AddComponent<CamScript>();
			var hist = Scene.Obj("History").AddComponent<historySc>();
			var bounds = Scene.Obj("Bounds").AddComponent<BoundScript>();
			Renderer(bounds.gameObject);
			GameObject grid = Scene.Obj("Grid");
			Renderer(grid);

			// Added last on its object, once every part it is handed below has been made.
			var lc = lcGo.AddComponent<LevelController>();
			lc.tutor = tut; lc.fade = fade; lc.pb = pb; lc.top = top; lc.bot = bot; lc.fbar = fbar; lc.thegolds = golds; lc.oPool = pool; lc.chatter = chat;
			lc.lpsT = Scene.Obj("LoadingSpinner").transform;
			// Each banner is the same effectSc setup with a different effect number: 9 go, 10
			// success, 11 perfect, 6 unlocked, and 3 for time up below.
			lc.go = Banner("Go", 9); lc.succ = Banner("Success", 10); lc.perf = Banner("Perfect", 11); lc.unJ = Banner("Unlocked", 6);
			// LaserScript is passed where an effectSc is taken, so it is one; the cast gets the
			// derived type back for tup.
			lc.tup = (LaserScript)Banner(Scene.Obj("TimeUp").AddComponent<LaserScript>(), 3);
			lc.zBG = zBG; lc.nebBG = neb; lc.cam = main; lc.mguiCam = gui; lc.head = head; lc.camSc = cam; lc.hist = hist; lc.gameSkin = skin;
			lc.boundsBox = bounds; lc.grid = grid.transform; lc.sun = Scene.Obj("Sun").transform;
			lc.buttonS = new[] { new AudioClip { name = "button0" }, new AudioClip { name = "button1" } };
			// the music tracks (in songsN order) and backgrounds the inspector fills
			lc.songs = new List<AudioClip>();
			// Eleven entries, as many as top.wNames, with Title loaded for the last two. A track
			// Resources can't find is added as null, which keeps the indexes in line.
			foreach (string n in new[] { "Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto", "Title", "Title" }) lc.songs.Add((AudioClip)Resources.Load("Sounds/Music/" + n, typeof(AudioClip)));
			lc.BGTexs = new List<Texture2D>();
			// Every texture under Resources/Textures/BG, in the order LoadAll returns them.
			foreach (Object t in Resources.LoadAll("Textures/BG", typeof(Texture2D))) lc.BGTexs.Add((Texture2D)t);
			lc.uAr = Tex("up"); lc.dAr = Tex("down"); lc.selTex = Tex("select"); lc.mFusTex = Tex("fusion");
			lc.starE0 = Tex("starE0"); lc.starE1 = Tex("starE1"); lc.starE2 = Tex("starE2"); lc.starF0 = Tex("starF0"); lc.starF1 = Tex("starF1"); lc.starF2 = Tex("starF2");
			// The true argument makes these prefabs rather than children of another object.
			lc.sphere = Part("Face", null, true); lc.clouds = Part("Clouds", null, true);
			lc.satRing = Part("SatRing", null, true); lc.urRing = Part("UrRing", null, true);
			lc.vArrowT = Part("VelocityArrow", null, true); Part("shaft", lc.vArrowT);
			lc.okF = Juice("OkFlash").transform;
			lc.wallF = Juice("WallFlash").transform;
			lc.mClick = Juice("ClickFlash").transform;
			lc.slowT = Juice("SlowFlash").transform;
			// The four booms share one setup; the if chain decides which field each prefab lands
			// in, with Play taking the last branch.
			foreach (string n in new[] { "Growth", "Shrink", "Pause", "Play" })
			{
				GameObject b = Scene.Prefab(n + "Boom");
				Renderer(b); b.AddComponent<BoomScript>();
				if (n == "Growth") lc.growthT = b.transform; else if (n == "Shrink") lc.shrinksT = b.transform; else if (n == "Pause") lc.pauseT = b.transform; else lc.playT = b.transform;
			}
			GameObject big = Scene.Prefab("BigBoom");
			big.AddComponent<ParticleSystem>(); big.AddComponent<moarBooms>();
			lc.boomLT = big.transform;
			GameObject rocket = Scene.Prefab("Rocket");
			// Kinematic, so physics doesn't move it; the code that spawns it is left to place it.
			Renderer(rocket); rocket.AddComponent<Rigidbody>().isKinematic = true;
			lc.rocketT = rocket.transform;
			GameObject wall = Scene.Prefab("DeathWallBeam");
			GameObject beam = Scene.Obj("beam", wall.transform);
			// A trigger on the beam child, so bodies pass through it and are only reported as
			// touching.
			beam.AddComponent<BoxCollider>().isTrigger = true;
			var ds = beam.AddComponent<deathwallSc>();
			ds.beam = Effect(Scene.Obj("beamFx", beam.transform)); ds.nodeL = Effect(Scene.Obj("nodeL", beam.transform)); ds.nodeR = Effect(Scene.Obj("nodeR", beam.transform));
			lc.deathWall = wall.transform;
			Tools(lc, main, skin);

			// the guided steps (texts and an arrow) a level with uData/Tutorial/<w>/<l>/Text.txt instantiates
			var steps = Scene.Prefab("TutorSteps").AddComponent<tutScript>();
			steps.gSkin = skin; steps.mat = new Material((Shader)null) { name = "TutorArrow" };
			steps.ar = Scene.Obj("Arrow", steps.transform).AddComponent<tutAr>();
			steps.ar.arr = Part("arr", steps.ar.transform);
			lc.tutT = steps.transform;
			// the credits: fading lines, then the roll (Resources/credits) that scrolls up
			var credits = Scene.Prefab("CreditsText").AddComponent<creditSc>();
			credits.sytatiaText = Text("Line", credits.transform);
			credits.tobyshit = new[] { "Luna's Wandering Stars", "Made by The Luna Team", "Thank you for playing" };
			credits.sytatiaTime = new[] { 2f, 2f, 3f };
			credits.scroller = Scene.Obj("Roll", credits.transform).transform;
			// The roll starts 40 units below the credits' origin, the point it scrolls up from.
			credits.scroller.localPosition = new Vector3(0, -40, 0);
			Text("RollText", credits.scroller).text = ((TextAsset)Resources.Load("credits", typeof(TextAsset))).text;
			lc.creditsText = credits.transform;

			// One assignment chain gives every part the same controller.
			tut.Controller = chat.Controller = pb.Controller = top.Controller = bot.Controller = fbar.Controller = cam.Controller = hist.Controller = lc;
			// Only the three tutorial buttons have a tutor, so every other button sends its
			// presses to the LevelController.
			foreach (buttonSc b in buttons) if (b.tutor == null) b.Controller = lc;
		}

		// a world point on the GUI camera's plane for a runner screen point (pixels from the top-left)
		static Vector3 At(float x, float y, float depth) { return gui.ScreenToWorldPoint(new Vector3(x, Screen.height - y, depth)); }

		/// <summary>
		/// A blank 1×1 texture; only its name tells the art apart.
		/// </summary>
		static Texture2D Tex(string name) { return new Texture2D(1, 1) { name = name }; }

		/// <summary>
		/// A MeshRenderer is the only renderer these placeholders get, and it is returned so
		/// callers can store it in Renderer fields.
		/// </summary>
		static Renderer Renderer(GameObject go) { return go.AddComponent<MeshRenderer>(); }

		// a plain visible piece (a child, or a prefab when asked)
		static Transform Part(string name, Transform parent, bool prefab = false)
		{
			GameObject go = prefab ? Scene.Prefab(name) : Scene.Obj(name, parent);
			Renderer(go);
			return go.transform;
		}

		static TextMesh Text(string name, Transform parent, Vector3? at = null)
		{
			GameObject go = Scene.Obj(name, parent);
			// at is a world position, set after the object is parented, so the parent's own
			// position doesn't shift it.
			if (at != null) go.transform.position = at.Value;
			Renderer(go);
			return go.AddComponent<TextMesh>();
		}

		// a 3D button: clicked through its collider, it calls the controller's (or the tutorial's) buttonPress(id)
		static buttonSc Button(string name, Transform parent, int id, bool clickable, Vector3? at = null)
		{
			GameObject go = Scene.Obj(name, parent);
			// All buttons are made at 0.8 scale.
			go.transform.localScale = Vector3.one * 0.8f;
			if (at != null) go.transform.position = at.Value;
			Renderer(go);
			// Without a collider a button can't be hit by mouse rays; every call in this file
			// passes true.
			if (clickable) go.AddComponent<BoxCollider>();
			var b = go.AddComponent<buttonSc>();
			b.id = id;
			// Read after at has moved the button, so goal holds the placed local position, not the
			// origin.
			b.goal = go.transform.localPosition;
			buttons.Add(b);
			return b;
		}

		// a sprite effect as the effect pool's prefab sets it: it plays once, then goes back to the pool
		static effectSc Effect(GameObject go)
		{
			var e = go.AddComponent<effectSc>();
			// randA and the other flags match the effect pool's prefab; Collect and Tools change
			// die afterwards where an effect has to stay.
			e.die = true; e.poolMe = true; e.killP = false; e.randA = true;
			return e;
		}

		// a full-screen banner (go, success, perfect, unlocked, time up): hidden until shown, it plays and holds its last frame
		static effectSc Banner(string name, int effectNum) { return Banner(Scene.Obj(name).AddComponent<effectSc>(), effectNum); }
		static effectSc Banner(effectSc e, int effectNum)
		{
			// Sixteen frames each, with freeze keeping the last frame and camIndep set on all of
			// them.
			e.effectNum = effectNum; e.numFrames = 16; e.freeze = true; e.hideOnWake = true; e.camIndep = true;
			return e;
		}

		static GameObject Juice(string name)
		{
			GameObject go = Scene.Prefab(name);
			Renderer(go);
			// Each flash is a prefab with a renderer and a foutSc.
			go.AddComponent<foutSc>();
			return go;
		}

		// the velocity arrow every body has: "vArrow" with its "shaft"
		static Transform Arrow(Transform body)
		{
			Transform arrow = Part("vArrow", body);
			Part("shaft", arrow);
			return arrow;
		}

		// the trajectory line a dragged body draws
		static Transform Traj()
		{
			GameObject go = Scene.Prefab("Trajectory");
			// Tagged trajGuess so it can be looked up by tag.
			go.tag = "trajGuess";
			go.AddComponent<LineRenderer>();
			return go.transform;
		}

		// an arc drawn by sampling the "idle" animation
		static ringScript Ring(string name, Transform parent)
		{
			// Without a parent the ring is made as a prefab; otherwise it is a child.
			GameObject go = parent == null ? Scene.Prefab(name) : Scene.Obj(name, parent);
			Part("arc", go.transform);
			var anim = go.AddComponent<Animation>();
			// An empty clip named idle, the one the ring samples.
			anim.clip = new AnimationClip { name = "idle" };
			var r = go.AddComponent<ringScript>();
			// The ring gets both its Animation and its own transform.
			r.ra = anim; r.r = go.transform;
			return r;
		}

		// the segmented goal ring round a moon or collectible
		static cRingSc CRing(Transform body, bool collect)
		{
			GameObject go = Scene.Obj("cRing", body);
			var anim = go.AddComponent<Animation>();
			anim.clip = new AnimationClip { name = "idle" };
			var c = go.AddComponent<cRingSc>();
			c.ra = anim; c.collect = collect;
			// rings holds a single child ring; RingPart and RingOut are separate prefabs made by
			// the same Ring helper.
			c.rings = new List<ringScript> { Ring("ring", go.transform) };
			c.ring = Ring("RingPart", null).transform; c.outA = Ring("RingOut", null).transform;
			c.outF = Part("RingFull", null, true); c.marker = Part("RingMarker", null, true);
			// Four ring textures, ring0 to ring3.
			c.texs = new[] { Tex("ring0"), Tex("ring1"), Tex("ring2"), Tex("ring3") };
			return c;
		}

		// a pooled body: rigidbody, sphere collider (radius 0.5, scaled with the body), trail and velocity arrow
		static GameObject Body(string name, string tag, bool trigger)
		{
			GameObject go = Scene.Prefab(name);
			go.tag = tag;
			go.AddComponent<Rigidbody>();
			// The collider is a trigger only for the collectibles Collect asks for; planets and
			// moons are solid.
			var col = go.AddComponent<SphereCollider>();
			col.isTrigger = trigger;
			go.AddComponent<TrailRenderer>();
			// Makes the vArrow child that callers look up by name just after Body returns.
			Arrow(go.transform);
			return go;
		}

		static Transform Planet()
		{
			GameObject go = Body("Planet", "Planet", false);
			var ps = go.AddComponent<PlanetScript>();
			ps.rig = go.rigidbody; ps.tran = go.transform; ps.trajPre = Traj();
			// Finds the vArrow child made by Arrow inside Body.
			ps.vArrow = go.transform.Find("vArrow").gameObject;
			ps.atmo = Renderer(Scene.Obj("atmo", go.transform)); ps.glow = Renderer(Scene.Obj("glow", go.transform));
			return go.transform;
		}

		static Transform Moon()
		{
			GameObject go = Body("Moon", "Moon", false);
			// the prefab's base rotation: MoonScript lays its velocity arrow along local -z
			go.transform.rotation = Quaternion.Euler(0, -90, 0);
			var ms = go.AddComponent<MoonScript>();
			// sColl is the same SphereCollider that Body added.
			ms.rig = go.rigidbody; ms.tran = go.transform; ms.trajPre = Traj(); ms.sColl = go.GetComponent<SphereCollider>();
			ms.vArrow = go.transform.Find("vArrow").gameObject;
			ms.sphere = Part("sphere", go.transform); ms.glow = Renderer(Scene.Obj("glow", go.transform));
			ms.ring1 = CRing(go.transform, false);
			// The missile is half the laser's mass: 0.0005 against 0.001.
			ms.rings = Part("rings", go.transform); ms.missile = Shot("Missile", 0.0005f);
			return go.transform;
		}

		static Transform Collect(string name, bool trigger, int models)
		{
			GameObject go = Body(name, "Collectible", trigger);
			var cs = go.AddComponent<CollectScript>();
			cs.rig = go.rigidbody; cs.tran = go.transform; cs.trajPre = Traj();
			// Each collectible's rigidbody is given a mass of 0.0002.
			cs.rig.mass = 0.0002f; // a collectible's mass, which a wormhole's exit keeps
			cs.vArrow = go.transform.Find("vArrow").gameObject;
			// Two models for Asteroid and EvilAster and none for the rest, which get an empty
			// array.
			cs.models = new Renderer[models];
			for (int i = 0; i < models; i++) cs.models[i] = Renderer(Scene.Obj("model" + i, go.transform));
			var sg = Scene.Obj("static", go.transform).AddComponent<staticGraphic>();
			sg.stat1 = Renderer(Scene.Obj("stat1", sg.transform)); sg.stat2 = Renderer(Scene.Obj("stat2", sg.transform));
			cs.staticMark = sg;
			cs.seff = Effect(Scene.Obj("glowFx", go.transform));
			// The glow is turned back from Effect's one-shot defaults: die is cleared and re is
			// set.
			cs.seff.die = false; cs.seff.re = true;
			cs.ring = CRing(go.transform, true);
			// Only Tele and Redir use the glow as eff; the other collectibles leave eff unset.
			if (name == "Tele" || name == "Redir") cs.eff = cs.seff;
			return go.transform;
		}

		// the tools' prefabs and cursors: gravity circle, shield, laser, black hole, wall ghost and wall, portal and redirect cursors, cooldown ring, scale gauge
		static void Tools(LevelController lc, Camera main, GUISkin skin)
		{
			GameObject gm = Scene.Prefab("GravCircle");
			Part("Ring", gm.transform); Part("circle", gm.transform);
			// die is cleared so the circle's effect isn't used up after one play.
			Effect(Scene.Obj("fx", gm.transform)).die = false;
			lc.gmC = gm.transform;
			// The shield is a thin upright box, 0.3 wide and 2 tall.
			lc.shield = Blocker("Shield", "shield", new Vector3(0.3f, 2, 1)).transform;
			GameObject wall = Blocker("Wall", "Untagged", new Vector3(1, 0.5f, 1));
			// wallSc is handed the DecayScript on the same object.
			wall.AddComponent<wallSc>().d = wall.AddComponent<DecayScript>();
			lc.wallT = wall.transform;
			lc.wallGhost = Part("WallGhost", null, true);
			// The same 1 × 0.5 scale as the wall, so the ghost shows where the wall will go.
			lc.wallGhost.localScale = new Vector3(1, 0.5f, 1);
			lc.laser = Shot("Laser", 0.001f);
			GameObject hole = Scene.Prefab("BlackHole");
			hole.tag = "tempG";
			// Unlike the walls and shield, the hole is a body: tagged tempG with a rigidbody of
			// mass 0.5, a sphere collider and a DecayScript.
			hole.AddComponent<Rigidbody>().mass = 0.5f; hole.AddComponent<SphereCollider>(); hole.AddComponent<DecayScript>();
			lc.tempG = hole.transform;
			lc.bHole = Part("BlackHoleFx", null, true);
			var pc = Scene.Prefab("PortalCursor").AddComponent<portalCur>();
			Renderer(pc.gameObject); pc.secondary = Part("secondary", pc.transform);
			lc.porCur = pc.transform;
			var rc = Scene.Prefab("RedirectCursor").AddComponent<redirCur>();
			rc.arr = Renderer(rc.gameObject); rc.point = Part("point", rc.transform);
			lc.redCur = rc.transform;
			var lag = Scene.Obj("LagCursor").AddComponent<lagCurScript>();
			// Not a prefab, so it is wired to the controller and camera here; it is not in the
			// chain at the end of Setup.
			lag.Controller = lc; lag.cam = main; lag.ring = Ring("ring", lag.transform);
			lc.lagCur = lag.transform;
			lc.mInputLag = 0.5f;
			var gauge = Scene.Prefab("ScaleGauge").AddComponent<xvalHold>();
			Renderer(gauge.gameObject); gauge.gameSkin = skin;
			lc.valHold = gauge.transform;
		}

		// a solid piece the bodies bounce off (shield, wall): a box with no rigidbody
		static GameObject Blocker(string name, string tag, Vector3 scale)
		{
			GameObject go = Scene.Prefab(name);
			// Scaled here, so the shield and wall keep these proportions when spawned.
			go.tag = tag; go.transform.localScale = scale;
			Renderer(go); go.AddComponent<BoxCollider>();
			return go;
		}

		// a laser bolt or missile: a light body tagged "weapon" that ends itself after 3 s
		static Transform Shot(string name, float mass)
		{
			GameObject go = Scene.Prefab(name);
			go.tag = "weapon"; go.transform.localScale = Vector3.one * 0.5f;
			// The laser and the missile differ only in the mass given here.
			Renderer(go); go.AddComponent<Rigidbody>().mass = mass; go.AddComponent<SphereCollider>();
			go.AddComponent<MissileScript>();
			return go.transform;
		}
	}
}
