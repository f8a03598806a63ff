/*
 * Holds the table state in one Field and applies the optional special rules to every play given to
 * FieldUpdate. FieldUpdate counts the cards, checks for a same-suit run and toggles revolution on
 * large plays. It also fires the eleven-back and eight-cut effects, decides suit locking and
 * records the play's number, returning true only for an eight-cut. Effects and indicators go
 * through EffectManager and GameUIManager, and CreateMessage advances MainScene's state.
 * ResetField and AllResetInfo clear the table, differing only in revolution.
 */
using UnityEngine;
using common;
using System;
using UnityEngine.UI;

public class Rule : MonoBehaviour
{

    //構造体
    //----------------
    /// <summary>
    /// エフェクト用ラベル記録用構造体
    /// </summary>
    [Serializable]
    public class Field
    {
        /// <summary>
        /// 直前に場に出た枚数
        /// </summary>
        public int prev_card_num;

        /// <summary>
        /// The number stored for the last play: the highest card of a run, otherwise the first
        /// card's number, possibly passed through Mathe.InversNumber.
        /// </summary>
        public int prev_number;
        /// <summary>
        /// 縛り
        /// </summary>
        public common.Value.MARK[] prev_mark;

        public bool chain;
        /// <summary>
        /// しばり判定
        /// </summary>
        public bool sibari;

        public bool eight_cut;
        public bool eleven_back;
        public bool revolution;

        /// <summary>
        /// While set, FieldUpdate skips suit locking, marks the played cards THROW_WAIT and inverts
        /// the stored number.
        /// </summary>
        public bool return_spade3;

        public Field(int _num, int _number, common.Value.MARK _mark,bool _chain,bool _sibari, bool _eight_cut, bool _eleven_back, bool _revolution , bool _spade3)
        {
            prev_card_num = _num;
            prev_number = _number;
            // Eight suit slots, all filled with _mark; FieldUpdate compares the play's cards slot
            // by slot, so a play may hold at most eight cards.
            prev_mark = new common.Value.MARK[8];
            for (int i = 0; i < 8; i++)
            {
                prev_mark[i] = _mark;
            }
            chain = _chain;
            sibari = _sibari;
            eight_cut = _eight_cut;
            eleven_back = _eleven_back;
            revolution = _revolution;
            return_spade3 = _spade3;
        }
    }
    //----------------



    //変数
    //----------------

    private const int m_rovolution_num = 4;

    private const int m_eight_number = 5;

    private const int m_eleven_number = 8;

    /// <summary>
    /// Serialized for the inspector, but Start replaces it with a freshly built Field.
    /// </summary>
    [SerializeField]
    private Field m_FieldInfo;          //エフェクト用ラベル記録用
    /// <summary>
    /// 12 cards, or 13 when the joker rule is on.
    /// </summary>
    private int m_MaxCardNumber;        //手札の最大数
    //----------------


    //プロパティー
    //--------------------------------------

    public Field FIELD_INFO
    {
        get{return m_FieldInfo;}
    }

    public int MAX_NUMBER
    {
        get { return m_MaxCardNumber; }
    }
    //--------------------------------------



    //関数
    //--------------------------------------
    public void Pass(int player_id, bool flag)
    {
        GameUIManager.instance.ShowPass(player_id, flag);
    }

    public void EightCut(bool flag)
    {
        m_FieldInfo.eight_cut = flag;
        EffectManager.instance.CreateEffect(EffectManager.CUT_IN.EIGHT_CUT);
        CreateMessage();
    }

    public void ElevenBack(bool flag)
    {
        GameUIManager.instance.ShowFieldExtra(FieldExtra.EXTRA.ELEVEN_BACK, true);
        m_FieldInfo.eleven_back = flag;
        EffectManager.instance.CreateEffect(EffectManager.CUT_IN.ELEVEN_BACK);
        CreateMessage();
    }

    /// <summary>
    /// Shows the acting character's message and sends MainScene through MESSAGE to EFFECT if
    /// EffectManager creates one, otherwise straight to TURN_END. With the player cleared or a turn
    /// number of zero or less, the state is left untouched.
    /// </summary>
    void CreateMessage()
    {
        if (GameManager.instance.PLAYER_CLEAR) { return; }
        if (MainScene.m_TurnNumber <= 0) return;

        if (EffectManager.instance.CreateMessage(Message.MessageText.STATUS_PATTERN.EXTRA, MainScene.m_Player[MainScene.m_TurnNumber].PLAYER_INFO.character_id, false))
        {
            MainScene.m_GameState = MainScene.GAME_STATE.MESSAGE;
            MainScene.m_NextState = MainScene.GAME_STATE.EFFECT;
        }
        else
        {
            MainScene.m_NextState = MainScene.GAME_STATE.TURN_END;
        }
        
    }

