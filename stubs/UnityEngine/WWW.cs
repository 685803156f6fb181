// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm over HttpClient. The request
// starts at once; reading isDone waits for its answer (so a coroutine sees it done at its next
// step). WWW.Proxy, taken from the HTTP_PROXY variable unless set, routes the game's requests,
// for instance to the content server stand-in on this machine.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data
		{
			get
			{
				List<string> parts = new List<string>();
				foreach (KeyValuePair<string, string> f in fields) parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
				return Encoding.UTF8.GetBytes(string.Join("&", parts));
			}
		}
	}

	public class WWW : IDisposable
	{
		public static IWebProxy Proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") != null || Environment.GetEnvironmentVariable("http_proxy") != null
			? HttpClient.DefaultProxy : null;
		public static TimeSpan Timeout = TimeSpan.FromSeconds(10);

		readonly Task task;
		byte[] body;
		string failure;
		public readonly string url;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			task = Fetch(postData);
		}

		async Task Fetch(byte[] postData)
		{
			try
			{
				HttpClientHandler handler = new HttpClientHandler { Proxy = Proxy, UseProxy = Proxy != null };
				using (HttpClient client = new HttpClient(handler) { Timeout = Timeout })
				{
					HttpResponseMessage r = postData == null
						? await client.GetAsync(url).ConfigureAwait(false)
						: await client.PostAsync(url, new ByteArrayContent(postData)).ConfigureAwait(false);
					body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = (e.InnerException ?? e).Message;
				body = new byte[0];
			}
		}

		public bool isDone { get { task.Wait(Timeout + TimeSpan.FromSeconds(1)); return task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone ? body : new byte[0]; } }
		public string text { get { return TextAsset.Decode(bytes); } }
		public void Dispose() { }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
