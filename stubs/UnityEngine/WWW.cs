// Stand-in for the Unity engine (not rebuilt): WWW, WWWForm (real HTTP through HttpClient; Engine.Step waits for the requests started before it).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW : IDisposable {
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(15) };
		static readonly List<WWW> pending = new List<WWW>();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly Task task;
		byte[] data = new byte[0];
		bool done;

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, form == null ? null : new FormUrlEncodedContent(form.fields)) { }
		WWW(string url, HttpContent content) {
			this.url = url;
			task = Task.Run(() => Fetch(content));
			pending.Add(this);
		}

		async Task Fetch(HttpContent content) {
			try {
				using (HttpResponseMessage r = content == null ? await http.GetAsync(url, cancel.Token).ConfigureAwait(false)
						: await http.PostAsync(url, content, cancel.Token).ConfigureAwait(false)) {
					data = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				}
			} catch (Exception) { data = new byte[0]; }
		}

		// A failed request (refused, unknown host, timeout) is done with no bytes and text "".
		public string url { get; }
		public bool isDone => done;
		public string text => done ? Encoding.UTF8.GetString(data) : "";
		public int bytesDownloaded => done ? data.Length : 0;
		public void Dispose() { cancel.Cancel(); }

		// Waits (wall clock, 15 s at most in all) for the requests started before this frame.
		internal static void WaitPending() {
			if (pending.Count == 0) return;
			var clock = Stopwatch.StartNew();
			foreach (WWW w in pending.ToArray()) {
				try { w.task.Wait(Math.Max(0, 15000 - (int)clock.ElapsedMilliseconds)); } catch (AggregateException) { }
				if (w.task.IsCompleted) { w.done = true; pending.Remove(w); }
			}
		}
	}

	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
	}
}
