using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static common.Value;
using static MainScene;
using static Tests.MainTests;

namespace Tests
{
	/// <summary>The rules the round rests on, through the game's own classes at a dealt table (frozen by PAUSE where
	/// the turn must not move).</summary>
	public class RuleTests
	{
		static Rule Rule() { return Cards.gameObject.GetComponentInChildren<Rule>(); }

		/// <summary>A play made of seat 2's first cards, given their numbers and marks.</summary>
		static Card[] Cards2(params int[] numberMark)
		{
			var play = new Card[8];
			for (int i = 0; i < numberMark.Length / 2; i++)
			{
				play[i] = Cards.GetPlayerCard(2)[i];
				play[i].CARD_INFO.number = numberMark[2 * i];
				play[i].CARD_INFO.mark = (MARK)numberMark[2 * i + 1];
				play[i].CARD_INFO.joker = false;
			}
			return play;
		}

		static bool Badge(FieldExtra.EXTRA id) { return UI._field_extra_prefab[(int)id].GetComponent<FieldExtra>().EXTRA_FLAG; }

		const int S = (int)MARK.SPADE, H = (int)MARK.HEART, D = (int)MARK.DAIA, C = (int)MARK.CLUB;

		[Fact]
		public void FieldUpdateAndCheckChainSetTheFieldForEachKindOfPlay()
		{
			Table();
			Rule rule = Rule();
			Rule.Field f = rule.FIELD_INFO;
			Assert.False(rule.FieldUpdate(Cards2(3, S)));
			Assert.Equal((1, 3, false, false), (f.prev_card_num, f.prev_number, f.chain, f.sibari));
			rule.FieldUpdate(Cards2(4, S));	// the same suit again locks it
			Assert.True(f.sibari && Badge(FieldExtra.EXTRA.FIXING));
			rule.FieldUpdate(Cards2(6, H, 6, S));
			rule.FieldUpdate(Cards2(7, H, 7, S));	// two cards matching the last two suits
			Assert.True(f.sibari);
			rule.FieldUpdate(Cards2(9, D, 9, C));
			Assert.False(f.sibari || Badge(FieldExtra.EXTRA.FIXING));

			rule.ResetField();
			rule.FieldUpdate(Cards2(2, H, 0, H, 1, H));
			Assert.True(f.chain);
			Assert.Equal(2, f.prev_number);	// a run keeps its strongest
			rule.FieldUpdate(Cards2(4, H, 2, H, 3, H));	// a run of the same suit again locks it
			Assert.True(f.sibari);
			rule.FieldUpdate(Cards2(10, H, 10, S, 10, D, 10, C));
			Assert.True(f.revolution && Badge(FieldExtra.EXTRA.REVOLUTION));
			Assert.Equal("REVOLUTION", EffectsSeen());	// its cut-in plays; the next ones queue behind it
			rule.FieldUpdate(Cards2(11, H, 11, S, 11, D, 11, C));
			Assert.False(f.revolution || Badge(FieldExtra.EXTRA.REVOLUTION));	// a second revolution undoes it
			rule.FieldUpdate(Cards2(8, D));
			Assert.True(f.eleven_back && Badge(FieldExtra.EXTRA.ELEVEN_BACK));

			rule.ResetField();
			rule.FieldUpdate(Cards2(3, C));
			Assert.True(rule.FieldUpdate(Cards2(5, D)));	// an eight cuts: the field number stays
			Assert.True(f.eight_cut);
			Assert.Equal(3, f.prev_number);
			rule.ResetField();
			f.return_spade3 = true;
			rule.FieldUpdate(Cards2(0, S));
			Assert.Equal(common.Mathe.InversNumber(0), f.prev_number);

			Assert.True(rule.CheckChain(Cards2(4, D, 6, D, 5, D), 3));
			Assert.False(rule.CheckChain(Cards2(4, D, 5, D, 7, D), 3));
			Assert.False(rule.CheckChain(Cards2(4, D, 5, H, 6, D), 3));
			Assert.False(rule.CheckChain(Cards2(4, D, 4, D, 5, D), 3));
			Assert.False(rule.CheckChain(Cards2(4, D, 5, D), 2));
		}

		static string EffectsSeen() { return string.Join(" ", EffectManager.instance._effect.Where(e => e.activeSelf).Select(e => e.name)); }

