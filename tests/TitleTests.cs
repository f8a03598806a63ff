/*
 * Drives the title scene through Play's typed commands (wait, frames, tap, drag, type, earn, quit)
 * and checks the results through GameManager.instance, scene objects, AudioSource play records,
 * the engine log and the save file. Title starts a run and waits ten seconds to reach the idle
 * title. Again starts a fresh run on a copy of the previous run's save, which can be aged, so a
 * test can check what was written and what loading credits. The helpers read UI text, test which
 * object a tap at a point would hit, and count how often a clip has played.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using RULE = GameManager.eRULE;

namespace Tests
{
	/// <summary>The title scene's features, each from the start through typed input.</summary>
	public class TitleTests
	{
		/// <summary>
		/// The failure and success messages are compared whole, line breaks included, against
		/// ShowCodeWindow/Text.
		/// </summary>
		const string Failed = "入力失敗\n入力されたコードが\n正しくありません", Succeeded = "入力成功!!\nシークレットセリフが\n解放されました";

		static GameManager Gm { get { return GameManager.instance; } }

		/// <summary>A run at the idle title.</summary>
		static Play Title() { var play = new Play(); play.Run("wait 10"); return play; }

		/// <summary>A new start on a copy of the save file the run left, its time stamp moved back by `away` seconds.</summary>
		static Play Again(Play from, int away = 0)
		{
			return new Play(data =>
			{
				// The copy is read at call time, so anything the earlier run has not yet saved is
				// missing from the new run.
				byte[] save = File.ReadAllBytes(Path.Combine(from.Data, "celebrity"));
				// The time stamp (ticks) comes before the time to full (float) and the push flag (bool) at the end.
				long ticks = BitConverter.ToInt64(save, save.Length - 13) - away * TimeSpan.TicksPerSecond;
				// The offset is 13 bytes from the end: 8 for the ticks, 4 for the float and 1 for
				// the bool. Lowering the ticks by away × TicksPerSecond makes the save look that
				// many seconds older.
				BitConverter.GetBytes(ticks).CopyTo(save, save.Length - 13);
				File.WriteAllBytes(Path.Combine(data, "celebrity"), save);
			});
		}

		static string Text(string path) { return Play.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

		/// <summary>
		/// Matches by name alone among the objects Engine.SceneObjects(true) returns, so any object
		/// with that name counts, wherever it sits.
		/// </summary>
		static bool Active(string name) { return Engine.SceneObjects(true).Any(go => go.name == name); }

		/// <summary>
		/// True only when a raycast at the object's own screen point hits that object and not
		/// something covering it. The Value call fails if the object has no screen point.
		/// </summary>
		static bool Touchable(string path)
		{
			GameObject go = Play.Find(path);
			return PointerInput.Raycast(PointerInput.ScreenPointOf(go).Value) == go;
		}

		/// <summary>
		/// Sums over every AudioSource on every scene object, so a clip played twice on one source
		/// counts 2.
		/// </summary>
		static int Played(string clip)
		{
			return Engine.SceneObjects(false).SelectMany(go => go.m_Components.OfType<AudioSource>()).Sum(s => s.m_Played.Count(n => n == clip));
		}

		[Fact]
		public void StartShowsTheIdleTitleAndTheNextStartLoadsTheSave()
		{
			var play = Title();
			string screen = play.Screen();
			Assert.All(new[] { "START", "OPTION", "TUTORIAL" }, b => Assert.True(Touchable(b), b));
			// Five icon lines in the On state mean full stamina.
			Assert.Equal(5, screen.Split('\n').Count(l => l.Trim() == "On  <vital_on>"));
			Assert.Contains("Time  \"00:00:00\"", screen);
			Assert.Contains("sound: Sound/BGM/title (loop) volume 0.40", screen);
			Assert.True(File.Exists(Path.Combine(play.Data, "celebrity")));
			// The five-second wait lets the earned points reach the save before Again copies it.
			// The loaded MY_POINT of 123 shows they did.
			play.Run("earn 123\nwait 5");
			Again(play);
			Assert.Equal(123, Gm.MY_POINT);
		}

		[Fact]
		public void IntroFallsFadesShowsTheTitleThenOpensTheButtonsAndBgmRestartsEvery70s()
		{
			var play = new Play();
			var first = new Dictionary<string, int>();
			var steps = new Dictionary<string, Func<bool>>
			{
				["fall"] = () => Active("CharacterManager") && Play.Find("CharacterManager").transform.m_Children.Any(t => t.localScale.x <= 1),
				["fade"] = () => Active("TitleFade"),
				["title"] = () => Active("LOGO") && Active("EFFECT") && Active("POSTER") && Active("TitleVitalManager"),
				["touch"] = () => Active("START") && Play.Find("START").GetComponent<TitleButton>().SHOW_FLAG && Touchable("START"),
			};
			// Runs 600 single frames and records, for each step, the first frame on which its
			// condition holds. The assert then requires the four first frames to be strictly
			// ordered.
			for (int f = 0; f < 60 * 10; f++)
			{
				play.Run("frames 1");
				foreach (var s in steps) if (!first.ContainsKey(s.Key) && s.Value()) first[s.Key] = f;
			}
			Assert.True(first["fall"] < first["fade"] && first["fade"] < first["title"] && first["title"] < first["touch"], string.Join(" ", first));
			// The precision argument compares the two values rounded to one decimal place.
			Assert.Equal(-60, ((RectTransform)Play.Find("POSTER").transform).anchoredPosition.y, 1);
			Assert.Equal(1, Played("Sound/BGM/title"));
			// Once the 70 s wait has passed, the title BGM has been started a second time.
			play.Run("wait 70");
			Assert.Equal(2, Played("Sound/BGM/title"));
		}

		[Fact]
		public void StartSpendsOneSavedStaminaAndLeavesTheTitleOrOpensTheOutOfStaminaWindow()
		{
			var play = new Play();
			while (!Active("START")) play.Run("frames 1");
			// With the option window opened between the taps, stamina is still 5 afterwards.
			play.Run("tap START\ntap OPTION\nwait 3\ntap START");
			Assert.Equal(5, Gm.VITAL);
			// After the window is closed, two START taps take exactly one stamina.
			play.Run("tap OptionWindow/Close\nwait 1\ntap START\ntap START");
			Assert.Equal(4, Gm.VITAL);
			play.Run("wait 3");
			Assert.DoesNotContain(Engine.Roots(), r => r.name == "01_Title");
			// The save's first four bytes hold the stamina as an Int32, already written as 4.
			Assert.Equal(4, BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(play.Data, "celebrity")), 0));

			play = Title();
			// With no stamina, START opens the out-of-stamina window and the scene does not end.
			Gm.VITAL = 0;
			play.Run("tap START\nwait 1\ntap START\nwait 1");
			Assert.True(Play.Find("NonVitalWindow").GetComponent<NonVitalWindow>().SHOW);
			Assert.Equal("~体力がありません~", Text("Window/Title"));
			Assert.False(Gm.SCENE_END);
		}

		[Fact]
		public void OptionsToggleByTapAndSlideAndAreSavedAtTheNextSavePoint()
		{
			var play = Title();
			play.Run("earn 700\nwait 5\ntap OPTION\nwait 1\ntap OptionButton(Clone)#1/Frame/Toggle\nwait 0.5\n" +
				"drag OptionButton(Clone)#2/Frame/Toggle -60 0\nwait 0.5\ndrag OptionButton(Clone)#5/Frame/Toggle -60 0\nwait 0.5\n" +
				"drag OptionButton(Clone)#5/Frame/Toggle 60 0\nwait 0.5\n" +
				// Drags short of half the track, from either end, return the knob.
				"drag OptionButton(Clone)#3/Frame/Toggle -15 0\nwait 0.5\ndrag OptionButton(Clone)#2/Frame/Toggle 25 0\nwait 0.5");
			// Trace: #1 tapped off, #2 dragged off, #5 dragged off and back on, and the short
			// drags on #3 and #2 are undone. This gives false, false, true, true, true in the
			// order of the array.
			Assert.Equal(new[] { false, false, true, true, true }, new[] { RULE.BGM_PLAY, RULE.SE_PLAY, RULE.EFFECT_PLAY, RULE.CUT_IN_PLAY, RULE.EIGHT_CUT }.Select(Gm.GetRuleFlag));
			Assert.Equal("OFF", Text("OptionButton(Clone)#1/Frame/Text"));
			Assert.Contains("sound: Sound/BGM/title (loop) volume 0.00", play.Screen());
			// Every source that has played a sound effect is muted, not just the BGM.
			Assert.All(Engine.SceneObjects(false).SelectMany(go => go.m_Components.OfType<AudioSource>()).Where(s => s.m_Played.Any(n => n.StartsWith("Sound/SE"))), s => Assert.Equal(0, s.volume));
			Assert.Equal("700", Text("OptionWindow/VIP"));
			// Before the secret is unlocked there is no tenth option button, so the lookup throws.
			Assert.Throws<ArgumentException>(() => Play.Find("OptionButton(Clone)#10"));
			play.Run("tap OptionWindow/Close\nwait 1\nquit");
			Assert.False(Active("OptionWindow"));
			Again(play);
			Assert.False(Gm.GetRuleFlag(RULE.BGM_PLAY) || Gm.GetRuleFlag(RULE.SE_PLAY));
			Assert.True(Gm.GetRuleFlag(RULE.EIGHT_CUT));
		}

		[Fact]
		public void TutorialPagesForwardAndBackWithItsCounter()
		{
			var play = Title();
			play.Run("tap TUTORIAL\nwait 1");
			Assert.Equal("1/4", Text("TutorialWindow/Page"));
			// There is no Back button on the first page. The last page likewise hides Front.
			Assert.False(Active("Back"));
			// The page fades out from its own alpha, and Back before the fade has finished brings it back to stay.
			play.Run("tap Front");
			// An alpha between 0.5 and 0.99 means the page is part-way through its fade.
			Assert.InRange(Play.Find("Page1/Image").GetComponent<UnityEngine.UI.Image>().color.a, 0.5f, 0.99f);
			play.Run("frames 1\ntap Back\nwait 0.5");
			Assert.True(Active("Page1") && !Active("Page2"));
			play.Run("tap Front\nwait 0.5\ntap Front\nwait 0.5\ntap Front\nwait 0.5");
			Assert.Equal("4/4", Text("TutorialWindow/Page"));
			Assert.True(Active("Page4") && !Active("Page3") && !Active("Front"));
			play.Run("tap Back\nwait 0.5");
			Assert.Equal("3/4", Text("TutorialWindow/Page"));
			play.Run("tap TutorialWindow/Close\nwait 1");
			Assert.False(Active("TutorialWindow"));
		}

		[Fact]
		public void SecretCodeRefusesShortAndWrongCodesAndAValidOneUnlocksAndSaves()
		{
			const string reopen = "tap CodeWindow/Close\nwait 1\ntap CodeButton\nwait 1\n";
			var play = Title();
			play.Run("tap OPTION\nwait 1\ntap CodeButton\nwait 1\ntype InputField\ntap OK\nwait 0.5");
			Assert.Equal(Failed, Text("ShowCodeWindow/Text"));
			Assert.NotEqual("", play.Run("type InputField 1234567890123408"));
			// A three-digit code fails before any sum is logged. The sixteen-digit wrong code
			// below logs the sum line exactly once and still leaves SERCRET false.
			play.Run(reopen + "type InputField 123\ntap OK\nwait 0.5");
			Assert.Equal(Failed, Text("ShowCodeWindow/Text"));
			Assert.DoesNotContain(Engine.log, l => l.StartsWith("すべての合計値"));
			play.Run(reopen + "type InputField 0092000000000000\ntap OK\nwait 0.5");
			Assert.Single(Engine.log, l => l.StartsWith("すべての合計値"));
			Assert.False(Gm.SERCRET);
			play.Run(reopen + "type InputField 1234567890123408\ntap OK\nwait 0.5");
			Assert.Equal(Succeeded, Text("ShowCodeWindow/Text"));
			play.Run("wait 4");
			Assert.False(Active("Code"));
			// The unlock adds a tenth option button, which Find rejected in the options test.
			Assert.Equal("シークレットセリフ", Text("OptionButton(Clone)#10"));
			Again(play);
			Assert.True(Gm.SERCRET);
		}

		[Fact]
		public void ClosingTheCodeWindowDuringTheSuccessMessageClosesItOnce()
		{
			var play = Title();
			play.Run("tap OPTION\nwait 1\ntap CodeButton\nwait 1\ntype InputField 1234567890123408\ntap OK\nwait 2.8\ntap CodeWindow/Close\nwait 4");
			// The cancel sound plays once although the close lands while the success message is
			// still showing.
			Assert.Equal(1, Played("Sound/SE/cancel"));
			Assert.False(Active("Code"));
		}

		[Fact]
		public void ThirtyPlaysUnlockTheSecretAtTheTitle()
		{
			var play = new Play();
			play.Run("wait 1");
			// Setting PLAY_COUNT to 30 with no code typed unlocks the secret on its own within the
			// six-second wait.
			Gm.PLAY_COUNT = 30;
			play.Run("wait 6");
			Assert.Equal(Succeeded, Text("ShowCodeWindow/Text"));
			Assert.True(Gm.SERCRET);
			play.Run("wait 4");
			Assert.False(Active("Code"));
			Again(play);
			Assert.True(Gm.SERCRET);
		}

		[Fact]
		public void StaminaRecoversOneEvery900sWithTheCountdownShown()
		{
			var play = Title();
			Gm.SetVital(-1);
			Gm.SetVital(-1);
			play.Run("wait 10");
			// Two losses start a 900 s unit. After the 10 s wait the countdown reads 14:49 or
			// 14:50.
			Assert.Matches("00:14:(49|50)", Text("TitleVitalManager/Time"));
			// 895 s more totals about 905 s. One unit is restored (3 becomes 4) and the next
			// countdown restarts near 14:50 to 14:55.
			play.Run("wait 895");
			Assert.Equal(4, Gm.VITAL);
			Assert.Matches("00:14:5[0-5]", Text("TitleVitalManager/Time"));
			Assert.Equal(4, play.Screen().Split('\n').Count(l => l.Trim() == "On  <vital_on>"));
		}

		[Fact]
		public void StartDuringAnIconsRecoveryPlaysTheLossAfterIt()
		{
			var play = Title();
			Gm.SetVital(-1);
			play.Run("frames 2");
			Gm.SetVital(1);
			// Icon #5 is the one that has just been refilled, so it is still in its recovery
			// animation when START is tapped.
			GameObject on = Play.Find("TitleVitalManager/Vital(Clone)#5/On");
			play.Run("wait 0.1\ntap START\nwait 0.6");	// the recovery's 0.45 s, then the loss's 0.45 s
			Assert.True(on.activeSelf);
			play.Run("wait 0.4");
			Assert.False(on.activeSelf);
		}

		[Fact]
		public void TimeAwayIsCreditedAtLoadInWholeUnits()
		{
			var play = Title();
			for (int i = 0; i < 3; i++) Gm.SetVital(-1);
			play.Run("frames 1\nquit");
			Again(play, 100);
			// Three losses leave 2700 s to full. 100 s away leaves 2600 s and no whole unit, so
			// stamina stays 2.
			Assert.Equal(2, Gm.VITAL);
			Assert.InRange(Gm.TIME, 2590, 2600);
			// 2000 s away gives two whole units (stamina 4), and 2700 − 2000 leaves 700 s.
			Again(play, 2000);
			Assert.Equal(4, Gm.VITAL);
			Assert.InRange(Gm.TIME, 690, 700);
			// 3000 s is more than the 2700 s needed, so stamina is full at 5.
			Again(play, 3000);
			Assert.Equal(5, Gm.VITAL);

			// 100 s were left of the unit counting down: 1050 s away give it and one whole unit more.
			play = Title();
			for (int i = 0; i < 3; i++) Gm.SetVital(-1);
			play.Run("wait 800\nquit");
			Again(play, 1050);
			Assert.Equal(4, Gm.VITAL);
		}

		[Fact]
		public void PointsBuyOneStaminaOnlyAtTheCost()
		{
			var play = Title();
			Gm.VITAL = 0;
			// 4999 points is one short of the 5000 cost, so the purchase is refused and nothing
			// changes.
			play.Run("earn 4999\nwait 5\ntap START\nwait 1\ntap PointButton\nwait 1");
			Assert.EndsWith(" 4999", Text("Window/Point"));
			play.Run("tap PointButton\nwait 1");
			Assert.Equal("~VIPが足りません~", Text("Window/Title"));
			Assert.Equal((0, 4999), (Gm.VITAL, Gm.MY_POINT));
			play.Run("tap Window/Close\nwait 1\nearn 1\nwait 5\ntap START\nwait 1\ntap PointButton\nwait 1\ntap PointButton\nwait 1");
			Assert.Equal("~体力を回復しました~", Text("Window/Title"));
			// Earning one more point allows the purchase, which takes all 5000 points for one
			// stamina.
			Assert.Equal((1, 0), (Gm.VITAL, Gm.MY_POINT));
			// A second tap while the window changes pages charges nothing more.
			Gm.VITAL = 0;
			play.Run("tap Window/Close\nwait 1\nearn 10000\nwait 5\ntap START\nwait 1\ntap PointButton\nwait 1\ntap PointButton\ntap PointButton\nwait 1");
			// Of 10000 points only 5000 are taken, and stamina rises only to 1.
			Assert.Equal((1, 5000), (Gm.VITAL, Gm.MY_POINT));
		}

		[Fact]
		public void StoreAndMailHandTheirUrlsToTheDevice()
		{
			var play = Title();
			play.Run("tap OPTION\nwait 1\ntap STORE\ntap MAIL\ntap OptionWindow/Close\nwait 1\ntap STORE");
			// Two URLs are opened for the two STORE taps and one MAIL tap: the mail link first and
			// the store page second.
			Assert.Equal(2, Application.openedURLs.Count);
			Assert.StartsWith("mailto:celebrity_cs@studio.example?subject=%E3%81%8A%E5%95%8F", Application.openedURLs[0]);
			Assert.Equal(common.Text.android_hp_url, Application.openedURLs[1]);
		}
	}
}
