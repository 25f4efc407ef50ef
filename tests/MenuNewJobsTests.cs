/*
 * Checks the new main menu's pages by starting runners, mostly on save and level files a test
 * writes first, then reading MenuScript2 and the Passer's PassScript after keys and clicks. Run
 * starts the fresh runner, writes each file under Engine.dataPath, and then starts a second runner
 * on that path so the menu loads with those files present; the test drives that second runner.
 * Tests that leave the menu for another scene or for editing start yet another runner on the same
 * path to go on from the same files.
 */
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// The new main menu's other jobs (worlds, level grid, options, achievements, custom levels, quit, social, credits), by keys and clicks.
public class MenuNewJobsTests
{
	/// <summary>
	/// Both lookups search the loaded scene on each call, so they follow scene changes.
	/// </summary>
	static MenuScript2 Menu() { return (MenuScript2)Object.FindObjectOfType(typeof(MenuScript2)); }
	static PassScript Passer() { return GameObject.Find("Passer").GetComponent<PassScript>(); }
	static string Data(string f) { return Path.Combine(Engine.dataPath, "uData", f); }

	// Starts the fresh runner, writes the test's files (path, text, ...) into its data folder, then starts the menu again on them.
	static Runner Run(Runner fresh, params string[] files)
	{
		// Started before writing, so Engine.dataPath refers to this runner's data folder.
		fresh.Start();
		for (int i = 0; i < files.Length; i += 2)
		{
			// Creates nested folders such as Saves/World0 that a fresh folder may not have.
			Directory.CreateDirectory(Path.GetDirectoryName(Data(files[i])));
			File.WriteAllText(Data(files[i]), files[i + 1]);
		}
		// A second runner on the same folder, so the menu reads the files just written.
		Runner r = new Runner(Engine.dataPath);
		r.Start();
		r.Do("frames 120");
		return r;
	}

	[Fact]
	public void BrowsesTheWorldsAndTheCheatOpensThem()
	{
		using (Runner fresh = new Runner())
		{
			Runner r = Run(fresh, "Saves/Data", "1500 620 0 0 0 0 0 0 0 0");
			r.Do("clickobj Play");
			r.Do("frames 60");
			// Before the cheat, RightArrow leaves the menu at world 0.
			r.Do("key RightArrow");
			Assert.Equal(0, Menu().world);
			// Typing yourworld, then clicking NavSaturn, lets RightArrow reach world 6.
			r.Do("type yourworld");
			r.Do("clickobj NavSaturn");
			r.Do("key RightArrow");
			Assert.Equal(6, Menu().world);
			// Five LeftArrow presses from 6 end at world 1.
			for (int i = 0; i < 5; i++) r.Do("key LeftArrow");
			r.Do("frames 120");
			Assert.Equal(1, Menu().world);
			string screen = r.Do("screen");
			Assert.Contains("\"40%\"", screen);
			Assert.Contains("\"20/45\"", screen);
			r.Do("clickobj Venus");
			r.Do("frames 60");
			// Clicking the world's planet puts the worlds view in focus on that world.
			Assert.True(Menu().worlds.focused);
			Assert.Equal(1, Menu().worlds.cur);
		}
	}

	[Fact]
	public void ChoosesAnOpenLevelFromTheGrid()
	{
		using (Runner fresh = new Runner())
		{
			Runner r = Run(fresh, "Saves/Data", "1500 0 0 0 0 0 0 0 0 0", "Saves/World0/01FirstThrow", "2 31.5",
				"Levels/World0/16Comet", File.ReadAllText(Scene.Shipped("Game", "uData/Levels/World0/01FirstThrow")));
			r.Do("clickobj Mercury");
			r.Do("clickobj Mercury");
			r.Do("frames 60");
			levsIcon first = Menu().levels.getLev(1);
			Assert.True(first.beaten);
			Assert.Equal(2, first.gold);
			Assert.True(first.golds[1].renderer.enabled);
			Assert.False(first.golds[2].renderer.enabled);
			Assert.False(Menu().levels.getLev(2).beaten);
			Assert.Equal("", Menu().levels.getLev(16).levelName);
			// The grid cell of level 2, which should record world 0, level 2 and the name 02Crash
			// in PassScript.
			r.Do("click 390 285");
			PassScript ps = Passer();
			Assert.Equal(new[] { 0, 2 }, new[] { ps.world, ps.level });
			Assert.Equal("02Crash", ps.levelN);
			r.Do("frames 120");
			Assert.Contains("MainGame", r.Do("scene"));
		}
	}

