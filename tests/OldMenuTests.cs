/*
 * Plays the old main menu scene "Menus" through one Runner made in the constructor and driven by
 * the shared Do helper, so every command's output is also kept in log. Tests read live components
 * (PassScript, MenuScript, levStarScript) after frames run, and compare screen text with files
 * under the data folder, located through Data and Level. Several tests change state after Start
 * and before the frames that draw a page, by setting PassScript fields, writing save or level
 * files, or deleting the custom level folder.
 */
using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// The old main menu's jobs (scene `Menus`), played through the runner.
public class OldMenuTests : RunnerTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own Runner, which
	/// RunnerTest.Dispose disposes.
	/// </summary>
	public OldMenuTests() { r = new Runner(); }

	static PassScript Ps { get { return (PassScript)UnityEngine.Object.FindObjectOfType(typeof(PassScript)); } }
	static string Data(string path) { return Path.Combine(Application.dataPath, "uData", path); }
	/// <summary>
	/// Picks the first file in Levels/World&lt;w&gt; whose name starts with n as two digits, e.g. n
	/// = 2 matches "02*"; with no match, indexing the empty array throws.
	/// </summary>
	static string Level(int w, int n) { return Path.GetFileName(Directory.GetFiles(Data("Levels/World" + w), n.ToString("00") + "*")[0]); }

	[Fact]
	public void APlanetShowsItsRingAndFacts()
	{
		r.Start("Menus");
		Do("frames 60", "clickobj Venus", "frames 60");
		Assert.Equal(0, ((MenuScript)UnityEngine.Object.FindObjectOfType(typeof(MenuScript))).menu); // a locked world stays shut
		// Mercury opens, and the up key then shows its ring's details (showH) with the planet
		// name, its fact file and a "/ 10" count.
		string s = Do("clickobj Mercury", "frames 60", "key up", "frames 60", "screen");
		Assert.True(((MenuScript)UnityEngine.Object.FindObjectOfType(typeof(MenuScript))).worldRings[0].showH);
		Assert.Contains("\"Mercury\"", s);
		// The fact file's newlines become the two characters \n so the text matches the screen
		// output, which shows label text with escaped newlines.
		Assert.Contains(File.ReadAllText(Data("Facts/00.txt")).Replace("\n", "\\n"), s);
		Assert.Contains("\" / 10\"", s);
	}

	[Fact]
	public void StarsShowOpenLevelsAndGolds()
	{
		r.Start("Menus");
		Directory.CreateDirectory(Data("Saves/World0"));
		Ps.saveData[0] = 100; // one level of Mercury beaten, as the saves say
		// A save "3 12.5" for level 1, which the star reads back as gold 3.
		File.WriteAllText(Data("Saves/World0/" + Level(0, 1)), "3 12.5");
		Do("frames 60", "key down", "frames 60", "button GO!", "frames 120");
		string o = r.Do("objects");
		// "-0" is replaced by "0" so a coordinate printed as -0 still matches; Star4 must sit at
		// this position and Star3 must not.
		Assert.DoesNotContain("Star3 tag=Untagged pos=(0,-50,0)", o.Replace("-0", "0"));
		Assert.Contains("Star4 tag=Untagged pos=(0,-50,0)", o.Replace("-0", "0"));
		Assert.Contains("Sparkle(Clone)", o);
		levStarScript star = GameObject.Find("Star1").GetComponent<levStarScript>();
		Assert.Equal(3, star.gold);
		// Star1 shows every g enabled for its gold, while Star2, with no save file, has its first
		// one off.
		Assert.All(star.gs, g => Assert.True(g.enabled));
		Assert.False(GameObject.Find("Star2").GetComponent<levStarScript>().gs[0].enabled);
	}

	[Fact]
	public void AStarStartsItsLevel()
	{
		r.Start("Menus");
		// Clicking Star2 loads MainGame with level 2 and the matching file name from World0.
		Do("frames 60", "key down", "frames 60", "key space", "frames 120", "clickobj Star2", "frames 90");
		Assert.Equal("MainGame", r.Do("scene").Trim());
		Assert.Equal(2, Ps.level);
		Assert.Equal(Level(0, 2), Ps.levelN);
	}

	[Fact]
	public void CustomLevelsTurnPages()
	{
		r.Start("Menus");
		// Twenty-six custom level files, enough that the list spans two pages: page one shows
		// Mine00 but not Mine24, page two the reverse.
		for (int i = 0; i < 25; i++) File.WriteAllText(Data("Levels/World9/Mine" + i.ToString("00")), "3 0 11 30 0 1 0 2 -1 -1 -1 70 70");
		File.WriteAllText(Data("Levels/World9/CustomLevel27"), "3 0 11 30 0 1 0 2 -1 -1 -1 70 70"); // the name New would take for 27 levels
		string s = Do("frames 60", "clickobj Editor", "frames 90", "screen");
		Assert.Contains("Level Editor", s);
		Assert.Contains("\"Mine00\"", s);
		Assert.DoesNotContain("\"Mine24\"", s);
		s = Do("clickobj PageDown", "frames 30", "screen");
		Assert.Contains("\"Mine24\"", s);
		Assert.DoesNotContain("\"Mine00\"", s);
		Assert.Contains("\"2\"", s);
		// With CustomLevel27 already taken, New has to move on to CustomLevel28.
		Do("button New");
		Assert.Equal("CustomLevel28", Ps.levelN);
	}

	[Fact]
	public void OptionsConfirmSavesAndCancelReverts()
	{
		r.Start("Menus");
		// Opens options with a click near the top-right corner, sets sound with a click on its
		// slider, and Confirm writes the Options file, starting with sound 75.
		Do("frames 60", "click 1252 27", "frames 60", "click 690 315", "button Confirm", "frames 5");
		Assert.Equal(75, Ps.soundVol);
		Assert.StartsWith("75 50 ", File.ReadAllText(Data("Saves/Options")));
		// A different slider click followed by Cancel must leave soundVol at 75 and sfVol at 0.75.
		Do("click 1252 27", "frames 60", "click 590 315", "button Cancel", "frames 5");
		Assert.Equal(75, Ps.soundVol);
		Assert.Equal(0.75f, ((MenuScript)UnityEngine.Object.FindObjectOfType(typeof(MenuScript))).sfVol, 2);
	}

	[Fact]
	public void CreditsRoll()
	{
		r.Start("Menus");
		string credits = File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "credits.txt")).Replace("\n", "\\n");
		// Two screen reads 100 frames apart; the label's y must drop by 49 to 51 between them.
		float y0 = CreditsY(Do("frames 60", "clickobj Credits", "frames 100", "screen"), credits);
		float y1 = CreditsY(Do("frames 100", "screen"), credits);
		Assert.InRange(y0 - y1, 49, 51);
	}

	// The top of the label that shows the credits text.
	static float CreditsY(string screen, string credits)
	{
		// Splits on commas and spaces and parses the third piece with the invariant culture, so a
		// comma locale can't change the number read; throws with the whole screen when no label
		// line begins with the credits text.
		foreach (string line in screen.Split('\n'))
			if (line.StartsWith("Label [") && line.Contains("\"" + credits)) return float.Parse(line.Split(',', ' ')[2], System.Globalization.CultureInfo.InvariantCulture);
		throw new Xunit.Sdk.XunitException("no credits label in:\n" + screen);
	}

	[Fact]
	public void CutSceneButtonPlaysTheCutScene()
	{
		r.Start("Menus");
		Do("frames 60", "clickobj CutScene", "frames 60");
		// The CutScene object loads the Movie scene, whose screen opens with "Long ago".
		Assert.Equal("Movie", r.Do("scene").Trim());
		Assert.Contains("Long ago", r.Do("screen"));
	}

	[Fact]
	public void BetaTestersAreThanked()
	{
		r.Start("Menus");
		// Set before the frames run so the thank-you text is drawn on the first page.
		Ps.beta = true;
		Assert.Contains("Thank you for playtesting", Do("frames 60", "screen"));
		Assert.Contains("OpenURL http://survey.example/", r.Do("button Take Survey"));
		// nothing in the project opens the beta world (12): the test opens it as a caller would
		((MenuScript)UnityEngine.Object.FindObjectOfType(typeof(MenuScript))).moveMenu(12, 1);
		Assert.Contains("Hi Playtest Team!", Do("frames 60", "screen"));
		// Okay! starts world 0, level 1 in MainGame.
		Do("button Okay!", "frames 10");
		Assert.Equal("MainGame", r.Do("scene").Trim());
		Assert.Equal(0, Ps.world);
		Assert.Equal(1, Ps.level);
	}

	[Fact]
	public void KonamiCodeOpensEveryWorld()
	{
		r.Start("Menus");
		// The ten-key Konami code shows "KONAMI" and sets saveData[9] to 9.
		string s = Do("frames 60", "key up", "key up", "key down", "key down", "key left", "key right", "key left", "key right", "key b", "key a");
		Assert.Contains("KONAMI", s);
		Assert.Equal(9, Ps.saveData[9]);
	}

	[Fact]
	public void LunaplsMakesAnAdmin()
	{
		r.Start("Menus");
		// Six keys of the sequence leave admin false; only the seventh, s, sets it.
		Do("frames 60", "key l", "key u", "key n", "key a", "key p", "key l");
		Assert.False(Ps.admin);
		Do("key s");
		Assert.True(Ps.admin);
	}

	[Fact]
	public void TheEditorPageOpensWithoutTheCustomLevelFolder()
	{
		r.Start("Menus");
		// Deleted after Start, so the editor page has to open with the folder missing.
		Directory.Delete(Data("Levels/World9"), true);
		string s = Do("frames 60", "clickobj Editor", "frames 90", "screen");
		Assert.DoesNotContain("Exception", log);
		Assert.Contains("\"New\"", s);
	}
}