    /// <summary>
    /// フィールドの更新
    /// </summary>
    public bool FieldUpdate(Card[] info)
    {
        //カウント
        int card_num = 0;
        // Counts cards up to the first null, so info must be packed from index 0; with {A, B,
        // null, C} the count is 2.
        for (int i = 0,max = info.Length; i < max; i++)
        {
            if (info[i] == null)
            {
                //カードがない限り走らない。
                break;
            }
            card_num++;
        }

        // Runs need three or more cards; with fewer, chain keeps whatever value it held before.
        if (card_num > 2)
        {
            m_FieldInfo.chain = CheckChain(info, card_num);
        }

        //場のカード枚数の取得
        m_FieldInfo.prev_card_num = card_num;

        // Four or more cards toggle revolution when the rule is on, so a second such play undoes
        // the first.
        if (card_num >= m_rovolution_num)
        {
            if(GameManager.instance.GetRuleFlag(GameManager.eRULE.REVOLUTION) == true)
            {
                GameUIManager.instance.ShowFieldExtra(FieldExtra.EXTRA.REVOLUTION, true);
                if (!GameManager.instance.PLAYER_CLEAR)
                {
                    EffectManager.instance.CreateEffect(EffectManager.CUT_IN.REVOLUTION);
                    CreateMessage();
                }

                m_FieldInfo.revolution = m_FieldInfo.revolution ? false : true;
            }
            
        }


        for (int i = 0; i < card_num; i++)
        {
            if (info[i].CARD_INFO.number == m_eleven_number)
            {
                if(GameManager.instance.GetRuleFlag(GameManager.eRULE.ELEVEN_BACK) == true)
                {
                    // Each effect here calls CreateMessage, so when one play triggers several, the
                    // state set by the last call stands.
                    ElevenBack(true);
                    break;
                }            
            }
        }

        //エフェクトの判定
        for (int i = 0; i < card_num; i++)
        {
            // Eight-cut marks every played card THROW_WAIT and returns true at once, so suit
            // locking and prev_number are not updated for this play.
            if (info[i].CARD_INFO.number == m_eight_number)
            {
                if (GameManager.instance.GetRuleFlag(GameManager.eRULE.EIGHT_CUT) == true)
                {
                    for (int j = 0; j < card_num; j++)
                    {
                        info[j].THROW_WAIT = true;
                    }

                    EightCut(true);
                    return true;
                }
                
            }
        }

        if (GameManager.instance.GetRuleFlag(GameManager.eRULE.MARK_FIXING) == true)
        {
            //しばり状態の判定
            bool mark = false;

            // A pending return_spade3 skips the check, and sibari then becomes false.
            if(m_FieldInfo.return_spade3 == false)
            {
                // prev_card_num already holds this play's count, so this branch handles single
                // cards: the play is locked when the stored suit is a real suit equal to this
                // card's.
                if (m_FieldInfo.prev_card_num <= 1)
                {
                    if (m_FieldInfo.prev_mark[0] != common.Value.MARK.NONE &&
                        m_FieldInfo.prev_mark[0] == info[0].CARD_INFO.mark)
                    {
                        mark = true;
                    }
                    m_FieldInfo.prev_mark[0] = info[0].CARD_INFO.mark;
                }
                else {
                    // Suit tallies are indexed by MARK value, so real suits must be 0 to 3; slots
                    // where either card is NONE are left out.
                    int[] prev_mark = new int[4],now = new int[4];
                    for (int i = 0; i < card_num; i++) {
                        if (m_FieldInfo.prev_mark[i] != common.Value.MARK.NONE && info[i].CARD_INFO.mark != common.Value.MARK.NONE)
                        {
                            prev_mark[(int)m_FieldInfo.prev_mark[i]]++;
                            now[(int)info[i].CARD_INFO.mark]++;
                        }
                        // Each slot takes the new suit even when it was skipped above.
                        m_FieldInfo.prev_mark[i] = info[i].CARD_INFO.mark;
                    }
                    int check = 0;
                    for (int i = 0; i < 4; i++) {
                        // Last play spade and heart, now spade and heart: tallies are {1,1,0,0}
                        // both times, check is 2, which equals card_num, so the play is locked.
                        // Last spade and spade, now spade and heart: {2,0} against {1,1}, check is
                        // 0, not locked.
                        if (prev_mark[i] > 0 && prev_mark[i] == now[i]) {
                            check += now[i];
                        }
                    }
                    // check counts the cards whose suits match the previous play suit for suit.
                    if (check == card_num)
                    {
                        mark = true;
                    }
                }
            }

            //処理
            GameUIManager.instance.ShowFieldExtra(FieldExtra.EXTRA.FIXING ,mark);
            m_FieldInfo.sibari = mark;

        }

        if (m_FieldInfo.chain)
        {

            // For a run of 4, 6, 5 this stores 6.
            int strong_number = info[0].CARD_INFO.number;
            for (int i = 1; i < card_num; i++)
            {
                if (strong_number < info[i].CARD_INFO.number)
                {
                    strong_number = info[i].CARD_INFO.number;
                }
            }
            m_FieldInfo.prev_number = strong_number;
        }
        else
        {
            int strong_number = info[0].CARD_INFO.number;
            if (m_FieldInfo.return_spade3)
            {
                for (int i = 0; i < card_num; i++)
                {
                    info[i].THROW_WAIT = true;
                }
                // InversNumber is applied once for return_spade3, then once more for each of
                // revolution and eleven-back that is on.
                strong_number = Mathe.InversNumber(strong_number);
                if (m_FieldInfo.revolution )
                {
                    strong_number = Mathe.InversNumber(strong_number);
                }
                if (m_FieldInfo.eleven_back)
                {
                    strong_number = Mathe.InversNumber(strong_number);
                }
            }
            m_FieldInfo.prev_number = strong_number;
           
        }

        return false;
    }

