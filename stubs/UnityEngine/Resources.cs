// Stand-in for UnityEngine.Resources: reads dataPath/Resources; text files become TextAssets, other files blank Texture2D/AudioClip placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExt = { ".txt", ".bytes", ".xml", ".json", ".csv" }, audioExt = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" }, imageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif", ".tif" };
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(Engine.dataPath ?? "", "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path)), stem = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir, stem + ".*").OrderBy(f => f, StringComparer.Ordinal).Select(f => Asset(f, type)).FirstOrDefault(a => a != null);
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => Asset(f, type)).Where(a => a != null).ToArray();
		}

		public static void UnloadAsset(Object asset) { foreach (var k in cache.Where(p => ReferenceEquals(p.Value, asset)).Select(p => p.Key).ToList()) cache.Remove(k); }
		/// <summary>
		/// This returns nothing and only empties the cache, unlike Unity, which returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { cache.Clear(); }
		internal static void Reset() { cache.Clear(); }

		// The asset a file gives for a requested type (null when it is not of that type); the same file gives the same object until unloaded.
		static Object Asset(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".meta") return null;
			Type kind = textExt.Contains(ext) ? typeof(TextAsset) : audioExt.Contains(ext) || (type == typeof(AudioClip) && !imageExt.Contains(ext)) ? typeof(AudioClip) : typeof(Texture2D);
			if (!type.IsAssignableFrom(kind)) return null;
			string key = file + "|" + kind.Name;
			if (cache.TryGetValue(key, out Object a) && a != null) return a;
			string name = Path.GetFileNameWithoutExtension(file);
			if (kind == typeof(TextAsset)) a = new TextAsset(File.ReadAllText(file)) { name = name };
			else if (kind == typeof(AudioClip)) a = new AudioClip { name = name, length = WavLength(file) };
			else a = new Texture2D(1, 1) { name = name };
			return cache[key] = a;
		}

		// A .wav's play time from its header (data bytes / bytes a second); other clips are silent placeholders of no length.
		static float WavLength(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			return b.Length >= 44 && Path.GetExtension(file).ToLowerInvariant() == ".wav" ? (float)BitConverter.ToInt32(b, 40) / BitConverter.ToInt32(b, 28) : 0;
		}
	}
}
