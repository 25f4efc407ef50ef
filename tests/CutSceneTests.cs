/*
 * Plays the Movie scene through the runner and checks, by the subtitle in the screen dump and by
 * the cut scene's texture and clip names, that lines follow their voices, that a key or click
 * moves on, that Escape leaves for Menus, and that a chained second cut scene runs before
 * MainGame. Cut and the PassScript lookups search the loaded scene each time they are read, so
 * after a scene change they see that scene's objects.
 */
using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// The cut scenes' jobs (scene `Movie`), played through the runner.
public class CutSceneTests : RunnerTest
{
	public CutSceneTests() { r = new Runner(); }

	static string Subtitle(string screen)
	{
		// Returns the TextMesh line from its first double quote on, so the result keeps both
		// quotes; null if no subtitle line is on screen.
		foreach (string line in screen.Split('\n')) if (line.StartsWith("TextMesh Subtitle ")) return line.Substring(line.IndexOf('"'));
		return null;
	}

	/// <summary>
	/// Looked up on every access, so it follows scene changes and gives null when no cut scene is
	/// loaded.
	/// </summary>
	static cutSceneScript Cut { get { return (cutSceneScript)UnityEngine.Object.FindObjectOfType(typeof(cutSceneScript)); } }

	[Fact]
	public void LinesFollowTheirVoices()
	{
		r.Start("Movie");
		Assert.Equal("\"Long ago, the planets wandered the sky.\"", Subtitle(Do("frames 5", "screen")));
		Assert.Equal("s0", Cut.mat.mainTexture.name);
		Assert.Equal("v0", Cut.audioS.clip.name);
		// A hundred frames later the first line still shows; thirty more bring the second line and
		// clip v1.
		Assert.Equal("\"Long ago, the planets wandered the sky.\"", Subtitle(Do("frames 100", "screen")));
		Assert.Equal("\"Luna watched them from her little moon.\"", Subtitle(Do("frames 30", "screen")));
		Assert.Equal("v1", Cut.audioS.clip.name);
	}

	[Fact]
	public void AKeyOrClickGoesOnToTheNextPicture()
	{
		r.Start("Movie");
		Assert.Equal("\"Luna watched them from her little moon.\"", Subtitle(Do("frames 5", "key space", "screen")));
		// The click then moves on to the third line, with picture s1 and clip v2.
		Assert.Equal("\"One night, a star fell past her window.\"", Subtitle(Do("click 640 360", "frames 60", "screen")));
		Assert.Equal("s1", Cut.mat.mainTexture.name);
		Assert.Equal("v2", Cut.audioS.clip.name);
		Do("key space", "frames 60");
		Assert.Equal("Menus", r.Do("scene").Trim());
	}

	[Fact]
	public void EscapeSkipsToTheMenu()
	{
		r.Start("Movie");
		Do("frames 5", "key escape", "frames 60");
		Assert.Equal("Menus", r.Do("scene").Trim());
		// Assert.Single: entering Menus leaves one PassScript, not two.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(PassScript)));
	}

	[Fact]
	public void AChainedCutSceneFollowsThenTheGame()
	{
		r.Start("Menus");
		string second = Path.Combine(Application.dataPath, "Resources", "Movies", "1");
		Directory.CreateDirectory(second);
		// The second movie folder takes the first one's files, leaving out s1.png, and then its
		// own text.
		foreach (string f in Directory.GetFiles(Path.Combine(Application.dataPath, "Resources", "Movies", "0"))) if (!f.EndsWith("s1.png")) File.Copy(f, Path.Combine(second, Path.GetFileName(f)));
		File.WriteAllText(Path.Combine(second, "Text.txt"), "0 -3%Then Luna set out.");
		PassScript ps = (PassScript)UnityEngine.Object.FindObjectOfType(typeof(PassScript));
		// Set on the menu's PassScript before the CutScene button is clicked, so that click leads
		// into the chained pair.
		ps.cutReturn = 1; ps.doubleCut = true;
		// The first Escape skips only the first movie; the second one then plays, and a second
		// Escape goes on to MainGame.
		Do("frames 60", "clickobj CutScene", "frames 60", "key escape", "frames 60");
		Assert.Equal("Movie", r.Do("scene").Trim());
		Assert.Equal("\"Then Luna set out.\"", Subtitle(r.Do("screen")));
		Do("key escape", "frames 60");
		Assert.Equal("MainGame", r.Do("scene").Trim());
	}
}
