using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// The level's tool, used as a player does: each test writes its own level (World0/04Tool, its tool in the `3 tool ...` line) into the runner's data folder.
public class ToolTests : RunnerTest
{
	/// <summary>
	/// x, y, vx and name go into their places; every other field is fixed.
	/// </summary>
	static string Moon(float x, float y, float vx = 0, string name = "Moon") { return "1 " + x + " " + y + " " + vx + " 0 .007 .8685 110 1 " + name + " 2 11 .0076"; }
	/// <summary>
	/// The last field is always the complement of selectable.
	/// </summary>
	static string Venus(int selectable) { return "0 0 0 0 0 .48685 3.03 50 " + selectable + " Venus 0 1 2 " + (1 - selectable); }

	// Loads the level, reads past its briefing, then starts it with Space (after the commands given before the start).
	void Play(int tool, string sel, int fuel, string[] before, params string[] bodies)
	{
		r?.Dispose();
		// The first start only sets up the data folder; the level file is written into it
		// afterwards.
		r = new Runner { world = 0, level = 1 };
		r.Start("MainGame");
		File.WriteAllText(Path.Combine(Application.dataPath, "uData", "Levels", "World0", "04Tool"), "3 " + tool + " " + sel + " 30 0 1 0 " + fuel + " -1 -1 -1 70 70\n" + string.Join("\n", bodies));
		// The second start reads level 4 from the folder just written.
		r.dataDir = Application.dataPath; r.level = 4;
		log = r.Start("MainGame");
		Do("frames 5", "key space", "key space", "frames 30");
		Do(before ?? new string[0]);
		Do("key space", "frames 5");
	}
	void Play(int tool, params string[] bodies) { Play(tool, "11", 5, null, bodies); }


	static Vector3 Pos(string name) { return GameObject.Find(name).transform.position; }

	// The runner's screen point (from the top-left) of a world point.
	static Vector2 Sc(Vector3 p) { Vector3 s = Camera.main.WorldToScreenPoint(p); return new Vector2(s.x, UnityEngine.Screen.height - s.y); }
	static string On(float x, float y) { Vector2 s = Sc(new Vector3(x, y, 0)); return s.x + " " + s.y; }

	[Fact]
	public void RocketPushesTheMoonTowardTheClick()
	{
		Play(1, Moon(0, 0));
		Do("click " + On(10, 0), "frames 30");
		Assert.True(Pos("Moon").x > 0.5f);
		// One push uses one of the 5 fuel, leaving 4.
		Assert.Equal(4, LC.fbar.getF());
	}

	// With inverted rockets (T before the start) the planet goes away from the click, as the moon does.
	[Fact]
	public void InvertedPlanetRocketPushesThePlanetAway()
	{
		Play(2, "11", 5, new[] { "key t" }, Venus(1), "1 -12 0 0 0 .007 .8685 110 0 Moon 2 11 .0076");
		Do("click " + On(10, 0), "frames 30");
		Assert.True(Pos("Venus").x < -0.5f);
	}

	float MoonFall(bool strong)
	{
		// The mouse sits at 600 360 before the start; the strong run then moves it left to 400.
		Play(4, "11", 5, new[] { "mouse 600 360" }, Venus(1), "1 -12 0 0 0 .007 .8685 110 0 Moon 2 11 .0076");
		if (strong) Do("mouse 400 360");
		Do("frames 60");
		return Pos("Moon").x;
	}

	[Fact]
	public void GravityToolStrengthensThePlanetsPull()
	{
		// Play disposes the previous runner, so each fall starts fresh; the gravMult checked next
		// comes from the strong run.
		float plain = MoonFall(false);
		float strong = MoonFall(true);
		Assert.Equal(1.5f, GameObject.Find("Venus").GetComponent<PlanetScript>().gravMult);
		Assert.True(strong > plain + 0.05f, strong + " vs " + plain);
	}

