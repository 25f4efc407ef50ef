/*
 * Drives the game through a scripted Runner, sending command strings such as frames, key, drag,
 * button and screen, then checks screen dumps, object positions, the log and save files. Each test
 * starts MainGame, or the menu for credits, through r. Several tests then start a second runner on
 * Application.dataPath, so it reads the save and level files the first run wrote or the test
 * edited. The earlier runner is parked in first until Dispose releases both.
 */
using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// Briefings, hints, slide tutorials, guided steps and credits, through the runner's MainGame and MenuNew scenes.
public class TutorialTests : RunnerTest
{
	/// <summary>
	/// Holds the earlier runner while a second one runs on its data folder.
	/// </summary>
	Runner first;

	public override void Dispose() { base.Dispose(); first?.Dispose(); }

	/// <summary>
	/// With data null the runner starts fresh; passing an earlier Application.dataPath reuses that
	/// run's files.
	/// </summary>
	void Start(int world, int level, string data = null)
	{
		r = new Runner(data) { world = world, level = level };
		log = r.Start("MainGame");
	}

	static tutSc Slides() { return LC.tutor; }
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

	[Fact]
	public void BriefingTypesClosesReopensAndShieldsTheLevel()
	{
		Start(0, 1);
		// After 40 frames the briefing is still typing, so it shows " |" and not yet its last
		// sentence.
		string typing = Do("frames 40", "screen");
		Assert.Contains(" |", typing);
		Assert.DoesNotContain("Gather them all", typing);
		// While the briefing is up this drag must leave the Moon at its start, -12,0,0.
		Do("drag 341 360 641 368", "frames 10");
		Assert.Equal(new Vector3(-12, 0, 0), At("Moon"));
		Assert.Contains("three golds.\\n\\nGather them all to reach the goal mass.\"", Do("screen"));
		Do("button Okay", "frames 40");
		Assert.DoesNotContain("Okay", Do("screen"));
		Assert.Equal(0, LC.gameMode);
		Do("button Read Me", "frames 60");
		Assert.Contains("Okay", Do("screen"));
		Assert.Equal(-2, LC.gameMode);
	}

	[Fact]
	public void HintButtonShowsTheHints()
	{
		Start(0, 1);
		// Both Space presses and the 30 frames come before the Hint object is clicked.
		Do("frames 5", "key space", "key space", "frames 30", "clickobj Hint", "frames 3");
		string hint = Do("screen");
		Assert.Contains("Aim a little above the golds: the planet pulls the moon down.\\n\\nPress Space to try again.", hint);
		Do("button Okay!");
		Assert.DoesNotContain("Aim a little", Do("screen"));
	}

	[Fact]
	public void SlidesPlayOnceAndReplayFromHelp()
	{
		Start(1, 1);
		Do("frames 60");
		Assert.Equal(-3, LC.gameMode);
		Assert.Equal("00", Slides().slide1.renderer.material.mainTexture.name);
		Do("click 640 360", "frames 45");
		Assert.Equal(1, Slides().page);
		// Paging trace: page 1, left goes back to 0, each x steps forward, ending on page 2.
		Do("key left", "frames 45", "key x", "frames 45", "key x", "frames 45");
		Assert.Equal(2, Slides().page);
		Do("key escape", "frames 5");
		Assert.Equal(-2, LC.gameMode);
		// Closing the slides records them as seen in the tut save file.
		Assert.Equal("1.01", File.ReadAllText(Path.Combine(Application.dataPath, "uData", "Saves", "tut")));

		first = r;
		// The same data folder makes the slides count as seen, so they do not play on their own
		// and only Help, Throwing replays them from page 0.
		Start(1, 1, Application.dataPath);
		Do("frames 60");
		Assert.Equal(-2, LC.gameMode);
		Do("key space", "key space", "frames 30", "clickobj Help", "frames 3", "button Throwing", "frames 60");
		Assert.Equal(-3, LC.gameMode);
		Assert.Equal(0, Slides().page);
	}