		[Fact]
		public void ExchangeHandsTheWeakestUpTheStrongestDownAndTheHumansPick()
		{
			Table();
			GameManager.instance.PAUSE = true;
			Card[] top2 = Cards.GetPlayerCard(1).Take(2).ToArray(), low2 = Cards.GetPlayerCard(3).Skip(11).ToArray();
			Card second = Cards.GetPlayerCard(2)[0], pick = Cards.GetPlayerCard(0)[5];
			GameManager.instance.m_MoveCardNum = 0;
			Cards.SettingTrade(1, 3, RANK.DAIHUCOU, Vector2.zero, 0, false, Cards.GetPlayerTransform(3), true);
			Cards.SettingTrade(3, 1, RANK.DAIHINMIN, Vector2.zero, 0, false, Cards.GetPlayerTransform(1), true);
			Cards.SettingTrade(2, 0, RANK.HUGOU, Vector2.zero, 0, true, Cards.GetPlayerTransform(0), true);
			Cards.StockHand(pick);	// the human's own choice
			Cards.SettingTrade(0, 2, RANK.DAIHUCOU, Vector2.zero, 0, false, Cards.GetPlayerTransform(2), false);
			Until(() => GameManager.instance.m_MoveCardNum >= 6, 5);
			Assert.Subset(Cards.GetPlayerCard(3).ToHashSet(), top2.ToHashSet());
			Assert.Subset(Cards.GetPlayerCard(1).ToHashSet(), low2.ToHashSet());
			Assert.Contains(second, Cards.GetPlayerCard(0));
			Assert.Contains(pick, Cards.GetPlayerCard(2));
			Cards.Sort(2, false);
			Card strongest = Cards.GetPlayerCard(2).Last();
			Cards.SettingTrade(2, 0, RANK.HINMIN, Vector2.zero, 0, true, Cards.GetPlayerTransform(0), true);
			Until(() => GameManager.instance.m_MoveCardNum >= 7, 5);
			Assert.Contains(strongest, Cards.GetPlayerCard(0));
			Assert.Equal(new[] { 15, 13, 12, 13 }, Enumerable.Range(0, 4).Select(n => Cards.GetPlayerCard(n).Count));
		}

		[Fact]
		public void AHandedCardTurnsTheShortWayToItsSeat()
		{
			Table();
			GameManager.instance.PAUSE = true;
			Card weakest = Cards.GetPlayerCard(0)[0];	// fanned at 30 degrees, going to the seat at 270
			Cards.SettingTrade(0, 1, RANK.DAIHUCOU, Vector2.zero, m_Player[1].RECT.transform.eulerAngles.z, false, Cards.GetPlayerTransform(1), true);
			for (int i = 0; i < 30; i++)
			{
				Engine.Step();
				Assert.False(weakest.RECT.transform.eulerAngles.z is > 40 and < 260, "turned through " + weakest.RECT.transform.eulerAngles.z);
			}
		}

		[Fact]
		public void ClearingThePileAndACardsImagesRemovesTheirObjects()
		{
			var play = Table();
			play.Run("tap Player0Card13\nwait 0.3");
			GameManager.instance.PAUSE = true;
			play.Run("tap THROW\nwait 1");
			GameObject thrown = Cards.GetPlayerCard(0).Single(c => c.CARD_STATE == Card.STATE.IN_FIELD).gameObject;
			Cards.ResetTrsuhCard();
			Card held = Cards.GetPlayerCard(0)[0];
			GameObject[] images = Enumerable.Range(0, held.transform.childCount).Select(i => held.transform.GetChild(i).gameObject).ToArray();
			held.ObjectFinalize();
			Engine.Step();
			Assert.True(thrown == null);
			Assert.All(images, image => Assert.True(image == null));
		}

		/// <summary>Seat 1 at the top level, where every chance is 100, holding these cards (number and mark, -1 the joker,
		/// the given ones already played) takes its turn on a field of prevNum cards of number 0.</summary>
		static List<Card> CpuTurn(int prevNum, int[] played, params int[] numberMark)
		{
			var hand = Cards.GetPlayerCard(1);
			hand.RemoveRange(numberMark.Length / 2, hand.Count - numberMark.Length / 2);
			for (int i = 0; i < hand.Count; i++)
			{
				hand[i].CARD_INFO.joker = numberMark[2 * i + 1] < 0;
				hand[i].CARD_INFO.number = hand[i].CARD_INFO.joker ? 13 : numberMark[2 * i];
				hand[i].CARD_INFO.mark = hand[i].CARD_INFO.joker ? MARK.NONE : (MARK)numberMark[2 * i + 1];
				hand[i].CARD_STATE = played.Contains(i) ? Card.STATE.IN_FIELD : Card.STATE.WAIT;
			}
			m_Player[1].gameObject.GetComponentInChildren<CPU>().CPU_LEVEL = 9;
			Cards.GetFieldInfo().prev_card_num = prevNum;
			m_TurnNumber = 1;
			m_Player[1].AIAction();
			Until(() => UI.GetShowPassFlag(1) || Cards.TRUSH_NUM > 0, 3);
			return hand;
		}

