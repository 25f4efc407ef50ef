/*
 * Extracts a zip archive under dir and passes each entry's name to progress, if one is given,
 * before handling it. Names ending in '/' become folders, and other entries overwrite any file
 * already there.
 */
using System;
using System.IO;
using System.IO.Compression;

public class Zipper {

	public delegate void ProgressDelegate(string fileName);

	public static void DecompressToDirectory(string compressedFile, string dir, ProgressDelegate progress)
	{
		// Ending root with a separator stops a sibling folder such as dir2 from passing the prefix
		// test for dir.
		string root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(dir)) + Path.DirectorySeparatorChar;
		using (ZipArchive zip = ZipFile.OpenRead(compressedFile))
		{
			foreach (ZipArchiveEntry entry in zip.Entries)
			{
				if (progress != null)
					progress(entry.FullName);
				string path = Path.GetFullPath(Path.Combine(root, entry.FullName));
				if (!path.StartsWith(root))
					throw new IOException("Entry is outside the target directory: " + entry.FullName);
				if (entry.FullName.EndsWith("/"))
				{
					Directory.CreateDirectory(path);
					continue;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				entry.ExtractToFile(path, true);
			}
		}
	}
}
