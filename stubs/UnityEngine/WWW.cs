// Stand-in for UnityEngine.WWW and WWWForm: real HTTP requests (sent to Engine.serverUrl when set), yieldable until done.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		internal static List<WWW> pending = new List<WWW>();
		readonly Task task;
		byte[] data;
		string err;
		public readonly string url;

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }
		public WWW(string url, byte[] postData) : this(url, new ByteArrayContent(postData)) { }
		WWW(string url, HttpContent content)
		{
			this.url = url;
			var req = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, Route(url)) { Content = content };
			task = Send(req);
			pending.Add(this);
		}

		async Task Send(HttpRequestMessage req)
		{
			try
			{
				HttpResponseMessage resp = await client.SendAsync(req).ConfigureAwait(false);
				data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception e) { err = e.InnerException != null ? e.InnerException.Message : e.Message; data = new byte[0]; }
		}

		// Every request goes to the runner's server, keeping the path and query, whatever host the script names.
		static string Route(string url)
		{
			if (string.IsNullOrEmpty(Engine.serverUrl)) return url;
			var u = new Uri(url);
			return Engine.serverUrl.TrimEnd('/') + u.PathAndQuery;
		}

		// The engine waits for started requests before running coroutines, so runs do not depend on network timing.
		internal static void WaitAll()
		{
			foreach (WWW w in pending.ToList()) w.task.Wait();
			pending.Clear();
		}

		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress jumps from 0 to 1 here, while Unity reports fractional progress during a
		/// download.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// This does nothing here, whereas Unity's Dispose aborts a request still in progress.
		/// </summary>
		public void Dispose() { }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
	}
}
