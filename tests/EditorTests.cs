/*
 * Drives the level editor through the runner, from the menu's Level Editor page or a level file
 * opened from its list, and checks placing, selecting, dragging, grouping, info edits, copy and
 * paste, delete, undo, saving and play. Clicks are sent in runner coordinates, whose y counts down
 * from the top, so At and World convert between those and world points, and Near compares with a
 * 0.2 tolerance that absorbs the rounding. Every test starts its own runner, either in Open, in
 * Pull or inline, and NoFault scans the start log kept in log for "Exception".
 */
using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// The level editor: MainGame with `edit` on, opened from the menu's Level Editor page, driven by keys, clicks and drags.
public class EditorTests : RunnerTest
{
	/// <summary>
	/// The path under the data folder's uData for a World9 file; the tests pass Levels or Text as
	/// dir.
	/// </summary>
	static string Level(string dir, string name) { return Path.Combine(Application.dataPath, "uData", dir, "World9", name); }


	// The menu's Level Editor page, then New, into the editor.
	void Open()
	{
		r = new Runner();
		log = r.Start();
		// The frame waits let the menu and the editor scene finish loading before the next input
		// arrives.
		Do("frames 300", "clickobj Editor", "frames 100", "button New", "frames 100");
	}

	static string At(Vector3 p)
	{
		// Unity's screen y counts up from the bottom, so it is flipped. With a height of 720, a
		// point at screen y 520 becomes "x 200"; rounding gives whole pixels for the command text.
		Vector3 s = Camera.main.WorldToScreenPoint(p);
		return Mathf.RoundToInt(s.x) + " " + Mathf.RoundToInt(UnityEngine.Screen.height - s.y);
	}

	static Vector3 World(float x, float y)
	{
		// The inverse of At: y is flipped back, and the camera's negated z as the depth reaches
		// the z = 0 plane for a camera on negative z facing it; z is then forced to 0.
		Vector3 w = Camera.main.ScreenToWorldPoint(new Vector3(x, UnityEngine.Screen.height - y, -Camera.main.transform.position.z));
		return new Vector3(w.x, w.y, 0);
	}

	// The Add menu (A): the type and subtype drop-downs, then a click where it goes; returns that world point.
	Vector3 Add(string type, string sub, float x, float y, bool toggle = false)
	{
		// Opens the Add menu only when it is closed, since another A press closes it; the tests
		// press A after Add before they select anything.
		if (!LC.tyWin) Do("key A");
		// A null type or subtype keeps the menu's current choice; Add(null, null, ...) places the
		// default body, which the tests find as Mercury.
		if (type != null) Do("click 180 267", "button " + type);
		if (sub != null) Do("click 310 267", "button " + sub);
		// The toggle beside the drop-downs; the moon placed with it on comes out not selectable.
		if (toggle) Do("click 430 270");
		// Taken before the click so the result is the aimed point, which Near later checks against
		// where the body landed.
		Vector3 w = World(x, y);
		Do("click " + x + " " + y, "frames 20");
		return w;
	}

	/// <summary>
	/// 0.2 world units leaves room for the pixel rounding in At and World.
	/// </summary>
	static void Near(Vector3 a, Vector3 b) { Assert.True((a - b).magnitude < 0.2f, a + " is not " + b); }

	[Fact]
	public void NewLevelHasThreeGolds()
	{
		Open();
		Assert.True(LC.edit);
		Assert.Equal(0, LC.gameMode);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Collectible").Length);
		Assert.Contains("TextField [120,10 200x30] \"Untitled\"", r.Do("screen"));
		NoFault();
	}

	[Fact]
	public void BackspaceWhileTypingDeletesALetterNotAnObject()
	{
		Open();
		// Clicking the name field first sends keys to the text, so Backspace removes the n of
		// "Moon" and the three golds stay.
		Do("click 220 25", "type Moon", "key Backspace", "type X");
		Assert.Equal("UntitledMooX", LC.levName);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Collectible").Length);
	}