	[Fact]
	public void FreezeStopsTheAsteroidUntilClickedAgain()
	{
		Play(5, Moon(-12, 0), "2 0 5 5 2 0 2 0 Asteroid 1");
		Do("click 900 200");
		Vector3 held = Pos("Asteroid");
		Do("frames 40");
		// Exact equality: a frozen asteroid does not move at all.
		Assert.Equal(held, Pos("Asteroid"));
		Do("click 900 200", "frames 20");
		Assert.True(Pos("Asteroid").x > held.x + 0.3f);
	}

	// The cooldown ring follows the mouse; with no fuel left a click only plays the out-of-fuel sound.
	[Fact]
	public void TeleportMovesTheMoonToTheClick()
	{
		// Fuel 1: the second click has nothing left, so the moon stays near (8, 5).
		Play(6, "11", 1, null, Moon(-12, 0));
		Do("click " + On(8, 5), "mouse 800 300");
		Assert.True((Pos("Moon") - new Vector3(8, 5, 0)).magnitude < 0.2f);
		Assert.True((Sc(Pos("LagCursor")) - new Vector2(800, 300)).magnitude < 1);
		Do("frames 40", "click " + On(-5, -5));
		Assert.True(Pos("Moon").x > 7);
		Assert.Equal("41", LC.audio.lastOneShot.name);
	}

	[Fact]
	public void LaserDestroysTheAsteroid()
	{
		Play(7, Moon(-5, 0), "2 0 5 0 0 0 2 1 Asteroid 1");
		Do("click " + On(5, 0), "frames 30");
		// A destroyed body stays findable with the tag "pool".
		Assert.Equal("pool", GameObject.Find("Asteroid").tag);
	}

	[Fact]
	public void MissileDestroysTheAsteroidAndPushesTheMoonBack()
	{
		Play(8, Moon(-5, 0), "2 0 5 0 0 0 2 1 Asteroid 1");
		Do("click " + On(5, 0), "frames 60");
		Assert.Equal("pool", GameObject.Find("Asteroid").tag);
		Assert.True(Pos("Moon").x < -5.5f);
	}

	[Fact]
	public void ScaleToolGrowsTheMoonAndTheGaugeShowsIt()
	{
		Play(9, Moon(-5, 0));
		Do("mouse 700 360", "mouse 800 360");
		MoonScript m = GameObject.Find("Moon").GetComponent<MoonScript>();
		// The collider radius is half the scale: scale 6 gives radius 3, and the gauge shows
		// "6.00".
		Assert.Equal(6, m.sphere.localScale.x, 3);
		Assert.Equal(3, m.sColl.radius, 3);
		Assert.Contains("\"6.00\"", r.Do("screen"));
	}

	[Fact]
	public void BlackHoleSwallowsTheMoon()
	{
		Play(10, Moon(-8, 0));
		Do("click " + On(-4, 0), "frames 30");
		Assert.NotNull(GameObject.FindWithTag("tempG"));
		Assert.True(Pos("Moon").x > -7);
		Do("frames 200");
		Assert.Contains("Ending: 5", log);
	}

	[Fact]
	public void WallBouncesTheMoonThenDecays()
	{
		Play(11, Moon(-8, 0, 3));
		// The wall is drawn from (0, 3) down to (0, -3), across the path of the moon moving right
		// at 3.
		Do("down " + On(0, 3), "mouse " + On(0, 1), "up " + On(0, -3), "frames 300");
		Assert.True(Pos("Moon").x < -2 && GameObject.Find("Moon").rigidbody.velocity.x < 0);
		Do("frames 400");
		// After 400 more frames the wall has decayed away.
		Assert.Null(GameObject.Find("Wall(Clone)"));
	}

	[Fact]
	public void ShieldTurnedToTheMineSavesTheMoon()
	{
		Play(12, Moon(0, 0), "2 1 0 8 0 -3 2 0 Mine 1");
		Do("down " + On(0, 5), "frames 200");
		Assert.DoesNotContain("Ending", log);
		Assert.True(Pos("Mine").y > 1.5f);
	}

