// Stands in for the game's web server: the patcher's verCheck.php, the patch files and the level service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
	public class Host
	{
		public string root;
		public Dictionary<string, Func<Dictionary<string, string>, string>> paths;
		HttpListener listener;
		Thread loop;

		public Host()
		{
			paths = new Dictionary<string, Func<Dictionary<string, string>, string>>
			{
				{ "scripts/verCheck.php", verCheck },
				{ "scripts/submitLevel.php", submitLevel },
				{ "scripts/updateLevel.php", updateLevel },
				{ "scripts/getLevels.php", getLevels },
				{ "scripts/searchLevels.php", searchLevels },
				{ "scripts/countLevels.php", countLevels },
				{ "scripts/getLevel.php", getLevel },
				{ "scripts/rateLevel.php", rateLevel },
				{ "scripts/updateRating.php", updateRating },
			};
		}

		// Starts listening on 127.0.0.1:port (0 picks a free port) and returns the base URL.
		public string Start(int port, string dir)
		{
			root = Path.GetFullPath(dir);
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			string url = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			loop = new Thread(serve) { IsBackground = true };
			loop.Start();
			return url;
		}

		public void Stop()
		{
			listener.Close();
			loop.Join();
		}

		void serve()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch (Exception) { return; }
				int code = 200;
				byte[] body;
				try
				{
					string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
					Func<Dictionary<string, string>, string> handler;
					if (paths.TryGetValue(path, out handler))
						body = Encoding.UTF8.GetBytes(handler(form(ctx.Request)));
					else
						body = file(path);
				}
				catch (NotFound e) { code = 404; body = Encoding.UTF8.GetBytes(e.Message); }
				catch (Exception e) { code = 500; body = Encoding.UTF8.GetBytes(e.Message); }
				try
				{
					ctx.Response.StatusCode = code;
					ctx.Response.ContentLength64 = body.Length;
					ctx.Response.OutputStream.Write(body, 0, body.Length);
					ctx.Response.Close();
				}
				catch (Exception) { }
			}
		}

		class NotFound : Exception { public NotFound(string m) : base(m) { } }

		byte[] file(string path)
		{
			string full = Path.GetFullPath(Path.Combine(root, path));
			if (!full.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(full)) throw new NotFound("not found: " + path);
			return File.ReadAllBytes(full);
		}

		// Query string and body fields, the body urlencoded as WWWForm sends it.
		static Dictionary<string, string> form(HttpListenerRequest req)
		{
			Dictionary<string, string> f = new Dictionary<string, string>();
			urlencoded(req.Url.Query.TrimStart('?'), f);
			if (req.HasEntityBody) urlencoded(new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd(), f);
			return f;
		}

		static void urlencoded(string s, Dictionary<string, string> f)
		{
			foreach (string pair in s.Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				f[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}

		static string get(Dictionary<string, string> f, string key)
		{
			string v;
			return f.TryGetValue(key, out v) ? v : "";
		}

		// Patches: DIR/patches/<version>.patch.
		public string verCheck(Dictionary<string, string> f)
		{
			string dir = Path.Combine(root, "patches");
			if (!Directory.Exists(dir)) return "";
			int[] have = version(get(f, "version").Trim());
			return string.Join("\n", Directory.GetFiles(dir, "*.patch")
				.Select(p => new { p, v = version(Path.GetFileNameWithoutExtension(p)) })
				.Where(x => x.v != null && compare(x.v, have) > 0)
				.OrderBy(x => x.v, Comparer<int[]>.Create(compare))
				.Select(x => "../" + Path.GetRelativePath(root, x.p).Replace('\\', '/')));
		}

		// "0.7.10" -> {0,7,10}; null when a part is not a number (a blank version counts as 0).
		static int[] version(string s)
		{
			string[] parts = s.Split('.');
			int[] v = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				if (!int.TryParse(parts[i], out v[i]) && s.Length > 0) return null;
			return v;
		}

		static int compare(int[] a, int[] b)
		{
			if (b == null) return 1;
			for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
			{
				int c = (i < a.Length ? a[i] : 0).CompareTo(i < b.Length ? b[i] : 0);
				if (c != 0) return c;
			}
			return 0;
		}

		// Levels: DIR/levels/<id>, one "key=value" line per field, "\" "\n" "\r" escaped.
		public string levelPath(int id)
		{
			return Path.Combine(root, "levels", id.ToString());
		}

		public Dictionary<string, string> readLevel(int id)
		{
			if (id < 0 || !File.Exists(levelPath(id))) throw new NotFound("no level " + id);
			Dictionary<string, string> l = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(levelPath(id)))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) l[line.Substring(0, eq)] = unescape(line.Substring(eq + 1));
			}
			return l;
		}

		public void writeLevel(Dictionary<string, string> l)
		{
			Directory.CreateDirectory(Path.Combine(root, "levels"));
			File.WriteAllText(levelPath(int.Parse(l["id"])), string.Concat(l.Select(kv => kv.Key + "=" + kv.Value.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r") + "\n")));
		}

		static string unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public int[] levelIds()
		{
			string dir = Path.Combine(root, "levels");
			if (!Directory.Exists(dir)) return new int[0];
			return Directory.GetFiles(dir).Select(p => { int i; return int.TryParse(Path.GetFileName(p), out i) ? i : -1; }).Where(i => i >= 0).OrderBy(i => i).ToArray();
		}

		static readonly string[] levelFields = { "name", "designer", "text", "hash", "data", "tool" };

		// Answers the new id (one more than the highest stored, from 1).
		public string submitLevel(Dictionary<string, string> f)
		{
			int[] ids = levelIds();
			Dictionary<string, string> l = new Dictionary<string, string>();
			l["id"] = (ids.Length == 0 ? 1 : ids[ids.Length - 1] + 1).ToString();
			foreach (string k in levelFields) l[k] = get(f, k);
			l["date"] = DateTime.Now.ToString("yyyy-MM-dd");
			l["ratings"] = "0";
			l["ratingSum"] = "0";
			l["difficulties"] = "0";
			l["difficultySum"] = "0";
			writeLevel(l);
			return l["id"];
		}

		// The game sends no tool here: fields not posted keep their stored values.
		public string updateLevel(Dictionary<string, string> f)
		{
			int id;
			if (!int.TryParse(get(f, "id").Trim(), out id)) throw new NotFound("no level " + get(f, "id"));
			Dictionary<string, string> l = readLevel(id);
			foreach (string k in levelFields) if (f.ContainsKey(k)) l[k] = f[k];
			writeLevel(l);
			return "Updated level " + id + ": " + l["name"];
		}

		// The level list: one line per level, tab-separated: name, id, average rating, ratings, date, designer, tool, average difficulty.
		static double num(Dictionary<string, string> l, string k)
		{
			double d;
			double.TryParse(get(l, k), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
			return d;
		}

		static double avg(Dictionary<string, string> l, string sum, string n) { return num(l, n) > 0 ? num(l, sum) / num(l, n) : 0; }

		static string line(Dictionary<string, string> l)
		{
			Func<string, string> one = s => get(l, s).Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ');
			return string.Join("\t", one("name"), l["id"], avg(l, "ratingSum", "ratings").ToString("0.0#", CultureInfo.InvariantCulture), (int)num(l, "ratings"),
				one("date"), one("designer"), get(l, "tool").Length > 0 ? one("tool") : "-1", avg(l, "difficultySum", "difficulties").ToString("0.0#", CultureInfo.InvariantCulture));
		}

		// Levels matching the search fields posted (tool -1 or none: any; designer and name: contained, any case).
		IEnumerable<Dictionary<string, string>> matching(Dictionary<string, string> f)
		{
			int tool;
			if (!int.TryParse(get(f, "tool"), out tool)) tool = -1;
			return levelIds().Select(readLevel).Where(l => (tool < 0 || num(l, "tool") == tool)
				&& get(l, "designer").IndexOf(get(f, "designer"), StringComparison.OrdinalIgnoreCase) >= 0
				&& get(l, "name").IndexOf(get(f, "name"), StringComparison.OrdinalIgnoreCase) >= 0);
		}

		// Sort codes: 0 best rating, 1 worst, 2 most rated, 3 least rated, 4 hardest, 5 easiest, 6 newest, 7 oldest; -1 none.
		static IOrderedEnumerable<Dictionary<string, string>> by(IOrderedEnumerable<Dictionary<string, string>> o, int code)
		{
			if (code < 0 || code > 7) return o;
			Func<Dictionary<string, string>, double> key = new Func<Dictionary<string, string>, double>[] {
				l => avg(l, "ratingSum", "ratings"), l => num(l, "ratings"), l => avg(l, "difficultySum", "difficulties"), l => num(l, "id") }[code / 2];
			return code % 2 == 0 ? o.ThenByDescending(key) : o.ThenBy(key);
		}

		// One page: `count` lines from `start`.
		static string page(IOrderedEnumerable<Dictionary<string, string>> o, Dictionary<string, string> f)
		{
			int start, count;
			int.TryParse(get(f, "start"), out start);
			if (!int.TryParse(get(f, "count"), out count)) count = 20;
			return string.Join("\n", by(o, 6).Skip(start).Take(count).Select(line));
		}

		// Simple sorts: 0 Top (best rating, then most rated), 1 New, 2 Name, 3 Top New (newest day first, best rating within it).
		public string getLevels(Dictionary<string, string> f)
		{
			int sort;
			int.TryParse(get(f, "sort"), out sort);
			IOrderedEnumerable<Dictionary<string, string>> o = matching(new Dictionary<string, string>()).OrderBy(l => 0);
			if (sort == 0) o = by(by(o, 0), 2);
			else if (sort == 1) o = by(o, 6);
			else if (sort == 2) o = o.ThenBy(l => get(l, "name"), StringComparer.OrdinalIgnoreCase);
			else if (sort == 3) o = by(o.ThenByDescending(l => get(l, "date"), StringComparer.Ordinal), 0);
			return page(o, f);
		}

		public string searchLevels(Dictionary<string, string> f)
		{
			int s1, s2;
			if (!int.TryParse(get(f, "sort1"), out s1)) s1 = -1;
			if (!int.TryParse(get(f, "sort2"), out s2)) s2 = -1;
			return page(by(by(matching(f).OrderBy(l => 0), s1), s2), f);
		}

		public string countLevels(Dictionary<string, string> f)
		{
			return matching(f).Count().ToString();
		}

		// The level's data (its lines joined by ">", as submitted) on the first line, then its text.
		public string getLevel(Dictionary<string, string> f)
		{
			Dictionary<string, string> l = readLevel(id(f));
			return get(l, "data").Replace("\r", "").Replace("\n", ">") + "\n" + get(l, "text");
		}

		static int id(Dictionary<string, string> f)
		{
			int i;
			if (!int.TryParse(get(f, "id").Trim(), out i)) throw new NotFound("no level " + get(f, "id"));
			return i;
		}

		// A rating counts when it is 1 to 10 (the game sends -1 or 0 for none): the old one comes off, the new one goes on.
		static void rate(Dictionary<string, string> l, string n, string sum, string newV, string oldV)
		{
			int v;
			if (int.TryParse(oldV, out v) && v >= 1 && v <= 10) { l[n] = ((int)num(l, n) - 1).ToString(); l[sum] = ((int)num(l, sum) - v).ToString(); }
			if (int.TryParse(newV, out v) && v >= 1 && v <= 10) { l[n] = ((int)num(l, n) + 1).ToString(); l[sum] = ((int)num(l, sum) + v).ToString(); }
		}

		// Answers the level's new list line.
		public string rateLevel(Dictionary<string, string> f)
		{
			Dictionary<string, string> l = readLevel(id(f));
			rate(l, "ratings", "ratingSum", get(f, "rating"), "");
			rate(l, "difficulties", "difficultySum", get(f, "diff"), "");
			writeLevel(l);
			return line(l);
		}

		public string updateRating(Dictionary<string, string> f)
		{
			Dictionary<string, string> l = readLevel(id(f));
			rate(l, "ratings", "ratingSum", get(f, "rating"), get(f, "oldRating"));
			rate(l, "difficulties", "difficultySum", get(f, "diff"), get(f, "oldDif"));
			writeLevel(l);
			return line(l);
		}
	}
}