	[Fact]
	public void AddPlacesPlanetMoonAndCollectible()
	{
		Open();
		Vector3 p = Add(null, null, 640, 200), m = Add("Moon", "Calisto", 500, 360, true), c = Add("Collect", "Slow", 800, 500);
		Assert.True(Body("Mercury").GetComponent<PlanetScript>().isStatic);
		Assert.False(Body("Calisto").GetComponent<MoonScript>().selectable);
		Near(p, Body("Mercury").position); Near(m, Body("Calisto").position); Near(c, Body("Slow").position);
		NoFault();
	}

	[Fact]
	public void SelectDragAndGroup()
	{
		Open();
		Vector3 m = Add("Moon", "Calisto", 500, 360), c = Add("Collect", "Slow", 800, 500);
		// A closes the Add menu that Add left open, so the right-click selects the moon instead of
		// placing one.
		Do("key A", "rclick " + At(m));
		Assert.Contains("Name: Calisto", r.Do("screen"));
		// In the default mode a drag moves the moon's target, which is what the check compares.
		Do("drag " + At(m) + " 700 250", "frames 30");
		Near(World(700, 250), Body("Calisto").GetComponent<MoonScript>().target);
		// Alpha2 is velocity mode; a rightward drag gives the selected moon a positive x velocity.
		Do("key Alpha2", "drag 700 250 750 250", "frames 5");
		Assert.True(Body("Calisto").rigidbody.velocity.x > 0);
		// The shift rubber band from (600,200) to (850,560) covers the moved Calisto at (700,250)
		// and Slow at (800,500), so both join the selection.
		Do("hold LeftShift", "drag 600 200 850 560", "release LeftShift");
		Assert.Equal("Calisto Slow", string.Join(" ", LC.mSelList.ConvertAll(t => t.name)));
		NoFault();
	}

	void NoFault() { Assert.DoesNotContain("Exception", log); }
	/// <summary>
	/// Control is held across Z, so the editor sees the pair together.
	/// </summary>
	void Undo() { Do("hold LeftControl", "key Z", "release LeftControl"); }

	[Fact]
	public void InfoWindowEditsOneAndGroup()
	{
		Open();
		Vector3 p = Add(null, null, 640, 200);
		// Typing into the info window's mass field and confirming sets 0.0005; one undo then
		// restores the placed 0.033.
		Do("key A", "rclick " + At(p), "click 560 362", "type 5", "click 825 272");
		Assert.Equal(0.0005f, Body("Mercury").rigidbody.mass, 5);
		Undo();
		Assert.Equal(0.033f, Body("Mercury").rigidbody.mass, 5);
		Add("Moon", "Calisto", 700, 500);
		Vector3 b = Add("Moon", "Deimos", 800, 500);
		// With both moons rubber-banded, the info window opened on one applies the typed value to
		// the whole group, and each moon keeps its goal 0.001 above its mass.
		Do("key A", "hold LeftShift", "drag 650 450 900 560", "release LeftShift", "rclick " + At(b), "click 430 402", "type 10", "click 825 272");
		foreach (string n in new[] { "Calisto", "Deimos" })
			Assert.Equal(0.001f, Body(n).GetComponent<MoonScript>().goalWeight - Body(n).rigidbody.mass, 5);
		NoFault();
	}

	[Fact]
	public void CopyPasteDeleteUndo()
	{
		Open();
		Vector3 m = Add("Moon", "Calisto", 500, 360);
		// The copied moon is pasted at the mouse, giving two moons; the middle click at 192 adds a
		// third.
		Do("key A", "rclick " + At(m), "mouse 700 300", "hold LeftControl", "key C", "key V", "release LeftControl", "frames 20");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Moon").Length);
		Do("mclick 800 300", "frames 20");
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Moon").Length);
		Do("key Delete", "frames 2");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Moon").Length);
		// The restored moon is counted only after 20 frames.
		Undo();
		Do("frames 20");
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Moon").Length);
		NoFault();
	}

