/*
 * Runs one computer player's turn as a Unity coroutine. Action reads the hand and the field from
 * CardManager and rolls against per-level percentage tables in the nested AI class to choose one
 * of four moves: an opening play, a run or multi-card follow-up, a single card, or nothing.
 * StartSelect and SetOneCard only return a hand index; SetHandCard marks cards SELECT and pushes
 * them into CardManager's stock, and the stock count STOCK_NUM later decides whether anything is
 * thrown. After staging, Action rechecks the stock with CardManager's taboo, card-count and run
 * checks, may restage through SelectTaboo or SelectCardNum, and then either throws or calls Pass.
 * Once Action has set the joker's usage flag for the turn, it sets that flag back to true before
 * each exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core.Sound;
using Core.Base;

/// <summary>
/// The MonoBehaviour keeps per-turn state in fields (player id, hand size, joker decision), so the
/// private helpers rely on Action having set them first.
/// </summary>
public class CPU : MonoBehaviour
{

    /// <summary>
    /// Seconds waited twice per turn: once before deciding and once between staging and the final
    /// checks.
    /// </summary>
    private const float _thinkinterval = 0.3f;   //思考間隔定数
    /// <summary>
    /// Used for two things: as the step added to the single-card play chance in SetOneCard, and as
    /// the card-number threshold (10 and up) that removes cards from run and multi-card candidates
    /// when the joker is not in use.
    /// </summary>
    private const int m_add_percent = 10;

    /// <summary>
    /// Set by Action and read by the helper methods, so those helpers are only meaningful during or
    /// after an Action call.
    /// </summary>
    private int m_PlayerID;                //保持用プレイヤーのＩＤ
    /// <summary>
    /// Hand size read at the start of Action; it sizes the per-card arrays for this turn.
    /// </summary>
    private int m_CardNum;                  //カードの枚数

    /// <summary>
    /// Index into every table in AI. Each table holds ten entries, so the level must stay in 0..9
    /// or the lookups throw an index exception.
    /// </summary>
    public int m_CpuLevel;                  //CPUのレベル
    /// <summary>
    /// Joker decision for the current turn. It is recomputed at the top of each Action call and
    /// passed to CardManager's run and multi-card checks.
    /// </summary>
    private bool m_UseJoker;

    //管理の数値が増えたらクラスで管理する
    class AI
    {
        //ジョーカーを使う枚数
        public static int[] use_joker_start = { 13, 13, 12, 11, 10, 9, 9, 8, 8, (int)(SingletonBase<GameManager>.instance.GetMaxHandCardNum() * 0.5f)};
        //フリー状態で複数枚を出す確率レベル
        public static int[] use_start_plural = { 100, 15, 20, 25, 30, 50, 60, 80, 90, 100 };
        //フリー状態で階段を出す確率
        public static int[] use_start_chain = { 100, 10, 15, 25, 35, 40, 55, 70, 85, 100 };

        //前のカードが複数枚出ている場合複数枚を出す確率
        public static int[] use_plural_card = { 20, 25, 50, 55, 65, 70, 70, 80, 100, 100 };
        //前のカードが複数枚出ている場合階段を出す確率
        public static int[] use_chain_card = { 15, 20, 30, 35, 50, 65, 70, 80, 90, 100 };

        //1枚出しをする確率
        public static int[] use_one_card = { 50, 55, 65, 70, 80, 87, 95, 100, 100, 100 };

        //パスする確率
        public static int[] pass = { 100, 60, 65, 65, 75, 80, 90, 100, 100, 100 };
    }

    /// <summary>
    /// The setter stores the value with no clamping, so the caller must keep it within the ten AI
    /// table slots.
    /// </summary>
    public int CPU_LEVEL
    {
        get
        {
            return m_CpuLevel;
        }

        set
        {
            m_CpuLevel = value;
        }
    }

    /// <summary>
    /// Turn sequence: locate the joker, wait, decide joker use, compute playable run and multi-card
    /// flags, stage a play by the start or follow-up rules, wait again, then validate the stock and
    /// either throw through CpuThrowCard or Pass. The yields spread the work over several frames.
    /// </summary>
    public IEnumerator Action(int player_id)
    {
        int joker_number = 0;   //ジョーカーの場所
        bool joker = false;   //ジョーカーの有無

        //ジョーカーを探す
        SingletonBase<CardManager>.instance.FindJoker(ref joker_number, ref joker, player_id);

        // FindJoker has already filled joker_number and joker before this pause. They are reused
        // on every exit to restore the joker flag.
        yield return new WaitForSeconds(_thinkinterval);

        // Reset each turn so a previous turn's decision never carries over.
        m_UseJoker = false;  //ジョーカー使う確率

        m_PlayerID = player_id;

        // Starts at the error sentinel. StartSelect overwrites it only when it returns true.
        int set_number = common.Value.error_number;
        m_CardNum = SingletonBase<CardManager>.instance.GetPlayerCardNum(player_id);
        // Allocated but never read after ResetSelectNumber fills it with the sentinel.
        int[] select_number = new int[m_CardNum];
        ResetSelectNumber(select_number);

        bool[] chain_check = new bool[m_CardNum];                   //次のターンで階段状態になりカードか
        bool[] plural_check = new bool[m_CardNum];                   //次のターンで複数枚出しとなるか

        Rule.Field field = SingletonBase<CardManager>.instance.GetFieldInfo();
        List<bool> list = SingletonBase<CardManager>.instance.GetPlayerCardCheck();
        List<Card> card = SingletonBase<CardManager>.instance.GetPlayerCard(m_PlayerID);

        // Example: at level 0 the limit is 13, so a hand of 13 or fewer cards enables the joker.
        // At level 9 the limit is half of GameManager's maximum hand size, truncated to an int.
        if (m_CardNum <= AI.use_joker_start[m_CpuLevel])
        {
            m_UseJoker = true;
        }

        //トランプカードの使用フラグを設定
        if (joker)
        {
            // The joker card's flag is set to this turn's decision here, and every exit path below
            // sets it back to true.
            card[joker_number].CARD_INFO.joker = m_UseJoker;
        }

        // Must run before the CheckCPUChain and CheckCPUPlural calls and before the `list` flags
        // are read, because CardManager works out here which cards can be played.
        SingletonBase<CardManager>.instance.CheckCardTurnStart(player_id); //出せれるカードの確認

        for (int a = 0; a < m_CardNum; a++)
        {
            if (card[a].CARD_STATE != Card.STATE.IN_FIELD)
            {
                chain_check[a] = true;
                plural_check[a] = false;
            }
            else
            {
                chain_check[a] = false;
                plural_check[a] = false;
            }
        }
        // These CardManager results replace the arrays filled by the loop above.
        chain_check = SingletonBase<CardManager>.instance.CheckCPUChain(field, m_PlayerID, m_UseJoker);
        plural_check = SingletonBase<CardManager>.instance.CheckCPUPlural(field, m_PlayerID, m_UseJoker);



        // With the joker out of play, any card numbered 10 or higher, or numbered 5, loses both
        // its run flag and its multi-card flag. It then stays available only as a single card.
        if (m_UseJoker == false) //トランプカードを使用しない確率
        {
            for (int i = 0; i < chain_check.Length; i++)
            {
                // The loop runs over chain_check.Length and indexes card and plural_check with the
                // same i, so all three must be at least that long.
                if (card[i].CARD_INFO.number >= m_add_percent || card[i].CARD_INFO.number == 5)
                {
                    chain_check[i] = plural_check[i] = false;
                }
            }
        }

        // Gives up one frame between the analysis and the selection.
        yield return null;

        int select = common.Value.error_number;            //選択されたカード一時保存用

        //start時
        if (field.prev_card_num <= 0)
        {
            //スタートする確率
            if (StartSelect(chain_check, plural_check, select_number, card, ref set_number))             //設定する
            {
                yield return null;
                // StartSelect returned true, so set_number is a multi-card or run index. The flag
                // true tells SetHandCard to also stage every other card CardManager leaves in
                // WAIT.
                SetHandCard(set_number, card, m_PlayerID, true, field.prev_card_num);                   //設定する順番を記憶
            }
            else
            {
                // The start roll failed, so one card is chosen instead. If SetOneCard returns the
                // sentinel, SetHandCard returns false without staging anything.
                set_number = SetOneCard(chain_check, plural_check, card, list);       //階段、複数枚んでない単体のカード設定
                yield return null;
                SetHandCard(set_number, card, m_PlayerID, true, field.prev_card_num);                   //設定する
            }

            // This is a second try when nothing was staged: it stages with flag false. Because
            // prev_card_num is 0 or less here, SetHandCard's fill loop adds no extra cards.
            if (SingletonBase<CardManager>.instance.STOCK_NUM <= 0)
            {
                select = SetOneCard(chain_check, plural_check, card, list);
                if (select < card.Count)
                {
                    SetHandCard(select, card, m_PlayerID, false, field.prev_card_num);                   //設定する
                }
            }
        }
        else //start以外の時
        {
            // Stays true for a single-card field. It drops to false for a multi-card field so that
            // SetHandCard adds cards only until the stock matches prev_card_num.
            bool select_flag = true;
            // The CPU tries to play only when this roll is below AI.pass for its level. Example:
            // at level 1 (60), a roll of 59 plays and a roll of 60 skips. On a skip nothing is
            // staged, STOCK_NUM stays 0, and the turn ends in the Pass branch at the bottom.
            int rand = Random.Range(0, common.Value.max_percent);
            if (rand < AI.pass[m_CpuLevel])   //出さない確率
            {

                // A fresh roll, used for the run or multi-card chance below. The tests use <=, so
                // a roll equal to the table value still counts as a success.
                rand = Random.Range(0, common.Value.max_percent);
                // More than one card is on the field, so the reply must match its shape: a run for
                // a run, otherwise a multi-card play.
                if (field.prev_card_num > 1)  //一枚だしでない場合
                {
                    select_flag = false;
                    if (field.chain)  //場に出ているのが階段の場合階段を出す確率
                    {
                        //階段を出すかどうか
                        if (rand <= AI.use_chain_card[m_CpuLevel])
                        {
                            // Under revolution the scan runs from the highest index down;
                            // otherwise from index 0 up. In both cases it takes the first card
                            // that is run-capable, waiting, and marked playable in `list`.
                            if (SingletonBase<CardManager>.instance.CheckRevolution())
                            {
                                for (int a = card.Count - 1; a >= 0; a--)
                                {
                                    if (chain_check[a] && card[a].CARD_STATE == Card.STATE.WAIT && list[a])
                                    {
                                        select = a;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Normal order: the first qualifying index from the front of the
                                // hand.
                                for (int a = 0; a < card.Count; a++)
                                {
                                    if (chain_check[a] && card[a].CARD_STATE == Card.STATE.WAIT && list[a])
                                    {
                                        select = a;
                                        break;
                                    }
                                }
                            }
                        }
                        yield return null;
                    }
                    else //場に出ているのが複数枚出しの場合複数枚を出す確率
                    {
                        //複数枚出しを出すかどうか
                        if (rand <= AI.use_plural_card[m_CpuLevel])
                        {
                            // The same directional rule as for runs, this time using the
                            // multi-card flags.
                            if (SingletonBase<CardManager>.instance.CheckRevolution())
                            {
                                for (int a = card.Count - 1; a >= 0; a--)
                                {
                                    if (plural_check[a] && card[a].CARD_STATE == Card.STATE.WAIT && list[a])
                                    {
                                        select = a;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                for (int a = 0; a < card.Count; a++)
                                {
                                    if (plural_check[a] && card[a].CARD_STATE == Card.STATE.WAIT && list[a])
                                    {
                                        select = a;
                                        break;
                                    }
                                }
                            }
                        }
                        yield return null;
                    }
                }
                else
                {
                    // A single card is on the field. SetOneCard chooses the card, and select_flag
                    // stays true.
                    select = SetOneCard(chain_check, plural_check, card, list);
                }

                //カードを設定
                if (select < card.Count)
                {
                    // If no candidate matched, select is still the sentinel and this guard skips
                    // staging.
                    SetHandCard(select, card, m_PlayerID, select_flag, field.prev_card_num);//あと何枚かのチェックもする
                }
            }
        }

        // The second pause, before the staged cards are validated.
        yield return new WaitForSeconds(_thinkinterval);

        //カードを一枚でも設定している場合
        if (SingletonBase<CardManager>.instance.STOCK_NUM > 0)
        {
            //禁止カードを出しているかどうか
            if (SingletonBase<CardManager>.instance.CheckTaboo() == false)
            {
                // CheckTaboo reported false for the staged cards, so SelectTaboo returns them to
                // the hand and restages around a card matching its taboo numbers.
                SelectTaboo(card);
            }

            //あと何枚以下にした場合カードを出さない
            if (SingletonBase<CardManager>.instance.CheckCardNum() == false)
            {
                // The card-count check failed. At the start of a round the CPU restages one single
                // card. Otherwise it passes at once.
                if (field.prev_card_num <= 0)
                {
                    //出すカードとして
                    set_number = 0;
                    // set_number is reset, and one card is staged again. If the stock is still
                    // empty afterwards, the turn becomes a pass.
                    select = SetOneCard(chain_check, plural_check, card, list);       //階段、複数枚んでない単体のカード設定
                    if (select < card.Count)
                    {
                        SetHandCard(select, card, m_PlayerID, true, field.prev_card_num);                   //設定する
                    }

                    if (SingletonBase<CardManager>.instance.STOCK_NUM <= 0)
                    {
                        // Every early exit restores the joker flag after Pass, and then ends the
                        // coroutine.
                        Pass();
                        if (joker)
                        {
                            card[joker_number].CARD_INFO.joker = true; //ジョーカーの使用を解除
                        }
                        yield break;
                    }
                }
                else
                {
                    // On a non-start turn, failing the card-count check always ends in a pass.
                    Pass();
                    if (joker)
                    {
                        card[joker_number].CARD_INFO.joker = true; //ジョーカーの使用を解除
                    }
                    yield break;
                }
            }

            //もし階段の状況にした場合で階段ではない場合
            // The staged cards would form a run-shaped number sequence that is not a valid run.
            // The CPU passes if the field is already a run; otherwise it restages card by card
            // until CardManager accepts a throw.
            if (SingletonBase<CardManager>.instance.CheckChainNumber() == true && SingletonBase<CardManager>.instance.CheckChain() == false)
            {
                // If the field is already a run, there is no restaging here and the CPU simply
                // passes.
                if (SingletonBase<CardManager>.instance.GetFieldInfo().chain)  //パスをする
                {
                    Pass();
                    if (joker)
                    {
                        card[joker_number].CARD_INFO.joker = true; //ジョーカーの使用を解除
                    }
                    yield break;
                }
                else  //階段を回避するように再設定
                {
                    set_number = 0;
                    // Walks forward from index 0. Each SelectCardNum call stages from set_number
                    // onward and reports CheckCardThrow. A false result moves on one index. When
                    // SelectCardNum runs off the end it pushes set_number past card.Count, so the
                    // check below triggers a pass.
                    while (SelectCardNum(ref set_number, list, card) == false)
                    {
                        set_number++;
                        if (set_number >= card.Count)   // 一番後ろにたどり着いた場合はパスする
                        {
                            Pass();
                            if (joker)
                            {
                                card[joker_number].CARD_INFO.joker = true; //ジョーカーの使用を解除
                            }
                            yield break;
                        }
                    }
                }
            }

            // Last exit that throws: the flag is restored before the cards move.
            if (joker)
            {
                card[joker_number].CARD_INFO.joker = true; //ジョーカーの使用を解除
            }

            //カードの移動
            SingletonBase<CardManager>.instance.ReverseCard();
            // ReverseCard is called first, then CpuThrowCard(false) throws the staged cards.
            SingletonBase<CardManager>.instance.CpuThrowCard(false);  //カードを出す（通常紙芝居ルート）
            yield break;
        }
        else
        {
            // The stock is empty, either because the pass roll skipped play or because nothing
            // could be staged. The joker flag is restored, then Pass.
            if (joker)
            {
                card[joker_number].CARD_INFO.joker = true; //ジョーカーの使用を解除
            }
            Pass();
            yield break;
        }
    }

    //選択をリセットさせるのみ
    void ResetSelectNumber(int[] stock)
    {
        // Every slot gets the error sentinel, so any index not set later reads as "no card".
        for (int a = 0; a < stock.Length; a++)
        {
            stock[a] = common.Value.error_number;
        }
    }

    //階段と複数枚出しのチェック
    void CheckChainAndNum(ref bool[] chain, ref bool[] plural, List<Card> list)
    {
        // Recomputes the run and multi-card flags for the current field and replaces both arrays
        // through ref. It applies the same filter Action uses when the joker is off.
        Rule.Field field = SingletonBase<CardManager>.instance.GetFieldInfo();
        chain = SingletonBase<CardManager>.instance.CheckCPUChain(field, m_PlayerID, m_UseJoker);
        plural = SingletonBase<CardManager>.instance.CheckCPUPlural(field, m_PlayerID, m_UseJoker);

        if (m_UseJoker == false) //トランプカードを使用しない確率
        {
            for (int i = 0; i < chain.Length; i++)
            {
                // list must hold at least chain.Length cards, because it is indexed by the same i.
                if (list[i].CARD_INFO.number >= m_add_percent || list[i].CARD_INFO.number == 5)
                {
                    chain[i] = plural[i] = false;
                }
            }
        }
    }

    //スタート時のカード設定
    private bool StartSelect(bool[] chain, bool[] plural, int[] select, List<Card> list, ref int set)
    {
        // Defaults to 0. When only a run is found below, it stays 0, and the later same-number
        // test then compares against card 0.
        int number = 0;

        bool flag = false;

        // One roll serves every decision in this method, for both the multi-card chance and the
        // run chance.
        int probability = Random.Range(0, common.Value.max_percent);  //出す確率

        //複数枚
        if (SingletonBase<CardManager>.instance.CheckRevolution())
        {
            // Under revolution the last multi-card index is preferred; otherwise the first. The
            // index found becomes the default play.
            for (int a = plural.Length - 1; a >= 0; a--)
            {
                if (plural[a])
                {
                    number = a;
                    flag = true;
                    break;
                }
            }

            //階段
            if (flag == false)
            {
                // The run scan only sets flag and leaves number unchanged. It uses plural.Length
                // as its bound, which relies on both arrays having the same length.
                for (int a = plural.Length - 1; a >= 0; a--)
                {
                    if (chain[a])
                    {
                        flag = true;
                        break;
                    }
                }
            }
        }
        else
        {
            for (int a = 0; a < plural.Length; a++)
            {
                if (plural[a])
                {
                    number = a;
                    flag = true;
                    break;
                }
            }

            //階段
            if (flag == false)
            {
                for (int a = 0; a < plural.Length; a++)
                {
                    if (chain[a])
                    {
                        flag = true;
                        break;
                    }
                }
            }
        }

        //出せるカードがあった時の処理
        if (flag)
        {
            // Set when some run-capable card has the same number as card `number`, meaning a
            // multi-card play from it would break up a run.
            bool check = false;

            //複数枚出しのチェック(ターンスキップが階段残り、複数枚をなくすように行うためスキップする)
            for (int a = 0; a < list.Count; a++)
            {
                if (chain[a])
                {
                    if (list[a].CARD_INFO.number == list[number].CARD_INFO.number)
                    {
                        check = true;
                        break;
                    }
                }
            }

            //複数枚出しでなかった場合
            if (check == false)
            {
                // Example: level 2 has 20 in use_start_plural. A roll of 20 returns true with set
                // = number, and a roll of 21 returns false, so Action falls back to SetOneCard.
                if (probability <= AI.use_start_plural[m_CpuLevel]) //複数枚出しを出す確率
                {
                    set = number;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else //複数枚出しの場合階段のないのに再設定する処理
            {
                //再設定
                number = common.Value.error_number;
                // Searches for a multi-card candidate that is not itself run-capable and whose
                // number matches no run-capable card. The inner loop advances a to the next such
                // candidate; the outer loop then tests it against every run card.
                int a = 0; bool b = true;

                if (SingletonBase<CardManager>.instance.CheckRevolution())
                {
                    // Revolution: the search runs from the back of the hand toward index 0. An
                    // index below 0 means no candidate exists.
                    a = list.Count - 1;
                    b = true;
                    for (; a >= 0; a--)
                    {
                        for (; a >= 0; a--)
                        {
                            if (plural[a])
                            {
                                if (chain[a] == false)
                                {
                                    break;
                                }
                            }
                        }
                        if (a < 0)
                            break;

                        b = true;
                        for (int c = 0; c < list.Count; c++)
                        {
                            if (chain[c])
                            {
                                if (list[a].CARD_INFO.number == list[c].CARD_INFO.number)
                                {
                                    b = false;
                                    break;
                                }
                            }
                        }
                        if (b)
                        {
                            number = a;
                            break;
                        }
                    }
                }
                else
                {
                    // Normal order: the search runs from the front. An index at or past list.Count
                    // means no candidate exists.
                    a = 0; b = true;
                    for (; a < list.Count - 1; a++)
                    {
                        for (; a < list.Count; a++)
                        {
                            if (plural[a])
                            {
                                if (chain[a] == false)
                                {
                                    break;
                                }
                            }
                        }
                        if (a >= list.Count)
                            break;

                        b = true;
                        for (int c = 0; c < list.Count; c++)
                        {
                            if (chain[c])
                            {
                                if (list[a].CARD_INFO.number == list[c].CARD_INFO.number)
                                {
                                    b = false;
                                    break;
                                }
                            }
                        }
                        if (b)
                        {
                            number = a;
                            break;
                        }
                    }
                }

                // A multi-card play was found that leaves every run intact. It is taken with the
                // use_start_plural chance.
                if (number != common.Value.error_number)
                {
                    if (probability <= AI.use_start_plural[m_CpuLevel]) //違うマークで複数枚出しが存在する場合
                    {
                        set = number;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {

                    // No such multi-card play exists, so with the use_start_chain chance the first
                    // run card (the last under revolution) is returned instead.
                    if (probability <= AI.use_start_chain[m_CpuLevel]) //階段を出す確率
                    {
                        if (SingletonBase<CardManager>.instance.CheckRevolution())
                        {
                            for (int c = list.Count - 1; c >= 0; c--)
                            {
                                if (chain[c])
                                {
                                    number = c;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (int c = 0; c < list.Count; c++)
                            {
                                if (chain[c])
                                {
                                    number = c;
                                    break;
                                }
                            }
                        }

                        set = number;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        // Reached only when neither a multi-card nor a run candidate was flagged.
        return false;
    }

    //カードを一枚設定
    private int SetOneCard(bool[] chain, bool[] plural, List<Card> list, List<bool> check)
    {
        // The first scan finds a card whose `check` flag is set. Without one, the method returns
        // the sentinel immediately.
        bool flag = false;             //設定できるかどうか
        int number = common.Value.error_number;

        //そもそも一枚も残っていない場合99が戻る
        if (SingletonBase<CardManager>.instance.CheckRevolution())
        {

            // Under revolution the first playable index is taken, otherwise the last. This index
            // stays the result if no card passes the rolls below.
            for (int a = 0; a < list.Count; a++)
            {
                if (check[a])
                {
                    number = a;
                    flag = true;
                    break;
                }
            }
        }
        else
        {
            for (int a = list.Count - 1; a >= 0; a--)
            {
                if (check[a])
                {
                    number = a;
                    flag = true;
                    break;
                }
            }
        }

        //そもそも一枚も残っていない場合99が戻る
        if (flag == false)
            return number;

        // Walk the hand, considering only cards that are in no run, in no multi-card play, and in
        // WAIT. Each such card that fails the roll raises the chance by 10. Example at level 0
        // (50): a roll of 70 fails and the chance rises to 60, then a roll of 55 picks the next
        // eligible card.
        int use_probability = AI.use_one_card[m_CpuLevel];  //確率
        int probability = 0;        //% %から始め%以下なら処理になる
        if (SingletonBase<CardManager>.instance.CheckRevolution())
        {
            for (int a = list.Count - 1; a >= 0; a--)
            {
                // A roll is drawn for every card visited, including cards the conditions below
                // skip. This scan does not read the `check` flags.
                probability = Random.Range(0, common.Value.max_percent);  //出す確率
                if (chain[a] == false && plural[a] == false)
                {
                    if (list[a].CARD_STATE == Card.STATE.WAIT)            //ステータスが待機中の場合
                    {
                        if (probability < use_probability)
                        {
                            number = a;
                            break;
                        }
                        else if (use_probability > 0)
                        {
                            use_probability += m_add_percent;
                        }
                        else
                        {
                            use_probability = 0;
                        }
                    }
                }
            }
        }
        else
        {
            // Normal order: the scan goes from index 0 up. The revolution branch above scans from
            // the back.
            for (int a = 0; a < list.Count; a++)
            {
                probability = Random.Range(0, common.Value.max_percent);  //出す確率
                if (chain[a] == false && plural[a] == false)
                {
                    if (list[a].CARD_STATE == Card.STATE.WAIT)            //ステータスが待機中の場合
                    {
                        if (probability < use_probability)
                        {
                            number = a;
                            break;
                        }
                        else if (use_probability > 0)
                        {
                            use_probability += m_add_percent;
                        }
                        else
                        {
                            use_probability = 0;
                        }
                    }
                }
            }
        }

        //決めれなかった場合残りのカードで一番強いカードを選択
        if (number == common.Value.error_number)
        {
            if (SingletonBase<CardManager>.instance.CheckRevolution())
            {
                for (int a = list.Count - 1; a >= 0; a--)
                {
                    if (list[a].CARD_STATE == Card.STATE.WAIT)
                    {
                        number = a;
                        break;
                    }
                }
            }
            else
            {
                for (int a = 0; a < list.Count; a++)
                {
                    if (list[a].CARD_STATE == Card.STATE.WAIT)
                    {
                        number = a;
                        break;
                    }
                }
            }
        }

        // This is the rolled index when a roll succeeded; otherwise it is the playable index found
        // by the first scan.
        return number;
    }

    //カードを設定（特殊状態、禁止カード用）
    private void SelectTaboo(List<Card> list)
    {
        // The staged cards go back to the hand, so that a card among them can be chosen again.
        SingletonBase<CardManager>.instance.ReturnHand();
        // Stays the sentinel if no card matches. In that case SetHandCard stages nothing, because
        // the staged cards were already returned to the hand.
        int select_number = common.Value.error_number;
        // Holds the taboo_max number used in the match below; under revolution it is recomputed
        // before the loop.
        int varid_num = common.Value.taboo_max;

        if (SingletonBase<CardManager>.instance.CheckRevolution())
        {
            varid_num = common.Value.taboo_max - varid_num;
            varid_num = Mathf.Abs(varid_num);
        }

        //革命，８切り，階段返し
        for (int i = 0; i < list.Count; i++)
        {
            // The test does not use `a`, so every pass of this inner loop repeats the same
            // comparison. For each card the result is the same as testing once.
            for (int a = 0; a < common.Value.taboo_number_num; a++)
            {
                // Matching continues through the whole hand, so the last matching index wins.
                if (list[i].CARD_INFO.number == common.Value.taboo_eight || list[i].CARD_INFO.number == varid_num || list[i].CARD_INFO.number == common.Value.taboo_joker)
                {
                    select_number = i;
                }
            }
        }

        // Stages with flag true. SetHandCard then adds every other card CardManager leaves in
        // WAIT.
        SetHandCard(select_number, list, m_PlayerID, true, SingletonBase<CardManager>.instance.GetFieldInfo().prev_card_num);
    }

    //カード選択の補正
    private bool SelectCardNum(ref int set, List<bool> check, List<Card> card)
    {
        // Moves `set` forward to the next index whose playable flag is true. The caller sees the
        // advanced value through ref.
        while (set < card.Count)
        {
            if (check[set])             //設定したカードがフィールドにあった場合
            {
                break;
            }
            set++;                      //次のカードが対象になる                                      
        }

        //一番後ろにたどり着いたら戻る
        if (set >= card.Count)          //一番後ろにたどり着いた場合
        {
            // Pushes set past card.Count, so Action's own increment-and-compare treats this as the
            // end of the hand and passes.
            set = set + 1;              //次のカードに移動し、パスする条件になる。
            return false;
        }

        //場にカードが出ている場合は飛ばす
        if (card[set].CARD_STATE == Card.STATE.NONE || card[set].CARD_STATE == Card.STATE.IN_FIELD)
        {
            // A card with no state, or one already on the field, returns false without staging.
            // Action then retries from the next index.
            return false;
        }

        bool flag = true;

        // On an open field the flag stays true and fills the stock with every card left waiting.
        // On a non-empty field the stock is only filled up to the field's card count.
        if (SingletonBase<CardManager>.instance.GetFieldInfo().prev_card_num > 0)
        {
            flag = false;
        }

        SetHandCard(set, card, m_PlayerID, flag, SingletonBase<CardManager>.instance.GetFieldInfo().prev_card_num);

        // Whether the staged set can be thrown is decided by CardManager. A false result makes
        // Action try the next index.
        return SingletonBase<CardManager>.instance.CheckCardThrow();
    }
    
    //カードを設定
    private bool SetHandCard(int select, List<Card> card_list, int player_id, bool flag, int prev_num)
    {
        int hand_num = 0;

        // The sentinel means nothing was chosen, so nothing is staged.
        if (select == common.Value.error_number)
            return false;

        // A card already staged cannot be staged twice.
        if (card_list[select].CARD_STATE == Card.STATE.SELECT || card_list[select].CARD_STATE == Card.STATE.SELECT2)
        {
            return false;
        }
        else
        {
            int joker_number = 0;
            bool joker_bool = false;

            hand_num = select;
            SingletonBase<CardManager>.instance.FindJoker(ref joker_number, ref joker_bool, m_PlayerID);
            int card_num = 0;
            int j = 0;

            // This is the player's list taken directly from CardManager, used for the follow-up
            // cards. The first card comes from card_list.
            List<Card> card_list2 = SingletonBase<CardManager>.instance.m_PlayerCard[player_id];

            // If the player holds a joker and the chosen card's joker flag is set, staging is
            // refused while the hand is larger than this level's use_joker_start.
            if (joker_bool && card_list[select].CARD_INFO.joker)
            {
                if (SingletonBase<CardManager>.instance.GetPlayerCardNum(player_id) > AI.use_joker_start[m_CpuLevel])
                {
                    return false;
                }
            }

            card_list[select].CARD_STATE = Card.STATE.SELECT;
            SingletonBase<CardManager>.instance.StockHand(card_list[select]);
            // Refreshes the hand flags after each added card. The fill loops below then take
            // whichever cards are left in WAIT.
            SingletonBase<CardManager>.instance.ResetHandCheck(player_id);

            if (flag == false)
            {
                card_num = SingletonBase<CardManager>.instance.GetPlayerCardNum(player_id);
                // Example: prev_num 3. After the first card STOCK_NUM is 1, so the first WAIT card
                // in list order is added until the stock reaches 3. The loop also stops when no
                // card is in WAIT.
                while (SingletonBase<CardManager>.instance.STOCK_NUM < prev_num && j < card_num)
                {
                    j = 0;
                    for (; j < card_num; j++)
                    {
                        if (card_list2[j].CARD_STATE == Card.STATE.WAIT)
                        {
                            hand_num = j;
                            break;
                        }
                    }
                    if (j >= card_num)
                        break;

                    if (joker_bool && card_list2[hand_num].CARD_INFO.joker)
                    {
                        if (card_num > AI.use_joker_start[m_CpuLevel])
                        {
                            j++;
                            // The refusal returns false and leaves any cards staged earlier in the
                            // stock.
                            return false;
                        }
                    }

                    card_list2[hand_num].CARD_STATE = Card.STATE.SELECT;
                    SingletonBase<CardManager>.instance.StockHand(card_list2[hand_num]);
                    card_num = SingletonBase<CardManager>.instance.GetPlayerCardNum(player_id);
                    SingletonBase<CardManager>.instance.ResetHandCheck(player_id);
                }
            }
            else
            {
                card_num = SingletonBase<CardManager>.instance.GetPlayerCardNum(player_id);
                // With flag true there is no target count. Every card found in WAIT is staged, one
                // per pass, until a scan finds none.
                for (; j < SingletonBase<CardManager>.instance.GetPlayerCardNum(player_id); j++)
                {
                    for (; j < card_num; j++)
                    {
                        if (card_list2[j].CARD_STATE == Card.STATE.WAIT)
                        {
                            hand_num = j;
                            break;
                        }
                    }
                    if (j >= card_num)
                        break;

                    if (joker_bool && card_list2[hand_num].CARD_INFO.joker)
                    {
                        if (card_num > AI.use_joker_start[m_CpuLevel])
                        {
                            j++;
                            return false;
                        }
                    }

                    card_list2[hand_num].CARD_STATE = Card.STATE.SELECT;
                    SingletonBase<CardManager>.instance.StockHand(card_list2[hand_num]);
                    card_num = SingletonBase<CardManager>.instance.GetPlayerCardNum(player_id);
                    SingletonBase<CardManager>.instance.ResetHandCheck(player_id);
                }
            }

        }

        // Returns true after staging at least the chosen card.
        return true;
    }

    //パスを行う
    private void Pass()
    {
        // The sound effect plays only while PLAYER_CLEAR is false. The pass display and the state
        // change happen either way.
        if (SingletonBase<GameManager>.instance.PLAYER_CLEAR == false)
        {
            //SEの再生
            MonoSingleton<SoundManager>.instance.PlaySE(SoundTable.eSE.Action);
        }

        //パス表示
        SingletonBase<GameUIManager>.instance.ShowPass(m_PlayerID, true);
        // The next state is queued as PASS before the current state switches to MESSAGE.
        MainScene.m_NextState = MainScene.GAME_STATE.PASS;
        MainScene.m_GameState = MainScene.GAME_STATE.MESSAGE;
    }
}
