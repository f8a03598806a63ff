using System;
using System.Collections.Generic;
using APIDefine;
using Core.Network;
using GameServer;
using UnityEngine;
using Xunit;
using static Core.Network.NetworkManager;

namespace Tests
{
	/// <summary>The server API against the game server's stand-in, through NetworkManager and the frame loop.</summary>
	public class NetworkTests
	{
		/// <summary>The game started up to its title, and the server's stand-in, which the client is pointed at.</summary>
		static Server Serve(Play play)
		{
			play.Run("wait 6");
			var server = new Server("2.0.1", new List<MstResourceInfo> {
				new MstResourceInfo { resource_id = 1, name = "chara_01", type = "character", date = "2016-04-01", tutorial = 0 },
				new MstResourceInfo { resource_id = 2, name = "bgm_title", type = "sound", date = "2016-04-02", tutorial = 1 } });
			server.Start();
			foreach (Utiles.EnvInfo env in Utiles.env_info) env.url = server.Url;
			foreach (Utiles.EnvInfo env in Utiles.env_img_info) env.url = server.Url;
			return server;
		}

		/// <summary>Runs frames until done, letting each request's real answer come before the next frame.</summary>
		static void Until(Func<bool> done)
		{
			for (int i = 0; i < 600 && !done(); i++) { WWW.WaitAll(5000); Engine.Step(); }
			Assert.True(done());
		}

		[Fact]
		public void ChainHandsOnTheServersVersionAndResources()
		{
			var play = new Play();
			using (Server server = Serve(play))
			{
				VersionInfo start = null, version = null, end = null;
				MstResource resources = null;
				bool done = false;
				NetworkControl net = NetworkManager.instance.Add(null, () => done = true);
				net.Add(new API.StartHandShake(), r => start = (VersionInfo)r)
					.Add(new API.CheckSVRVersion(), r => version = (VersionInfo)r)
					.Add(new API.GetMstResource(), r => resources = (MstResource)r)
					.Add(new API.EndHandShake(), r => end = (VersionInfo)r).Start();
				Until(() => done);
				Assert.Equal(new[] { "2.0.1", "2.0.1", "2.0.1" }, new[] { start?.server_version, version.server_version, end?.server_version });
				Assert.Equal(new[] { "chara_01", "bgm_title" }, resources.mst_resource.ConvertAll(r => r.name));
				Assert.Equal(1, resources.mst_resource[1].tutorial);
			}
		}

		[Fact]
		public void WrongSignatureOpensTheApiErrorPopupWhoseOkGoesBackToTheTitle()
		{
			var play = new Play();
			using (Server server = Serve(play))
			{
				bool got = false;
				NetworkControl net = NetworkManager.instance.New(null, "not-the-user-key");
				net.Add(new API.CheckSVRVersion(), r => got = true).Start();
				Until(() => net.State == eCtrlState.APIError);
				play.Run("wait 1");
				Assert.False(got);
				Assert.Contains("タイトルに戻ります。\"", play.Screen());
				GameObject manager = NetworkManager.instance.gameObject;
				play.Run("tap UITextButtonL(Clone)");
				Assert.True(manager == null); // back to the title: scene 0 loaded again
			}
		}

		/// <summary>AllCancel after an API error, and a retry or AllCancel while an answer is being read: the stale
		/// answer is dropped, the retry goes again, and nothing is left polling or blocking the queue.</summary>
		[Fact]
		public void CancelAndRetryLeaveNothingBehind()
		{
			var play = new Play();
			using (Server server = Serve(play))
			{
				NetworkControl net = NetworkManager.instance.New(null, "not-the-user-key");
				net.Add(new API.CheckSVRVersion()).Start();
				Until(() => net.State == eCtrlState.APIError);
				NetworkManager.instance.AllCancel();

				bool answered = false, got = false, done = false;
				net = NetworkManager.instance.Add(null, () => done = true);
				net.OnProgressHandle = p => answered = p == 1f;
				net.Add(new API.CheckSVRVersion()).Start();
				Until(() => answered); // the answer has come and is being read on a worker
				net.Retry();
				Until(() => done);

				int hooks = Engine.frameHooks.Count;
				answered = false;
				net = NetworkManager.instance.New();
				net.OnProgressHandle = p => answered = p == 1f;
				net.Add(new API.CheckSVRVersion(), r => got = true).Start();
				Until(() => answered);
				NetworkManager.instance.AllCancel();
				play.Run("wait 1");
				Assert.False(got);
				Assert.Equal(hooks, Engine.frameHooks.Count);
			}
		}

		[Fact]
		public void DataClearPopupShowsTheServersMessage()
		{
			var play = new Play();
			play.Run("wait 6");
			NetworkManager.instance.OnAPIRequestErrorDataClear(new ResultInfo { apiErrCode = 10012, apiErrMsg = "既に引き継ぎされたユーザーです。" });
			play.Run("wait 1");
			Assert.Contains("問い合わせをお願いします。\\n既に引き継ぎされたユーザーです。\"", play.Screen());
		}

		[Fact]
		public void HttpErrorOpensTheRetryPopupWhoseCancelResetsTheApp()
		{
			var play = new Play();
			using (Server server = Serve(play))
			{
				Utiles.testMode = true; // the /test/ paths, which the server does not serve
				NetworkControl net = NetworkManager.instance.New();
				net.Add(new API.CheckSVRVersion()).Start();
				try { Until(() => net.State == eCtrlState.Error); }
				finally { Utiles.testMode = false; }
				play.Run("wait 1");
				Assert.Contains("リトライしますか？", play.Screen());
				GameObject manager = NetworkManager.instance.gameObject;
				play.Run("tap UITextButtonS(Clone)");
				Assert.True(manager == null); // scene 0 loaded again
				Assert.NotNull(Play.Find("00_Logo"));
			}
		}

		[Fact]
		public void RetryAfterTheServerIsBackCompletesTheChain()
		{
			var play = new Play();
			using (Server server = Serve(play))
			{
				server.Stop();
				bool done = false;
				NetworkControl net = NetworkManager.instance.Add(null, () => done = true);
				net.Add(new API.CheckSVRVersion()).Add(new API.GetMstResource()).Start();
				Until(() => net.State == eCtrlState.Error);
				play.Run("wait 1");
				Assert.Contains("リトライしますか？", play.Screen());
				server.Start();
				play.Run("tap UITextButtonL(Clone)");
				Until(() => done);
			}
		}
	}
}
