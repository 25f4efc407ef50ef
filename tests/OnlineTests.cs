/*
 * Runs the new menu's online page against a local Server.Host, one per test instance, storing its
 * data in a fresh temporary folder, with each Runner pointed at the host's url. Tests put levels
 * and ratings straight into the host (submitLevel, rateLevel), play through clicks at fixed screen
 * points, then check both the host's stored level (readLevel, levelIds) and the game's local
 * record under Saves/World10. Handlers in host.paths can be swapped mid-test to make the server
 * answer differently. Dispose disposes the runner before stopping the host and deleting its
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// Online levels: the new menu's online page, playing, rating and submitting levels, against the server stand-in.
public class OnlineTests : RunnerTest
{
	/// <summary>
	/// A fresh folder per instance, so no test sees levels or ratings stored by another.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "lws-online-" + Guid.NewGuid().ToString("N"));
	readonly Server.Host host = new Server.Host();
	readonly string url;

	/// <summary>
	/// Starts the host with 0 as its first argument and keeps the url it returns for every Runner
	/// in this test.
	/// </summary>
	public OnlineTests() { url = host.Start(0, dir); }

	public override void Dispose()
	{
		base.Dispose();
		host.Stop();
		Directory.Delete(dir, true);
	}

	// A level on the server with the data of Mercury's first level ("Gold" x3, won by one throw).
	void Submit(string name, string designer, int tool)
	{
		// Newlines in the level file become ">" before the data goes to the host; the text before
		// "~~" shows in game as the brief, e.g. "Beta brief".
		string data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Game", "uData", "Levels", "World0", "01FirstThrow"));
		host.submitLevel(new Dictionary<string, string> { { "name", name }, { "designer", designer }, { "text", name + " brief~~" }, { "data", data.Replace("\n", ">") }, { "tool", tool.ToString() } });
	}


	// The new menu's online page.
	string Online()
	{
		// A new runner each call, and Start's output replaces the log, so later checks see only
		// this run.
		r = new Runner(null, url);
		log = r.Start();
		Do("frames 200", "clickobj Online", "frames 120");
		return r.Do("screen");
	}

	// Plays the level in the given row of the online page and wins it with one throw.
	void PlayAndWin(int row)
	{
		// Row y is 150 + 65 × row, e.g. row 0 at 150 and row 1 at 215; Space then leaves the
		// briefing.
		Do("click 600 " + (150 + 65 * row), "frames 200", "key space", "frames 30");
		Vector3 s = Camera.main.WorldToScreenPoint(GameObject.Find("Moon").transform.position);
		// Screen y is flipped because WorldToScreenPoint counts from the bottom while the runner
		// counts from the top; the drag runs 300 px right and 8 up from the moon.
		Do("drag " + s.x + " " + (UnityEngine.Screen.height - s.y) + " " + (s.x + 300) + " " + (UnityEngine.Screen.height - s.y - 8), "frames 150");
		Assert.Contains("Ending: 4", log);
	}

	// Clicks the fun and difficulty stars (1-10) under the end screen, then "Rate!".
	void Rate(int fun, int diff) { Do("click " + (497 + 25 * fun) + " 493", "click " + (497 + 25 * diff) + " 543", "button Rate!", "frames 5"); }

	/// <summary>
	/// The game's own record for online level id, kept in the data folder rather than on the host.
	/// </summary>
	string Record(int id) { return File.ReadAllText(Path.Combine(Application.dataPath, "uData", "Saves", "World10", id.ToString())); }

	[Fact]
	public void OnlinePageListsAndSearchesLevels()
	{
		Submit("Alpha", "ann", 0);
		Submit("Beta", "bob", 15);
		// One rating, on level 2, lifts Beta above Alpha and shows "4.0/5".
		host.rateLevel(new Dictionary<string, string> { { "id", "2" }, { "rating", "8" }, { "diff", "4" } });
		string screen = Online();
		Assert.True(screen.IndexOf("\"Beta\"") > 0 && screen.IndexOf("\"Beta\"") < screen.IndexOf("\"Alpha\""), screen);
		Assert.Contains("\"4.0/5\"", screen);
		Assert.Contains("\"tool15\"", screen); // the Redirect tool's icon
		// Sorting by Name puts Alpha first; a search for Alpha's designer then leaves Beta out of
		// the list.
		r.Do("button Name");
		screen = r.Do("screen");
		Assert.True(screen.IndexOf("\"Alpha\"") > 0 && screen.IndexOf("\"Alpha\"") < screen.IndexOf("\"Beta\""), screen);
		Do("click 140 340", "type ann", "button Search", "frames 5");
		screen = r.Do("screen");
		Assert.Contains("\"Alpha\"", screen);
		Assert.DoesNotContain("\"Beta\"", screen);
	}

	[Fact]
	public void PlaysAnOnlineLevelAndTheNext()
	{
		Submit("Alpha", "ann", 0);
		Submit("Beta", "bob", 0);
		Online();
		// Row 0 holds Beta here; its data puts Venus at (0, -12, 0) with three collectibles.
		Do("click 600 150", "frames 200");
		string screen = r.Do("screen");
		Assert.Contains("\"Online Beta\"", screen);
		Assert.Contains("\"Beta brief\"", screen);
		Assert.Equal(new Vector3(0, -12, 0), GameObject.Find("Venus").transform.position);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Collectible").Length);
		// RightArrow after the briefing moves on to the next online level, Alpha, whose id 1 lands
		// in lvID.
		Do("key space", "frames 30", "key RightArrow", "frames 200");
		Assert.Contains("\"Online Alpha\"", r.Do("screen"));
		Assert.Equal(1, GameObject.Find("Passer").GetComponent<PassScript>().lvID);
	}

	[Fact]
	public void RatingChangesTheAverages()
	{
		Submit("Alpha", "ann", 0);
		Online();
		PlayAndWin(0);
		Rate(8, 4);
		Assert.Contains("Rating Submitted!", r.Do("screen"));
		Dictionary<string, string> l = host.readLevel(1);
		// A first rating of 8 and 4 gives counts of 1 and sums of 8 and 4 on the host, and the
		// same three numbers end the local record.
		Assert.Equal(new[] { "1", "8", "1", "4" }, new[] { l["ratings"], l["ratingSum"], l["difficulties"], l["difficultySum"] });
		Assert.EndsWith(" 8 1 4", Record(1));
	}

	[Fact]
	public void ABetterReplayKeepsTheRatingAndUpdatesIt()
	{
		Submit("Alpha", "ann", 0);
		host.rateLevel(new Dictionary<string, string> { { "id", "1" }, { "rating", "8" }, { "diff", "4" } });
		Online();
		// A local record that already carries a rating of 8 and 4, matching the one the host
		// holds.
		File.WriteAllText(Path.Combine(Application.dataPath, "uData", "Saves", "World10", "1"), "2 50.000 8 1 4");
		PlayAndWin(0);
		// The win raises the record's first number from 2 to 3 and keeps its rating fields.
		Assert.Matches("^3 [0-9.]+ 8 1 4$", Record(1));
		// Rating again replaces the earlier rating rather than adding one: one rating, sum 6.
		Rate(6, 4);
		Dictionary<string, string> l = host.readLevel(1);
		Assert.Equal(new[] { "1", "6", "1", "4" }, new[] { l["ratings"], l["ratingSum"], l["difficulties"], l["difficultySum"] });
		Assert.EndsWith(" 6 1 4", Record(1));
	}

	[Fact]
	public void SubmitFromTheEditorStoresTheLevelAndKeepsItsId()
	{
		Submit("Alpha", "ann", 0);
		r = new Runner(null, url);
		log = r.Start();
		// New level, open the submit form, type a designer name and Submit; the host already holds
		// level 1, so this one gets id 2.
		Do("frames 200", "clickobj Editor", "frames 120", "button New", "frames 200", "click 1245 515", "frames 5", "click 640 332", "type carol", "button Submit", "frames 200");
		Assert.Contains("Success! ID is: 2", log);
		Assert.Equal("carol", host.readLevel(2)["designer"]);
		string file = Path.Combine(Application.dataPath, "uData", "Levels", "World9", host.readLevel(2)["name"]);
		// The eleventh space-separated field of the level file's first line now holds the id.
		Assert.Equal("2", File.ReadAllText(file).Split('\n')[0].Split(' ')[10]);
		// A second submit of the same level updates id 2, leaving the host with only ids 1 and 2.
		Do("click 1245 515", "frames 5", "button Submit", "frames 200");
		Assert.Equal(new[] { 1, 2 }, host.levelIds());
		Assert.Contains("Updated level 2", log);
	}

	// A first submit that the server answers with a message, not an id: the next submit creates the level, as none was made.
	[Fact]
	public void SubmitAfterAMessageCreatesTheLevel()
	{
		// The submit handler answers with a message instead of an id, so no level is created.
		host.paths["scripts/submitLevel.php"] = f => "Level service busy";
		r = new Runner(null, url);
		log = r.Start();
		Do("frames 200", "clickobj Editor", "frames 120", "button New", "frames 200", "click 1245 515", "frames 5", "click 640 332", "type carol", "button Submit", "frames 200");
		Assert.Contains("Level service busy", log);
		// Restores the real handler; the next submit must create level 1, not update one.
		host.paths["scripts/submitLevel.php"] = host.submitLevel;
		Do("click 1245 515", "frames 5", "button Submit", "frames 200");
		Assert.Contains("Success! ID is: 1", log);
		Assert.Equal(new[] { 1 }, host.levelIds());
	}

	[Fact]
	public void RatingsReadTheSameUnderACommaLocale()
	{
		Submit("Alpha", "ann", 0);
		host.rateLevel(new Dictionary<string, string> { { "id", "1" }, { "rating", "8" }, { "diff", "4" } });
		// Under de-DE the average is written with a comma.
		OnCommaLocale(() => Assert.Contains("\"4,0/5\"", Online()));
	}
}