	[Fact]
	public void PlayAndBackToEditing()
	{
		Open();
		Vector3 m = Add("Moon", "Calisto", 500, 360);
		// Space switches to play (mode 1) and back (mode 0); on return the moon is back where it
		// was placed, and adding still works.
		Do("key A", "key Space", "frames 10");
		Assert.Equal(1, LC.gameMode);
		Do("key Space", "frames 10");
		Assert.Equal(0, LC.gameMode);
		Assert.True(LC.edit);
		Near(m, Body("Calisto").position);
		Vector3 c = Add("Collect", "Slow", 800, 500);
		Do("frames 30");
		Near(c, Body("Slow").position);
		NoFault();
	}

	[Fact]
	public void SaveRenameAndEscape()
	{
		Open();
		Add("Moon", "Calisto", 500, 360);
		Do("key A", "click 1245 235", "frames 10");
		Assert.StartsWith("3 ", File.ReadAllText(Level("Levels", "Untitled")));
		// A file already named UntitledX makes the rename below collide with it, and answering No
		// keeps Untitled.
		File.WriteAllText(Level("Levels", "UntitledX"), "3 0 11 30 0 1 0 2 -1 -1 -1 70 70");
		// The "/" typed into the name is dropped, so "X/" makes the name UntitledX.
		Do("click 220 25", "type X/", "click 1245 235", "frames 10", "button No", "frames 5");
		Assert.True(File.Exists(Level("Levels", "Untitled")));
		// The Escape path, answered Yes twice, overwrites UntitledX with the editor's level before
		// leaving for MenuNew.
		Do("key Escape", "button Yes", "frames 10", "button Yes", "key Escape", "button No", "frames 5");
		Assert.Contains("\n1 ", File.ReadAllText(Level("Levels", "UntitledX")));
		Assert.Equal("MenuNew", Application.loadedLevelName);
		NoFault();
	}

	[Fact]
	public void TexturesMusicAndLevelOptions()
	{
		Open();
		Vector3 p = Add(null, null, 640, 200);
		Do("key A", "rclick " + At(p), "click 340 532", "click 865 272", "click 815 302");
		Assert.Equal(1, Body("Mercury").GetComponent<PlanetScript>().texture);
		Do("click 60 190", "click 270 142", "type 0", "click 275 202", "type 45", "click 275 262", "type 0", "click 275 292", "type 0");
		// As at 227, "A/b" adds only "Ab" to the name.
		Do("click 370 142", "click 170 62", "button Split", "click 285 61", "type 0", "click 220 25", "type A/b");
		LevelController c = LC;
		// The expected values are in the order of the fields listed beside them.
		Assert.Equal(new object[] { 700, 45, 230f, 260f, 3, 60, true, "UntitledAb" }, new object[] { c.bordWidth, c.timeLim, c.camZoom, c.velMax, c.tool, c.maxFuel, c.invincible, c.levName });
		Do("button Edit Music", "click 865 270");
		Assert.Equal(1, c.musicT);
		// The music choice is undone like body edits.
		Undo();
		Assert.Equal(0, c.musicT);
		NoFault();
	}

	[Fact]
	public void BriefAndHintsAreSaved()
	{
		Open();
		// Each of the three side buttons opens a text box; saving joins the three texts with "~"
		// in the level's Text file.
		Do("click 1245 305", "click 640 355", "type Hello", "click 640 445");
		Do("click 1245 375", "click 640 355", "type Use", "click 640 445");
		Do("click 1245 445", "click 640 355", "type Aim", "click 640 445", "click 1245 235", "frames 10");
		Assert.Equal("Hello~Use~Aim", File.ReadAllText(Level("Text", "Untitled")));
	}

