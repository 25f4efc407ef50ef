/*
 * Builds a small install in a temporary folder (a Linux_0.1_Data folder holding patch.ver 0.1 and
 * two text files, an LWS.x86 file and a launch.sh script) and starts the Patcher scene on a Runner
 * rooted there. A Server.Host serves zip patches from the site folder, and tests swap its
 * verCheck.php handler to shape the answer. Each test checks the screen text and the files left on
 * disk, including whether the data folder was replaced.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The patcher's jobs, through PatchApplier as the runner sets it up, against the server stand-in.
public class PatcherTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "lws-patch-" + Guid.NewGuid().ToString("N"));
	readonly string game, data;
	/// <summary>
	/// Stays null until Serve is called; Dispose uses ?. so tests without a server skip Stop.
	/// </summary>
	Server.Host host;

	public PatcherTests()
	{
		game = Path.Combine(dir, "install", "Game");
		data = Path.Combine(game, "Linux_0.1_Data");
		Directory.CreateDirectory(data);
		File.WriteAllText(Path.Combine(data, "patch.ver"), "0.1");
		File.WriteAllText(Path.Combine(data, "level1.txt"), "old level one");
		File.WriteAllText(Path.Combine(data, "gone.txt"), "to be removed");
		File.WriteAllText(Path.Combine(game, "LWS.x86"), "");
		File.WriteAllText(Path.Combine(game, "launch.sh"), "#!/bin/sh\necho \"$1\" > launched.txt\n");
		// Sets the script's Unix file mode; FirstLaunchNeedsTheTerms expects the script to run and
		// write launched.txt.
		File.SetUnixFileMode(Path.Combine(game, "launch.sh"), (UnixFileMode)0x1ED);
	}

	public void Dispose()
	{
		host?.Stop();
		Directory.Delete(dir, true);
	}

	string Serve()
	{
		host = new Server.Host();
		return host.Start(0, Path.Combine(dir, "site"));
	}

	Runner Run(string server, params string[] commands)
	{
		// A runner rooted at the install folder with the given server, running the commands in
		// order after Patcher starts.
		Runner r = new Runner(Path.Combine(dir, "install"), server);
		r.Start("Patcher");
		foreach (string c in commands) r.Do(c);
		return r;
	}

	string Screen(Runner r) { return r.Do("screen"); }

	[Fact]
	public void UpdateAppliesAPatch()
	{
		byte[] newLevel = Encoding.ASCII.GetBytes("new level one, with comets");
		Directory.CreateDirectory(Path.Combine(dir, "site", "patches"));
		using (ZipArchive zip = ZipFile.Open(Path.Combine(dir, "site", "patches", "0.2.patch"), ZipArchiveMode.Create))
		{
			// By the checks below, the .patch entry must yield the new bytes of level1.txt, each
			// .add entry becomes a file, and the file named in .rem is removed.
			Entry(zip, "level1.txt.patch", BsDiffMaker.Make(File.ReadAllBytes(Path.Combine(data, "level1.txt")), newLevel));
			Entry(zip, "level2.txt.add", Encoding.ASCII.GetBytes("level two"));
			Entry(zip, "patch.ver.add", Encoding.ASCII.GetBytes("0.2"));
			Entry(zip, "old.rem", Encoding.ASCII.GetBytes("gone.txt"));
		}
		// A second patch that removes nothing.
		using (ZipArchive zip = ZipFile.Open(Path.Combine(dir, "site", "patches", "0.3.patch"), ZipArchiveMode.Create))
		{
			Entry(zip, "level3.txt.add", Encoding.ASCII.GetBytes("level three"));
			Entry(zip, "patch.ver.add", Encoding.ASCII.GetBytes("0.3"));
		}
		string url = Serve();
		// The server's answer may end its last line.
		Func<System.Collections.Generic.Dictionary<string, string>, string> verCheck = host.paths["scripts/verCheck.php"];
		host.paths["scripts/verCheck.php"] = f => verCheck(f) + "\n";
		Runner r = Run(url, "frames 120");
		Assert.Contains("Up to Date!", Screen(r));
		// After both patches the data folder carries the version 0.3 in its name and the old
		// folder is gone.
		string patched = Path.Combine(game, "Linux_0.3_Data");
		Assert.Equal(newLevel, File.ReadAllBytes(Path.Combine(patched, "level1.txt")));
		Assert.Equal("level two", File.ReadAllText(Path.Combine(patched, "level2.txt")));
		Assert.False(File.Exists(Path.Combine(patched, "gone.txt")));
		Assert.Equal("level three", File.ReadAllText(Path.Combine(patched, "level3.txt")));
		Assert.False(Directory.Exists(data));
	}

	static void Entry(ZipArchive zip, string name, byte[] bytes)
	{
		// The entry stream is closed before the next entry is created.
		using (Stream s = zip.CreateEntry(name).Open()) s.Write(bytes, 0, bytes.Length);
	}

	[Fact]
	public void AlreadyCurrentChangesNothing()
	{
		Runner r = Run(Serve(), "frames 60");
		Assert.Contains("Up to date!", Screen(r));
		Assert.Equal("old level one", File.ReadAllText(Path.Combine(data, "level1.txt")));
	}

	[Fact]
	public void FailedDownloadChangesNothing()
	{
		string url = Serve();
		// The answer names a patch the site doesn't hold, so the download fails and the install
		// must stay as it was.
		host.paths["scripts/verCheck.php"] = f => "../patches/0.2.patch";
		Runner r = Run(url, "frames 60");
		string s = Screen(r);
		Assert.Contains("Could not download patch 1.", s);
		Assert.Contains("Launch!", s);
		Assert.Equal("old level one", File.ReadAllText(Path.Combine(data, "level1.txt")));
		Assert.True(Directory.Exists(data));
	}

	[Fact]
	public void NoServerStillOffersLaunch()
	{
		// An address where no server is expected; the patcher must still offer Launch.
		Runner r = Run("http://127.0.0.1:1/", "frames 60");
		string s = Screen(r);
		Assert.Contains("Could not connect to server.", s);
		Assert.Contains("Launch!", s);
	}

	[Fact]
	public void FirstLaunchNeedsTheTerms()
	{
		// Launching before accepting the terms shows them; Decline writes nothing and doesn't
		// start the game.
		Runner r = Run("http://127.0.0.1:1/", "frames 60", "button Launch!", "frames 5");
		Assert.Contains("Terms of Use", Screen(r));
		r.Do("button Decline");
		Assert.Contains("Please Accept the terms!", Screen(r));
		Assert.False(File.Exists(Path.Combine(game, "launched.txt")));
		r.Do("button Launch!");
		r.Do("button Accept");
		// Accept makes the runner quit and writes the run log.
		Assert.True(r.quit);
		Assert.Equal("InitialConfigSuccessful", File.ReadAllText(Path.Combine(dir, "install") + "runLog"));
		string launched = Path.Combine(game, "launched.txt");
		// The script's redirect makes the file before echo fills it: wait for its line.
		for (int i = 0; i < 200 && !(File.Exists(launched) && File.ReadAllText(launched).EndsWith("\n")); i++) System.Threading.Thread.Sleep(100);
		Assert.Equal("LWS.x86", File.ReadAllText(launched).Trim());
	}
}