	[Fact]
	public void DraggedPlanetFollowsTheMouse()
	{
		Play(13, "11", 5, new[] { "mouse 640 360" }, Venus(1), "1 -12 0 0 0 .007 .8685 110 0 Moon 2 11 .0076");
		Do("mouse 740 360", "frames 10");
		// The test expects a 100-pixel move at the start zoom to carry Venus to x 5, within 0.1.
		Assert.Equal(5, Pos("Venus").x, 1);
	}

	// A half-placed wormhole is cancelled by a right click (that threw at LevelControllerNew:148), then a placed one carries the moon.
	[Fact]
	public void WormholeSendsTheMoonToItsExit()
	{
		Play(14, Moon(-8, 0, 3));
		Do("down " + On(-2, 0), "rclick " + On(-2, 0), "up " + On(0, 8));
		Assert.DoesNotContain("Exception", log);
		Do("down " + On(-2, 0), "up " + On(0, 8));
		Assert.True((Pos("PortalCursor(Clone)") - Pos("Wormhole Exit")).magnitude < 0.01f);
		Do("frames 150");
		Assert.True(Pos("Moon").y > 7);
		Assert.Equal(4, LC.fbar.getF());
	}

	[Fact]
	public void RedirectTurnsTheMoon()
	{
		Play(15, Moon(-8, 0, 3));
		Do("down " + On(-2, 0), "up " + On(-2, 5), "frames 260");
		Assert.True(Pos("Moon").y > 1.5f);
		// The redirect is used up after turning the moon.
		Assert.Equal("pool", GameObject.Find("Redir").tag);
	}

	// Tab moves the rocket to the next moon; with no body of the tool's kind (a planet for tool 2) it leaves the choice as it was.
	[Fact]
	public void TabChoosesTheBodyTheToolActsOn()
	{
		Play(1, "10", 5, null, Moon(-5, 3), Moon(-5, -3, 0, "Luna"));
		Do("key tab", "click " + On(10, -3), "frames 30");
		Assert.True(Pos("Luna").x > -4.7f && Pos("Moon").x < -4.9f);
		Play(2, "10", 5, null, Venus(0), Moon(-12, 0));
		// Venus is loaded unselectable, so tool 2 has no body to move to, and gameMode stays 1.
		Do("key tab", "frames 2");
		Assert.Equal(1, LC.gameMode);
	}

	[Fact]
	public void ShiftDoublesTheSpeedAndTheWheelZoomsWithinBounds()
	{
		Play(11, Moon(-8, 0, 3));
		float x = Pos("Moon").x;
		Do("frames 30");
		float plain = Pos("Moon").x - x;
		Do("hold left shift");
		x = Pos("Moon").x;
		Do("frames 30");
		// With Shift held, 30 frames cover twice the plain distance, within 0.1.
		Assert.True(Math.Abs(Pos("Moon").x - x - 2 * plain) < 0.1f, (Pos("Moon").x - x) + " vs " + plain);
		Do("scroll -50", "frames 60");
		// Scrolling out stops at z -60; scrolling back in stops at -27.
		Assert.Equal(-60, Camera.main.transform.position.z, 1);
		Do("scroll 50", "frames 90");
		Assert.Equal(-27, Camera.main.transform.position.z, 1);
	}

	// Split needs a moon over mass 37 (loaded as is) and parts it across its path; the moon's pull then slings the half away.
	[Fact]
	public void SplitHalvesTheHeavyMoon()
	{
		Play(3, "1 0 0 2 0 40 .8685 110 1 Moon 2 11 80");
		Do("click 900 200");
		GameObject part = GameObject.Find("Moon.part");
		// The moon's mass of 40 is split evenly, 20 and 20.
		Assert.True(part.rigidbody.mass == 20 && GameObject.Find("Moon").rigidbody.mass == 20);
		Assert.Equal(.434f, part.transform.localScale.x, 3);
		// The new part joins the selectable bodies, so tools can act on it.
		Assert.Contains(part.transform, LC.selects);
		Do("frames 30");
		Assert.True(Pos("Moon.part").y > 20 && Pos("Moon").y < 1);
		Assert.DoesNotContain("Ending", log);
	}
}
