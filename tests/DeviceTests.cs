/*
 * Drives whole game sessions through Play scripts (waits, taps, frames, background and foreground,
 * video, offer-wall and earning events). Each test then checks the drawn screen text,
 * GameManager's stamina and points, the calls and notices AndroidDevice records, and the bytes of
 * the "celebrity" save file. GameManager.instance and the Tapjoy flags are static and shared
 * across tests, so a test that changes Tapjoy.FailConnect resets it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using TapjoyUnity;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Ads, offers, background and resume, system settings.</summary>
	public class DeviceTests
	{
		static GameManager GM { get { return GameManager.instance; } }

		/// <summary>At the idle title with no stamina, START opens the out-of-stamina window.</summary>
		static Play OutOfStamina()
		{
			var play = new Play();
			// The ten seconds bring the game to the idle title before stamina is drained one point
			// at a time.
			play.Run("wait 10");
			while (GM.VITAL > 0) GM.SetVital(-1);
			play.Run("tap START\nwait 1");
			return play;
		}

		/// <summary>
		/// Counts AndroidDevice's recorded calls by method name, e.g. "SetLocalNotification" for
		/// each notice scheduled.
		/// </summary>
		static int Calls(string method) { return AndroidDevice.calls.Count(c => c.method == method); }

		[Fact]
		public void WatchedVideoGivesOneStamina()
		{
			Play play = OutOfStamina();
			play.Run("tap ShowButton\nframes 4");
			Assert.Contains("video showing (RECOVERY_VITAL)", play.Screen());
			// Stamina stays at 0 while the video plays; only the finish event adds the point.
			Assert.Equal(0, GM.VITAL);
			play.Run("video finish\nwait 1");
			Assert.Contains("\"体力が１ポイント回復しました\"", play.Screen());
			Assert.Equal(1, GM.VITAL);
		}

		/// <summary>A broken-off video, a request nobody answers (LoadingMessage's 10 s) and no connection at all.</summary>
		[Theory]
		[InlineData("video fail", false)]
		[InlineData("wait 11", false)]
		[InlineData("", true)]
		public void VideoThatIsNotWatchedShowsTheFailurePage(string then, bool noConnection)
		{
			// Set before the session starts, so Tapjoy never connects in the no-connection case.
			Tapjoy.FailConnect = noConnection;
			try
			{
				Play play = OutOfStamina();
				// With no connection AppDataVersion stays null; otherwise it holds
				// common.Text.version.
				Assert.Equal(noConnection ? null : common.Text.version, Tapjoy.AppDataVersion);
				// Marked as not connected so the show request goes unanswered, and the 11 seconds
				// outlast LoadingMessage's 10 s wait.
				if (then == "wait 11") Tapjoy.Connected = false;
				play.Run("tap ShowButton\nframes 4\n" + then + "\nwait 1");
				Assert.Contains("Title  \"体力の回復に失敗しました。\"", play.Screen());
				Assert.Equal(0, GM.VITAL);
				// The failure also clears the placement's shown flag.
				Assert.False(GM.GetTapJoy().SHOW_PLACEMENT);
			}
			finally { Tapjoy.FailConnect = false; }
		}

		/// <summary>The offer wall from the title window's failure page and from the main game's offer button.</summary>
		[Theory]
		[InlineData(true, "tap START\nwait 1\ntap PointButton\nwait 1\ntap PointButton\nwait 1\ntap PointButton", "01_Title/UI/Canvas")]
		[InlineData(false, "tap START\nwait 8\ntap OfferButton", "04_Main/Canvas")]
		public void OfferWallEarningsBecomeVipPointsAndAreSaved(bool noStamina, string open, string canvas)
		{
			var play = new Play();
			play.Run("wait 10");
			while (noStamina && GM.VITAL > 0) GM.SetVital(-1);
			play.Run(open + "\nwait 3");
			Assert.Contains("offer wall open", play.Screen());
			Assert.Equal(0, GM.MY_POINT);
			play.Run("earn 30\nframes 3");
			// Session.Run reads the screen of the one canvas the offer wall was opened from.
			Assert.Contains("AmountWindow  <black>", play.Session.Run("screen " + canvas));
			Assert.Contains("\"30VIP Point獲得しました\"", play.Screen());
			Assert.Contains("balance 0 VIP Point", play.Screen());
			Assert.Equal(30, GM.MY_POINT);
			play.Run("wait 5\noffers close\nframes 2");
			Assert.DoesNotContain("獲得しました", play.Screen());
			Assert.DoesNotContain("offer wall", play.Screen());
			// The points are saved as an Int32 at byte 12 of the save file.
			Assert.Equal(30, BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(play.Data, "celebrity")), 12));
		}

		[Fact]
		public void BackgroundSchedulesTheNoticeAndSavesForegroundCancelsAndAsksTheBalanceQuitSaves()
		{
			var play = new Play();
			play.Run("wait 10");
			// Two points are lost and saved, so stamina is below full when the game goes to the
			// background.
			GM.SetVital(-1);
			GM.SetVital(-1);
			GM.SaveDataFile();
			int balanceAsked = 0;
			Tapjoy.OnGetCurrencyBalanceResponse += (name, balance) => balanceAsked++;
			play.Run("wait 100\nbackground");
			Assert.Contains(": 体力回復のお知らせ / 体力が回復しました", play.Screen());
			Assert.InRange(AndroidDevice.notices[0].seconds, 799, 800);
			string save = Path.Combine(play.Data, "celebrity");
			byte[] saved = File.ReadAllBytes(save);
			// The save written on going to the background holds its time as DateTime ticks at byte
			// 116, a float at 124 and a bool at 128.
			Assert.InRange(DateTime.Now - new DateTime(BitConverter.ToInt64(saved, 116)), TimeSpan.Zero, TimeSpan.FromSeconds(2));
			Assert.InRange(BitConverter.ToSingle(saved, 124), 1699f, 1701f);
			Assert.True(BitConverter.ToBoolean(saved, 128));
			play.Run("foreground");
			Assert.DoesNotContain("notice", play.Screen());
			Assert.Equal(1, balanceAsked);
			GM.SetVital(-1);
			play.Run("quit");
			// Quitting schedules no second notice.
			Assert.Single(AndroidDevice.notices);
			Assert.Equal(2, File.ReadAllBytes(save)[0]);
		}

		/// <summary>No notice at full stamina, none twice, the full-stamina text at 4; time away is credited on resume.</summary>
		[Fact]
		public void NoticeRulesAndRecoveryOnResume()
		{
			var play = new Play();
			play.Run("wait 1\nbackground\nforeground");
			Assert.Equal(0, Calls("SetLocalNotification"));
			GM.SetVital(-1);
			// Going to the background twice in a row schedules the notice only once.
			play.Run("background\nbackground");
			Assert.Equal(1, Calls("SetLocalNotification"));
			Assert.Equal(common.Text.push_message_full, AndroidDevice.notices[0].text);
			GM.SetVital(-1);
			GM.SaveDataFile();
			string save = Path.Combine(play.Data, "celebrity");
			byte[] b = File.ReadAllBytes(save);
			// Moves the saved time 1000 seconds back, so the foreground credits that time away:
			// stamina reaches 4 and GM.TIME lands between 790 and 800.
			BitConverter.GetBytes(BitConverter.ToInt64(b, 116) - 1000 * TimeSpan.TicksPerSecond).CopyTo(b, 116);
			File.WriteAllBytes(save, b);
			play.Run("foreground");
			Assert.Equal(4, GM.VITAL);
			Assert.InRange(GM.TIME, 790f, 800f);
			Assert.Empty(AndroidDevice.notices);
		}

		/// <summary>Stamina bought with points since the last save stays after background and foreground.</summary>
		[Fact]
		public void ResumeKeepsWhatChangedSinceTheLastSave()
		{
			var play = new Play();
			play.Run("wait 10");
			while (GM.VITAL > 0) GM.SetVital(-1);
			play.Run("earn 5000\nwait 5\ntap START\nwait 1\ntap PointButton\nwait 1\ntap PointButton\nwait 1");
			// The tuple checks stamina and points at once: one point of stamina bought, all 5000
			// points spent.
			Assert.Equal((1, 0), (GM.VITAL, GM.MY_POINT));
			play.Run("background\nforeground");
			Assert.Equal((1, 0), (GM.VITAL, GM.MY_POINT));
		}

		/// <summary>A save cut short (an interrupted write) fails the reads at background and foreground, and leaves the file closed.</summary>
		[Fact]
		public void ShortSaveIsNotLeftOpen()
		{
			var play = new Play();
			play.Run("wait 1");
			string save = Path.Combine(play.Data, "celebrity");
			// Cuts the save to 20 bytes, so reading it fails.
			File.WriteAllBytes(save, File.ReadAllBytes(save).Take(20).ToArray());
			play.Run("background\nforeground");
			// Opening with FileShare.None throws while any handle to the file is still open, so
			// getting past this line shows the game closed it.
			using (new FileStream(save, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
		}

		[Theory]
		[InlineData("{\"HideNavigation\":true,\"GraphicQuality\":0}", "576x1024", true)]
		[InlineData("{\"HideNavigation\":false,\"GraphicQuality\":7}", "640x1136", false)]
		public void SystemDatChoosesResolutionAndNavigationBar(string systemDat, string resolution, bool hidden)
		{
			// The callback writes System.dat into the data folder before the game starts.
			var play = new Play(d => File.WriteAllText(Path.Combine(d, "System.dat"), systemDat));
			play.Run("wait 1\nbackground\nforeground");
			Assert.Contains("screen: " + resolution, play.Screen());
			Assert.Equal(hidden, play.Screen().Contains("navigation bar hidden"));
			Assert.Equal(hidden ? 1 : 0, Calls("ImmersiveModeFromCache"));
			// A GraphicQuality of 7 is written back to System.dat as 1.
			if (!hidden) Assert.Contains("\"GraphicQuality\":1", File.ReadAllText(Path.Combine(play.Data, "System.dat")));
		}
	}
}
