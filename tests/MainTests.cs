/*
 * Drives the card game through its real frame loop with typed script commands (wait, tap, drag,
 * screen, key, quit) run by Play, and checks the deal, the turn flow, the cut-ins, the result and
 * the save. Table seeds Unity's random generator only after the title's frames have run, so each
 * test starts from the same deal. Until steps Engine frames while its predicate fails. Move and
 * PlayRound answer the human's turns, trades and skip prompts by taps, so a round can run on its
 * own to RESULT. The tests read MainScene's static m_GameState, m_TurnNumber and m_Player directly
 * and share that state with the game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static MainScene;
using B = CommandButton.BUTTON_TYPE;

namespace Tests
{
	/// <summary>The main game from the start: the title's START, the table, typed taps and drags, the result.</summary>
	public class MainTests
	{
		/// <summary>
		/// Each read goes through the singleton's instance, so these follow whichever manager
		/// exists after a scene load.
		/// </summary>
		internal static GameUIManager UI { get { return GameUIManager.instance; } }
		internal static CardManager Cards { get { return CardManager.instance; } }

		/// <summary>From the start to the human's first turn at the table, seeded: the same seats and deals on every run.</summary>
		internal static Play Table(Action hook = null)
		{
			var play = new Play();
			// The hook is added before the first frame, so it also sees the title, the START
			// cut-in and the deal.
			if (hook != null) Engine.frameHooks.Add(hook);
			play.Run("wait 12");
			// Seeding after the title's 12 seconds and just before START fixes every draw from
			// START on, whatever the title drew before.
			UnityEngine.Random.InitState(2);
			play.Run("tap START\nwait 8");
			// SELECT with turn 0 is read as the human's turn throughout; the message gives the
			// state and turn the deal stopped at otherwise.
			Assert.True(m_GameState == GAME_STATE.SELECT && m_TurnNumber == 0, m_GameState + " " + m_TurnNumber);
			return play;
		}

		/// <summary>Runs frames until the test holds, at most the given game seconds.</summary>
		internal static void Until(Func<bool> done, float seconds = 900)
		{
			// The deadline is taken on Engine.unscaledTime, and done is checked before each step,
			// so a test that already holds runs no frame.
			for (float end = Engine.unscaledTime + seconds; !done(); Engine.Step())
				Assert.True(Engine.unscaledTime < end, "timed out in " + m_GameState);
		}

		/// <summary>The human's move by taps: the strongest card THROW takes, else PASS.</summary>
		static void Move(Play play)
		{
			play.Run("wait 0.5");
			// Walks the hand from its last card back, over an array copy; the first card that
			// brings up THROW is thrown and ends the move.
			foreach (Card c in Cards.GetPlayerCard(0).AsEnumerable().Reverse().ToArray())
			{
				// Only cards in WAIT are tried.
				if (c.CARD_STATE != Card.STATE.WAIT) continue;
				play.Run("tap " + c.name + "\nwait 0.3");
				// THROW shows only while the picked cards form a play the table takes.
				if (UI.GetButtonShow(B.THROW)) { play.Run("tap THROW\nwait 0.5"); return; }
				// Otherwise the same card is tapped again to unpick it, so the next try starts
				// with nothing picked; with STOCK_NUM at 0 the tap picked nothing and there is
				// nothing to undo.
				if (Cards.STOCK_NUM > 0) play.Run("tap " + c.name + "\nwait 0.3");
			}
			// No single card brought up THROW, so the human passes.
			play.Run("tap PASS\nwait 0.5");
		}

		/// <summary>Plays the round out by typed input (the exchange's picks and TRADE, SKIP once out) up to the result panel.</summary>
		internal static void PlayRound(Play play)
		{
			// The predicate both plays the human's part and ends the loop: each call answers at
			// most one prompt (a turn, the exchange's picks, or SKIP while UI.SKIP is off), then
			// reports whether RESULT has come.
			Until(() =>
			{
				if (m_GameState == GAME_STATE.SELECT && m_TurnNumber == 0) Move(play);
				else if (m_GameState == GAME_STATE.TRADE && m_Player[0].PLAYER_INFO.rank <= common.Value.RANK.HUGOU && Cards.GetPlayerCard(0)[0].CARD_INFO.Touch)
				{
					// The exchange branch: it runs only while the human's rank compares at or
					// below HUGOU and the first card is touchable, that is, while the exchange
					// waits for the human's picks.
					play.Run("wait 1");
					// Taps the first trade_num[rank] cards of the hand; e.g. a trade_num of 2 for
					// the human's rank taps Player0's cards at index 0 and 1 before TRADE.
					for (int i = 0; i < common.Value.trade_num[(int)m_Player[0].PLAYER_INFO.rank]; i++) play.Run("tap " + Cards.GetPlayerCard(0)[i].name + "\nwait 0.3");
					play.Run("wait 0.5\ntap TRADE");
				}
				else if (UI.GetButtonShow(B.SKIP) && !UI.SKIP) play.Run("wait 0.5\ntap SKIP");
				return m_GameState == GAME_STATE.RESULT;
			});
			// Gives the result panel time to fill before callers read the screen or the save.
			play.Run("wait 2");
		}

		/// <summary>
		/// Each card as its mark followed by its number, in hand order; used to tell one deal from
		/// another and to count distinct cards.
		/// </summary>
		static List<string> Hand(int seat) { return Cards.GetPlayerCard(seat).Select(c => c.CARD_INFO.mark + "" + c.CARD_INFO.number).ToList(); }

		/// <summary>
		/// Seat 0 gets 14 cards and the others 13, 14+13+13+13 = 53, with no card in two hands.
		/// Card sprites are counted by splitting the screen text on the atlas path, so N pieces
		/// mean N - 1 sprites.
		/// </summary>
		[Fact]
		public void TheDealGivesFourSeatsTheirCardsAndPanels()
		{
			var play = Table();
			Assert.Equal(53, GameManager.instance.CARD_NUM);
			Assert.Equal(new[] { 14, 13, 13, 13 }, Enumerable.Range(0, 4).Select(Cards.GetPlayerCardNum));
			Assert.Equal(53, Enumerable.Range(0, 4).SelectMany(Hand).Distinct().Count());
			Assert.Equal(14, play.Run("screen Player0").Split("Atlas/Card/").Length - 1);
			Assert.DoesNotContain("Front", play.Run("screen Player2"));
			string panels = play.Run("screen Status1") + play.Run("screen Status2") + play.Run("screen Status3");
			for (int seat = 1; seat < 4; seat++)
				Assert.Contains(common.Text.character_name[(int)m_Player[seat].PLAYER_INFO.character_id], panels);
			Assert.Equal(3, panels.Split("\"Lv1\"").Length - 1);
		}

		/// <summary>
		/// A tap brings up THROW and CANCEL, and CANCEL empties the pick and the bottom bar. Pick,
		/// unpick and pick within 0.2 seconds leave THROW not yet hit-testable 0.15 seconds after
		/// the last tap, but usable 0.2 seconds later. A picked card dragged 300 up lands on the
		/// field, 14 cards down to 13.
		/// </summary>
		[Fact]
		public void TheHumanSelectsCancelsThrowsDragsAndPasses()
		{
			var play = Table();
			play.Run("tap Player0Card0\nwait 0.5");
			Assert.Contains("THROW", play.Run("screen Bottom"));
			Assert.Contains("CANCEL", play.Run("screen Bottom"));
			play.Run("tap CANCEL\nwait 0.5");
			Assert.Equal(0, Cards.STOCK_NUM);
			Assert.Equal("", play.Run("screen Bottom"));
			var thrw = Play.Find("THROW").GetComponent<CommandButton>();
			play.Run("tap Player0Card0\nwait 0.1\ntap Player0Card0\nwait 0.1\ntap Player0Card0\nwait 0.15");
			Assert.False(thrw.IsRaycastLocationValid(Vector2.zero, null));	// still sliding out again
			play.Run("wait 0.2");
			Assert.True(thrw.IsRaycastLocationValid(Vector2.zero, null));
			play.Run("tap CANCEL\nwait 0.5");

			Card middle = Cards.GetPlayerCard(0)[6];
			// The card's last child image carries its face sprite, whose name is then looked for
			// in the field's screen text.
			string sprite = middle.transform.GetChild(middle.transform.childCount - 1).GetComponent<UnityEngine.UI.Image>().sprite.name;
			play.Run("tap Player0Card6\nwait 0.5\ndrag Player0Card6 0 300\nwait 1");
			Assert.Contains(sprite, play.Run("screen Field"));
			Assert.Equal(13, Cards.GetPlayerCardNum(0));

			Until(() => m_GameState == GAME_STATE.SELECT && m_TurnNumber == 0);
			play.Run("wait 0.5");
			// With cards on the field from the last play, PASS is offered; passing hands the turn
			// on within two frames, or the table goes to TRUSH.
			if (Cards.GetFieldInfo().prev_card_num > 0)
			{
				Assert.Contains("PASS", play.Run("screen Bottom"));
				play.Run("tap PASS\nframes 2");
				Assert.True(m_TurnNumber != 0 || m_GameState == GAME_STATE.TRUSH);
			}
			else
			{
				play.Run("tap Player0Card0\nwait 0.5\ndrag Player0Card0 0 400\nwait 1");	// picked, then flicked upward
				// 13 after the first throw, 12 after this one.
				Assert.Equal(12, Cards.GetPlayerCardNum(0));
			}
		}

		/// <summary>
		/// A frame hook records the message window's name text on every frame its second text is
		/// more than half opaque, so the same line is added many times, hence Distinct below.
		/// </summary>
		[Fact]
		public void CpuSeatsPlayOrPassAndSpeak()
		{
			var play = Table();
			var lines = new List<string>();
			var window = EffectManager.instance._effect_object[0].GetComponent<MessageWindow>();
			Engine.frameHooks.Add(() =>
			{
				if (window && window._text[1].GetComponent<UnityEngine.UI.Text>().color.a > 0.5f) lines.Add(window._text[0].GetComponent<UnityEngine.UI.Text>().text);
			});
			int[] before = Enumerable.Range(0, 4).Select(Cards.GetPlayerCardNum).ToArray();
			Move(play);
			bool[] passed = new bool[4];
			Until(() =>
			{
				// Pass flags are OR-ed in on each frame, so a flag seen on any frame counts for
				// that seat.
				for (int seat = 1; seat < 4; seat++) passed[seat] |= UI.GetShowPassFlag(seat);
				return m_GameState == GAME_STATE.SELECT && m_TurnNumber == 0;
			});
			for (int seat = 1; seat < 4; seat++)
				Assert.True(passed[seat] || Cards.GetPlayerCardNum(seat) < before[seat], "seat " + seat + " neither played nor passed");
			// The rest of the round adds more speech; every distinct speaker must be one of the
			// three computer seats' characters.
			PlayRound(play);
			string[] cpuNames = Enumerable.Range(1, 3).Select(s => common.Text.character_name[(int)m_Player[s].PLAYER_INFO.character_id]).ToArray();
			Assert.NotEmpty(lines);
			Assert.All(lines.Distinct(), n => Assert.Contains(n, cpuNames));
		}

		/// <summary>
		/// The hook keeps each cut-in's first active time in shown, and on deactivation folds the
		/// span into longest; it also turns the field's rule flags into names in seen.
		/// </summary>
		[Fact]
		public void SpecialRulesFireAndEveryCutInEnds()
		{
			var seen = new HashSet<string>();
			var shown = new Dictionary<string, float>();
			var longest = 0f;
			var play = Table(() =>
			{
				var effects = (EffectManager)UnityEngine.Object.FindObjectOfType(typeof(EffectManager));
				// Frames without the main scene's managers, e.g. on the title, add nothing.
				if (effects == null || UnityEngine.Object.FindObjectOfType(typeof(CardManager)) == null) return;
				foreach (GameObject cut in effects._effect)
				{
					if (cut.activeSelf && !shown.ContainsKey(cut.name)) { shown[cut.name] = Time.time; seen.Add(cut.name); }
					else if (!cut.activeSelf && shown.ContainsKey(cut.name)) { longest = Math.Max(longest, Time.time - shown[cut.name]); shown.Remove(cut.name); }
				}
				Rule.Field f = Cards.GetFieldInfo();
				if (f == null) return;
				if (f.chain) seen.Add("chain");
				if (f.sibari) seen.Add("sibari");
				if (f.revolution) seen.Add("revolution");
				if (f.return_spade3) seen.Add("spade3");
			});
			PlayRound(play);
			Assert.Contains("START", seen);
			Assert.Contains(seen, s => s == "EIGHT_CUT" || s == "ELEVEN_BACK" || s == "REVOLUTION" || s == "SPADE3" || s == "sibari" || s == "chain");
			Assert.Contains(seen, s => s.StartsWith("RANK"));
			// A name left in shown is a cut-in still active when the round ended.
			Assert.Empty(shown);
			Assert.InRange(longest, 1f, 2f);	// each clip ends itself through EndAnimation
		}

		/// <summary>
		/// EIGHT_CUT then REVOLUTION play out, PopStock brings one back, and while CheckStockCutIn
		/// is true a new ELEVEN_BACK request leaves its object inactive instead of showing it.
		/// </summary>
		[Fact]
		public void ACutInAskedForWhileAQueuedOneReplaysIsQueuedToo()
		{
			Table();
			var fx = EffectManager.instance;
			fx.CreateEffect(EffectManager.CUT_IN.EIGHT_CUT);
			fx.CreateEffect(EffectManager.CUT_IN.REVOLUTION);
			Until(() => !fx.GetCutInPlay());
			fx.PopStock();
			Assert.True(fx.CheckStockCutIn());
			fx.CreateEffect(EffectManager.CUT_IN.ELEVEN_BACK);
			Assert.False(fx._effect[(int)EffectManager.CUT_IN.ELEVEN_BACK].activeSelf);
		}

		/// <summary>
		/// Ranks 0 to 3 are each held once, and GetRanking(place) gives the seat that took that
		/// place. MY_POINT is ranking_score of the human's rank, and the celebrity file starts with
		/// 4, LOWEST_NUMBER, 1 and those points, as four ints.
		/// </summary>
		[Fact]
		public void TheRoundEndsWithRanksPointsAndASave()
		{
			var play = Table();	// 月城 sits at the table
			Assert.Contains(common.Value.CHARACTER.TSUKISHIRO, m_Player.Select(p => p.PLAYER_INFO.character_id));
			PlayRound(play);
			int[] ranks = m_Player.Select(p => (int)p.PLAYER_INFO.rank).ToArray();
			Assert.Equal(new[] { 0, 1, 2, 3 }, ranks.OrderBy(r => r));
			// E.g. if seat 2 came first, GetRanking(0) is 2 and ranks[2] is 0.
			for (int place = 0; place < 4; place++) Assert.Equal(place, ranks[GameManager.instance.GetRanking(place)]);
			string result = play.Run("screen Result");
			Assert.Contains("あなた", result);
			for (int r = 1; r <= 4; r++) Assert.Contains("rank_" + r, result);
			Assert.Equal(3, result.Split("Face  <Atlas/Status/").Length - 1);	// a face on each computer's row
			int points = common.Value.ranking_score[ranks[0]];
			Assert.Equal(points, GameManager.instance.MY_POINT);
			using (var file = new BinaryReader(File.OpenRead(Path.Combine(play.Data, "celebrity"))))
				Assert.Equal(new[] { 4, GameManager.instance.LOWEST_NUMBER, 1, points }, new[] { file.ReadInt32(), file.ReadInt32(), file.ReadInt32(), file.ReadInt32() });
			// A result frame reset and filled again in one frame awards the human's points again.
			Result res = Play.Find("Result").GetComponent<Result>();
			// Reset followed by SetName for the human's row adds ranking_score once more, so
			// MY_POINT is twice the points.
			res.Reset();
			res.SetName(3 - ranks[0], common.Value.CHARACTER.PLAYER, (common.Value.RANK)ranks[0]);
			Assert.Equal(2 * points, GameManager.instance.MY_POINT);
		}

		/// <summary>
		/// LOWEST_NUMBER is the seat that came last, not 0 here, so a computer; the test reads that
		/// seat's character as GetCharacterData(last - 1). CONTINUE sets VITAL to 3, seats another
		/// character there and deals anew.
		/// </summary>
		[Fact]
		public void ContinueRotatesTheLastSeatTradesAndQuitRestores()
		{
			var play = Table();	// a computer comes last in both rounds
			PlayRound(play);
			int last = GameManager.instance.LOWEST_NUMBER;
			Assert.NotEqual(0, last);
			var leaver = GameManager.instance.GetCharacterData(last - 1).character_id;
			List<string> mine = Hand(0);
			play.Run("tap CONTINUE\nwait 3");
			Assert.Equal(3, GameManager.instance.VITAL);
			Until(() => m_GameState == GAME_STATE.TRADE);
			Assert.NotEqual(leaver, m_Player[last].PLAYER_INFO.character_id);
			Assert.NotEqual(mine, Hand(0));	// a new deal
			mine = Hand(0);
			int rank = (int)m_Player[0].PLAYER_INFO.rank;
			Until(() =>
			{
				// At rank 0 two cards are picked, at rank 1 one; STOCK_NUM at 0 keeps the taps
				// from repeating once picks are made.
				if (m_GameState == GAME_STATE.TRADE && rank <= 1 && Cards.GetPlayerCard(0)[0].CARD_INFO.Touch && Cards.STOCK_NUM == 0)
					play.Run("wait 1\ntap Player0Card0\nwait 0.3" + (rank == 0 ? "\ntap Player0Card1\nwait 0.3" : "") + "\nwait 0.5\ntap TRADE");
				// The exchange is over once the turn is the human's or a computer's.
				return m_GameState == GAME_STATE.SELECT && m_TurnNumber == 0 || m_GameState == GAME_STATE.CPU_TURN;
			});
			// E.g. if trade_num[rank] is 2, exactly two cards of the hand were not in the dealt
			// hand.
			Assert.Equal(common.Value.trade_num[rank], Hand(0).Except(mine).Count());
			// Sorted, since the seat holding 14 can change between rounds.
			Assert.Equal(new[] { 14, 13, 13, 13 }, Enumerable.Range(0, 4).Select(Cards.GetPlayerCardNum).OrderByDescending(n => n));
			Until(() => m_GameState == GAME_STATE.SELECT && m_TurnNumber == 0);
			play.Run("wait 0.5\ntap PauseButton\nwait 0.5\ntap QUIT\nwait 6");
			Assert.NotNull(GameObject.Find("01_Title"));
			Assert.Null(GameObject.Find("04_Main"));
			// QUIT from the pause menu puts the leaving character back in its bench entry.
			Assert.Equal(leaver, GameManager.instance.GetCharacterData(last - 1).character_id);

			// Quitting the app on the second round's result keeps the seats and bench as that round left them.
			play = Table();
			PlayRound(play);
			play.Run("tap CONTINUE\nwait 3");
			PlayRound(play);
			Assert.NotEqual(0, GameManager.instance.LOWEST_NUMBER);
			// Five bench entries are read before the app quits and compared after.
			var seats = Enumerable.Range(0, 5).Select(i => GameManager.instance.GetCharacterData(i).character_id).ToArray();
			play.Run("quit");
			Assert.Equal(seats, Enumerable.Range(0, 5).Select(i => GameManager.instance.GetCharacterData(i).character_id));
		}

		/// <summary>
		/// While paused a tap picks nothing; after RESUME a tap picks one card and a second unpicks
		/// it. SKIP raises Time.timeScale to 10 and it is 1 again at RESULT.
		/// </summary>
		[Fact]
		public void PauseFreezesTheTableAndSkipRunsTenTimesFaster()
		{
			var play = Table();
			play.Run("wait 0.5\ntap PauseButton\nwait 0.5");
			Assert.True(GameManager.instance.PAUSE);
			Assert.Contains("RESUME", play.Run("screen Pause"));
			play.Run("tap Player0Card0\nwait 2");
			Assert.Equal(0, Cards.STOCK_NUM);
			play.Run("tap RESUME\nwait 0.5");
			Assert.False(GameManager.instance.PAUSE);
			Assert.Equal("", play.Run("screen Pause"));
			play.Run("tap Player0Card0\nwait 0.3");
			Assert.Equal(1, Cards.STOCK_NUM);
			play.Run("tap Player0Card0\nwait 0.3");

			// The human plays until SKIP shows, once the human has gone out, or until the round
			// ends.
			Until(() =>
			{
				if (m_GameState == GAME_STATE.SELECT && m_TurnNumber == 0) Move(play);
				return UI.GetButtonShow(B.SKIP) || m_GameState == GAME_STATE.RESULT;
			});
			if (m_GameState == GAME_STATE.RESULT) return;	// the human came last: nothing left to skip
			play.Run("wait 0.5\ntap SKIP");
			Assert.Equal(10f, Time.timeScale);
			Until(() => m_GameState == GAME_STATE.RESULT);
			Assert.Equal(1f, Time.timeScale);
		}

		/// <summary>
		/// On the result, S leaves VITAL at 3 with three vital_on icons, two A presses bring it to
		/// 5, and EXIT goes back to the title.
		/// </summary>
		[Fact]
		public void KeysAAndSChangeStaminaOnTheResult()
		{
			var play = Table();
			PlayRound(play);
			play.Run("key S\nframes 2");
			Assert.Equal(3, GameManager.instance.VITAL);
			Assert.Equal(3, play.Run("screen Result").Split("vital_on").Length - 1);
			play.Run("key A\nkey A\nwait 1");
			Assert.Equal(5, GameManager.instance.VITAL);
			play.Run("tap EXIT\nwait 6");
			Assert.NotNull(GameObject.Find("01_Title"));
		}
	}
}
