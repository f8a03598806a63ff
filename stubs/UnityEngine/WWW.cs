// Stand-in for the Unity engine's WWW: a real HTTP request (System.Net.Http) or a file read (file://), run on
// a background thread. A coroutine that yields it waits until it is done. The status line is kept among
// the response headers under "STATUS" ("HTTP/1.1 200 OK"); a status of 400 or more sets error
// ("404 Not Found") and keeps the body. assetBundle reads the loaded bytes as an AssetBundle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW : IDisposable, IWaitable
	{
		static readonly HttpClient s_Client = new HttpClient();
		static int s_InFlight;
		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		volatile float m_Progress;
		string m_Error;
		byte[] m_Bytes = new byte[0];
		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		AssetBundle m_Bundle;
		bool m_BundleRead;

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }

		/// <summary>A POST when postData is given, else a GET; the headers are sent with it.</summary>
		internal WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers)) { }

		internal WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			Interlocked.Increment(ref s_InFlight);
			new Thread(() => Fetch(postData, headers)) { IsBackground = true, Name = "WWW" }.Start();
		}

		/// <summary>How many requests are still running (the frame loop runs on a virtual clock, far faster than
		/// a real answer comes).</summary>
		internal static int InFlight { get { return Volatile.Read(ref s_InFlight); } }

		/// <summary>Waits, in real time, until no request is running; false if some still are after timeoutMs.</summary>
		internal static bool WaitAll(int timeoutMs)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (InFlight > 0)
			{
				if (clock.ElapsedMilliseconds >= timeoutMs) return false;
				Thread.Sleep(1);
			}
			return true;
		}

		public bool isDone { get { return m_Done; } }
		bool IWaitable.IsDone { get { return m_Done; } }
		/// <summary>How much of the answer has come, from 0 to 1 (1 once done).</summary>
		internal float progress { get { return m_Progress; } }
		internal string url { get { return m_Url; } }

		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders
		{
			get { return m_Done ? m_Headers : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Done) return null;
				if (!m_BundleRead)
				{
					m_BundleRead = true;
					m_Bundle = AssetBundle.Read(m_Bytes, Path.GetFileName(m_Url));
					if (m_Bundle == null) Debug.LogError("The file '" + m_Url + "' is not an AssetBundle.");
				}
				return m_Bundle;
			}
		}

		/// <summary>Drops the request: one still running is aborted.</summary>
		public void Dispose() { if (!m_Done) m_Cancel.Cancel(); }

		void Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = m_Url.Substring("file://".Length);
					if (!File.Exists(path)) m_Error = "Couldn't open file " + path;
					else m_Bytes = File.ReadAllBytes(path);
				}
				else if (m_Url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
					Request(postData, headers);
				else m_Error = "Unsupported URL: " + m_Url;
			}
			catch (OperationCanceledException) when (m_Cancel.IsCancellationRequested) { m_Error = "Request aborted"; }
			catch (Exception e)
			{
				while (e.InnerException != null) e = e.InnerException;
				m_Error = e.Message;
			}
			finally
			{
				m_Progress = 1f;
				m_Done = true;
				Interlocked.Decrement(ref s_InFlight);
			}
		}

		void Request(byte[] postData, Dictionary<string, string> headers)
		{
			using var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, m_Url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (request.Headers.TryAddWithoutValidation(h.Key, h.Value) || request.Content == null) continue;
					request.Content.Headers.Remove(h.Key);
					request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			using (HttpResponseMessage response = s_Client.Send(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
			{
				int code = (int)response.StatusCode;
				string status = code + " " + response.ReasonPhrase;
				m_Headers["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + status;
				foreach (var h in response.Headers) m_Headers[h.Key] = string.Join(", ", h.Value);
				foreach (var h in response.Content.Headers) m_Headers[h.Key] = string.Join(", ", h.Value);

				long total = response.Content.Headers.ContentLength ?? -1;
				var body = new MemoryStream();
				using (Stream s = response.Content.ReadAsStream(m_Cancel.Token))
				{
					var buffer = new byte[16384];
					int n;
					while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
					{
						m_Cancel.Token.ThrowIfCancellationRequested();
						body.Write(buffer, 0, n);
						if (total > 0) m_Progress = Math.Min(0.99f, (float)body.Length / total);
					}
				}
				m_Bytes = body.ToArray();
				if (code >= 400) m_Error = status;
			}
		}

		static Dictionary<string, string> ToDictionary(Hashtable headers)
		{
			if (headers == null) return null;
			var d = new Dictionary<string, string>();
			foreach (DictionaryEntry e in headers)
				d[Convert.ToString(e.Key, CultureInfo.InvariantCulture)] = Convert.ToString(e.Value, CultureInfo.InvariantCulture);
			return d;
		}
	}
}
