using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// Playing a level: the MainGame scene as the runner sets it up with --world 0 --level N, driven like a player.
public class MainGameTests : RunnerTest
{
	// Starts level N of world 0 and reads past its briefing (Space shows the whole text, Space again closes it).
	void Play(int level, int seed = 0)
	{
		// Play may run several times in one test; each run first disposes the last runner.
		r?.Dispose();
		r = new Runner { world = 0, level = level, seed = seed };
		log = r.Start("MainGame");
		Do("frames 5", "key space", "key space", "frames 30");
	}



	// Drags the moon from where it shows by (dx, dy) pixels, as a throw.
	void Throw(float dx, float dy)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(Body("Moon").position);
		// Flips y to the runner's top-left origin, so a negative dy throws upward.
		float x = s.x, y = UnityEngine.Screen.height - s.y;
		Do("drag " + x + " " + y + " " + (x + dx) + " " + (y + dy));
	}

	[Fact]
	public void LoadsTheLevel()
	{
		r = new Runner { world = 0, level = 1 };
		log = r.Start("MainGame");
		Do("frames 200");
		Assert.Contains("Level Loaded", log);
		Assert.Equal(new Vector3(0, -12, 0), Body("Venus").position);
		Assert.Equal(new Vector3(-12, 0, 0), Body("Moon").position);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Collectible").Length);
		string screen = r.Do("screen");
		Assert.Contains("\"Mercury 01FirstThrow\"", screen);
		Assert.Contains("\"Velocity\"", screen);
		Assert.Contains("Drag the moon to throw it", screen);
		Assert.Equal(30, ((LevelController)UnityEngine.Object.FindObjectOfType(typeof(LevelController))).timeLim);
	}

	[Fact]
	public void ThrownMoonFlies()
	{
		Play(1);
		Throw(150, -60);
		Vector3 start = Body("Moon").position;
		Vector3 arrow = Body("Moon").Find("vArrow").position - start;
		// A throw of (150, -60) pixels points right and up on screen, so both parts of the arrow
		// are positive.
		Assert.True(Math.Abs(arrow.z) < .01f && arrow.x > 0 && arrow.y > 0, "velocity arrow at " + arrow); // in the plane, along the throw
		Do("frames 20");
		Vector3 p = Body("Moon").position;
		Assert.True(p.x > start.x + 1 && p.y > start.y, "moon at " + p);
		Assert.Equal(1, ((LevelController)UnityEngine.Object.FindObjectOfType(typeof(LevelController))).gameMode);
	}

	[Fact]
	public void WinSavesTheRecord()
	{
		Play(1);
		Throw(300, -8);
		Do("frames 120");
		Assert.Contains("Ending: 4", log);
		string save = Path.Combine(Application.dataPath, "uData", "Saves", "World0", "01FirstThrow");
		Assert.StartsWith("3 ", File.ReadAllText(save));
		// The win also writes 103 as the first field of Saves/Data.
		Assert.Equal(103, GameObject.Find("Passer").GetComponent<PassScript>().saveData[0]);
		Assert.StartsWith("103 ", File.ReadAllText(Path.Combine(Application.dataPath, "uData", "Saves", "Data")));
		Do("key right", "frames 5");
		Assert.Contains("\"Mercury 02Crash\"", r.Do("screen"));
	}

	[Fact]
	public void CrashIsLost()
	{
		Play(2);
		// Space with no throw launches the moon, which crashes within 300 frames.
		Do("key space", "frames 300");
		Assert.Contains("Ending: 1", log);
		Assert.Contains("Try Again!", r.Do("screen"));
		// A lost level writes no record.
		Assert.False(File.Exists(Path.Combine(Application.dataPath, "uData", "Saves", "World0", "02Crash")));
		Do("key escape", "frames 2");
		Assert.Equal("MenuNew", Application.loadedLevelName);
		Assert.Equal(1, GameObject.Find("Passer").GetComponent<PassScript>().menu);
	}

	// A moon thrown out of the level's bounds ends it; the mentor then sometimes says so (uData/Comments/mentorMoonLost.txt).
	[Fact]
	public void LostMoonEndsTheLevel()
	{
		string comments = "";
		// The mentor only sometimes comments, so six seeds are played and their screens searched
		// together.
		for (int seed = 1; seed <= 6; seed++)
		{
			Play(1, seed);
			Throw(-300, 0);
			Do("frames 200");
			Assert.Contains("Ending: 2", log);
			comments += r.Do("screen");
		}
		Assert.Matches("drifted off|Lost in the void", comments);
	}

	[Fact]
	public void TimeRunsOut()
	{
		Play(3);
		// Level 3 must still be running at 170 frames and have timed out (Ending 3) by 190.
		Do("key space", "frames 170");
		Assert.DoesNotContain("Ending", log);
		Do("frames 20");
		Assert.Contains("Ending: 3", log);
	}

	[Fact]
	public void PauseResumeAndRestart()
	{
		Play(2);
		Do("click 1218 678", "frames 30");
		Do("key escape");
		Vector3 paused = Body("Moon").position;
		Do("frames 30");
		// While paused the position must not change at all.
		Assert.Equal(paused, Body("Moon").position);
		Assert.Contains("\"pause\"", r.Do("screen"));
		Do("key space", "frames 10");
		Assert.True(Body("Moon").position.x > paused.x);
		// A space while running restarts the level, putting the moon back at (-10, 0, 0).
		Do("key space", "frames 5");
		Assert.Contains("Restarting", log);
		Assert.Equal(new Vector3(-10, 0, 0), Body("Moon").position);
	}

	// Plays level N of world 0 after writing files (path under uData, then text) into the runner's data folder.
	void PlayWith(int level, params string[] files)
	{
		r?.Dispose();
		r = new Runner { world = 0, level = level };
		// The first Start makes the data folder; the files are written into it and a second Start
		// reads them.
		r.Start("MainGame");
		for (int i = 0; i < files.Length; i += 2) File.WriteAllText(Path.Combine(Application.dataPath, "uData", files[i]), files[i + 1]);
		r.dataDir = Application.dataPath;
		log = r.Start("MainGame");
		Do("frames 5", "key space", "key space", "frames 30");
	}

	// A level of its own (World0/05Fx, its settings' velMax‖fusion field given), started with Space; the moon flies right at 4 along y=0.
	const string Moon4 = "1 -12 0 4 0 .007 .8685 110 1 Moon 2 11 1";
	void Fx(string velFusion, params string[] bodies)
	{
		// velFusion fills the settings line's fifth field; "201" reads as velMax 20 with fusion 1.
		PlayWith(5, "Levels/World0/05Fx", "3 0 11 30 " + velFusion + " 1 0 2 -1 -1 -1 70 70\n" + string.Join("\n", bodies));
		Do("key space", "frames 1");
	}

	[Fact]
	public void AsteroidSlowAndBoostChangeTheMoon()
	{
		Fx("0", Moon4, "2 0 -8 0 0 0 2 1 Rock 1", "2 3 -4 0 0 0 2 1 Slow 1", "2 4 2 0 0 0 2 1 Boost 2 0 1");
		Do("frames 500");
		Rigidbody m = Body("Moon").rigidbody;
		Assert.Equal(.0074f, m.mass, 5);
		Assert.True(Math.Abs(m.velocity.x) < .001f, "v " + m.velocity);
		// 4 * .007 / .0072 = 3.889, halved by Slow to 1.944, times 1.3 from Boost gives 2.528.
		Assert.Equal(4 * .007f / .0072f * .5f * 1.3f, m.velocity.y, 3);
		// The rock and Slow that were hit show the tag "pool".
		Assert.Equal("pool pool", Body("Rock").tag + " " + Body("Slow").tag);
	}

	[Fact]
	public void MineAndDeathWallDestroyTheMoon()
	{
		Fx("0", Moon4, "2 1 -6 0 0 0 2 1 Mine 1");
		Do("frames 150");
		// A destroyed moon shows the tag "pool", and Ending 5 is logged.
		Assert.Equal("pool", Body("Moon").tag);
		Assert.Contains("Ending: 5", log);
		Fx("0", Moon4, "2 7 -6 4 0 0 2 1 Wall 1 -6 -4");
		Do("frames 150");
		Assert.Equal("pool", Body("Moon").tag);
	}

	[Fact]
	public void TeleporterAndRedirectorMoveTheMoon()
	{
		Fx("0", Moon4, "2 5 -6 0 0 0 2 1 Tele 2 6 6");
		Do("frames 150");
		Assert.True(Math.Abs(Body("Moon").position.y - 6) < .01f && Body("Moon").position.x > 7, "moon at " + Body("Moon").position);
		// The teleporter keeps the velocity exactly.
		Assert.Equal(new Vector3(4, 0, 0), Body("Moon").rigidbody.velocity);
		Fx("0", Moon4, "2 6 -6 0 0 0 2 1 Redir 2 0 -1");
		Do("frames 150");
		Assert.Equal(-6, Body("Moon").position.x, 2);
		Assert.Equal(-4, Body("Moon").rigidbody.velocity.y, 2);
	}

	// Fusion on (velMax 20, fusion digit 1): the heavier moon absorbs the lighter and keeps the momentum; the planet gains the small moon's mass.
	[Fact]
	public void FusionMergesMoonsAndFeedsThePlanet()
	{
		Fx("201", "0 0 -12 0 0 .48685 3.03 50 0 Venus 5 1 2 1", "1 -4 8 3 0 .007 .8685 110 1 Moon 2 11 1", "1 0 8 0 0 .004 .8685 110 1 Luna 2 11 1", "1 0 -7 0 -3 .002 .5 110 1 Io 2 11 1");
		Do("frames 90");
		Assert.True(GameObject.Find("Luna") == null && GameObject.Find("Io") == null);
		// Moon .007 + Luna .004 = .011; Venus .48685 + Io .002 = .48885.
		Assert.Equal(.011f, Body("Moon").rigidbody.mass, 5);
		Assert.Equal(.48885f, Body("Venus").rigidbody.mass, 5);
		// Momentum: (.007 * 3 + .004 * 0) / .011 = 1.909, which is 2 to one decimal.
		Assert.Equal(2, Body("Moon").rigidbody.velocity.x, 1);
		float x = Body("Moon").position.x;
		Do("frames 60");
		Assert.True(Body("Moon").position.x > x + 1, "held by the absorbed moon: " + Body("Moon").position);
	}

	[Fact]
	public void OnlyABetterRecordReplacesTheOld()
	{
		string save = "Saves/World0/01FirstThrow";
		// The stored three golds in 29.900 beat a new win, so the file must not change.
		PlayWith(1, save, "3 29.900");
		Throw(300, -8);
		Do("frames 120");
		Assert.Equal("3 29.900", File.ReadAllText(Path.Combine(Application.dataPath, "uData", save)));
		// The stored 1 gold is worse, so the new three-gold time replaces it.
		PlayWith(1, save, "1 10.000");
		Throw(300, -8);
		Do("frames 240");
		Assert.Matches(@"^3 2\d\.\d{3}$", File.ReadAllText(Path.Combine(Application.dataPath, "uData", save)));
		Assert.Equal(2, GameObject.Find("Passer").GetComponent<PassScript>().saveData[0]);
		// All three golds have to be within 20 units of their parent.
		Assert.Equal(3, Array.FindAll(LC.thegolds.gs, g => g.localPosition.magnitude < 20).Length);
		Assert.Matches("Every gold|Three golds|Flawless", r.Do("screen"));
	}

	// Left arrow, then the bottom bar's Prev (its first click once taken by the key's press), then Worlds to the world's level page; Menu to the main page.
	[Fact]
	public void PrevLevelAndTheMenuPages()
	{
		Play(3);
		// The left key goes back to level 2; two spaces pass its briefing.
		Do("key left", "frames 10", "key space", "key space", "frames 30");
		Assert.Contains("\"Mercury 02Crash\"", r.Do("screen"));
		Do("clickobj Prev", "frames 10");
		Assert.Contains("\"Mercury 01FirstThrow\"", r.Do("screen"));
		Do("clickobj Worlds", "frames 60");
		Assert.Equal(1f, ((MenuScript2)UnityEngine.Object.FindObjectOfType(typeof(MenuScript2))).menu);
		Play(2);
		Do("clickobj Menu", "frames 60");
		Assert.Equal("MenuNew", Application.loadedLevelName);
		Assert.Equal(0, GameObject.Find("Passer").GetComponent<PassScript>().menu);
	}

	// The top bar's Options button opens the overlay; sliders and the toggle take clicks, Confirm saves them (uData/Saves/Options).
	[Fact]
	public void OptionsOverlaySavesTheOptions()
	{
		Play(1);
		Do("clickobj Options", "click 590 315", "button Inverted Rockets", "click 640 405", "button Confirm");
		// The written options are "25 50 125 1".
		Assert.Equal("25 50 125 1", File.ReadAllText(Path.Combine(Application.dataPath, "uData", "Saves", "Options")).Trim());
		Assert.Equal(.25f, LC.audio.volume, 3);
		Assert.Equal(0, LC.gameMode);
	}

	// A custom level (World9) beaten again with more golds: its golds count for no world, and saveData[9], the unlocked worlds, stays.
	[Fact]
	public void CustomLevelRecordLeavesTheUnlockedWorlds()
	{
		r = new Runner { world = 9, level = 1 };
		r.Start("MainGame");
		string ud = Path.Combine(Application.dataPath, "uData");
		// A shipped world-0 level, copied in as a World9 custom level.
		File.Copy(Path.Combine(ud, "Levels", "World0", "01FirstThrow"), Path.Combine(ud, "Levels", "World9", "01Orbit"));
		Directory.CreateDirectory(Path.Combine(ud, "Saves", "World9"));
		// A stored one-gold record, so the win counts as better.
		File.WriteAllText(Path.Combine(ud, "Saves", "World9", "01Orbit"), "1 10.000");
		r.dataDir = Application.dataPath;
		log = r.Start("MainGame");
		Do("frames 5", "key space", "key space", "frames 30");
		Throw(300, -8);
		Do("frames 120");
		Assert.Contains("Ending: 4", log);
		Assert.StartsWith("3 ", File.ReadAllText(Path.Combine(ud, "Saves", "World9", "01Orbit")));
		// The first Start wrote no files here, so saveData[9] has to stay 0.
		Assert.Equal(0, GameObject.Find("Passer").GetComponent<PassScript>().saveData[9]);
	}

	// A selectable planet from a line without the static field moves freely, also after a restart rebuilds it from the kept line.
	[Fact]
	public void OldPlanetLineStaysFreeAfterRestart()
	{
		Fx("0", Moon4, "0 0 -12 0 0 .48685 3.03 50 1 Venus 0 1 2");
		Assert.False(Body("Venus").GetComponent<PlanetScript>().isStatic);
		Do("key space", "frames 5");
		Assert.Contains("Restarting", log);
		Assert.False(Body("Venus").GetComponent<PlanetScript>().isStatic);
	}

	// A heavy moon (Luna) bends the path: the body then flies through the drawn line's point 1 s ahead (500 steps of .02 s, a point each 10).
	const string Luna = "1 -4 -3 0 0 .3 .8685 110 0 Luna 2 11 .3";
	[Fact]
	public void ThrowLineBendsRoundTheOtherMoon()
	{
		PlayWith(5, "Levels/World0/05Fx", "3 0 11 30 0 1 0 2 -1 -1 -1 70 70\n1 -12 0 0 0 .007 .8685 110 1 Moon 2 11 .0076\n" + Luna);
		Throw(150, -60);
		// 500 steps of .02 s with a point every 10 steps puts the points .2 s apart, so index 5 is
		// 1 s ahead.
		Passes("Moon", Body("Moon").GetComponent<MoonScript>().traj.GetComponent<LineRenderer>().positions[5]);
	}

	// A moving moon that can't be thrown shows its path, in light red, from the level's start.
	[Fact]
	public void GhostLineBendsRoundTheOtherMoon()
	{
		PlayWith(5, "Levels/World0/05Fx", "3 0 11 30 0 1 0 2 -1 -1 -1 70 70\n1 -12 8 0 0 .007 .8685 110 1 Moon 2 11 .0076\n1 -12 0 7 1 .007 .8685 110 0 Io 2 11 .0076\n" + Luna);
		// The ghost line is the one whose start colour has green under .5.
		LineRenderer line = Array.Find(GameObject.FindGameObjectsWithTag("trajGuess"), g => g.GetComponent<LineRenderer>().startColor.g < .5f).GetComponent<LineRenderer>();
		Do("key space");
		Passes("Io", line.positions[5]);
	}

	// On a comma locale (de-DE) the level's '.' numbers load as written, also again on a restart.
	[Fact]
	public void LoadsAndRestartsTheLevelOnACommaLocale()
	{
		// The restart also runs under the comma locale.
		OnCommaLocale(() => { Play(1); Do("key space", "frames 1", "key space", "frames 5"); });
		Assert.DoesNotContain("Exception", log);
		Assert.Contains("Restarting", log);
		Assert.Equal(new Vector3(0, -12, 0), Body("Venus").position);
		Assert.Equal(new Vector3(-12, 0, 0), Body("Moon").position);
		// Exact equality: parsing must not lose digits.
		Assert.Equal(.48685f, Body("Venus").rigidbody.mass);
		Assert.Equal(.8685f, Body("Moon").localScale.x);
	}
}
