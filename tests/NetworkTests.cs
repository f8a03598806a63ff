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
	/// <summary>The server API (job 22) against the game server's stand-in, through NetworkManager and the frame loop.</summary>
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
				VersionInfo version = null;
				MstResource resources = null;
				bool done = false;
				NetworkControl net = NetworkManager.instance.Add(null, () => done = true);
				net.Add(new API.CheckSVRVersion(), r => version = (VersionInfo)r)
					.Add(new API.GetMstResource(), r => resources = (MstResource)r).Start();
				Until(() => done);
				Assert.Equal("2.0.1", version.server_version);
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