	[Fact]
	public void OptionsPreviewLiveAndCancelReverts()
	{
		using (Runner r = new Runner())
		{
			r.Start();
			r.Do("frames 120");
			r.Do("clickobj OptionsButton");
			r.Do("frames 60");
			// The drag on the volume slider shows 70 and sets the volume to 0.7 before any
			// Confirm.
			r.Do("drag 640 310 700 310");
			Assert.Contains("\"70\"", r.Do("screen"));
			Assert.Equal(0.7f, Menu().sounds.volume, 2);
			// Cancel puts back the stored 50 and volume 0.5.
			r.Do("clickobj Cancel");
			r.Do("frames 60");
			Assert.Equal(50, Passer().soundVol);
			Assert.Equal(0.5f, Menu().sounds.volume, 2);
			r.Do("clickobj OptionsButton");
			r.Do("frames 60");
			r.Do("clickobj Confirm");
			// Confirm sends the options panel toward its hide position.
			Assert.Equal(Menu().menuB.hidePos, Menu().menuB.goal);
		}
	}

	[Fact]
	public void AchievementsWindowOpensAndCloses()
	{
		using (Runner fresh = new Runner())
		{
			Runner r = Run(fresh, "Saves/Data", "1507 203 0 0 0 0 0 0 0 1");
			// MenuScript2.Start parks the Achievements button 200 units below the screen, so the test sends the click itself.
			Assert.Contains("not on screen", r.Do("clickobj AchievementsButton"));
			// Calls the handler straight on the button, since clickobj refuses objects off screen.
			Menu().achB.OnMouseDown();
			r.Do("frames 60");
			Assert.True(Menu().achWin.display);
			Assert.Contains("Levels beaten: 17/135\\nGolds: 10/405\\nWorlds open: 2/9", r.Do("screen"));
			// Escape closes the window and switches off the fade collider behind it.
			r.Do("key Escape");
			r.Do("frames 60");
			Assert.False(Menu().achWin.display);
			Assert.False(Menu().pFade.collider.enabled);
		}
	}

	[Fact]
	public void CustomLevelsListDeleteNewAndOpen()
	{
		using (Runner fresh = new Runner())
		{
			string level = File.ReadAllText(Scene.Shipped("Game", "uData/Levels/World9/CustomLevel0"));
			// CustomLevel1 is a copy of the shipped CustomLevel0, with a save of its own;
			// CustomLevel0 gets a text file so its deletion can be checked.
			Runner r = Run(fresh, "Levels/World9/CustomLevel1", level, "Saves/World9/CustomLevel1", "2 40", "Text/World9/CustomLevel0", "~");
			r.Do("clickobj Editor");
			r.Do("frames 120");
			string screen = r.Do("screen");
			Assert.Contains("\"CustomLevel1\"", screen);
			Assert.Contains("Label [875,220 40x25] \"2\"", screen);
			r.Do("button Delete");
			// After Delete, clicking the list's first row deletes CustomLevel0 together with its
			// text file.
			r.Do("click 500 180");
			Assert.False(File.Exists(Data("Levels/World9/CustomLevel0")));
			Assert.False(File.Exists(Data("Text/World9/CustomLevel0")));
			Assert.DoesNotContain("\"CustomLevel0\"", r.Do("screen"));
			r.Do("button New");
			// With CustomLevel1 present, New picks the name CustomLevel2.
			Assert.Equal("CustomLevel2", Passer().levelN);
			r.Do("frames 120");
			Assert.Contains("MainGame", r.Do("scene"));
			Runner again = new Runner(Engine.dataPath);
			again.Start();
			again.Do("frames 120");
			again.Do("clickobj Editor");
			again.Do("frames 120");
			// Without Delete, the first row click opens CustomLevel1 for editing in world 9.
			again.Do("click 500 180");
			PassScript ps = Passer();
			Assert.True(ps.edit);
			Assert.Equal(9, ps.world);
			Assert.Equal("CustomLevel1", ps.levelN);
			again.Do("frames 120");
			Assert.Contains("MainGame", again.Do("scene"));
		}
	}

	[Fact]
	public void SocialButtonsCreditsAndQuit()
	{
		using (Runner r = new Runner())
		{
			r.Start();
			r.Do("frames 120");
			// Each social button's reply reports the OpenURL call it made.
			Assert.Contains("OpenURL https://social.example/game-page", r.Do("clickobj Social"));
			Assert.Contains("OpenURL https://microblog.example/studio-page", r.Do("clickobj Microblog"));
			Assert.Contains("OpenURL https://community.example/", r.Do("clickobj Community"));
			r.Do("clickobj Credits");
			r.Do("frames 120");
			Assert.Contains("MainGame", r.Do("scene"));
			// Credits loads MainGame with world -3 in PassScript.
			Assert.Equal(-3, Passer().world);
			Runner again = new Runner(Engine.dataPath);
			again.Start();
			again.Do("frames 120");
			again.Do("clickobj Quit");
			// Quit is checked on a new runner, since the first one has left the menu.
			Assert.True(again.quit);
		}
	}
}