		static int[] Thrown(List<Card> hand) { return Enumerable.Range(0, hand.Count).Where(i => hand[i].CARD_STATE == Card.STATE.IN_FIELD).ToArray(); }

		[Fact]
		public void ACpuLeadPlaysTheSetOutsideItsRunACardWithTheJokerOrItsLast2()
		{
			Table();
			GameManager.instance.PAUSE = true;
			var hand = CpuTurn(0, new int[0], 0, S, 1, S, 2, S, 2, H, 4, D, 4, C, 6, H, 7, D, 8, C, 9, H, 10, D, 11, C, 12, S);
			Assert.Equal(new[] { 4, 5 }, Thrown(hand));	// the 2 of hearts would break the run; the pair of 4s does not
			Table();
			GameManager.instance.PAUSE = true;
			hand = CpuTurn(0, new int[0], 0, S, 1, S, 2, S, 4, H, 6, D, 13, -1);
			Assert.Equal(new[] { 3, 5 }, Thrown(hand));	// the 4 with the joker as a pair, not a pass
			Table();
			GameManager.instance.PAUSE = true;
			Assert.Equal(new[] { 0 }, Thrown(CpuTurn(0, new int[0], 12, S)));	// forbidden to end on, but nothing else is left
		}

		[Fact]
		public void AHumanLeftWithForbiddenCardsCanPassAfterTryingOne()
		{
			var play = Table();
			var hand = Cards.GetPlayerCard(0);
			hand.RemoveRange(2, hand.Count - 2);
			for (int i = 0; i < 2; i++) { hand[i].CARD_INFO.number = 12; hand[i].CARD_INFO.mark = (MARK)i; hand[i].CARD_INFO.joker = false; }
			Cards.GetFieldInfo().prev_card_num = 1;
			m_GameState = GAME_STATE.CHECK;
			play.Run("wait 0.5\ntap Player0Card0\nwait 0.5");
			Assert.True(EffectManager.instance.GetTabooMessageActive());	// the 2 left over would be forbidden
			play.Run("tap Player0Card0\nwait 0.5\ntap PASS\nframes 2");
			Assert.Equal(1, m_TurnNumber);
		}

		[Fact]
		public void PlayedCardsAreNoPartnersAndAPassingCpuKeepsItsJoker()
		{
			Table();
			GameManager.instance.PAUSE = true;
			var hand = CpuTurn(2, new[] { 0, 1, 4 }, 0, S, 0, H, 1, D, 3, H, 3, C, 4, S, 5, C, 6, D, 7, C, 8, H, 9, S, 9, H, 13, -1);
			Assert.True(UI.GetShowPassFlag(1));	// with ten cards held the joker is not used yet
			Assert.True(hand[12].CARD_INFO.joker);
			Assert.False(Cards.CheckCPUPlural(Cards.GetFieldInfo(), 1, false)[3]);	// its partner is on the field
		}

		[Fact]
		public void TurnUpdateSkipsSeatsThatAreOutAndEndsWithTheLastOne()
		{
			Table();
			GameManager.instance.PAUSE = true;
			m_Actiton = new[] { true, false, true, false };
			m_ClearOrder = 2;
			TurnUpdate(false);
			Assert.Equal((2, GAME_STATE.CHECK), (m_TurnNumber, m_GameState));
			TurnUpdate(false);
			Assert.Equal(0, m_TurnNumber);
			Cards.GetFieldInfo().prev_card_num = 2;
			TurnUpdate(true);	// after an eight-cut the same seat leads on a cleared field
			Assert.Equal((0, 0), (m_TurnNumber, Cards.GetFieldInfo().prev_card_num));
			m_Actiton[0] = false;
			m_ClearOrder = 3;
			TurnUpdate(false);
			Assert.Equal((2, GAME_STATE.TURN_END), (m_TurnNumber, m_GameState));
		}