	[Fact]
	public void MakeSaveListAndPlay()
	{
		Open();
		Add("Moon", "Calisto", 500, 360);
		// Saving, then Escape and No, returns to the list page, where the saved level is listed as
		// UntitledTrip.
		Do("key A", "click 220 25", "type Trip", "click 1245 235", "frames 10", "key Escape", "button No", "frames 120");
		Assert.Contains("\"UntitledTrip\"", r.Do("screen"));
		// 620 230 opens the listed level; the two spaces read past its brief, as in
		// MainGameTests.Play.
		Do("click 620 230", "frames 100", "key space", "key space", "frames 5");
		Assert.True(LC.edit);
		Assert.NotNull(GameObject.Find("Calisto"));
		Do("key space", "frames 5");
		Assert.Equal(1, LC.gameMode);
		NoFault();
	}

	// A wormhole pair from a level file: copying its exit keeps the span; a rubber band deletes both; undo brings a pair back once.
	[Fact]
	public void WormholePairCopyAndDelete()
	{
		r = new Runner();
		log = r.Start();
		File.WriteAllText(Level("Levels", "AWorm"), "3 0 11 30 0 1 0 2 -1 -1 -1 70 70\n2 5 0 5 0 0 2 1 Tele 2 0 -5");
		// 620 180 is the list row where AWorm is expected.
		Do("frames 300", "clickobj Editor", "frames 100", "click 620 180", "frames 100", "key space", "key space", "frames 5");
		Do("rclick 640 464");
		Assert.Equal("Tele Exit", LC.infoObj.name);
		Assert.InRange(LC.infoObj.Find("cRing").childCount, 1, 9); // the exit's goal ring has a collectible's few parts
		// The pair is copied as a pair: two collectibles become four, and the copy's exit keeps
		// the same offset of 10 below.
		Do("mouse 900 300", "hold LeftControl", "key C", "key V", "release LeftControl", "frames 30");
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Collectible").Length);
		Vector3 d = LC.infoObj.GetComponent<CollectScript>().exit.position - LC.infoObj.position;
		Near(new Vector3(0, -10, 0), d);
		// The click on empty space drops the selection first, so the band selects only the pair.
		Do("click 200 600", "hold LeftShift", "drag 600 230 680 490", "release LeftShift");
		Assert.Equal(2, LC.mSelList.Count);
		Do("key Delete", "frames 2");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Collectible").Length);
		// undo brings each pair back once, also one deleted by its exit alone
		Undo();
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Collectible").Length);
		// Deleting by the exit alone also removes both members.
		Do("rclick 640 464", "key Delete", "frames 2");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Collectible").Length);
		Undo();
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Collectible").Length);
		Assert.NotNull(GameObject.Find("Tele Exit"));
		NoFault();
	}

	// A new mass for one planet keeps its goal the same amount above the mass, as for moons and groups.
	[Fact]
	public void PlanetMassKeepsItsGoalMargin()
	{
		Open();
		Vector3 p = Add(null, null, 640, 200);
		PlanetScript ps = Body("Mercury").GetComponent<PlanetScript>();
		// Measured before the edit, so the check can compare the margin after it.
		float margin = ps.goalMass - Body("Mercury").rigidbody.mass;
		Do("key A", "rclick " + At(p), "click 560 362", "type 5", "click 825 272");
		Assert.Equal(0.0005f, Body("Mercury").rigidbody.mass, 5);
		Assert.Equal(margin, ps.goalMass - Body("Mercury").rigidbody.mass, 5);
		NoFault();
	}

