/*
 * Drives the new main menu through a Runner and checks both live scene components and the text of
 * the runner's "screen" command. Most tests first start a throwaway runner so the data folder
 * exists, then edit files under Engine.dataPath and start a second Runner on that path, so the
 * menu reads the edited files. Menu() and Passer() look up components at each call, so every check
 * reads whatever state the frames before it left.
 */
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// The new main menu's jobs, through the runner's MenuNew scene and the game's data folder.
public class MenuNewTests
{
	static MenuScript2 Menu() { return (MenuScript2)Object.FindObjectOfType(typeof(MenuScript2)); }
	static PassScript Passer() { return GameObject.Find("Passer").GetComponent<PassScript>(); }

	[Fact]
	public void StartsAndReachesTheWorldView()
	{
		using (Runner r = new Runner())
		{
			// Joins the start output with 300 frames of output so one check covers exceptions
			// printed during either.
			string log = r.Start() + r.Do("frames 300");
			Assert.DoesNotContain("Exception", log);
			Assert.Contains("\"Level Editor\"", r.Do("screen"));
			r.Do("clickobj Mercury");
			r.Do("frames 60");
			Assert.Equal(1f, Menu().menu);
			Assert.Contains("\"0/45\"", r.Do("screen"));
			// A second click on the same planet focuses its world and lists its levels, the first
			// of them named with the prefix "01".
			r.Do("clickobj Mercury");
			r.Do("frames 60");
			Assert.True(Menu().worlds.focused);
			Assert.StartsWith("01", Menu().levels.getLev(1).levelName);
			Assert.Contains("\"2\"", r.Do("screen"));
			r.Do("key Escape");
			Assert.Equal(0f, Menu().menu);
		}
	}

	[Fact]
	public void OptionsAndSavesComeBack()
	{
		using (Runner r = new Runner())
		{
			r.Start();
			r.Do("frames 120");
			r.Do("clickobj OptionsButton");
			r.Do("frames 60");
			r.Do("drag 640 260 700 260");
			r.Do("clickobj InvertRockets");
			r.Do("clickobj Confirm");
			PassScript ps = Passer();
			// Edits the save array in place and saves it; index 1 is left at 0, so the reread
			// below shows the unwritten slot as well.
			ps.saveData[0] = 1207; ps.saveData[9] = 1;
			ps.save();
			// A second runner on the same data path must build its own PassScript (NotSame) from
			// the files written above.
			using (Runner again = new Runner(Engine.dataPath))
			{
				again.Start();
				PassScript back = Passer();
				Assert.NotSame(ps, back);
				// These are the values left by the slider drag and the InvertRockets toggle
				// confirmed above.
				Assert.Equal(new[] { 70, 50, 100 }, new[] { back.musicVol, back.soundVol, back.mmult });
				Assert.True(back.inv);
				Assert.Equal(new[] { 1207, 0, 1 }, new[] { back.saveData[0], back.saveData[1], back.saveData[9] });
				again.Do("frames 120");
				again.Do("clickobj Mercury");
				Assert.Contains("\"80%\"", again.Do("screen"));
			}
		}
	}

	[Fact]
	public void MercuryGivesItsInfo()
	{
		using (Runner fresh = new Runner())
		{
			fresh.Start();
			// Writes the save file by hand, ten space-separated numbers, before the second runner
			// reads it.
			File.WriteAllText(Path.Combine(Engine.dataPath, "uData", "Saves", "Data"), "1207 0 0 0 0 0 0 0 0 0");
			using (Runner r = new Runner(Engine.dataPath))
			{
				r.Start();
				r.Do("frames 120");
				r.Do("clickobj Mercury");
				r.Do("frames 60");
				Assert.Equal(0, Menu().worlds.cur);
				// With index 0 at 1207 the menu reports "80%", the same figure
				// OptionsAndSavesComeBack finds on screen after saving 1207.
				Assert.Equal("80%/7/45", Menu().worlds.getpInfo());
			}
		}
	}

	[Fact]
	public void ALockedWorldStaysLocked()
	{
		using (Runner fresh = new Runner())
		{
			fresh.Start();
			File.WriteAllText(Path.Combine(Engine.dataPath, "uData", "Saves", "Data"), "1500 1500 1500 1500 0 0 0 0 0 4");
			Runner r = new Runner(Engine.dataPath);
			r.Start();
			r.Do("frames 120");
			r.Do("clickobj Saturn");
			// Under this save, clicking Saturn does not open the menu, while Jupiter sets world to
			// 4.
			Assert.Equal(0f, Menu().menu);
			r.Do("clickobj Jupiter");
			r.Do("frames 120");
			Assert.Equal(4, Menu().world);
			// Reaching Saturn with the arrow and its nav button still leaves world and worlds.cur
			// at 4, unfocused; LeftArrow then steps back to 3.
			r.Do("key RightArrow");
			r.Do("clickobj NavSaturn");
			r.Do("clickobj Saturn");
			r.Do("frames 60");
			Assert.Equal(4, Menu().world);
			Assert.False(Menu().worlds.focused);
			Assert.Equal(4, Menu().worlds.cur);
			r.Do("key LeftArrow");
			Assert.Equal(3, Menu().world);
		}
	}

	[Fact]
	public void TheEditorPageOpensWithoutTheCustomLevelFolder()
	{
		using (Runner fresh = new Runner())
		{
			fresh.Start();
			// Removes the custom level folder and its contents so the editor page has to open
			// without it.
			Directory.Delete(Path.Combine(Engine.dataPath, "uData", "Levels", "World9"), true);
			using (Runner r = new Runner(Engine.dataPath))
			{
				string log = r.Start() + r.Do("frames 120") + r.Do("clickobj Editor") + r.Do("frames 60");
				Assert.DoesNotContain("Exception", log);
				Assert.Contains("\"New\"", r.Do("screen"));
			}
		}
	}
}