    public bool CheckChain(Card[] info, int num)
    {
        // Each card is compared only with the first: it must share that suit and differ by 1 to
        // num - 1. For 5, 4, 6 the differences are 1 and 1, a run; 4, 5, 7 fails because 3 exceeds
        // 2.
        if (num <= 2) { return false; }
        int calc = 0;
        for (int i = 1; i < num; i++)
        {
            calc = info[0].CARD_INFO.number - info[i].CARD_INFO.number;
            calc = Mathf.Abs(calc);
            if (calc == 0 || calc > num - 1 || info[0].CARD_INFO.mark != info[i].CARD_INFO.mark)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 情報の初期化
    /// </summary>
    public void ResetField()
    {
        // Clears the per-round state but keeps revolution, which only AllResetInfo and Start
        // clear; only the first four suit slots are reset.
        m_FieldInfo.prev_number = 0;
        for (int i = 0; i < 4; i++)
        {
            m_FieldInfo.prev_mark[i] = common.Value.MARK.NONE;
        }
        m_FieldInfo.prev_card_num = 0;
        m_FieldInfo.eleven_back = false;
        m_FieldInfo.eight_cut = false;
        m_FieldInfo.chain = false;
        m_FieldInfo.sibari = false;
        m_FieldInfo.return_spade3 = false;

        // Neither reset hides the revolution indicator.
        GameUIManager.instance.ShowFieldExtra(FieldExtra.EXTRA.ELEVEN_BACK, false);
        GameUIManager.instance.ShowFieldExtra(FieldExtra.EXTRA.FIXING, false);
    }

    public void AllResetInfo()
    {
        m_FieldInfo.prev_number = 0;
        for (int i = 0; i < 4; i++)
        {
            m_FieldInfo.prev_mark[i] = common.Value.MARK.NONE;
        }
        m_FieldInfo.prev_card_num = 0;
        m_FieldInfo.eleven_back = false;
        m_FieldInfo.eight_cut = false;
        m_FieldInfo.chain = false;
        m_FieldInfo.sibari = false;
        m_FieldInfo.revolution = false;
        m_FieldInfo.return_spade3 = false;

        GameUIManager.instance.ShowFieldExtra(FieldExtra.EXTRA.ELEVEN_BACK, false);
        GameUIManager.instance.ShowFieldExtra(FieldExtra.EXTRA.FIXING, false);
    }
    //--------------------------------------


    //イベント
    //--------------------------------------

    /// <summary>
    /// 初期化処理
    /// </summary>
    void Start()
    {
        m_FieldInfo = new Field(0, 0, common.Value.MARK.NONE, false, false, false, false, false ,false);

        m_MaxCardNumber = 12;

        if (GameManager.instance.GetRuleFlag(GameManager.eRULE.JOKER) == true)
        {
            m_MaxCardNumber++;
        }

        m_FieldInfo.prev_number = 0;
        for (int i = 0; i < 4; i++)
        {
            m_FieldInfo.prev_mark[i] = common.Value.MARK.NONE;
        }
        m_FieldInfo.prev_card_num = 0;

        m_FieldInfo.revolution = false;
        m_FieldInfo.eleven_back = false;
        m_FieldInfo.eight_cut = false;
        m_FieldInfo.sibari = false;
        m_FieldInfo.chain = false;
        m_FieldInfo.return_spade3 = false;
    }
    //--------------------------------------
}
