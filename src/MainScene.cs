/*
 * Runs a four-seat card game scene as a per-frame state machine: Update_Action switches on the
 * static m_GameState, and most states wait until GameManager's m_MoveCardNum counter reaches a
 * target count of finished card moves before advancing. A round goes from dealing (CREATE, SORT),
 * through an optional card and character exchange (CHARACTER_TRADE, TRADE, PUT_CARD, SORT2), into
 * a turn loop (CHECK, SELECT or CPU_TURN, TURN_END, TURN_UPDATE). MESSAGE and EFFECT are waiting
 * states that hand over to m_NextState once a message or cut-in ends. When three seats have gone
 * out, the last seat is ranked, the save data is written and the result screen opens. Turn, seat
 * and state fields are public statics, so TurnUpdate and these values can be driven from other
 * code; ExitGame and ResultExitGame leave for the title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using static common.Value;
using Core.Base;
using Core.Scene;
using Core.Sound;
using common;

/// <summary>
/// Seat 0 is the human (SettingPlayer(false, 0)) and seats 1 to 3 are computers; computer seat i
/// reads and writes save slot i - 1 throughout, so seat 1 maps to slot 0.
/// </summary>
public class MainScene : SceneBase
{
    /// <summary>
    /// Seconds that TRADE waits before acting, measured by adding Time.deltaTime to m_Frame each
    /// frame.
    /// </summary>
    public float _wait_frame;
    public GameObject _player_prefab;
    public GameObject _result_prefab;
    public Fade _fade_prefab;
    /// <summary>
    /// Seconds SORT2 waits, through m_Frame, before it starts the post-trade sort move.
    /// </summary>
    private const float m_wait_frame = 0.1f;
    /// <summary>
    /// TRADE treats the exchange as finished once m_MoveCardNum reaches this count of moved cards.
    /// </summary>
    private const int m_max_trade_card_num = 6;
    /// <summary>
    /// CheckBgm stops the main BGM after this many seconds of accumulated deltaTime, then restarts
    /// it one second later, so the track restarts roughly every 61 seconds.
    /// </summary>
    private const float m_bgm_reset_frame = 60.0f;

    /// <summary>
    /// _card_shuffle_num is passed to CardManager.CardShuffle; _id_shuffle_num is how many random
    /// slot swaps CharacterShuffle makes on a first round.
    /// </summary>
    public int _card_shuffle_num=300;
    public int _id_shuffle_num=20;
    /// <summary>
    /// Seats still playing: set to max_player_num at start and to 4 in GameReset, and lowered by
    /// one, never below zero, each time a seat goes out.
    /// </summary>
    public static int m_PlayerNum;
    /// <summary>
    /// One flag per seat, true while that seat still holds cards; TurnUpdate skips seats whose flag
    /// is false, and CHECK offers SKIP once seat 0's flag is false.
    /// </summary>
    public static bool[] m_Actiton;
    /// <summary>
    /// Count of seats that have gone out, which is also the place given to the next one (0 is
    /// first); once it reaches 3 the next TURN_END ends the round.
    /// </summary>
    public static int m_ClearOrder;
    /// <summary>
    /// m_TurnNumber is the seat to act; m_PrevTurnNumber keeps the seat that just acted so
    /// TurnUpdate can reset that seat's hand.
    /// </summary>
    public static int m_TurnNumber;
    public static int m_PrevTurnNumber;
    /// <summary>
    /// Seat numbers in finishing order: index is the place, value is the seat. The round end copies
    /// it into GameManager.SetRanking, which SettingTrade later reads through GetRanking.
    /// </summary>
    private int[] m_ClearPlayer;

    /// <summary>
    /// Seat instances indexed by seat number; GameInitialize fills them with the prefab's component
    /// and CreatePlayer replaces them with instantiated copies.
    /// </summary>
    public static Player[] m_Player;
    private static Result m_Result;

    /// <summary>
    /// Canvas-local positions of seats 0 to 3. CreateCard also passes the negated position as each
    /// seat's card start point. Static field initializers run before instance ones, so the value of
    /// _table_offset at construction is used; changing it later does not move these.
    /// </summary>
    private readonly Vector3[] _table_position = new Vector3[]
    {
            new Vector3(  0+_table_offset, -340,   0),
            new Vector3(-384-_table_offset,  180,   0),
            new Vector3(  0-_table_offset,  692.96f,0),
            new Vector3(384+_table_offset,  180,   0),
    };

    public static float _table_offset = 65;

    /// <summary>
    /// Elapsed-seconds timer shared by the TRADE and SORT2 waits; PUT_CARD and GameReset set it
    /// back to 0.
    /// </summary>
    private float m_Frame;
    /// <summary>
    /// True while the GameReset coroutine is running, so the RESET state does not start it again on
    /// every frame.
    /// </summary>
    private bool m_ResetWaitFlag;

    private bool m_EightCutFlag;    //８切り用フラグ
    /// <summary>
    /// Also reused by SORT2 to mark that the sort move has started. It stays true after SORT2 until
    /// GameReset clears it, so PlayerTrade does nothing in the meantime.
    /// </summary>
    private bool m_TradeFlag;       //交換用フラグ

    /// <summary>
    /// BGM restart timer and phase: m_BgmResetWaitFlag false means counting toward the stop, true
    /// means counting the one-second gap before playing again; m_BgmCheckFlag turns the whole check
    /// on.
    /// </summary>
    private float m_BgmFrame;
    private bool m_BgmResetWaitFlag;
    private bool m_BgmCheckFlag;

    public override string mSceneName
    {
        get { return "04_Main"; }
    }

    /// <summary>
    /// Save data of the computer moved out of a seat by CharacterShuffle's rotation swap;
    /// ResetPlayerInfo uses it to undo the swap. TURN_END sets it to null once the round is saved.
    /// </summary>
    private GameManager.SaveData m_PrevPlayerData;
    /// <summary>
    /// Character id of the computer being replaced, shown in the LEAVE message during SORT.
    /// </summary>
    public CHARACTER m_PrevCharacterID;
    /// <summary>
    /// Save slot (3 or 4) that CharacterShuffle swapped with, so ResetPlayerInfo can put that
    /// slot's data back.
    /// </summary>
    public int m_TradeCharacterNumber;  //プレイヤーのキャラクター保持用

    //ゲームのステータス
    public enum GAME_STATE
    {
        CREATE,         //作成
        SORT,           //ソート
        CHARACTER_TRADE,//キャラクターと交換
        TRADE,          //交換初期設定
        PUT_CARD,       //交換カードを戻す
        SORT2,          //交換後ソート
        TURN_START,     //ターン開始
        CHECK,          //置ける事の確認と押す要素の確認
        SELECT,         //カードを選択
        CPU_TURN,       //CPUのターン
        TURN_END,       //ターン終了
        TRUSH,          //カードを捨てる
        PASS,           //パスした


        MESSAGE,         //メッセージ
        EFFECT,         //切り札チェック
        TURN_UPDATE,    //ターンの更新

        RESULT,         //結果発表
        RESET,
        NUM,
    }

    /// <summary>
    /// m_GameState is the state run this frame. m_NextState is where MESSAGE and EFFECT go once
    /// their message or cut-in ends.
    /// </summary>
    public static GAME_STATE m_GameState;
    public static GAME_STATE m_NextState;
    //ターンの更新
    public static void TurnUpdate(bool turn)
    {
        // Kept before m_TurnNumber changes so ResetPlayerCard below resets the hand of the seat
        // that just acted, not the new one.
        m_PrevTurnNumber = m_TurnNumber;
        if (turn)
        {
            SingletonBase<CardManager>.instance.ResetField();
        }
        if (!turn)
        {
            m_TurnNumber++;
            if (MainScene.m_TurnNumber >= max_player_num)
            {
                m_TurnNumber = 0;
            }
        }

        // Both branches search for the next active seat the same way. With three seats out, only
        // one seat is left, so the state goes straight to TURN_END, whose final branch ranks that
        // seat last; the return skips the turn setup below.
        if (m_ClearOrder < 3)
        {
            while (!m_Actiton[m_TurnNumber])
            {
                m_TurnNumber++;
                if (MainScene.m_TurnNumber >= max_player_num)
                {
                    m_TurnNumber = 0;
                }
            }
        }
        else
        {
            while (!m_Actiton[m_TurnNumber])
            {
                m_TurnNumber++;
                if (MainScene.m_TurnNumber >= max_player_num)
                {
                    m_TurnNumber = 0;
                }
            }
            m_GameState = MainScene.GAME_STATE.TURN_END;
            return;
        }

        // Clears the pass marker left on the new seat from its earlier pass.
        if (SingletonBase<GameUIManager>.instance.GetShowPassFlag(m_TurnNumber))
        {
            SingletonBase<GameUIManager>.instance.ShowPass(m_TurnNumber, false);
        }

        //以前の手札を初期化
        SingletonBase<CardManager>.instance.ResetPlayerCard(m_PrevTurnNumber);

        // Seats above 0 are computers, so card touch is turned off to keep the human from playing
        // during their turns.
        if (m_TurnNumber > 0)
        {
            SingletonBase<CardManager>.instance.SetCardTouch(false);
        }
        m_GameState = MainScene.GAME_STATE.CHECK;

        //数をリセット
        SingletonBase<GameManager>.instance.m_MoveCardNum = 0;
    }

    /// <summary>
    /// GameInitialize touches Unity objects, so it runs after JumpToUnity moves the coroutine onto
    /// the Unity thread; JumpBack returns to the background thread afterwards.
    /// </summary>
    public override System.Collections.IEnumerator Wait_Action()
    {
        yield return CielaSpike.Ninja.JumpToUnity;
        GameInitialize();
        yield return CielaSpike.Ninja.JumpBack;
        yield return 0;
    }

    public override void UpdateStart_Action()
    {
        //キャンバスの情報をセット
        SingletonBase<GameManager>.instance.SetCanvasSize();
    }

    /// <summary>
    /// CheckBgm runs before the pause check, so the BGM restart timer keeps counting while the game
    /// is paused. Each frame runs exactly one state case.
    /// </summary>
    public override void Update_Action()
    {
        CheckBgm();

        if (SingletonBase<GameManager>.instance.PAUSE)
        {
            return;
        }

        switch (m_GameState)
        {
            // Runs for one frame only: shuffle characters, create seats and deal, fade in, then
            // move to SORT.
            case GAME_STATE.CREATE:
                SingletonBase<GameManager>.instance.GetTapJoy().CheckTapPoint();

                CharacterShuffle(SingletonBase<GameManager>.instance.LOWEST_NUMBER);
                CreatePlayer();
                if (_fade_prefab.FADE)
                {
                    _fade_prefab.StartFade(false);
                }

                m_GameState = GAME_STATE.SORT;
                //終了を通常に戻す
                SingletonBase<GameManager>.instance.PLAYER_CLEAR = false;
                //ローテーション時最初のターンを不動産王にする
                if (SingletonBase<GameManager>.instance.GAME_ROUND)
                {
                    int count=0;
                    while (m_Player[m_TurnNumber].PLAYER_INFO.rank != common.Value.RANK.DAIHINMIN)
                    {
                        m_TurnNumber++;
                        if (m_TurnNumber >= max_player_num)
                        {
                            m_TurnNumber = 0;
                        }

                        if (count > 4)
                        {
                            m_TurnNumber = 0;
                            break;
                        }
                        count++;
                    }
                }
                SingletonBase<CardManager>.instance.SetCardTouch(false);
                break;
                //積み札を並ばせる
            case GAME_STATE.SORT:
                if (SingletonBase<GameManager>.instance.m_MoveCardNum >= SingletonBase<GameManager>.instance.CARD_NUM)
                {
                    if (_fade_prefab)
                    {
                        Destroy(_fade_prefab.gameObject);
                    }
                    for (int i = 0; i < SingletonBase<CardManager>.instance.m_PlayerCard[0].Count; i++)
                    {
                        SingletonBase<CardManager>.instance.m_PlayerCard[0][i].ReverceIndex(false);
                    }
                    if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
                    {
                        MonoSingleton<SoundManager>.instance.PlaySE(SoundTable.eSE.CardSort);
                    }
                    for (int i = 0; i < max_player_num; i++)
                    {
                        SingletonBase<CardManager>.instance.CardMove(i);
                    }
                    SingletonBase<GameManager>.instance.m_MoveCardNum = 0;
                    SingletonBase<GameUIManager>.instance.SetUIActive(true);

                    // A first round has no exchange: it plays the start message and cut-in, then
                    // EFFECT hands over to TURN_START.
                    if (!SingletonBase<GameManager>.instance.GAME_ROUND)
                    {
                        SingletonBase<EffectManager>.instance.CreateMessage(Message.MessageText.STATUS_PATTERN.START_GAME, SingletonBase<EffectManager>.instance.SelectPlayerID(m_Player), false);
                        SingletonBase<EffectManager>.instance.CreateEffect(EffectManager.CUT_IN.START);

                        SingletonBase<CardManager>.instance.SetParentPosition(0, m_Player[0].transform.localPosition);
                        m_NextState = GAME_STATE.TURN_START;
                        m_GameState = GAME_STATE.EFFECT;
                    }
                    else
                    {
                        // On a rotation round, the seat holding DAIHINMIN takes the character id
                        // of the computer now in its save slot, because CharacterShuffle swapped
                        // that slot. Its status panel is rebuilt from the same data; other
                        // computer seats only refresh their UI.
                        for (int i = 0; i < max_player_num; i++)
                        {
                            if (i > 0)
                            {
                                if (m_Player[i].PLAYER_INFO.rank == RANK.DAIHINMIN)
                                {
                                    GameManager.SaveData next_player = SingletonBase<GameManager>.instance.GetCharacterData(i - 1);
                                    m_Player[i].PLAYER_INFO.character_id = next_player.character_id;
                                    SingletonBase<GameUIManager>.instance.SettingPlayerStatus(i - 1, next_player);
                                }
                                else if (m_Player[i].PLAYER_INFO.rank != RANK.DAIHINMIN)
                                {
                                    //ランクが不動産王以外の場合プレイヤーの名前を更新しておくが、交換時に表示されるので問題なし
                                    SingletonBase<GameUIManager>.instance.SettingUI(i - 1, SingletonBase<GameManager>.instance.GetCharacterData(i - 1));
                                }
                            }
                        }

                        //交換のあるモードの場合//
                        if (m_Player[0].PLAYER_INFO.rank >= RANK.DAIHINMIN)
                        {
                            StartTrade();

                            //カード交換用に移動enum
                            SingletonBase<GameManager>.instance.m_MoveCardNum = 0;

                            m_GameState = GAME_STATE.TRADE;
                        }
                        else
                        {
                            SingletonBase<EffectManager>.instance.CreateMessage(Message.MessageText.STATUS_PATTERN.LEAVE, m_PrevCharacterID, false);
                            m_NextState = GAME_STATE.CHARACTER_TRADE;
                            m_GameState = GAME_STATE.MESSAGE;
                        }
                    }
                }
                break;
            // Waits until the status panel of the replaced computer stops moving. LOWEST_NUMBER is
            // that seat's player id, and minus one gives its UI index. Then it starts the
            // exchange.
            case GAME_STATE.CHARACTER_TRADE:
                if (!SingletonBase<GameUIManager>.instance.GetStatusMoveFlag(SingletonBase<GameManager>.instance.LOWEST_NUMBER - 1))
                {
                    StartTrade();
                    m_GameState = GAME_STATE.TRADE;
                    if (m_Player[0].PLAYER_INFO.rank <= RANK.HUGOU)
                    {
                        SingletonBase<CardManager>.instance.SetCardTouch(true);
                    }
                    else
                    {
                        SingletonBase<CardManager>.instance.SetCardTouch(false);
                    }
                    //カード交換用に移動enum
                    SingletonBase<GameManager>.instance.m_MoveCardNum = 0;
                }
                break;
            // After a _wait_frame-second delay, the first branch runs until the exchange moves
            // start. The second branch waits for six moved cards, then sends every hand's cards
            // into place and goes to PUT_CARD.
            case GAME_STATE.TRADE:
                if (m_Frame < _wait_frame)
                {
                    m_Frame += Time.deltaTime;
                    return;
                }
                if (!m_TradeFlag)
                {
                    //プレイヤーの交換の場合は交換待機状態
                    if (m_Player[0].PLAYER_INFO.rank <= RANK.HUGOU)
                    {

                        if (SingletonBase<CardManager>.instance.STOCK_NUM == trade_num[((int)m_Player[0].PLAYER_INFO.rank)])
                        {
                            if (!SingletonBase<GameUIManager>.instance.GetButtonShow(CommandButton.BUTTON_TYPE.TRADE))
                            {
                                SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.TRADE, true);
                            }
                        }
                        else
                        {
                            if (SingletonBase<GameUIManager>.instance.GetButtonShow(CommandButton.BUTTON_TYPE.TRADE))
                            {
                                SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.TRADE, false);
                            }
                        }
                    }
                    else
                    {
                        //CPUの交換処理
                        for (int i = 0; i < max_player_num; i++)
                        {
                            SettingTrade(m_Player[i].PLAYER_INFO.rank, true);
                        }
                        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
                        {
                            MonoSingleton<SoundManager>.instance.PlaySE(SoundTable.eSE.Trade);
                        }

                        m_TradeFlag = true;
                        SingletonBase<GameManager>.instance.m_MoveCardNum = 0;
                    }
                }
                else
                {
                    if (SingletonBase<GameManager>.instance.m_MoveCardNum >= m_max_trade_card_num)
                    {
                        for (int i = 0; i < max_player_num; i++)
                        {
                            SingletonBase<CardManager>.instance.SetCardState(i, Card.STATE.PUT);
                        }
                        for (int i = 0; i < max_player_num; i++)
                        {
                            SingletonBase<CardManager>.instance.CardMove(i);
                        }
                        SingletonBase<GameUIManager>.instance.StartScaleAnimation(false, (int)m_Player[0].PLAYER_INFO.rank);
                        m_TradeFlag = false;
                        m_GameState = GAME_STATE.PUT_CARD;
                        SingletonBase<GameManager>.instance.m_MoveCardNum = 0;
                    }
                }
                break;
            // Once every card has landed, each hand is sorted and marked SORT, and m_Frame is
            // zeroed for the SORT2 delay.
            case GAME_STATE.PUT_CARD:

                if (SingletonBase<GameManager>.instance.m_MoveCardNum >= SingletonBase<GameManager>.instance.CARD_NUM)
                {
                    for (int i = 0; i < max_player_num; i++)
                    {
                        SingletonBase<CardManager>.instance.Sort(i, false);
                        SingletonBase<CardManager>.instance.SetCardState(i, Card.STATE.SORT);
                    }
                    m_GameState = GAME_STATE.SORT2;
                    m_Frame = 0;
                    SingletonBase<GameManager>.instance.m_MoveCardNum = 0;
                }
                break;
            // m_TradeFlag is false on entry, because TRADE cleared it. The first branch waits
            // m_wait_frame seconds and starts the sort move once. The second branch waits for all
            // CARD_NUM cards, then plays the start message and cut-in before TURN_START.
            case GAME_STATE.SORT2:
                if (!m_TradeFlag)
                {
                    if (m_Frame < m_wait_frame)
                    {
                        m_Frame += Time.deltaTime;
                        return;
                    }
                    if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
                    {
                        MonoSingleton<SoundManager>.instance.PlaySE(SoundTable.eSE.CardSort);
                    }
                    for (int i = 0; i < max_player_num; i++)
                    {
                        SingletonBase<CardManager>.instance.CardMove(i);
                    }
                    m_TradeFlag = true;
                }
                else
                {
                    if (SingletonBase<GameManager>.instance.m_MoveCardNum >= SingletonBase<GameManager>.instance.CARD_NUM)
                    {
                        SingletonBase<EffectManager>.instance.CreateMessage(Message.MessageText.STATUS_PATTERN.START_GAME, SingletonBase<EffectManager>.instance.SelectPlayerID(m_Player), false);
                        SingletonBase<EffectManager>.instance.CreateEffect(EffectManager.CUT_IN.START);
                        m_NextState = GAME_STATE.TURN_START;
                        m_GameState = GAME_STATE.EFFECT;
                        m_Frame = 0;
                        SingletonBase<CardManager>.instance.SetParentPosition(0, m_Player[0].transform.localPosition);
                        // StartTrade set MAX_HAND to the exchange count for the human's rank; it
                        // is set back to 8 here for normal play.
                        SingletonBase<CardManager>.instance.MAX_HAND = 8;
                    }
                }
                break;
            // Once all cards have reached their sorted place, the counter is reset and the turn
            // loop begins at CHECK.
            case GAME_STATE.TURN_START:
                if (SingletonBase<GameManager>.instance.m_MoveCardNum >= SingletonBase<GameManager>.instance.CARD_NUM)
                {
                    SingletonBase<CardManager>.instance.SettingCardPosition();
                    //カードを揃えたら動きを止める
                    SingletonBase<GameManager>.instance.m_MoveCardNum = 0;
                    SingletonBase<CardManager>.instance.ReleaseCardBack();
                    m_GameState = GAME_STATE.CHECK;
                }
                break;
            //次の動き
            case GAME_STATE.CHECK:
                //カードを捨てる事が出来るか
                if (!m_Actiton[0] && !SingletonBase<GameUIManager>.instance.GetButtonShow(CommandButton.BUTTON_TYPE.SKIP)
                    && !SingletonBase<GameUIManager>.instance.SKIP)
                {
                    SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.SKIP, true);
                }
                // PASS appears only when the field already holds cards (prev_card_num above 0), so
                // the human cannot pass on an empty field.
                if (m_TurnNumber <= 0)
                {
                    if (SingletonBase<CardManager>.instance.GetFieldInfo().prev_card_num > 0)
                    {
                        SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.PASS, true);
                    }
                    SingletonBase<GameUIManager>.instance.MovePauseButton(true);
                    SingletonBase<CardManager>.instance.SetCardTouch(true);
                    SingletonBase<CardManager>.instance.CheckCardTurnStart(m_TurnNumber);
                }
                m_GameState = GAME_STATE.SELECT;
                break;
            // A computer seat may first show a SELECT_HAND line. When CreateMessage returns true,
            // MESSAGE waits and MessageUpdate then calls AIAction; otherwise AIAction runs at
            // once.
            case GAME_STATE.SELECT:
                if (m_TurnNumber > 0)
                {
                    if (SingletonBase<EffectManager>.instance.CreateMessage(Message.MessageText.STATUS_PATTERN.SELECT_HAND, m_Player[m_TurnNumber].PLAYER_INFO.character_id, true))
                    {
                        m_NextState = GAME_STATE.CPU_TURN;
                        m_GameState = GAME_STATE.MESSAGE;
                    }
                    else
                    {
                        m_GameState = GAME_STATE.CPU_TURN;
                        m_Player[m_TurnNumber].AIAction();
                    }
                }
                else if (SingletonBase<GameManager>.instance.m_MoveCardNum > 0 && SingletonBase<GameManager>.instance.m_MoveCardNum >= SingletonBase<CardManager>.instance.STOCK_NUM)
                {
                    SingletonBase<GameManager>.instance.m_MoveCardNum = 0;
                    m_GameState = GAME_STATE.TURN_END;
                }
                break;
            case GAME_STATE.CPU_TURN:
                //カードを捨てる移動が終わったらターン終了へ
                if (SingletonBase<GameManager>.instance.m_MoveCardNum > 0 && SingletonBase<GameManager>.instance.m_MoveCardNum >= SingletonBase<CardManager>.instance.STOCK_NUM)
                {
                    SingletonBase<GameManager>.instance.m_MoveCardNum = 0;
                    m_GameState = GAME_STATE.TURN_END;
                }
                break;
            // While fewer than three seats are out, it checks whether the acting seat still has
            // cards or has just gone out. Otherwise the only seat left is ranked last and the
            // round is finished.
            case GAME_STATE.TURN_END:
                if (m_ClearOrder < 3)
                {
                    //プレイヤーの手札チェック
                    if (SingletonBase<CardManager>.instance.GetPlayerCardNum(m_TurnNumber) > 0)
                    {
                        //スタックがある場合リセット処理をキューで処理
                        if (SingletonBase<EffectManager>.instance.STOCK_CUTIN > 0)
                        {
                            m_GameState = GAME_STATE.EFFECT;
                        }
                        else
                        {
                            m_GameState = GAME_STATE.TURN_UPDATE;
                        }
                    }
                    else
                    {
                        // The seat has emptied its hand: it is given place m_ClearOrder as its
                        // rank and removed from turn order.
                        if (m_PlayerNum > 0)
                        {
                            m_PlayerNum--;
                        }

                        m_ClearPlayer[m_ClearOrder] = m_TurnNumber;

                        m_Player[m_TurnNumber].SetRank(m_ClearOrder);

                        m_Actiton[m_TurnNumber] = false;

                        // The human going out plays the cut-in for that place. CUT_IN values from
                        // RANK1 onward are laid out in clear order, so RANK1 + 0 is first place
                        // and RANK1 + 2 is third.
                        if (m_TurnNumber <= 0)
                        {
                            SingletonBase<GameManager>.instance.PLAYER_CLEAR = true;

                            SingletonBase<EffectManager>.instance.SetRosePetal(false);
                            int num = ((int)EffectManager.CUT_IN.RANK1) + m_ClearOrder;
                            SingletonBase<EffectManager>.instance.CreateEffect((EffectManager.CUT_IN)num);
                            m_NextState = GAME_STATE.TURN_UPDATE;
                            m_GameState = GAME_STATE.EFFECT;

                        }
                        else
                        {
                            //上がったキャラクターのメッセージ
                            if (SingletonBase<EffectManager>.instance.CreateMessage(Message.MessageText.STATUS_PATTERN.CLEAR, m_Player[m_TurnNumber].PLAYER_INFO.character_id, true))
                            {
                                m_NextState = GAME_STATE.TURN_UPDATE;
                                m_GameState = GAME_STATE.MESSAGE;
                            }
                            else
                            {
                                m_GameState = GAME_STATE.TURN_UPDATE;
                            }
                            //UIの更新,もし一位の場合プレイヤーは最初から負けるので全員省く
                            SingletonBase<GameUIManager>.instance.SettingRank(m_TurnNumber - 1, (RANK)m_ClearOrder);
                        }
                        m_ClearOrder++;
                    }
                    // A pending cut-in overrides the state chosen above, so it always plays before
                    // TURN_UPDATE.
                    if (SingletonBase<EffectManager>.instance.CUTIN_FLAG)
                    {
                        m_NextState = GAME_STATE.TURN_UPDATE;
                        m_GameState = GAME_STATE.EFFECT;
                    }

                    //上がってもまだ続き8切りならカードを捨てる
                    if (SingletonBase<CardManager>.instance.GetFieldInfo().eight_cut && !SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.EFFECT_PLAY) //8切りがOFFと
                        || SingletonBase<CardManager>.instance.GetFieldInfo().return_spade3 && !SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.EFFECT_PLAY)) //3返しがOFF
                    {
                        SingletonBase<CardManager>.instance.TrushCard();
                    }
                }
                else
                {
                    // The last seat's player id is stored as LOWEST_NUMBER. The next round's
                    // CharacterShuffle reads it to pick which computer to replace, and a value of
                    // 0 (the human) means no replacement.
                    SingletonBase<GameManager>.instance.LOWEST_NUMBER = m_Player[m_TurnNumber].PLAYER_INFO.player_id;
                    // This round's swap stays: the round is over and saved, so ResetPlayerInfo has
                    // nothing left to undo.
                    m_PrevPlayerData = null;
                    m_ClearPlayer[m_ClearOrder] = m_TurnNumber;

                    //最下位のプレイヤーを今回の不動産王に設定し、プレイヤーと交換できるように
                    m_Player[m_TurnNumber].SetRank(m_ClearOrder);

                    // Place i maps to seat m_ClearPlayer[i]; SettingTrade reads this mapping next
                    // round to pair exchange partners.
                    for (int i = 0; i < max_player_num; i++)
                    {
                        SingletonBase<GameManager>.instance.SetRanking(i, m_ClearPlayer[i]);
                    }

                    //plyaer以外
                    if (m_TurnNumber > 0)
                    {
                        SingletonBase<GameUIManager>.instance.SettingRank(m_TurnNumber - 1, (RANK)m_ClearOrder);
                    }

                    // Result rows are filled in reverse rank order: a rank value of 0, the first
                    // seat out, goes to row 3, and rank value 3 goes to row 0.
                    for (int i = 0; i < max_player_num; i++)
                    {
                        m_Result.SetName(3 - (int)m_Player[i].PLAYER_INFO.rank, m_Player[i].PLAYER_INFO.character_id, m_Player[i].PLAYER_INFO.rank);
                    }

                    //データの保存
                    Save();

                    // The human finished last: the last-place cut-in (RANK1 + 3) plays before the
                    // result screen opens.
                    if (m_ClearOrder >= 3 && m_TurnNumber <= 0)
                    {
                        int num = ((int)EffectManager.CUT_IN.RANK1) + m_ClearOrder;
                        SingletonBase<EffectManager>.instance.CreateEffect((EffectManager.CUT_IN)num);
                        m_NextState = GAME_STATE.RESULT;
                        m_GameState = GAME_STATE.EFFECT;
                    }
                    else
                    {
                        m_GameState = GAME_STATE.RESULT;
                        _result_prefab.SetActive(true);
                        m_Result.StartResult((int)m_Player[0].PLAYER_INFO.rank);
                    }
                }
                break;
            // Waits until all TRUSH_NUM discarded cards have moved. eight_cut is read before
            // ResetField, because TurnUpdate needs it after the field is cleared: true keeps the
            // lead with the same seat.
            case GAME_STATE.TRUSH:
                if (SingletonBase<GameManager>.instance.m_MoveCardNum >= SingletonBase<CardManager>.instance.TRUSH_NUM)
                {
                    SingletonBase<CardManager>.instance.ClearTrushCard();
                    m_EightCutFlag = SingletonBase<CardManager>.instance.GetFieldInfo().eight_cut;
                    SingletonBase<CardManager>.instance.ResetField(); // 一旦切り札を初期化したうえで勝ち負けと8切りを判定するように
                    if (SingletonBase<EffectManager>.instance.STOCK_CUTIN <= 0)
                    {
                        TurnUpdate(m_EightCutFlag);
                        m_EightCutFlag = false;
                    }
                    else
                    {
                        m_NextState = GAME_STATE.TURN_UPDATE;
                        m_GameState = GAME_STATE.EFFECT;
                    }
                    SingletonBase<GameManager>.instance.m_MoveCardNum = 0;

                }
                break;
            // Calls GameUIManager.Pass only once the pass message has closed.
            case GAME_STATE.PASS:
                if (!SingletonBase<EffectManager>.instance.GetMessageActive())
                {
                    SingletonBase<GameUIManager>.instance.Pass();
                }
                break;
            case GAME_STATE.MESSAGE:
                MessageUpdate();
                break;
            // Each time a cut-in finishes, the next queued one is popped. When none remain, the
            // queue is reset. If the field still has eight_cut, the field is discarded; otherwise
            // the state moves to m_NextState. RESULT instead opens the result screen here.
            case GAME_STATE.EFFECT:
                if (!SingletonBase<EffectManager>.instance.GetCutInPlay())
                {
                    SingletonBase<EffectManager>.instance.PopStock();
                    if (!SingletonBase<EffectManager>.instance.CheckStockCutIn())
                    {
                        SingletonBase<EffectManager>.instance.ResetStock();
                        if (m_NextState != GAME_STATE.RESULT)
                        {
                            if (SingletonBase<CardManager>.instance.GetFieldInfo().eight_cut)
                            {
                                SingletonBase<GameManager>.instance.m_MoveCardNum = 0;
                                SingletonBase<CardManager>.instance.TrushCard();
                            }
                            else
                            {
                                m_GameState = m_NextState;
                            }
                        }
                        else
                        {
                            _result_prefab.SetActive(true);
                            m_Result.StartResult((int)m_Player[0].PLAYER_INFO.rank);
                            m_GameState = m_NextState;
                        }
                    }
                }
                break;
            // Waits until the played cards (STOCK_NUM) have moved, then passes the turn; eight_cut
            // being true keeps the lead with the same seat.
            case GAME_STATE.TURN_UPDATE:
                if (SingletonBase<GameManager>.instance.m_MoveCardNum >= SingletonBase<CardManager>.instance.STOCK_NUM)
                {
                    TurnUpdate(SingletonBase<CardManager>.instance.GetFieldInfo().eight_cut);
                }
                break;
            case GAME_STATE.RESULT:
                break;
            // StartCoroutine runs GameReset up to its first yield before returning, so
            // m_ResetWaitFlag is already true on the next frame.
            case GAME_STATE.RESET:
                if (!m_ResetWaitFlag)
                {
                    StartCoroutine("GameReset");
                }
                break;
        }
    }

    //playerのデータを読み込む
    private void Load()
    {
        SetDataToPlayer(0, SingletonBase<GameManager>.instance.GetPlayerDate());
        for (int i = 1; i < max_player_num; i++)
        {
            SetDataToPlayer(i, SingletonBase<GameManager>.instance.GetCharacterData(i - 1));
        }
    }

    //playerにデータを代入する
    private void SetDataToPlayer(int number, GameManager.SaveData data)
    {
        m_Player[number].PLAYER_INFO.character_id = data.character_id;
        m_Player[number].PLAYER_INFO.level = data.cpu_level;
        m_Player[number].PLAYER_INFO.rank = data.player_rank;
    }

    //データの保存
    private void Save()
    {
        if (!SingletonBase<GameManager>.instance.GAME_ROUND)
        {
            SingletonBase<GameManager>.instance.GAME_ROUND = true;
        }

        SingletonBase<GameManager>.instance.SavePlayerData(m_Player[0]);

        for (int i = 1; i < max_player_num; i++)
        {
            SingletonBase<GameManager>.instance.SaveCpuData(i - 1, m_Player[i]);
        }
    }

    //終了処理
    public void ExitGame()
    {
        Result res = _result_prefab.GetComponent<Result>();

        if (res.PUSH_FLAG)
        {
            return;
        }

        if (SingletonBase<GameUIManager>.instance.GetShowFlag())
        {
            return;
        }

        if (SingletonBase<GameManager>.instance.GetTapJoy().SHOW_PLACEMENT)
        {
            return;
        }

        if (SingletonBase<GameManager>.instance.SCENE_END)
        {
            return;
        }
        SingletonBase<GameManager>.instance.SCENE_END = true;

        if (SingletonBase<GameUIManager>.instance.SKIP)
        {
            SingletonBase<GameUIManager>.instance.ChangeGameFrame(false);
        }

        //サイクル用
        if (SingletonBase<GameUIManager>.instance.GetPauseShow())
        {
            SingletonBase<GameUIManager>.instance.SetPauseButtonTouch(false);
        }
        res.PUSH_FLAG = true;
        SingletonBase<GameManager>.instance.PAUSE = false;

        ResetPlayerInfo();

        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
        {
            MonoSingleton<SoundManager>.instance.PlaySE(SoundTable.eSE.Cancel);
        }

        if (!CachedMonoSingleton<DataStorage>.instance.IsInit)
        {
            CachedMonoSingleton<SceneManager>.instance.ChangeScene(SceneList.eScene._Title, ChangeSceneManager.eChangeType.Fade, true, false);
        }
        else
        {
            CachedMonoSingleton<SceneManager>.instance.ChangeScene(SceneList.eScene._Title, ChangeSceneManager.eChangeType.Fade, true, false);
        }

        SingletonBase<EffectManager>.instance.Destroy();
        SingletonBase<CardManager>.instance.Destroy();
    }

    //リザルトExit
    public void ResultExitGame()
    {
        Result res = _result_prefab.GetComponent<Result>();

        if (res.PUSH_FLAG)
        {
            return;
        }

        if (SingletonBase<GameUIManager>.instance.GetShowFlag())
        {
            return;
        }

        if (SingletonBase<GameManager>.instance.GetTapJoy().SHOW_PLACEMENT)
        {
            return;
        }

        if (SingletonBase<GameManager>.instance.SCENE_END)
        {
            return;
        }
        SingletonBase<GameManager>.instance.SCENE_END = true;

        if (SingletonBase<GameUIManager>.instance.SKIP)
        {
            SingletonBase<GameUIManager>.instance.ChangeGameFrame(false);
        }

        //サイクル用
        if (SingletonBase<GameUIManager>.instance.GetPauseShow())
        {
            SingletonBase<GameUIManager>.instance.SetPauseButtonTouch(false);
        }
        res.PUSH_FLAG = true;
        SingletonBase<GameManager>.instance.PAUSE = false;

        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
        {
            MonoSingleton<SoundManager>.instance.PlaySE(SoundTable.eSE.Cancel);
        }

        if (!CachedMonoSingleton<DataStorage>.instance.IsInit)
        {
            CachedMonoSingleton<SceneManager>.instance.ChangeScene(SceneList.eScene._Title, ChangeSceneManager.eChangeType.Fade, true, false);
        }
        else
        {
            CachedMonoSingleton<SceneManager>.instance.ChangeScene(SceneList.eScene._Title, ChangeSceneManager.eChangeType.Fade, true, false);
        }

        SingletonBase<EffectManager>.instance.Destroy();
        SingletonBase<CardManager>.instance.Destroy();
    }

    //プレイヤーの情報を変更する必要が有るので、復元させる
    private void ResetPlayerInfo()
    {
        if (SingletonBase<GameManager>.instance.GAME_ROUND)
        {
            int num = SingletonBase<GameManager>.instance.LOWEST_NUMBER;
            // A LOWEST_NUMBER of 0 means the human came last, so no computer was swapped and there
            // is nothing to undo; neither is there before this scene's first swap, nor once the
            // round is over.
            if (num > 0 && m_PrevPlayerData != null)
            {
                num--;
                GameManager.SaveData next_player = SingletonBase<GameManager>.instance.GetCharacterData(num);
                int cpu_level = m_PrevPlayerData.cpu_level;

                m_PrevPlayerData.player_rank = next_player.player_rank;
                next_player.player_rank = RANK.NONE;
                next_player.cpu_level = cpu_level;
                SingletonBase<GameManager>.instance.SetCharacterData(num, m_PrevPlayerData);
                SingletonBase<GameManager>.instance.SetCharacterData(m_TradeCharacterNumber, next_player);
            }
        }
    }

    /// <summary>
    /// The swap is undone before SaveDataFile, so quitting mid-round does not store the exchanged
    /// character.
    /// </summary>
    void OnApplicationQuit()
    {
        ResetPlayerInfo();
        SingletonBase<GameManager>.instance.PushMessageShow();
        SingletonBase<GameManager>.instance.SaveDataFile();
    }

    /// <summary>
    /// Waits until the message closes, then switches to m_NextState. CPU_TURN starts the AI move.
    /// PASS shows the pass line. EFFECT sets TURN_END as the state after the cut-in.
    /// </summary>
    private void MessageUpdate()
    {
        if (!SingletonBase<EffectManager>.instance.GetMessageActive())
        {
            m_GameState = m_NextState;

            //次のステータス決定
            switch (m_NextState)
            {
                case GAME_STATE.CPU_TURN:
                    m_Player[m_TurnNumber].AIAction();
                    m_GameState = m_NextState;
                    break;
                case GAME_STATE.PASS:
                    SingletonBase<EffectManager>.instance.CreateMessage(Message.MessageText.STATUS_PATTERN.PASS, m_Player[m_TurnNumber].PLAYER_INFO.character_id, true);
                    m_GameState = m_NextState;
                    break;
                case GAME_STATE.CHARACTER_TRADE:
                    m_GameState = m_NextState;
                    break;
                case GAME_STATE.EFFECT:
                    m_GameState = m_NextState;
                    m_NextState = GAME_STATE.TURN_END;
                    break;
            }
        }
    }

    public override float GameMainSize_W
    {
        get { return 0.01f; }
    }

    public override float GameMainSize_H
    {
        get { return 0.01f; }
    }

    /// <summary>
    /// Stops the BGM with bgm_fade_frame on the Unity thread as the scene is removed.
    /// </summary>
    public override System.Collections.IEnumerator Removeing_Action()
    {
        yield return CielaSpike.Ninja.JumpToUnity;
        MonoSingleton<SoundManager>.instance.StopBGM(bgm_fade_frame);
        yield return CielaSpike.Ninja.JumpBack;
        yield return 0;
    }

    //初期化
    private void GameInitialize()
    {
        SingletonBase<GameManager>.instance.SCENE_STATE = SCENE.MAIN;
        SingletonBase<GameManager>.instance.SetCanvasSize();
        SingletonBase<GameManager>.instance.SCENE_END = false;
        m_EightCutFlag = false;
        m_TradeFlag = false;
        m_ClearOrder = 0;
        m_TurnNumber = 0;
        // The table always has four seats. Several loops below use max_player_num rather than
        // m_PlayerNum.
        m_PlayerNum = max_player_num;
        SingletonBase<GameUIManager>.instance.PLAYER_NUM = m_PlayerNum;
        m_ClearPlayer = new int[m_PlayerNum];
        m_Actiton = new bool[m_PlayerNum];
        for (int i = 0; i < m_PlayerNum; i++)
        {
            m_Actiton[i] = true;
        }
        //常駐プレンハブ格納
        m_GameState = GAME_STATE.CREATE;
        m_NextState = GAME_STATE.CREATE;

        m_Player = new Player[m_PlayerNum];
        for (int i = 0; i < m_PlayerNum; i++)
        {
            m_Player[i] = _player_prefab.GetComponent<Player>();
        }

        m_Result = _result_prefab.GetComponent<Result>();

        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.BGM_PLAY))
        {
            MonoSingleton<SoundManager>.instance.SetBgmVolume(bgm_volume);
            MonoSingleton<SoundManager>.instance.PlayBGM(SoundTable.eBGM.Main, 0f, true);
        }

        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
        {
            MonoSingleton<SoundManager>.instance.SetSeVolume(1);
        }
        else
        {
            MonoSingleton<SoundManager>.instance.SetSeVolume(0);
        }

        m_BgmResetWaitFlag = false;
        m_BgmCheckFlag = true;
    }

    //手札をリセットしてゲームを初期化
    private IEnumerator GameReset()
    {
        SingletonBase<GameManager>.instance.PLAYER_CLEAR = false;
        m_EightCutFlag = false;
        m_TradeFlag = false;

        m_Result.Reset();
        SingletonBase<GameManager>.instance.Reset();

        m_ResetWaitFlag = true;
        m_Frame = 0;
        for (int i = 0; i < max_player_num; i++)
        {
            m_Actiton[i] = true;
        }
        CharacterShuffle(SingletonBase<GameManager>.instance.LOWEST_NUMBER);

        //カードをリセット
        SingletonBase<CardManager>.instance.Reset();

        //カードを生成
        CreateCard();

        m_GameState = GAME_STATE.SORT;
        m_NextState = GAME_STATE.SORT;

        yield return null;

        m_GameState = MainScene.GAME_STATE.SORT;
        m_ClearOrder = 0;
        m_PlayerNum = 4;
        SingletonBase<GameUIManager>.instance.SetUIActive(true);
        SingletonBase<GameUIManager>.instance.Reset();
        SingletonBase<GameUIManager>.instance.PLAYER_NUM = m_PlayerNum;
        SingletonBase<EffectManager>.instance.Reset();

        m_ResetWaitFlag = false;
    }

    //プレイヤー情報を生成
    private void CreatePlayer()
    {
        int cpu_count = 0;

        GameObject gameObject = GameObject.Find("Canvas");
        SingletonBase<CardManager>.instance.SetParentsTransform(CardManager.PARENTS.CANVAS, gameObject.transform);
        for (int i = 0; i < max_player_num; i++)
        {
            m_Player[i] = (Instantiate(_player_prefab) as GameObject).GetComponent<Player>();
            m_Player[i].transform.SetParent(SingletonBase<CardManager>.instance.GetParentsTransform(CardManager.PARENTS.CANVAS));
            m_Player[i].transform.localPosition = _table_position[i];
            m_Player[i].ROAT = new Vector3(0, 0, -90 * i);
            m_Player[i].transform.Rotate(new Vector3(0, 0, -90 * i));
            m_Player[i].transform.localScale = Vector3.one;
            m_Player[i].transform.SetSiblingIndex(2);
            if (i <= 0)
            {
                m_Player[i].SettingPlayer(false, i);
            }
            else
            {
                m_Player[i].SettingPlayer(true, i);
                cpu_count++;
            }
        }

        //カードを生成
        CreateCard();
    }

    //カードの生成
    private void CreateCard()
    {
        int max = max_card_num;
        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.JOKER))
        {
            max++;
        }
        SingletonBase<GameManager>.instance.CARD_NUM = max;

        SingletonBase<CardManager>.instance.ResetCardCheckFlag();   //カードのチェックフラグをリセット
        //仮置きカード情報
        Card.CardInfo[] card = new Card.CardInfo[max];
        int index = 0;
        for (int i = 0; i < max; i++)
        {
            card[i] = new Card.CardInfo();
        }
        // index carries over between passes, so mark i covers indices max_number*i up to
        // max_number*(i+1) - 1, and number is the position within that run. For example, index
        // max_number + 2 is mark 1, number 2.
        for (int i = 0; i < 4; i++)
        {
            for (; index < max_number * (i + 1); index++)
            {
                card[index].mark = Mathe.GetCardMark(i);
                card[index].number = index % max_number;
            }
        }
        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.JOKER))
        {
            // The joker always takes the last slot before shuffling, with no mark and number 13.
            int last = max - 1;

            card[last].mark = MARK.NONE;
            card[last].number = 13;
            card[last].joker = true;
        }
        //shuffleしたカードで配る//
        SingletonBase<CardManager>.instance.CardShuffle(ref card, max, _card_shuffle_num);

        int next_player = 0;

        //カードをアタッチ
        for (int i = 0; i < max; i++)
        {
            next_player = i % max_player_num;
            // i / max_player_num is the card's slot within its owner's hand. For example, card 9 goes
            // to seat 1 at slot 2.
            SingletonBase<CardManager>.instance.AddCard(card[i], next_player, -_table_position[next_player], i / max_player_num, m_Player[next_player].PLAYER_INFO.cpu, m_Player[next_player].ROAT);
        }
        // Each hand is sorted, then moved; SORT waits until all CARD_NUM cards report their move
        // finished.
        for (int i = 0; i < max_player_num; i++)
        {
            SingletonBase<CardManager>.instance.Sort(i, true);
        }
        for (int i = 0; i < max_player_num; i++)
        {
            SingletonBase<CardManager>.instance.CardMove(i);
        }
    }

    //キャラクターシャッフル
    private void CharacterShuffle(int player_id)
    {
        //ローテーションしない場合
        if (!SingletonBase<GameManager>.instance.GAME_ROUND)
        {
            int num = 5;

            GameManager.SaveData next_player = null;
            //順を入れ替える作業
            for (int i = 0; i < _id_shuffle_num; i++)
            {
                // Random.Range with int bounds excludes the upper bound, so both picks are 0 to 4;
                // equal picks leave the slots unchanged.
                int first = Random.Range(0, num);
                int second = Random.Range(0, num);

                next_player = SingletonBase<GameManager>.instance.GetCharacterData(first);

                SingletonBase<GameManager>.instance.SetCharacterData(first, SingletonBase<GameManager>.instance.GetCharacterData(second));
                SingletonBase<GameManager>.instance.SetCharacterData(second, next_player);
            }

            for (int i = 0; i < max_player_num; i++)
            {
                if (i > 0)
                {
                    SingletonBase<GameUIManager>.instance.SettingUI(i - 1, SingletonBase<GameManager>.instance.GetCharacterData(i - 1));
                }
            }
        }
        //ローテーションする場合//
        else
        {
            // The UI is refreshed before the swap below; SORT later rebuilds the DAIHINMIN seat's
            // panel with the incoming character.
            for (int i = 0; i < max_player_num; i++)
            {
                if (i > 0)
                {
                    SingletonBase<GameUIManager>.instance.SettingUI(i - 1, SingletonBase<GameManager>.instance.GetCharacterData(i - 1));
                }
            }
            //前回はプレイヤーが不動産王だったのでレベルアップ
            int cpu_level = SingletonBase<GameManager>.instance.CpuLevelUp();

            // A player_id of 0 means the human came last, so no computer is replaced.
            if (player_id <= 0)
            {
                return;
            }

            int id = player_id - 1;


            m_PrevCharacterID = SingletonBase<GameManager>.instance.GetCharacterData(id).character_id;    //結果で使う用に残す
            m_PrevPlayerData = SingletonBase<GameManager>.instance.GetCharacterData(id);
            // Gives 3 or 4.
            int trade_index = Random.Range(3, 5);
            m_TradeCharacterNumber = trade_index;
            GameManager.SaveData next_player = SingletonBase<GameManager>.instance.GetCharacterData(trade_index);
            next_player.player_rank = m_PrevPlayerData.player_rank;

            // If the new level equals the departing character's, it is raised by one, capped at
            // max_cpu_level. Example: CpuLevelUp returns 2 and the departing level is 2, so the
            // newcomer gets 3.
            if (m_PrevPlayerData.cpu_level == cpu_level)
            {
                cpu_level++;
                if (cpu_level >= max_cpu_level)
                {
                    cpu_level = max_cpu_level;
                }
            }
            next_player.cpu_level = cpu_level;
            if (m_Player[player_id])
            {
                m_Player[player_id].SetLevel(next_player.cpu_level);
            }
            // The departing data loses its rank and takes the trade slot, and the newcomer takes
            // seat slot id. ResetPlayerInfo reverses exactly these two writes.
            m_PrevPlayerData.player_rank = RANK.NONE;
            SingletonBase<GameManager>.instance.SetCharacterData(trade_index, m_PrevPlayerData);
            SingletonBase<GameManager>.instance.SetCharacterData(id, next_player);
            SingletonBase<GameManager>.instance.SetCpuLevel(id, cpu_level);
        }
    }

    //トレードの開始
    private void StartTrade()
    {
        SingletonBase<GameUIManager>.instance.StartScaleAnimation(true, (int)m_Player[0].PLAYER_INFO.rank);
        if (m_Player[0].PLAYER_INFO.rank <= RANK.HUGOU)
        {
            SingletonBase<CardManager>.instance.SetCardTouch(true);
            SingletonBase<CardManager>.instance.CHECK_FLAG = false;
        }
        else
        {
            SingletonBase<CardManager>.instance.SetCardTouch(false);
        }

        SingletonBase<CardManager>.instance.MAX_HAND = trade_num[(int)m_Player[0].PLAYER_INFO.rank];
    }

    //プレイヤーの交換
    public void PlayerTrade()
    {
        if (m_TradeFlag)
        {
            return;
        }

        if (SingletonBase<CardManager>.instance.STOCK_NUM != trade_num[((int)m_Player[0].PLAYER_INFO.rank)])
        {
            return;
        }

        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
        {
            MonoSingleton<SoundManager>.instance.PlaySE(SoundTable.eSE.Trade);
        }

        SettingTrade(m_Player[0].PLAYER_INFO.rank, false);

        for (int i = 1; i < max_player_num; i++)
        {
            SettingTrade(m_Player[i].PLAYER_INFO.rank, true);
        }
        m_TradeFlag = true;

        SingletonBase<CardManager>.instance.STOCK_NUM = 0;
        SingletonBase<CardManager>.instance.CHECK_FLAG = true;
        SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.TRADE, false);
        SingletonBase<CardManager>.instance.SetCardTouch(false);
    }

    //交換の設定
    private void SettingTrade(RANK begin, bool auto)
    {
        int end = 0;

        switch (begin)
        {
            case RANK.DAIHUCOU:
                end = 3;
                break;
            case RANK.HUGOU:
                end = 2;
                break;
            case RANK.HINMIN:
                end = 1;
                break;
            case RANK.DAIHINMIN:
                end = 0;
                break;
            default:
                break;
        }

        Vector2 rectPos = new Vector2(m_Player[SingletonBase<GameManager>.instance.GetRanking(end)].RECT.anchoredPosition.x
            , m_Player[SingletonBase<GameManager>.instance.GetRanking(end)].RECT.anchoredPosition.y);

        bool to_player = false;

        if (m_Player[SingletonBase<GameManager>.instance.GetRanking(end)].PLAYER_INFO.player_id <= 0)
        {
            to_player = true;
        }

        SingletonBase<CardManager>.instance.SettingTrade(m_Player[SingletonBase<GameManager>.instance.GetRanking((int)begin)].PLAYER_INFO.player_id
        , m_Player[SingletonBase<GameManager>.instance.GetRanking(end)].PLAYER_INFO.player_id
        , m_Player[SingletonBase<GameManager>.instance.GetRanking((int)begin)].PLAYER_INFO.rank, rectPos, m_Player[SingletonBase<GameManager>.instance.GetRanking(end)].RECT.transform.eulerAngles.z
        , to_player, m_Player[SingletonBase<GameManager>.instance.GetRanking(end)].RECT.transform, auto);
    }

    //BGMのリセット
    private void CheckBgm()
    {
        if (!m_BgmCheckFlag)
        {
            return;
        }

        if (!SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.BGM_PLAY))
        {
            return;
        }

        //stopまで行ってない場合
        if (!m_BgmResetWaitFlag)
        {
            if (m_BgmFrame < m_bgm_reset_frame)
            {
                m_BgmFrame += Time.deltaTime;
            }
            else
            {
                m_BgmFrame = 0;
                m_BgmResetWaitFlag = true;
                MonoSingleton<SoundManager>.instance.StopBGM(bgm_fade_frame);
            }
        }
        else
        {
            if (m_BgmFrame < 1.0f)
            {
                m_BgmFrame += Time.deltaTime;
            }
            else
            {
                m_BgmFrame = 0;
                m_BgmResetWaitFlag = false;
                if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.BGM_PLAY))
                {
                    MonoSingleton<SoundManager>.instance.SetBgmVolume(bgm_volume);
                }
                MonoSingleton<SoundManager>.instance.PlayBGM(SoundTable.eBGM.Main, 0.4f, true);
            }
        }
    }
}
