// Scene `Menus`: the old main menu (MenuScript) with its camera, title and buttons, planet buttons and orbit rings, info window, level stars, page scroller and faders.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the old menu scene in code and wires every part into one MenuScript.
	/// </summary>
	public static class MenusScene
	{
		static readonly string[] planets = { "Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto" };
		/// <summary>
		/// Orbital radii, used three ways: as the ring radius, as the planet's local x and, times
		/// 0.1, as its scale. Earth sits at x 1 with scale 0.1, Pluto at x 39.5 with scale 3.95.
		/// </summary>
		static readonly float[] au = { 0.387f, 0.723f, 1f, 1.524f, 5.2f, 9.54f, 19.2f, 30.1f, 39.5f };
		/// <summary>
		/// These sizes are shared by reference with the info window as pScales.
		/// </summary>
		static readonly float[] sizes = { 3.8f, 9.5f, 10f, 5.3f, 14f, 13f, 11f, 11f, 2.5f };

		public static void Setup()
		{
			// cutSceneScript renames the carried Passer "PasserM" on its way back here: it is still this menu's Passer
			PassScript carried = (PassScript)Object.FindObjectOfType(typeof(PassScript));
			// Only the first PassScript found is renamed.
			if (carried != null) carried.gameObject.name = "Passer";
			PassScript ps = Scene.Passer();
			var skin = new GUISkin { name = "MenuSkin" };

			GameObject cam = Scene.Obj("Main Camera", null, "MainCamera");
			cam.transform.position = new Vector3(0, 10, -50);
			Camera c = cam.AddComponent<Camera>();
			// At y 10 with size 10, the camera shows y 0 to 20.
			c.orthographic = true; c.orthographicSize = 10;
			menuCamScript camSc = cam.AddComponent<menuCamScript>();
			// Fade starts opaque with alpha 1 at local z 1, and its 40 by 24 collider blocks
			// clicks. FadePt starts clear at local z 95 and has no collider.
			FadeSc fade = Fader("Fade", cam.transform, 1, 1);
			fade.gameObject.AddComponent<BoxCollider>().size = new Vector3(40, 24, 1);
			FadeSc fadePt = Fader("FadePt", cam.transform, 95, 0);

			GameObject menu = Scene.Obj("Menu");
			menu.transform.position = new Vector3(0, 10, 0);
			menu.AddComponent<AudioSource>();
			MenuScript ms = menu.AddComponent<MenuScript>();
			ms.Passer = ps.transform; ms.gameskin = skin; ms.camSc = camSc; ms.fade = fade; ms.fadePt = fadePt;
			ms.introM = Scene.Obj("IntroMusic").AddComponent<AudioSource>();
			ms.song = new AudioClip { name = "song" }; ms.buttonS = new AudioClip { name = "button" };
			ms.uAr = Tex("upArrow"); ms.dAr = Tex("downArrow"); ms.Del = Tex("delete"); ms.title = Tex("title"); ms.levelIco = Tex("levelIcon");
			ms.tools = new Texture2D[16];
			for (int i = 0; i < ms.tools.Length; i++) ms.tools[i] = Tex("tool" + i);
			ms.worlds = new Texture2D[9];
			for (int i = 0; i < 9; i++) ms.worlds[i] = Tex(planets[i]);

			// the title and the main buttons slide together
			GameObject title = Scene.Obj("Title");
			title.transform.position = new Vector3(0, 7, 0);
			title.AddComponent<TextMesh>().text = "Luna's Wandering Stars";
			ms.titlesc = title.AddComponent<TitleSc>();
			string[] labels = { "Quit", "Options", "Credits", "Cut Scene", "Online", "Editor", "Play" };
			// Labels run bottom to top, with y = -4 - 1.6 * (6 - i): Quit (id 0) at -13.6 and Play
			// (id 6) at -4, relative to the title at y 7. The object names drop spaces, so "Cut
			// Scene" becomes "CutScene".
			for (int i = 0; i < labels.Length; i++) Button(labels[i].Replace(" ", ""), title.transform, ms, i, new Vector3(-12, -4 - 1.6f * (6 - i), 0), labels[i]);

			// planets on their orbits, in a group that scales so a chosen orbit meets the screen's middle
			GameObject group = Scene.Obj("PlanetButtons");
			group.transform.position = new Vector3(0, 0, 40);
			group.AddComponent<AudioSource>();
			ms.planetButtonsT = group.AddComponent<pbtScript>();
			ms.worldRings = new oRingSc[9];
			ms.worldButtons = new buttonSc[9];
			// Each world button gets id 20 + i, at x -8 + 2i (from -8 to 8) and y -8.5, and starts
			// 6 lower, hidden.
			for (int i = 0; i < 9; i++)
			{
				oRingSc ring = Scene.Obj("Ring" + i, group.transform).AddComponent<oRingSc>();
				ring.r = au[i]; ring.col = Color.white;
				ring.nLine = Scene.Obj("Line", ring.transform).AddComponent<LineRenderer>();
				ring.hLine = Scene.Obj("Highlight", ring.transform).AddComponent<LineRenderer>();
				ms.worldRings[i] = ring;
				GameObject p = Scene.Obj(planets[i], group.transform);
				p.transform.localPosition = new Vector3(au[i], 0, 0);
				p.transform.localScale = Vector3.one * 0.1f * au[i];
				p.AddComponent<MeshRenderer>(); p.AddComponent<SphereCollider>();
				planetButton pb = p.AddComponent<planetButton>();
				pb.ms = ms; pb.worldNum = i; pb.skin = skin;
				// With no parent, the world buttons are placed in world space, not inside the
				// scaled planet group.
				ms.worldButtons[i] = Button("WorldButton" + i, null, ms, 20 + i, new Vector3(-8 + 2 * i, -8.5f, -5), planets[i]);
				Slides(ms.worldButtons[i], new Vector3(0, -6, 0));
			}
			ms.orbits = Scene.Obj("Orbiter").AddComponent<menuOrbitSc>();
			GameObject sel = Scene.Obj("WorldSelected");
			sel.transform.position = new Vector3(0, -14.5f, -5);
			ms.wbSel = sel.AddComponent<buttonSc>();
			// With a zero offset, the show, hide and goal positions are all the same spot.
			Slides(ms.wbSel, Vector3.zero);
			// Next uses id 9 and Prev id 10; both start 20 units below where they show.
			ms.nextAr = Button("NextWorld", null, ms, 9, new Vector3(10, -5, -5), ">");
			ms.prevAr = Button("PrevWorld", null, ms, 10, new Vector3(-10, -5, -5), "<");
			Slides(ms.nextAr, new Vector3(0, -20, 0)); Slides(ms.prevAr, new Vector3(0, -20, 0));
			// Back (id 11) and Menu (id 12) both sit at the origin; only Back is set to toggle.
			ms.b2menu = Button("BackToMenu", null, ms, 11, Vector3.zero, "Back");
			ms.b2menu.tog = true;
			ms.b2menu2 = Button("BackToMenu2", null, ms, 12, Vector3.zero, "Menu");

			// the info window on the right, with its planet
			GameObject win = Scene.Obj("InfoWindow");
			infoWinSc iwin = win.AddComponent<infoWinSc>();
			iwin.menus = ms; iwin.skin = skin; iwin.goal = new Vector3(40, 0, -6); iwin.pScales = sizes; iwin.nav = Scene.Obj("Nav").transform;
			iwin.planet = Scene.Obj("InfoPlanet", win.transform).transform;
			iwin.planet.localPosition = new Vector3(0, 1.55f, 0);
			iwin.sphere = Rend("InfoSphere", iwin.planet); iwin.clouds = Rend("InfoClouds", iwin.planet);
			iwin.urR = Rend("InfoUranusRings", iwin.planet); iwin.satR = Rend("InfoSaturnRings", iwin.planet);
			// Texs builds a new array on each call, so the info window and the level select hold
			// separate texture objects.
			iwin.ptexs = Texs();
			ms.iwin = iwin;

			// the zoomed planet with its level stars on four tilted planes
			GameObject lev = Scene.Obj("LevelSelect");
			levScript ls = lev.AddComponent<levScript>();
			ls.ms = ms; ls.ptexs = Texs();
			ls.planet = Scene.Obj("LevPlanet", lev.transform).transform;
			ls.sphere = Rend("LevSphere", ls.planet); ls.clouds = Rend("LevClouds", ls.planet);
			ls.urR = Rend("LevUranusRings", ls.planet); ls.satR = Rend("LevSaturnRings", ls.planet);
			ls.planes = new Transform[4];
			for (int i = 0; i < 4; i++) ls.planes[i] = Scene.Obj("Plane" + i, lev.transform).transform;
			// a gold sparkle is a sprite effect: it needs the effect controller (kept across scenes once made)
			if (GameObject.FindWithTag("effectController") == null)
			{
				var ec = Scene.Obj("EffectController", null, "effectController").AddComponent<effController>();
				ec.baseMat = new Material((Shader)null) { name = "Sprites" };
				effectSc e = Scene.Prefab("Effect").AddComponent<effectSc>();
				e.die = true; e.poolMe = true; e.killP = false; e.randA = true;
				ec.effT = e.transform;
			}
			GameObject sparkle = Scene.Prefab("Sparkle");
			LaserScript sp = sparkle.AddComponent<LaserScript>();
			sp.numFrames = 16; sp.die = true;
			// The planes of the eleven stars, in order: three on plane 0, two on plane 1, three on
			// plane 2 and three on plane 3.
			int[] plane = { 0, 0, 0, 1, 1, 2, 2, 2, 3, 3, 3 };
			ls.stars = new Transform[plane.Length];
			for (int i = 0; i < plane.Length; i++)
			{
				GameObject s = Scene.Obj("Star" + (i + 1), ls.planes[plane[i]]);
				s.transform.localScale = Vector3.one * 0.8f;
				s.AddComponent<SphereCollider>();
				levStarScript st = s.AddComponent<levStarScript>();
				st.rend = s.AddComponent<MeshRenderer>();
				// moveR grows by 1.5 per plane (3, 4.5, 6, 7.5). stillAng is 120i + 40 * plane:
				// star 6 (i = 5, plane 2) gets 680.
				st.moveR = 3 + 1.5f * plane[i]; st.stillR = 1; st.stillAng = 120 * i + 40 * plane[i];
				st.skin = skin; st.Sparkle = sparkle.transform;
				st.gs = new Renderer[3];
				// Each star holds three TrailRenderers, all disabled from the start.
				for (int g = 0; g < 3; g++) { st.gs[g] = Scene.Obj("Gold" + (g + 1), s.transform).AddComponent<TrailRenderer>(); st.gs[g].enabled = false; }
				ls.stars[i] = s.transform;
			}
			ms.levSel = ls;

			// the page scroller of the custom levels
			GameObject pg = Scene.Obj("PageScroller");
			pg.transform.position = new Vector3(0, 25, 0);
			pgScroller pgS = pg.AddComponent<pgScroller>();
			pgS.ms = ms; pgS.skin = skin; pgS.pages = new pgScrollSc[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject page = Scene.Obj("Page" + i, pg.transform);
				pgScrollSc p = page.AddComponent<pgScrollSc>();
				p.ra = page.AddComponent<Animation>(); p.rend = page.AddComponent<MeshRenderer>();
				pgS.pages[i] = p;
			}
			// PageUp uses id 8 and PageDown id 7; both sit at the same local spot (0, 20, 0) under
			// the scroller.
			pgS.up = Button("PageUp", pg.transform, ms, 8, new Vector3(0, 20, 0), "^").transform;
			pgS.dn = Button("PageDown", pg.transform, ms, 7, new Vector3(0, 20, 0), "v").transform;
			ms.pgS = pgS;
		}

		static FadeSc Fader(string name, Transform cam, float depth, float alpha)
		{
			GameObject go = Scene.Obj(name, cam);
			// As a child of the camera, the fader follows it at local z equal to `depth`.
			go.transform.localPosition = new Vector3(0, 0, depth);
			go.AddComponent<MeshRenderer>();
			FadeSc f = go.AddComponent<FadeSc>();
			f.alpha = alpha;
			return f;
		}

		// A 3-D menu button with a collider and its label.
		static buttonSc Button(string name, Transform parent, MenuScript ms, int id, Vector3 pos, string label)
		{
			GameObject go = Scene.Obj(name, parent);
			go.transform.localPosition = pos;
			go.AddComponent<BoxCollider>().size = new Vector3(3, 1.2f, 1);
			go.AddComponent<TextMesh>().text = label;
			buttonSc b = go.AddComponent<buttonSc>();
			b.ms = ms; b.id = id;
			return b;
		}

		// A button that slides between where it shows and where it hides (set off by `away`), starting hidden.
		static void Slides(buttonSc b, Vector3 away)
		{
			b.tog = true;
			b.showPos = b.transform.localPosition;
			b.hidePos = b.goal = b.showPos + away;
			b.transform.localPosition = b.hidePos;
		}

		static Transform Rend(string name, Transform parent)
		{
			GameObject go = Scene.Obj(name, parent);
			go.AddComponent<MeshRenderer>();
			return go.transform;
		}

		/// <summary>
		/// Every texture made here is 1 by 1 and told apart only by its name.
		/// </summary>
		static Texture2D Tex(string name) { return new Texture2D(1, 1) { name = name }; }

		static Texture2D[] Texs()
		{
			var t = new Texture2D[9];
			for (int i = 0; i < 9; i++) t[i] = Tex(planets[i]);
			return t;
		}
	}
}