	// A heavy moon (Luna) in the middle bends the velocity line a drag draws, and the body then flies through the line's point 1.4 s ahead.
	Vector3 Pull()
	{
		r = new Runner();
		log = r.Start();
		File.WriteAllText(Level("Levels", "APull"), "3 0 11 30 0 1 0 2 -1 -1 -1 70 70\n1 0 0 0 0 .3 .8685 110 0 Luna 2 11 .3\n1 8 -5 0 0 .007 .8685 110 1 Moon 2 11 .0076\n2 0 -8 5 0 0 2 0 Rock 1");
		// APull opens from the list row as in the wormhole test; Alpha2 puts the editor in
		// velocity mode.
		Do("frames 300", "clickobj Editor", "frames 100", "click 620 180", "frames 100", "key space", "key space", "frames 5", "key Alpha2");
		// The drag vector in world units that the tests add to a body's position.
		return new Vector3(5, 0, 0);
	}
	/// <summary>
	/// Index 7 is 1.4 s ahead at 0.2 s a point, the spacing given in MainGameTests (index 5 at 1
	/// s).
	/// </summary>
	static Vector3 Ahead(Transform traj) { return traj.GetComponent<LineRenderer>().positions[7]; }

	[Fact]
	public void CollectibleVelocityLineBendsRoundTheMoon()
	{
		Vector3 v = Pull(), p = Body("Rock").position;
		// The right-click selects the Rock, so the drag sets its velocity to v.
		Do("rclick " + At(p), "drag " + At(p) + " " + At(p + v));
		Vector3 at = Ahead(Body("Rock").GetComponent<CollectScript>().traj);
		Do("key space");
		Passes("Rock", at);
	}

	[Fact]
	public void GroupVelocityLinesBendRoundTheMoon()
	{
		Vector3 v = Pull(), p = Body("Rock").position, q = Body("Moon").position, c = new Vector3(1, 1, 0);
		// A band one unit each way round the Rock selects it alone before its drag.
		Do("hold LeftShift", "drag " + At(p + c) + " " + At(p - c), "release LeftShift", "drag " + At(p) + " " + At(p + v));
		// The click on empty space clears the Rock, so the Moon alone is selected and takes the
		// opposite drag, -v.
		Do("click 200 600", "hold LeftShift", "drag " + At(q + c) + " " + At(q - c), "release LeftShift", "drag " + At(q) + " " + At(q - v));
		Assert.Equal("Moon", string.Join(" ", LC.mSelList.ConvertAll(t => t.name)));
		Vector3 rock = Ahead(Body("Rock").GetComponent<CollectScript>().traj), moon = Ahead(Body("Moon").GetComponent<MoonScript>().traj);
		Do("key space");
		Passes("Rock Moon", rock, moon);
	}

	// In velocity mode (2) a collectible not yet selected takes the drag, and undo gives back its velocity.
	[Fact]
	public void UnselectedCollectibleTakesTheVelocityDrag()
	{
		Vector3 v = Pull(), p = Body("Rock").position;
		// No selection first: the drag still grabs the Rock.
		Do("drag " + At(p) + " " + At(p + v));
		Assert.True(Body("Rock").rigidbody.velocity.x > 1);
		Undo();
		// Undo has to give back exactly zero velocity, not just a small one.
		Assert.Equal(Vector3.zero, Body("Rock").rigidbody.velocity);
		NoFault();
	}

	// On a comma locale (de-DE) a level with fractional numbers saves with '.' and opens again as made.
	[Fact]
	public void SavedLevelOpensAgainOnACommaLocale()
	{
		Vector3 m = Vector3.zero;
		// Placing, saving and reopening all run under de-DE, so both writing and reading the
		// numbers go through comma-decimal culture.
		OnCommaLocale(() =>
		{
			Open();
			m = Add("Moon", "Calisto", 500, 360);
			Do("key A", "click 220 25", "type Trip", "click 1245 235", "frames 10", "key Escape", "button No", "frames 120");
			Do("click 620 230", "frames 100", "key space", "key space", "frames 5");
		});
		Assert.DoesNotContain(",", File.ReadAllText(Level("Levels", "UntitledTrip")));
		Near(m, Body("Calisto").position);
		// No precision argument, so the mass has to match exactly after the round trip.
		Assert.Equal(.0108f, Body("Calisto").rigidbody.mass);
		NoFault();
	}
}