		[Fact]
		public void PassesClearTheFieldOnceEveryOtherSeatHasPassed()
		{
			var play = Table();
			play.Run("tap Player0Card13\nwait 0.3");
			GameManager.instance.PAUSE = true;
			play.Run("tap THROW\nwait 1");
			Assert.Equal(1, Cards.TRUSH_NUM);
			m_TurnNumber = 1;
			UI.Pass();
			UI.Pass();
			Assert.Equal((3, 2), (m_TurnNumber, UI.PASS_COUNT));
			UI.Pass();
			Assert.Equal((GAME_STATE.TRUSH, 0), (m_GameState, UI.PASS_COUNT));
			Cards.ClearTrushCard();
			m_PlayerNum = 3;	// with a seat out, one pass fewer clears it
			UI.CheckPlayerNum();
			UI.Pass();
			Assert.Equal(1, UI.PASS_COUNT);
			UI.Pass();
			Assert.Equal((GAME_STATE.TRUSH, 0), (m_GameState, UI.PASS_COUNT));
		}

		[Fact]
		public void TurnEndRanksSeatsAsTheyGoOutAndTheLastEndsTheRound()
		{
			var play = Table();
			System.Action<int> turnEnd = seat =>
			{
				m_TurnNumber = seat;
				m_GameState = GAME_STATE.TURN_END;
				Engine.Step();
			};
			turnEnd(1);
			Assert.Contains(m_GameState, new[] { GAME_STATE.TURN_UPDATE, GAME_STATE.EFFECT });	// still holding cards
			Cards.SetCardState(2, Card.STATE.IN_FIELD);
			turnEnd(2);
			Assert.Equal((RANK.DAIHUCOU, false, 1), (m_Player[2].PLAYER_INFO.rank, m_Actiton[2], m_ClearOrder));
			Assert.Contains(common.Text.rank_name[0], play.Run("screen Status2"));
			Cards.SetCardState(0, Card.STATE.IN_FIELD);
			turnEnd(0);	// the human out: the cut-in for second place
			Assert.True(GameManager.instance.PLAYER_CLEAR);
			Assert.Equal((RANK.HUGOU, GAME_STATE.EFFECT), (m_Player[0].PLAYER_INFO.rank, m_GameState));
			Assert.Contains("RANK2", EffectsSeen());
			Cards.SetCardState(3, Card.STATE.IN_FIELD);
			turnEnd(3);
			turnEnd(1);	// three out: seat 1 is last, the round is saved and the result opens
			Assert.Equal((1, RANK.DAIHINMIN, true), (GameManager.instance.LOWEST_NUMBER, m_Player[1].PLAYER_INFO.rank, GameManager.instance.GAME_ROUND));
			Assert.Equal(new[] { 2, 0, 3, 1 }, Enumerable.Range(0, 4).Select(GameManager.instance.GetRanking));
			Assert.Equal(GAME_STATE.RESULT, m_GameState);
			Assert.Contains("あなた", play.Run("wait 2\nscreen Result"));
			play.Run("quit");	// no character has been swapped yet: the quit still saves and schedules the notice
			Assert.DoesNotContain("Exception", play.Run("log 40"));
			Assert.Single(AndroidDevice.notices);
		}

		[Fact]
		public void RetryGivesTheIncomingCpuItsRaisedLevelInItsOwnSeat()
		{
			var play = Table();
			foreach (int seat in new[] { 0, 1, 3, 2 })
			{
				if (seat != 2) Cards.SetCardState(seat, Card.STATE.IN_FIELD);
				m_TurnNumber = seat;
				m_GameState = GAME_STATE.TURN_END;
				Engine.Step();
			}
			var leaver = m_Player[2].PLAYER_INFO.character_id;
			play.Run("wait 2\ntap CONTINUE\nwait 3");
			Until(() => m_GameState == GAME_STATE.TRADE, 30);
			Player incoming = m_Player[2];
			Assert.NotEqual(leaver, incoming.PLAYER_INFO.character_id);
			Assert.Equal((2, 2, 1), (incoming.PLAYER_INFO.level, incoming.gameObject.GetComponentInChildren<CPU>().CPU_LEVEL, m_Player[1].PLAYER_INFO.level));
			Assert.Contains("Lv2", play.Run("screen Status2"));
		}
	}
}