	[Fact]
	public void GuidedStepsFollowTheGame()
	{
		Start(0, 1);
		Do("frames 5", "key space", "key space", "frames 30");
		Assert.Contains("\"Drag the moon to the right\"", Do("screen"));
		Assert.True((At("Arrow") - new Vector3(-12, 0, 0)).magnitude < 0.1f);
		Do("drag 341 360 641 368", "frames 60");
		string step2 = Do("screen");
		Assert.Contains("\"Watch gravity bend its path\"", step2);
		Assert.DoesNotContain("Drag the moon to the right", step2);
		Assert.InRange(At("Arrow").x, -12f, 60f);
		Do("click 900 200", "frames 5");
		Assert.DoesNotContain("Click anywhere to go on", Do("screen"));
		Assert.Null(GameObject.Find("TutorSteps(Clone)"));
		Assert.DoesNotContain("Exception", log);

		// animation codes 0,1: text 1 stands in its place, text 2 slides down from above into its own
		first = r;
		string steps = Path.Combine(Application.dataPath, "uData", "Tutorial", "0", "1", "Text.txt");
		File.WriteAllText(steps, File.ReadAllText(steps).Replace("0,0 0,0", "0,1 0,0"));
		Start(0, 1, Application.dataPath);
		Do("frames 5");
		// Read at frame 5, before the slide-in ends; the sliding label may not be on screen yet.
		float text1 = LabelY("Drag the moon to the right"), sliding = LabelY("then let go to throw it");
		Do("frames 60");
		Assert.Equal(text1, LabelY("Drag the moon to the right"));
		Assert.InRange(text1, 0, 720);
		float placed = LabelY("then let go to throw it");
		Assert.True(float.IsNaN(sliding) || sliding < placed - 100, sliding + " then " + placed); // still above the screen, or well above its place
		Assert.InRange(placed, text1, 720);
	}

	[Fact]
	public void SeenSlidesCountOnACommaLocale()
	{
		// Writes the tut save as 1.01 first; the second runner must read it under a decimal-comma
		// locale and still get tutNums[1] as just 1.
		Start(1, 1);
		Do("frames 60");
		Assert.Equal("1.01", File.ReadAllText(Path.Combine(Application.dataPath, "uData", "Saves", "tut")));
		first = r;
		r = new Runner(Application.dataPath);
		OnCommaLocale(() => { r.Start(); Do("frames 60", "clickobj Credits", "frames 200"); });
		Assert.Equal(new[] { 1 }, Slides().tutNums[1]);
	}

	// The top of the last label drawn with the text (NaN when none is on the screen).
	float LabelY(string text)
	{
		// NaN stays when no label matches; a later match overwrites an earlier one, so the last
		// one wins.
		float y = float.NaN;
		foreach (string line in Do("screen").Split('\n'))
			if (line.StartsWith("Label [") && line.Contains("] \"" + text + "\"")) y = float.Parse(line.Split(',', ' ')[2], System.Globalization.CultureInfo.InvariantCulture);
		return y;
	}

	[Fact]
	public void CreditsRollFromTheMenuAndAfterTheLastLevel()
	{
		r = new Runner();
		r.Start();
		Do("frames 60", "clickobj Credits", "frames 200");
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.Contains("TextMesh Line [640,360] \"Luna's Wandering Stars\"", Do("screen"));
		// 1100 more frames reach the closing line, by which time the Moon has moved from -12,0,0.
		Do("frames 1100");
		Assert.Contains("\"Thank you for playing\"", Do("screen"));
		Assert.Equal(1, LC.gameMode);
		Assert.NotEqual(new Vector3(-12, 0, 0), At("Moon"));
		Do("frames 13000");
		Assert.Equal("MenuNew", Application.loadedLevelName);

		first = r;
		string data = Application.dataPath;
		// Copying the first level into the last slot lets the same drag finish the final level,
		// which logs Ending: 4.
		File.Copy(Path.Combine(data, "uData", "Levels", "World0", "01FirstThrow"), Path.Combine(data, "uData", "Levels", "World8", "15Last"));
		Start(8, 15, data);
		Do("frames 5", "key space", "key space", "frames 30", "drag 341 360 641 368", "frames 150");
		Assert.Contains("Ending: 4", log);
		// Escape after the ending switches to the credits.
		Do("key escape", "frames 60");
		Assert.True(LC.credits);
		Assert.Contains("\"Luna's Wandering Stars\"", Do("screen"));
	}
}
