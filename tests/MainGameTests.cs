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
		r?.Dispose();
		r = new Runner { world = 0, level = level, seed = seed };
		log = r.Start("MainGame");
		Do("frames 5", "key space", "key space", "frames 30");
	}



	// Drags the moon from where it shows by (dx, dy) pixels, as a throw.
	void Throw(float dx, float dy)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(Body("Moon").position);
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
		Assert.Equal(103, GameObject.Find("Passer").GetComponent<PassScript>().saveData[0]);
		Assert.StartsWith("103 ", File.ReadAllText(Path.Combine(Application.dataPath, "uData", "Saves", "Data")));
		Do("key right", "frames 5");
		Assert.Contains("\"Mercury 02Crash\"", r.Do("screen"));
	}

	[Fact]
	public void CrashIsLost()
	{
		Play(2);
		Do("key space", "frames 300");
		Assert.Contains("Ending: 1", log);
		Assert.Contains("Try Again!", r.Do("screen"));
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
		Assert.Equal(paused, Body("Moon").position);
		Assert.Contains("\"pause\"", r.Do("screen"));
		Do("key space", "frames 10");
		Assert.True(Body("Moon").position.x > paused.x);
		Do("key space", "frames 5");
		Assert.Contains("Restarting", log);
		Assert.Equal(new Vector3(-10, 0, 0), Body("Moon").position);
	}
}
