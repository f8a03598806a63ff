// A plain stand-in of the game's server (the real one is not part of this repository): a local HTTP server on
// 127.0.0.1 that answers POST /api/Common/CheckSVRVersion and /api/Master/GetResource in the form the client's
// protocol reads (src/Core/Network/NetworkControl.cs): Content-Type text/html, a status_code header, and a body
// that is AES_encrypt(guest keys, base64(utf8({"error":"<json>","data":"<json>"}))), the data being the version
// and the resource list it was made with. A request whose signature header is not md5(user_id + the guest key),
// as the client computes it, gets an API error (err_code 10002); any other path is an HTTP error (404).
// Started and stopped by the tests; the client finds it through Utiles.env_info.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using APIDefine;
using LitJson;
using VisEncRyption;

namespace GameServer
{
	internal sealed class Server : IDisposable
	{
		const string UserKey = "100000000001", PubKey = "SYS_PUB_KEY_PLACEHOLDER";

		readonly string m_Version;
		readonly Dictionary<string, string> m_Data = new Dictionary<string, string>();
		HttpListener m_Listener;

		/// <summary>The port it listens on: a free one found on the first Start, kept for later ones.</summary>
		internal int Port { get; private set; }
		internal string Url { get { return "http://127.0.0.1:" + Port; } }

		internal Server(string version, List<MstResourceInfo> resources)
		{
			m_Version = version;
			m_Data["/api/Common/CheckSVRVersion"] = JsonMapper.ToJson(new VersionInfo { server_version = version });
			m_Data["/api/Master/GetResource"] = JsonMapper.ToJson(new MstResource { mst_resource = resources });
		}

		internal void Start()
		{
			if (Port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			var listener = new HttpListener();
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			m_Listener = listener;
			new Thread(() => Serve(listener)) { IsBackground = true, Name = "GameServer" }.Start();
		}

		/// <summary>Stops listening: requests then find no server.</summary>
		internal void Stop()
		{
			if (m_Listener != null) m_Listener.Close();
			m_Listener = null;
		}

		public void Dispose() { Stop(); }

		void Serve(HttpListener listener)
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(c); }
				catch (Exception) { }
				finally { c.Response.Close(); }
			}
		}

		void Answer(HttpListenerContext c)
		{
			string data;
			if (c.Request.HttpMethod != "POST" || !m_Data.TryGetValue(c.Request.Url.AbsolutePath, out data))
			{
				c.Response.StatusCode = 404;
				return;
			}
			string error = "{\"err_code\":0,\"err_msg\":\"\"}";
			if (c.Request.Headers["signature"] != Md5(c.Request.Headers["user_id"] + PubKey))
			{
				error = "{\"err_code\":10002,\"err_msg\":\"ユーザ認証に失敗しました\"}";
				data = null;
			}
			var envelope = new Dictionary<string, string> { { "error", error }, { "data", data } };
			string plain = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonMapper.ToJson(envelope)));
			byte[] body = Encoding.UTF8.GetBytes(AESEncryption.AES_encrypt(UserKey, PubKey, plain));
			c.Response.ContentType = "text/html; charset=utf-8";
			c.Response.Headers["status_code"] = "0";
			c.Response.Headers["server_ver"] = m_Version;
			c.Response.Headers["time_stamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
			c.Response.OutputStream.Write(body, 0, body.Length);
		}

		static string Md5(string s)
		{
			using (MD5 md5 = MD5.Create())
				return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLowerInvariant();
		}
	}
}
