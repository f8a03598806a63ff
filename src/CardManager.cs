/*
 * Keeps each player's hand as a list of Card objects, sorted by number in Sort. It also keeps a
 * fixed array of cards picked from the hand to be played together (m_ThrowCard, counted by
 * m_StockNum) and the pile already played to the field (m_TrushCard, counted by m_TrushNum).
 * Initialize builds these containers, finds the parent transforms by name and creates the Rule
 * whose FIELD_INFO describes the cards now on the field. AddCard and Sort deal and lay out hands,
 * and CheckCardTurnStart and ResetHandCheck light the cards that may legally be picked, using the
 * per-slot flags in m_PlayerCardCheck. Picks fill m_ThrowCard through StockHand or SelectCard,
 * CheckCardThrow and CheckTaboo validate them, and CpuThrowCard or TrushField move them onto the
 * field and re-index the hand. ResetCardCheckFlag must run before any check, because it allocates
 * m_PlayerCardCheck and the layout arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardManager : SingletonBase<CardManager> {
    /// <summary>
    /// When set, GetPlayerCardNum reports zero whatever the hand holds.
    /// </summary>
    public bool _test_flag; // カードを全表示するか

    public const float _field_length = 130.0f; // カード表示エリアの長さ

    public const float _space = 30.0f; // 手札表示時のカードの間隔

    public float _card_scale = 1.1f; // カードの大きさ

    public const float _move_start_height = 20.0f; // 手札に戻すときの高さ

    /// <summary>
    /// Half-width of the hand layout: Sort puts the left edge at -_pos_space and spreads the hand
    /// over twice this width, and SortRestCard starts from the same edge.
    /// </summary>
    public float _pos_space; // 実際の手札カード表示エリアの長さ
    /// <summary>
    /// Extra outward shift per empty hand slot in SortRestCard, so a shorter hand starts further
    /// left and its slots are spread wider.
    /// </summary>
    public float _add_space; // 手札に加える間隔

    /// <summary>
    /// Capacity of m_ThrowCard, and the play size the hand checks assume when the field is empty
    /// (prev_card_num of zero or less).
    /// </summary>
    public const int _max_hand_num = 8;

    /// <summary>
    /// Offset added to each dealt card's start position in AddCard, rotated with the player's seat,
    /// and the centre around which SetThrowMove scatters played cards.
    /// </summary>
    public Vector3 _throw_pos = new Vector3(0.0f, 100.0f, 0.0f); // カードを捨てた時のランダム座標

    public const int _current_num = 5; // 表示するカードの枚数

    /// <summary>
    /// Four screen corners; TrushCard picks one at random and sends the whole field pile to it.
    /// </summary>
    private Vector3[] _trush_pos = new Vector3[] { new Vector3(-640.0f, 1136.0f, 0f),
                                                   new Vector3(640.0f, 1136.0f, 0f),
                                                   new Vector3(640.0f, -1136.0f, 0f),
                                                   new Vector3(-640.0f, -1136.0f, 0f) }; // 場に引いた時の座標

    public readonly Vector3 _mark2_center = new Vector3(0, 0, 0);
    public readonly Vector3 _mark2_pos = new Vector3(25, 55, 0);

    /// <summary>
    /// IndexUpdate and SortRestCard step each card by _sort_move_angle * 2 / hand size degrees. For
    /// example, 30 with 10 cards gives 6 degrees per card, so the last card turns 54 degrees.
    /// SortRestCard also uses this angle for the y lift.
    /// </summary>
    public float _sort_move_angle = 30.0f; // カード表示をマストに直すときに元の位置から回転する角度
    public float _throw_space_x = 40.0f;
    public float _throw_space_y = 40.0f;
    /// <summary>
    /// Radius used by SortRestCard: a card's y is this length times the cosine of its current tilt,
    /// minus this length times the cosine of _sort_move_angle.
    /// </summary>
    public float _card_center_top_len = 200.0f;
    public const float m_frick_y = 40.0f;
    /// <summary>
    /// Divisor that turns a deal delay (AddCard) or a list position (IndexUpdate) into a card's
    /// WAIT_FRAME.
    /// </summary>
    public float _card_wait_demical;
    public GameObject _card_prefab; // カードプレハブ
    public GameObject _rule; // ルールプレハブ

    /// <summary>
    /// Indexed by PARENTS. Initialize fills it by looking up the names in m_object_name, so the two
    /// must keep the same order. The field is static, so every instance shares one array.
    /// </summary>
    public static Transform[] m_ParentsTransform; // 親オブジェクトの座標
    public Card m_TargetCard; // 捨てるカード
    public Card m_FirstSelectCard; // 最初に選択したカード

    /// <summary>
    /// Names looked up, in this order, for PARENTS.CANVAS, FIELD and THROW.
    /// </summary>
    private readonly string[] m_object_name = new string[] { "Canvas", "Field", "ThrowCard" };

    private Transform[] m_PlayerTransform; // プレイヤー座標
    public Vector2 m_PrevTouchPosition; // 前回のタッチ座標
    /// <summary>
    /// Per-slot fan layout used by SortRestCard and SettingCardPosition. It is allocated once in
    /// ResetCardCheckFlag with GameManager's maximum hand size and never resized.
    /// </summary>
    private Vector2[] m_CardPosition; // 手札カードの座標
    private float[] m_CardAngle; // 手札カードの回転

    private float m_StdX; // 実際の手札の左座標
    private float m_CardSpace; // カードの間隔

    /// <summary>
    /// Number of filled entries at the front of m_ThrowCard; almost every loop reads only indexes
    /// below it.
    /// </summary>
    private int m_StockNum; // 捨てるカード枚数
    /// <summary>
    /// Number of cards added to m_TrushCard by plays; the most recently played card is
    /// m_TrushCard[m_TrushNum - 1].
    /// </summary>
    private int m_TrushNum; // 場のカード枚数
    private int m_MaxHand; // 現在の手札枚数

    Rule m_Rule; // ルール

    /// <summary>
    /// Set by ResetHandCheck when the current pick is treated as a run. While it is set,
    /// ChangeJoker leaves jokers untouched and CheckCardThrow applies run rules. It is cleared
    /// after each play, after a return to hand, and when fewer than three cards are picked.
    /// </summary>
    bool m_ChainFlag; // 階段フラグ

    /// <summary>
    /// Gates CheckCardTurnStart and ResetHandCheck; both return at once when it is false.
    /// </summary>
    bool m_CheckFlag; // カードチェックフラグ
    public bool m_PlayerTouch; //カードが選択されたか
    [SerializeField]
    private List<bool> m_PlayerCardCheck; // カードのチェック
    [SerializeField]
    private Card[] m_ThrowCard; // 捨てるカード
    [SerializeField]
    public List<Card> m_TrushCard; // 場のカード
    [SerializeField]
    public List<Card>[] m_PlayerCard; // プレイヤーの手札

    static System.Comparison<Card> sort_comparison; // ソート

    /// <summary>
    /// プレイヤーが出せるカードを表示
    /// </summary>
    /// <param name="player_id"></param>
    /// <returns></returns>
    public int GetPlayerCardNum(int player_id) {
        // Counts every card not yet on the field, picked or moving ones included.
        int count = 0;
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD) {
                ++count;
            }
        }
        if (_test_flag) {
            count = 0;
        }
        return count;
    }

    public void SetParentPosition(int player, Vector3 pos) {
        foreach (var card in m_PlayerCard[player]) {
            card.PARENT_POSITION = pos;
        }

    }

    public Card TARGET_CARD {
        set { m_TargetCard = value; }
        get { return m_TargetCard; }
    }

    public Card FIRST_SELECT_CARD {
        set { m_FirstSelectCard = value; }
        get { return m_FirstSelectCard; }
    }
    /// <summary>
    /// 前回のタッチ座標を取得
    /// </summary>
    /// <returns></returns>
    public Vector2 PREV_TOUCH_POS {
        get { return m_PrevTouchPosition; }
        set { m_PrevTouchPosition = value; }
    }

    /// <summary>
    /// ルールから最大値を取得
    /// </summary>
    public int GetMaxNumber() { return m_Rule.MAX_NUMBER; }

    public int TRUSH_NUM { get { return m_TrushNum; } }
    public int STOCK_NUM {
        get { return m_StockNum; }
        set { m_StockNum = value; }
    }

    public bool CHECK_FLAG {
        get { return m_CheckFlag; }
        set { m_CheckFlag = value; }
    }

    /// <summary>
    /// タッチが選択されているか
    /// </summary>
    public bool TOUCH {
        get { return m_PlayerTouch; }
        set { m_PlayerTouch = value; }
    }

    /// <summary>
    /// 手札の最大枚数
    /// </summary>
    public int MAX_HAND {
        get { return m_MaxHand; }
        set { m_MaxHand = value; }
    }

    /// <summary>
    /// プレイヤーのTransform取得
    /// </summary>
    /// <param name="player_id"></param>
    /// <returns></returns>
    public Transform GetPlayerTransform(int player_id) { return m_PlayerTransform[player_id]; }

    /// <summary>
    /// プレイヤーのTransform設定
    /// </summary>
    /// <param name="player_id"></param>
    /// <param name="trans"></param>
    public void SetPlayerTransform(int player_id, Transform trans) { m_PlayerTransform[player_id] = trans; }

    /// <summary>
    /// オブジェトンのTransform取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Transform GetParentsTransform(PARENTS id) { return m_ParentsTransform[(int)id]; }

    /// <summary>
    /// オブジェクトのTransform設定
    /// </summary>
    /// <param name="id"></param>
    /// <param name="trans"></param>
    public void SetParentsTransform(PARENTS id, Transform trans) { m_ParentsTransform[(int)id] = trans; }

    /// <summary>
    /// フィールド情報取得
    /// </summary>
    /// <returns></returns>
    public Rule.Field GetFieldInfo() { return m_Rule.FIELD_INFO; }

    /// <summary>
    /// プレイヤーチェック取得
    /// </summary>
    /// <returns></returns>
    public List<bool> GetPlayerCardCheck() { return m_PlayerCardCheck; }

    /// <summary>
    /// プレイヤーカード取得
    /// </summary>
    /// <param name="player_id"></param>
    /// <returns></returns>
    public List<Card> GetPlayerCard(int player_id) { return m_PlayerCard[player_id]; }

    /// <summary>
    /// シーン変更時にカードリセット
    /// </summary>
    public void Reset() {
        // The Rule is reset first; ReleaseCard then destroys the card objects and empties every
        // list.
        m_CheckFlag = true;

        m_TrushNum = 0;
        m_StockNum = 0;
        m_Rule.AllResetInfo();
        ReleaseCard();
    }

    /// <summary>
    /// プレイヤーのカードチェック
    /// </summary>
    public void ResetCardCheckFlag() {
        // The first call allocates one flag per possible hand slot (GameManager's maximum hand
        // size), all true, together with the layout arrays. Later calls only set each existing
        // flag back to true; they never resize anything.
        if (m_PlayerCardCheck == null) {
            m_PlayerCardCheck = new List<bool>();
            int max = SingletonBase<GameManager>.instance.GetMaxHandCardNum();
            bool init_flag = true;
            for (int i = 0; i < max; ++i) {
                m_PlayerCardCheck.Add(init_flag);
            }
            m_CardAngle = new float[max];
            m_CardPosition = new Vector2[max];
        } else {
            for (int i = 0; i < m_PlayerCardCheck.Count; ++i) {
                m_PlayerCardCheck[i] = true;
            }
        }
    }

    /// <summary>
    /// マストするときの角度と座標設定
    /// </summary>
    public void SettingCardPosition() {
        // Copies player 0's current angles and start positions into the layout arrays, which must
        // be at least as long as that hand.
        for (int i = 0; i < m_PlayerCard[0].Count; ++i) {
            m_CardAngle[i] = m_PlayerCard[0][i].CARD_ANGLE;
            m_CardPosition[i] = new Vector2(m_PlayerCard[0][i].START_POSITION.x, m_PlayerCard[0][i].START_POSITION.y);
        }
    }

    public void ReleaseCardBack() {
        foreach (var card in m_PlayerCard[0]) {
            card.ReleaseCardBack();
        }
    }

    /// <summary>
    /// カード破棄
    /// </summary>
    void ReleaseCard() {
        // Picked cards only lose their references here; their objects are destroyed below as part
        // of their owner's hand.
        for (int i = 0; i < m_ThrowCard.Length; ++i) {
            if (m_ThrowCard[i]) {
                m_ThrowCard[i] = null;
            }
        }
        Card obj = null;
        if (m_TrushCard.Count > 0) {
            while (m_TrushCard.Count > 0) {
                obj = m_TrushCard[0];
                m_TrushCard.Remove(m_TrushCard[0]);
                // The Unity null check skips list entries whose object is already gone.
                if (obj) { Destroy(obj.gameObject); }
            }
            m_TrushCard.Clear();
        }
        // Each hand is emptied from the front, and every live card object in it is destroyed.
        for (int i = 0; i < common.Value.max_player_num; ++i) {
            if (m_PlayerCard[i] != null && m_PlayerCard[i].Count > 0) {
                while (m_PlayerCard[i].Count > 0) {
                    obj = m_PlayerCard[i][0];
                    m_PlayerCard[i].Remove(m_PlayerCard[i][0]);
                    if (obj) { Destroy(obj.gameObject); }
                }
                m_PlayerCard[i].Clear();
            }
        }
    }

    /// <summary>
    /// 座標リセット、戻し処理
    /// </summary>
    /// <param name="player_id"></param>
    public void ResetPlayerCard(int player_id) {
        // Each card resets itself first. Any picked cards then go back through ReturnHand, which
        // also re-runs ResetHandCheck, and only after that are all check flags set back to true.
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            m_PlayerCard[player_id][i].Reset();
        }
        if (m_StockNum > 0) {
            ReturnHand();
        }
        SingletonBase<CardManager>.instance.ResetCardCheckFlag();
    }

    /// <summary>
    /// リストセット
    /// </summary>
    /// <param name="player_id"></param>
    /// <param name="list"></param>
    public void SetCardList(int player_id, List<Card> list) {
        m_PlayerCard[player_id] = list;
    }

    /// <summary>
    /// リスト取得
    /// </summary>
    /// <param name="player_id"></param>
    /// <returns></returns>
    public List<Card> GetCardList(int player_id) { return m_PlayerCard[player_id]; }

    /// <summary>
    /// 全カードの状態を設定
    /// </summary>
    /// <param name="player_id"></param>
    /// <param name="state"></param>
    public void SetCardState(int player_id, Card.STATE state) {
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            m_PlayerCard[player_id][i].CARD_STATE = state;
        }
    }

    /// <summary>
    /// カード移動
    /// </summary>
    /// <param name="player_id"></param>
    public void CardMove(int player_id) {
        foreach (var card in m_PlayerCard[player_id])
        {
            card.MoveUpdate();
        }
    }

    /// <summary>
    /// シャッフル
    /// </summary>
    /// <param name="info"></param>
    /// <param name="card_num"></param>
    /// <param name="shuffle_num"></param>
    public void CardShuffle(ref Card.CardInfo[] info, int card_num, int shuffle_num) {
        // Each pass swaps two positions drawn from 0 to card_num - 1, since the integer
        // Random.Range excludes its upper bound. A pass that draws the same position twice changes
        // nothing. info must hold at least card_num entries.
        int src, dst;
        Card.CardInfo tmp = new Card.CardInfo();

        for (int i = 0; i < shuffle_num; ++i) {
            src = UnityEngine.Random.Range(0, card_num);
            dst = UnityEngine.Random.Range(0, card_num);
            tmp = info[src];
            info[src] = info[dst];
            info[dst] = tmp;
        }
    }

    /// <summary>
    /// リストの位置と番号とカードの位置と角度を設定
    /// </summary>
    /// <param name="player_id"></param>
    /// <param name="check"></param>
    public void Sort(int player_id, bool check) {
        // The card count is taken from player_id before sorting. It fixes the spacing that
        // IndexUpdate then applies to every player's layout.
        int list_cnt = m_PlayerCard[player_id].Count;

        // 比較クラス
        for (int i = 0; i < common.Value.max_player_num; ++i) {
            // Ascending by number for every player, so equal numbers sit next to each other; the
            // pair and run scans below depend on that adjacency.
            m_PlayerCard[i].Sort((a, b) => a.CARD_INFO.number - b.CARD_INFO.number);
        }

        // Example: _pos_space 100 and 10 cards give a left edge of -100 and a spacing of 20, so
        // card i ends at -100 + 20i.
        m_StdX = -_pos_space;
        m_CardSpace = _pos_space * 2 / list_cnt;

        // 位置の設定
        for (int i = 0; i < common.Value.max_player_num; ++i) {
            IndexUpdate(i, true);
        }

        // カードの名前設定
        foreach (var card in m_PlayerCard[player_id])
        {
            // Uses the index IndexUpdate has just assigned; played cards are skipped there and
            // keep their old names.
            card.name = "Player" + card.CARD_INFO.player + "Card" + card.CARD_INFO.index;
        }
    }

    /// <summary>
    /// Re-fans the cards still in hand after a play. It first lays out one slot for each possible
    /// hand position, widening the layout as the hand shrinks. It then puts the remaining cards on
    /// consecutive slots around the centre and starts a RestSortMove coroutine for each.
    /// </summary>
    public void SortRestCard(int player_id) {
        float max_hand = SingletonBase<GameManager>.instance.GetMaxHandCardNum();
        // Middle slot, for example 4 for a maximum of 8 or 9.
        int center = (int)(max_hand * 0.5f);

        int none_num = 0;
        int field_num = 0;
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD) {
                ++none_num;
            } else {
                ++field_num;
            }
        }
        // GetHarf of the cards still in hand sets the first slot used below (center - odd_num) and
        // decides whether the slots are tilted at all.
        int odd_num = common.Mathe.GetHarf(m_PlayerCard[player_id].Count - field_num); // 奇数
        int std_num = 0;
        // num is the number of empty slots; each one pushes the left edge a further _add_space
        // outward.
        int num = (int)max_hand - none_num;

        float std_x = -_pos_space + -_add_space * num;
        float angle_step = 0;
        if (odd_num > 0) {
            // Example: _sort_move_angle 30 and max_hand 10 give 6 degrees per slot; with odd_num
            // zero every slot stays at 0 degrees.
            angle_step = _sort_move_angle * 2 / max_hand;
        } else {
            angle_step = 0;
        }

        // Slots are spread evenly across 2 * |std_x|. Example: _pos_space 100, _add_space 10 and 6
        // cards of 10 give std_x -140 and 28 per slot.
        float space_x = -std_x * 2 / max_hand;
        float pos_y = 0.0f;

        float standard = 0.0f;
        for (int i = 0; i < (int)max_hand; ++i) {
            m_CardAngle[i] = angle_step * i;

            // The shift depends only on none_num and drops to zero when none_num + 1 equals
            // max_hand; fewer remaining cards shift every slot further.
            standard = MainScene._table_offset - MainScene._table_offset * ((1 + none_num) / max_hand);

            pos_y = std_x + space_x * i - standard;

            // Only x is set here; y is filled per card in the next loop.
            m_CardPosition[i] = new Vector2(pos_y, m_CardPosition[i].y);

        }
        none_num = 0;
        float angle = SingletonBase<CardManager>.instance._sort_move_angle;
        float temp_angle = 0.0f;
        float temp_angle2 = 0.0f;
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD) {
                // Remaining cards take consecutive slots starting at center - odd_num, in hand
                // order.
                std_num = none_num + (center - odd_num);
                // Half the last slot's angle minus this slot's angle, so the tilts are symmetric
                // about the middle of the full fan. With 6 degrees per slot and 10 slots, slot 5
                // gets 27 - 30 = -3 degrees.
                m_PlayerCard[player_id][i].CARD_ANGLE = m_CardAngle[(int)max_hand - 1] * 0.5f - m_CardAngle[std_num];
                // Uses the card's current on-screen tilt relative to the player's transform, not
                // the new CARD_ANGLE, converted to radians.
                temp_angle = (m_PlayerCard[player_id][i].RECT.eulerAngles.z - m_PlayerTransform[player_id].eulerAngles.z) * Mathf.Deg2Rad;
                temp_angle2 = angle * Mathf.Deg2Rad;

                // A card tilted exactly _sort_move_angle gets y 0, and a card tilted less gets a
                // larger cosine and so sits higher.
                pos_y = ((Mathf.Cos(temp_angle) * _card_center_top_len) - (Mathf.Cos(temp_angle2) * _card_center_top_len));
                m_CardPosition[std_num].y = pos_y;

                StartCoroutine(m_PlayerCard[player_id][i].RestSortMove(m_CardPosition[std_num]));
                ++none_num;
            }
        }
    }

    /// <summary>
    /// 捨てたときの動作
    /// </summary>
    public void TrushCard() {
        // 場のカードがなければ返す
        if (m_TrushNum <= 0) {
            return;
        }

        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)) {
            Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE(Core.Sound.SoundTable.eSE.ThrowCard);
        }

        // One random corner for the whole pile; Random.Range(0, 4) yields 0 to 3.
        Vector3 trush_pos = _trush_pos[UnityEngine.Random.Range(0, 4)];

        foreach (var card in m_TrushCard)
        {
            StartCoroutine(card.MoveTrush(trush_pos));
        }
        // The state switches to TRUSH right after the coroutines start, without waiting for them
        // to finish.
        MainScene.m_GameState = MainScene.GAME_STATE.TRUSH;
    }

    /// <summary>
    /// 場のカード情報リセット
    /// </summary>
    public void ResetField() {
        m_Rule.ResetField();
    }

    /// <summary>
    /// 場のカード破棄
    /// </summary>
    /// <param name="card"></param>
    public void DestroyCard(Card card) {
        // Returns at once while the field list is empty, even though the card is looked up in its
        // owner's hand. The card is found by reference, removed from that hand and its object
        // destroyed. A card not found in the hand is left alone, and m_TrushCard keeps its
        // reference.
        if (m_TrushCard.Count <= 0) {
            return;
        }

        int player = card.CARD_INFO.player;
        int max = m_PlayerCard[player].Count;
        for (int i = 0; i < max; ++i) {
            if (card == m_PlayerCard[player][i]) {
                m_PlayerCard[player].Remove(m_PlayerCard[player][i]);
                Destroy(card.gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// 場のリスト破棄
    /// </summary>
    public void ClearTrushCard() {
        // Empties the list without destroying any card object and resets the count, so the next
        // play starts a new pile.
        while (m_TrushCard.Count > 0) {
            m_TrushCard.Remove(m_TrushCard[0]);
        }

        m_TrushCard.Clear();
        m_TrushNum = 0;
    }

    // 交換カード状態設定
    public void SettingTrade(int player_id, int to_plyaer_id, common.Value.RANK rank, Vector2 to, float angle, bool flag, Transform parents, bool auto) {
        // The automatic choice relies on the hand being sorted by number. DAIHUCOU gives its first
        // two cards, HUGOU its first, HINMIN its last and DAIHINMIN its last two; any other rank
        // marks nothing.
        if (auto) {
            switch (rank) {
                case common.Value.RANK.DAIHUCOU:
                m_PlayerCard[player_id][0].CARD_STATE = Card.STATE.TRADE;
                m_PlayerCard[player_id][1].CARD_STATE = Card.STATE.TRADE;
                break;
                case common.Value.RANK.HUGOU:
                m_PlayerCard[player_id][0].CARD_STATE = Card.STATE.TRADE;
                break;
                case common.Value.RANK.HINMIN:
                m_PlayerCard[player_id][m_PlayerCard[player_id].Count - 1].CARD_STATE = Card.STATE.TRADE;
                break;
                case common.Value.RANK.DAIHINMIN:
                m_PlayerCard[player_id][m_PlayerCard[player_id].Count - 2].CARD_STATE = Card.STATE.TRADE;
                m_PlayerCard[player_id][m_PlayerCard[player_id].Count - 1].CARD_STATE = Card.STATE.TRADE;
                break;
            }
        } else {
            // Manual choice: player 0's cards that match a pick are marked TRADE and their pick
            // slots cleared, while m_StockNum itself is not reset here.
            for (int i = 0; i < m_StockNum; ++i) {
                for (int j = 0; j < m_PlayerCard[0].Count; ++j) {
                    if (m_ThrowCard[i] == m_PlayerCard[0][j]) {
                        m_PlayerCard[0][j].CARD_STATE = Card.STATE.TRADE;
                        m_ThrowCard[i] = null;
                        break;
                    }
                }
            }
        }
        // Each TRADE card of player_id is moved under the canvas at sibling index 6, shown face-up
        // or face-down according to flag, and started towards `to` with a MoveTrade coroutine.
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (m_PlayerCard[player_id][i].CARD_STATE == Card.STATE.TRADE) {
                m_PlayerCard[player_id][i].transform.SetParent(m_ParentsTransform[0]);
                m_PlayerCard[player_id][i].transform.SetSiblingIndex(6);
                if (flag) {
                    m_PlayerCard[player_id][i].ReverceIndex(false);
                } else {
                    m_PlayerCard[player_id][i].ReverceIndex(true);
                }
                StartCoroutine(m_PlayerCard[player_id][i].MoveTrade(to_plyaer_id, to, angle, parents));
            }
        }
    }

    /// <summary>
    /// 交換のリスト処理
    /// </summary>
    /// <param name="card"></param>
    public void TradeListFactor(Card card, int to) {
        // Removal uses the card's current owner, so it must come before CARD_INFO.player is
        // changed. The card is appended to the new hand in state WAIT, not inserted in sorted
        // order.
        Card temp = card;
        m_PlayerCard[card.CARD_INFO.player].Remove(card);
        temp.CARD_INFO.player = to;
        temp.CARD_STATE = Card.STATE.WAIT;
        m_PlayerCard[to].Add(temp);
    }

    // 初期手札設定
    public void AddCard(Card.CardInfo info, int player_id, Vector3 pos, float wait, bool cpu, Vector3 roat) {
        // The new card is parented under the owning player's transform.
        Card obj = Instantiate(_card_prefab).GetComponent<Card>();
        obj.CARD_INFO = info;
        obj.CARD_INFO.player = player_id;
        obj.transform.SetParent(m_PlayerTransform[obj.CARD_INFO.player]);
        transform.Rotate(roat);
        // Start position is pos plus _throw_pos, each rotated by roat.z, so every seat's deal
        // offset turns with that seat.
        obj.START_POSITION = (Vector3)(common.Mathe.GetRoatationPosition(new Vector2(pos.x, pos.y), roat.z) +
                              common.Mathe.GetRoatationPosition(new Vector2(_throw_pos.x, _throw_pos.y), roat.z));
        obj.RECT.transform.localPosition = obj.START_POSITION;
        // Delay in frames: wait divided by _card_wait_demical.
        obj.WAIT_FRAME = (wait) / _card_wait_demical;
        obj.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
        // CreateCard receives the number before the shift below is applied.
        obj.CreateCard(obj.CARD_INFO, cpu);

        // Non-joker numbers move down by two with wrap-around: 2 becomes 0, while 0 and 1 become
        // max_number - 2 and max_number - 1. Jokers keep their number.
        if (!obj.CARD_INFO.joker) { // ジョーカー以外の番号を調整
            obj.CARD_INFO.number -= 2;
            if (obj.CARD_INFO.number < 0) {
                obj.CARD_INFO.number += common.Value.max_number;
            }
        }
        // Multiplies whatever scale the prefab already has.
        obj.transform.localScale *= _card_scale;
        m_PlayerCard[player_id].Add(obj);
    }

    /// <summary>
    /// カードのUIを設定
    /// </summary>
    /// <param name="image">変更する画像</param>
    /// <param name="num">画像番号</param>
    /// <param name="parts_num">部品番号</param>
    /// <param name="mark">マーク番号</param>
    /// <param name="joker">ジョーカーOn.Off</param>
    public void CreateCard(ref Image image, int num, int parts_num, common.Value.MARK mark, bool joker) {

        int parts = parts_num;
        //種類からマークの位置の画像を取ってくる
        int number = num - 2;
        // Same shift by two as AddCard: for example, num 1 becomes max_number - 1 and num 5
        // becomes 3.
        if (number < 0) {
            number += common.Value.max_number;
        }

        // parts 0 loads sprite 14. parts 1 loads sprite 67 for a joker, or a mark-and-number
        // sprite through CardImage. Any other parts value leaves the sprite unchanged.
        switch (parts) {
            case 0:
            image.sprite = common.Mathe.Load(14);
            break;
            case 1:
            if (joker) {
                image.sprite = common.Mathe.Load(67);
            } else {
                //どれを表示するかを判定し、画像を変更
                CardImage(ref image, number, mark);
            }
            break;
            default: break;
        }
    }

    /// <summary>
    /// 種類ごとにスプライトデータを変更
    /// </summary>
    /// <param name="image"></param>
    /// <param name="num"></param>
    /// <param name="mark"></param>
    public void CardImage(ref Image image, int num, common.Value.MARK mark) {
        int count = 0;

        count = 15; // マークの先頭の添字
        count += (int)mark * common.Value.max_number; // マークの種類の首
        // The sprite index is 15, plus one block of max_number per mark value, plus the number.
        // For example, mark value 2 and number 3 give 15 + 2 * max_number + 3.
        count += num;

        image.sprite = common.Mathe.Load(count);
    }

    /// <summary>
    /// CPUの複数枚出しチェック
    /// </summary>
    /// <param name="field"></param>
    /// <param name="player_id"></param>
    /// <param name="use_joker"></param>
    /// <returns></returns>
    public bool[] CheckCPUPlural(Rule.Field field, int player_id, bool use_joker) {
        // The result has one flag per hand position, true for cards that can go down together with
        // another card of the same number.
        bool[] change = new bool[m_PlayerCard[player_id].Count];
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            change[i] = false;
        }

        int count = 0;
        bool joker = false;

        int joker_num = 0;
        int number = 0;

        // FindJoker reports a joker only when it is the last card of the hand.
        FindJoker(ref joker_num, ref joker, player_id);

        if (!use_joker) {
            joker = false;
        }

        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (!change[i]) {
                count = 0;

                // A usable joker starts each count at 1, so every card not yet flagged ends up
                // true, even one without a same-number partner.
                if (joker) {
                    ++count;
                }

                number = m_PlayerCard[player_id][i].CARD_INFO.number;

                for (int j = i + 1; j < m_PlayerCard[player_id].Count; ++j) {
                    // Cards already played stay listed until the field is cleared and are no
                    // partners. The scan stops at the first different number or played card,
                    // which relies on the hand being sorted.
                    if (number == m_PlayerCard[player_id][j].CARD_INFO.number && m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD && m_PlayerCard[player_id][j].CARD_STATE != Card.STATE.IN_FIELD) {
                        ++count;
                        change[j] = true;
                    } else {
                        break;
                    }
                }

                // Example without a joker, numbers 3, 3, 3, 5: the first 3 flags the other two and
                // itself, and the 5 finds no partner and stays false.
                if (count > 0) {
                    change[i] = true;
                }
            }
        }
        return change;
    }

    public int PluralNum(int player_id, int number) { return PluralNum(m_PlayerCard[player_id], number); }

    /// <summary>
    /// Counts every card with that number whatever its state, played cards still in the list
    /// included.
    /// </summary>
    public int PluralNum(List<Card> list, int number) {
        int count = 0;
        for (int i = 0; i < list.Count; ++i) {
            if (number == list[i].CARD_INFO.number) {
                ++count;
            }
        }
        return count;
    }

    /// <summary>
    /// CPUの階段チェック
    /// </summary>
    /// <param name="field"></param>
    /// <param name="player_id"></param>
    /// <param name="use_joker"></param>
    /// <returns></returns>
    public bool[] CheckCPUChain(Rule.Field field, int player_id, bool use_joker) {
        int joker_num = 0;
        // Read from the last card, the same place FindJoker looks.
        bool joker = m_PlayerCard[player_id][m_PlayerCard[player_id].Count - 1].CARD_INFO.joker;
        bool[] pre_system = new bool[m_PlayerCard[player_id].Count];
        bool[] check_chain = new bool[m_PlayerCard[player_id].Count];
        bool[] check = new bool[m_PlayerCard[player_id].Count];

        // Cards still in hand start as candidates. The per-slot check flags are saved and set to
        // true for the scan, then restored before returning, so m_PlayerCardCheck must be at least
        // as long as the hand.
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (m_PlayerCard[player_id][i].CARD_STATE == Card.STATE.IN_FIELD) {
                pre_system[i] = false;
                check_chain[i] = false;
            } else {
                pre_system[i] = true;
                check_chain[i] = false;
            }
            check[i] = m_PlayerCardCheck[i];
            m_PlayerCardCheck[i] = true;
        }
        FindJoker(ref joker_num, ref joker, player_id);

        if (!use_joker) {
            joker = false;
        }
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (pre_system[i] && m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD) {
                // Each candidate seeds a run scan, which marks the members of any long-enough run
                // in check_chain.
                CheckChainNumber(pre_system, m_PlayerCard[player_id][i], i, joker, check_chain);
            }
        }

        // Cards in hand that joined no run are dropped; played cards are already false.
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (!check_chain[i] && m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD) {
                pre_system[i] = check_chain[i];
            }
        }

        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            m_PlayerCardCheck[i] = check[i];
        }

        return pre_system;
    }

    public void SetCardTouch(bool flag) {
        // Only player 0's cards change.
        for (int i = 0; i < m_PlayerCard[0].Count; ++i) {
            m_PlayerCard[0][i].CARD_INFO.Touch = flag;
        }
    }

    /// <summary>
    /// 捨てるカードが正しいか
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    public bool CheckThrow() {
        // 場にカードを持ってきていないとき
        if (m_StockNum <= 0) { return false; }

        // 都落ち
        if (!CheckTaboo()) { return false; }

        // 場の枚数設定されていないか、場の枚数が一致していないと
        Rule.Field field = m_Rule.FIELD_INFO;
        // Example: a pair on the field (prev_card_num 2) refuses a pick of 1 or 3, while an empty
        // field accepts any count.
        if (field.prev_card_num > 0 && field.prev_card_num != m_StockNum) { return false; }

        return true;
    }

    /// <summary>
    /// ターン終了時にチェック
    /// </summary>
    /// <param name="player_id"></param>
    public void CheckCardTurnStart(int player_id) {
        // At the start of a turn this recomputes which hand positions may be played against
        // FIELD_INFO, fades the rest, and stores the result in m_PlayerCardCheck.
        if (!m_CheckFlag) { return; }
        m_ChainFlag = false;
        Rule.Field field = m_Rule.FIELD_INFO;
        // change is the running result; check_change is scratch space, reused below as the
        // run-membership mask.
        bool[] change = new bool[m_PlayerCard[player_id].Count];
        bool[] check_change = new bool[m_PlayerCard[player_id].Count];

        // Read from the last card, the only place FindJoker looks for a joker too.
        bool use_joker = m_PlayerCard[player_id][m_PlayerCard[player_id].Count - 1].CARD_INFO.joker;
        int i = 0;
        for (; i < m_PlayerCard[player_id].Count; ++i) {
            if (m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD) {
                change[i] = true;
                check_change[i] = true;
                m_PlayerCardCheck[i] = true;
            } else {
                change[i] = false;
                check_change[i] = false;
                m_PlayerCardCheck[i] = false;
            }
        }
        // Slots past the end of the hand are turned off so flags left from a larger hand do not
        // linger.
        for (; i < m_PlayerCardCheck.Count; ++i) {
            m_PlayerCardCheck[i] = false;
        }

        // With an empty field every card in hand stays lit, apart from the spade-3 step below.
        if (field.prev_card_num > 0) { // 1枚以上場にあったら

            // 数字チェック
            for (i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                if (m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD) {
                    if (!m_PlayerCard[player_id][i].CARD_INFO.joker) {
                        // A card must strictly beat the field's number; jokers skip this test and
                        // stay lit.
                        change[i] = CheckNumber(m_PlayerCard[player_id][i].CARD_INFO.number, field);
                    }
                    // 縛り判定
                    if (field.sibari) {     // 場が縛り属性を持っていたら
                        if (change[i]) {    // 数字が満たしていた時のみ

                            // ジョーカー以外のチェック
                            if (!m_PlayerCard[player_id][i].CARD_INFO.joker) {
                                // Under a lock the card's mark must also be one of the field's
                                // marks; jokers skip this too.
                                change[i] = CheckCardMark(m_PlayerCard[player_id][i].CARD_INFO.mark, field);
                            }
                        }
                    }

                    check_change[i] = change[i];
                }
            }

            // 階段属性が付いていなかったら
            if (!field.chain) {
                for (i = 0; i < m_PlayerCard[player_id].Count; i++) {
                    // On a multi-card field a card stays lit only if enough same-number cards or
                    // jokers are lit to match the field count.
                    if (field.prev_card_num > 1 && change[i]) { // 場がタンでなく自分のカードを出せる状態なら

                        /* true ( 場のカード 1 枚だけ || 場にカードが複数枚あっても入れる枚数を満たしている ) && data.Change == true */
                        change[i] = CheckCardNum(m_PlayerCard[player_id][i].CARD_INFO, player_id, field.prev_card_num, change, field.prev_number, field);
                    }
                }
            } else { // 階段属性が付いていたら


                // 初期化
                for (i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                    check_change[i] = false;
                }

                // 階段になるカードを判定
                for (i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                    // On a run field, each lit card not yet in a found run seeds CheckChainNumber,
                    // which marks that run's members in check_change.
                    if (change[i] && !check_change[i]) {
                        CheckChainNumber(change, m_PlayerCard[player_id][i], i, use_joker, check_change);
                    }
                }

                // 見えない状態になっていたら出せなくする
                for (i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                    // Lit cards outside every run are turned off.
                    if (!check_change[i]) {
                        change[i] = check_change[i];
                    }
                }
            }
        }

        // With the JOKER rule on, CheckSpade3 may light a spade 3 against a single joker.
        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.JOKER)) {
            for (i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                if (m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD) {
                    change[i] = CheckSpade3(change[i], m_PlayerCard[player_id][i], field);
                }
            }
        }

        // 見れる状態から出せるように状態チェック
        ChangeCardFade(change, player_id);


        // 出せる枚数の更新(プレイヤーのみ)
        for (i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            // Only hand positions are written; the slots beyond them were cleared above.
            m_PlayerCardCheck[i] = change[i];
        }
    }

    // 手札を確認
    public void ResetHandCheck(int player_id) {
        if (!m_CheckFlag) { return; }
        // With nothing picked up, the flags from the turn-start check are shown as they are, and
        // nothing picked is forbidden, so the warning (which holds back PASS) goes.
        if (m_StockNum <= 0) {
            ChangeCardFade(m_PlayerCardCheck, player_id);
            SetTabooMessage(false);
        } else {
            int list_count = m_PlayerCard[player_id].Count;
            Rule.Field field = m_Rule.FIELD_INFO;
            bool[] cards = new bool[m_PlayerCard[player_id].Count];
            bool[] cards2 = new bool[m_PlayerCard[player_id].Count];
            bool joker = m_PlayerCard[player_id][m_PlayerCard[player_id].Count - 1].CARD_INFO.joker;
            for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                cards[i] = false;
                cards2[i] = false;
            }
            // temp is the number of cards this play needs: the field count, or _max_hand_num when
            // the field is empty.
            int temp = field.prev_card_num;
            if (temp <= 0) {
                temp = _max_hand_num;
            }
            // One card picked and more can still be added: run partners are gathered in cards2 and
            // same-number partners in cards.
            if (m_StockNum == 1) {
                if (m_StockNum < temp) {
                    if (!m_ThrowCard[0].CARD_INFO.joker) {
                        // CheckHandChainCard returns at once on a non-run multi-card field,
                        // leaving cards2 all false.
                        CheckHandChainCard(cards2, m_PlayerCard[player_id], m_ThrowCard[0].CARD_INFO.index, 0, temp - m_StockNum, field.chain);
                        CheckHandPluralCard(cards, m_PlayerCard[player_id], joker);
                        // A run field keeps only run partners, an empty field keeps both kinds,
                        // and a non-run multi-card field keeps only same-number partners.
                        if (field.chain) {
                            for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                                cards[i] = cards2[i];
                            }
                        } else if (field.prev_card_num <= 0) {
                            for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                                if (cards2[i]) {
                                    cards[i] = cards2[i];
                                }
                            }
                        }
                    } else {
                        // A lone picked joker can be joined by anything that was playable at turn
                        // start.
                        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                            cards[i] = m_PlayerCardCheck[i];
                        }
                    }
                } else {
                    // The pick already matches the field count, so only the picked card stays lit.
                    for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                        if (m_ThrowCard[0] == m_PlayerCard[player_id][i]) {
                            cards[i] = true;
                        }
                    }
                }
            } else if (m_StockNum > 1) {

                m_ChainFlag = false;
                int joker_num = 0;
                bool throw_joker = false;
                // joker_num ends as the pick index of the first picked joker; throw_joker tells
                // whether any joker was picked.
                FindHandJoker(ref joker_num, ref throw_joker);

                bool check = false;
                bool use_joker = true;
                // check marks the pick as a same-number set. That holds for a joker with at most
                // one other card, in which case use_joker stays true and run partners are computed
                // as well. It also holds when a later non-joker pick equals the first non-joker
                // pick in number.
                if (throw_joker && m_StockNum <= 2) {
                    check = true;
                } else {
                    int s_num = 0;
                    int index = 0;
                    // s_num skips leading jokers to reach the first non-joker pick.
                    while (index < m_StockNum) {
                        if (!m_ThrowCard[index].CARD_INFO.joker) { break; }
                        ++index;
                        ++s_num;
                    }
                    for (int j = s_num + 1; j < m_StockNum; ++j) {
                        if (!m_ThrowCard[s_num].CARD_INFO.joker &&
                            !m_ThrowCard[j].CARD_INFO.joker &&
                            m_ThrowCard[s_num].CARD_INFO.number == m_ThrowCard[j].CARD_INFO.number) {
                            check = true;
                            use_joker = false;
                            m_ChainFlag = false;
                            break;
                        }
                    }
                }

                if (!check) {
                    if ((throw_joker && m_StockNum <= 2) || (throw_joker && joker_num <= 0)) {
                        use_joker = true;
                    }
                }

                if (check) {
                    CheckHandPluralCard(cards, m_PlayerCard[player_id], joker);
                }

                // Otherwise the pick is a run. m_ChainFlag is set so CheckCardThrow and
                // ChangeJoker apply run rules from here on.
                if (use_joker) {
                    m_ChainFlag = true;
                    if (m_StockNum >= 2) {
                        bool use_joker2 = joker;
                        joker = false;
                        if (throw_joker) {
                            int pre_num = 0;
                            common.Value.MARK pre_mark = common.Value.MARK.NONE;

                            int[] pre_number = new int[m_StockNum];
                            for (int i = 0; i < m_StockNum; ++i) {
                                if (m_ThrowCard[i].CARD_INFO.joker) {
                                    // Jokers enter the sorted list as 13, the same number
                                    // ChangeJoker(false) gives them.
                                    pre_number[i] = 13;
                                } else {
                                    pre_mark = m_ThrowCard[i].CARD_INFO.mark;
                                    pre_number[i] = m_ThrowCard[i].CARD_INFO.number;
                                }
                            }

                            common.Mathe.BubbleSort(pre_number, field.eleven_back);

                            // The first gap that is not exactly 1 sets the joker's value. For
                            // example, sorted [4, 6, 13] stops at 4-6 and makes the joker 5, or 3
                            // under eleven_back. The joker also copies the mark of the last
                            // non-joker pick.
                            for (int i = 0; i < m_StockNum - 1; ++i) {
                                pre_num = pre_number[i] - pre_number[i + 1];
                                pre_num = Mathf.Abs(pre_num);
                                if (pre_num != 1) {
                                    if (!field.eleven_back) {
                                        m_ThrowCard[joker_num].CARD_INFO.number = pre_number[i] + 1;
                                    } else {
                                        m_ThrowCard[joker_num].CARD_INFO.number = pre_number[i] - 1;
                                    }
                                    m_ThrowCard[joker_num].CARD_INFO.mark = pre_mark;
                                    break;
                                }
                            }
                        }
                        joker = use_joker2;
                    }
                    // The run scan is anchored on the first pick, or on the second when the first
                    // is a joker.
                    int index = 0;
                    if (m_ThrowCard[0].CARD_INFO.joker) {
                        index = 1;
                    }
                    if (index < 0) {
                        index = 0;
                    }
                    // limit temp - 1: the run may reach at most that far in number from the
                    // anchor.
                    CheckHandChainCard(cards, m_PlayerCard[player_id], m_ThrowCard[index].CARD_INFO.index, index, temp - 1, true);
                }
            }

            // When the hand holds a joker and the pick is not yet full, the joker at the last
            // position lights if enough partners are lit. For example, a field of 3 needs two lit
            // partners; an empty field needs none.
            if (joker && m_StockNum < temp) {
                int num = 0;
                for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
                    if (cards[i]) { ++num; }
                }
                if (num >= field.prev_card_num - 1) {
                    cards[m_PlayerCard[player_id].Count - 1] = true;
                }
            }

            // Positions that were off at turn start stay off, whatever the checks above found.
            for (int i = 0; i < list_count; ++i) {
                if (!m_PlayerCardCheck[i]) {
                    cards[i] = m_PlayerCardCheck[i];
                }
            }

            for (int i = 0; i < list_count; ++i) {
                m_PlayerCard[player_id][i].SetSelectFlag(cards[i]);
                m_PlayerCard[player_id][i].StartFade(cards[i]);
            }
        }

        // On the player's turn, with cards on the field and THROW available, the PASS icon is
        // brought in.
        if (m_Rule.FIELD_INFO.prev_card_num > 0 && MainScene.m_TurnNumber <= 0 &&
            MainScene.m_Actiton[(int)CommandButton.BUTTON_TYPE.THROW]) {   // ターンがプレイヤーで捨てられるとき
            SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.PASS, true);
        }
    }

    /// <summary>
    /// スぺ3を出せるか
    /// </summary>
    /// <param name="card"></param>
    /// <param name="field"></param>
    /// <returns></returns>
    private bool CheckSpade3(bool change, Card card, Rule.Field field) {
        // Returns true only for a spade numbered 0 or less, played against a single card whose top
        // field card is a joker; every other case passes change through unchanged.
        if (field.prev_card_num <= 0) {
            return change;
        }
        if (card.CARD_INFO.number > 0) {
            return change;
        }
        if (card.CARD_INFO.mark != common.Value.MARK.SPADE) {
            return change;
        }
        if (field.prev_card_num > 1) {
            return change;
        }
        if (m_TrushCard[m_TrushNum - 1].CARD_INFO.joker) {
            return true;
        }
        return change;
    }
    /// <summary>
    /// 複数枚出せるか
    /// </summary>
    /// <param name="card"></param>
    /// <param name="list"></param>
    /// <param name="check_joker"></param>
    public void CheckHandPluralCard(bool[] change, List<Card> list, bool joker) {
        // A run field gets no same-number partners.
        if (m_Rule.FIELD_INFO.chain) { return; }
        int num = m_Rule.FIELD_INFO.prev_card_num;
        int list_count = list.Count;
        if (num <= 0) {
            num = _max_hand_num;
        }
        // While the pick is smaller than the play size, cards in hand with the first pick's number
        // are lit; once it is full, only the picked cards are.
        if (m_StockNum < num) {
            bool flag = true;

            if (joker) { // ジョーカーが手持ちにあったら

                // ジョーカーを捨てるカードで設定
                for (int i = 0; i < m_StockNum; ++i) {
                    // Picked jokers get a mark and number through ChangeJoker before the
                    // comparison below.
                    if (m_ThrowCard[i].CARD_INFO.joker) {
                        ChangeJoker(m_ThrowCard[i], true);
                    }
                }
            }

            // A lone picked joker lights no partners here.
            if (m_ThrowCard[0].CARD_INFO.joker && m_StockNum <= 1) {
                flag = false;
            }
            // カード数に満たしていたら、表示チェックを有効に
            if (flag) {
                for (int i = 0; i < list_count; ++i) {
                    if (list[i].CARD_INFO.number == m_ThrowCard[0].CARD_INFO.number &&
                        list[i].CARD_STATE != Card.STATE.IN_FIELD) {
                        change[i] = true;
                    }
                }
            }

        } else {
            CheckStockToHand(change, list_count, list);
        }
    }
    /// <summary>
    /// 階段カードができるか
    /// </summary>
    /// <param name="card"></param>
    /// <param name="info"></param>
    /// <param name="player_id"></param>
    /// <param name="prev_num"></param>
    /// <param name="_change"></param>
    /// <param name="prev_number"></param>
    public void CheckHandChainCard(bool[] change, List<Card> list, int list_number, int std, int limit, bool check) {
        // Lights the cards that can extend a same-mark run through hand position list_number,
        // anchored on pick std, up to limit steps in number each way. It does nothing on a non-run
        // field holding more than one card.
        if (!m_Rule.FIELD_INFO.chain && m_Rule.FIELD_INFO.prev_card_num > 1) { return; }
        int num = m_Rule.FIELD_INFO.prev_card_num;
        int list_count = list.Count;
        if (num <= 0) {
            num = _max_hand_num;
        }
        if (m_StockNum < num) {
            int pre_num = 0;
            int b_count = 0;
            int a_count = 0;
            int count_setback = 0;
            int check_count = 0;
            int b_limit = limit;
            int a_limit = limit;

            // Each side of the scan may use the held joker once to bridge a gap of two.
            int b_joker = 0;
            int a_joker = 0;

            int joker_num = common.Value.error_number;
            bool joker = false;
            FindJoker(ref joker_num, ref joker, list);

            int[] count = new int[list.Count];
            for (int i = 0; i < list.Count; ++i) {
                count[i] = common.Value.error_number;
            }

            if (joker) {
                b_joker = a_joker = 1;
            }

            // With two or more picks, the gap between the first two non-joker picks is taken off
            // the downward limit when the first is lower, otherwise off the upward limit. A gap
            // above 1 also uses up the joker on that side.
            if (m_StockNum >= 2) {
                int a = common.Value.error_number;
                int b = common.Value.error_number;
                for (int i = 0; i < m_StockNum; ++i) {
                    if (!m_ThrowCard[i].CARD_INFO.joker) {
                        if (a == common.Value.error_number) {
                            a = i;
                        } else if (b == common.Value.error_number) {
                            b = i;
                            break;
                        }
                    }
                }

                if (b < m_StockNum) {
                    int value = m_ThrowCard[b].CARD_INFO.number - m_ThrowCard[a].CARD_INFO.number;
                    value = Mathf.Abs(value);


                    if (m_ThrowCard[a].CARD_INFO.number < m_ThrowCard[b].CARD_INFO.number) {
                        a_limit -= value;
                        if (value > 1) { a_joker = 0; }
                    } else {
                        b_limit -= value;
                        if (value > 1) { b_joker = 0; }
                    }
                }
            }

            if (joker) {
                // Joker budget for the upward scan.
                check_count = b_joker;
            }

            // pre_numの変位は+だから右に見れば把握できる

            // 次のカードが、前カードから変位5以上だったら、表示しない
            for (int i = list_number + 1; i < list.Count; ++i) {
                // Upward scan. Cards of other marks, and positions not lit at turn start, are
                // passed over; the scan stops at the first card too far in number from the anchor.
                if (b_limit < Mathf.Abs((pre_num = m_ThrowCard[std].CARD_INFO.number - list[i].CARD_INFO.number))) {
                    break;
                }

                if (m_ThrowCard[std].CARD_INFO.mark == list[i].CARD_INFO.mark && m_PlayerCardCheck[i]) {
                    // Distance from the run's current top. Example: anchor 5 with a same-mark 6
                    // then 8 gives 1 (b_count 1), then 2, where the joker bridges 7 and b_count
                    // becomes 3.
                    pre_num = m_ThrowCard[std].CARD_INFO.number + b_count - list[i].CARD_INFO.number;
                    pre_num = Mathf.Abs(pre_num);
                    if (Mathf.Abs(pre_num) > 1) {
                        if (pre_num == 2) {
                            if (check_count > 0) {
                                --check_count;
                                count[count_setback] = i;
                                ++count_setback;
                                b_count += 2;
                            } else {
                                break;
                            }
                        } else {
                            break;
                        }
                    } else if (pre_num == 1) {
                        ++b_count;
                        count[count_setback] = i;
                        ++count_setback;
                    }
                }
            }

            // A held joker adds one more possible card to a run that grew on this side.
            if (b_count > 0 && joker) {
                ++b_count;
            }

            a_count += b_count;
            b_count = 0;

            if (joker) {
                // Joker budget for the downward scan.
                check_count = a_joker;
            }

            // カードが場のカードから見て変位5もしくはクジョーカー使用で6を超えたら表示しない
            for (int i = list_number - 1; i >= 0; --i) {
                // Downward scan with the same rules, measured from the run's current bottom.
                if (a_limit < Mathf.Abs((pre_num = m_ThrowCard[std].CARD_INFO.number - list[i].CARD_INFO.number))) {
                    break;
                }

                if (m_ThrowCard[std].CARD_INFO.mark == list[i].CARD_INFO.mark && m_PlayerCardCheck[i]) {
                    pre_num = m_ThrowCard[std].CARD_INFO.number - b_count - list[i].CARD_INFO.number;
                    pre_num = Mathf.Abs(pre_num);
                    if (Mathf.Abs(pre_num) > 1) {
                        if (pre_num == 2) {
                            if (check_count > 0) {
                                --check_count;
                                count[count_setback] = i;
                                ++count_setback;
                                b_count += 2;
                            } else {
                                break;
                            }
                        } else {
                            break;
                        }
                    } else if (pre_num == 1) {
                        ++b_count;
                        count[count_setback] = i;
                        ++count_setback;
                    }
                }
            }

            if (b_count > 0 && joker) {
                ++b_count;
            }

            a_count += b_count;
            b_count = 0;

            // The run must reach at least two numbers beyond the anchor. Then the anchor and every
            // recorded position still in hand are lit; count fills from the front, so the walk
            // ends at the first unused slot.
            if (a_count >= 2) {
                change[list_number] = true;
                while (count[b_count] != common.Value.error_number) {
                    if (list[count[b_count]].CARD_STATE != Card.STATE.IN_FIELD) {
                        change[count[b_count]] = true;
                    }
                    ++b_count;
                }
            }
        } else {
            // Pick already full: only the picked cards are lit.
            CheckStockToHand(change, list_count, list);
        }
    }

    /// <summary>
    /// 場の手札と一致していたら表示する
    /// </summary>
    /// <param name="change"></param>
    /// <param name="list_num"></param>
    /// <param name="list"></param>
    void CheckStockToHand(bool[] change, int list_num, List<Card> list) {
        for (int i = 0; i < m_StockNum; ++i) {
            for (int j = 0; j < list_num; ++j) {
                // Matched by reference, so each hand position holding a picked card is lit.
                if (m_ThrowCard[i] == list[j]) {
                    change[j] = true;
                }
            }
        }
    }

    /// <summary>
    /// 場のカードと数字が合っているか
    /// </summary>
    /// <param name="number"></param>
    /// <param name="field"></param>
    /// <returns></returns>
    public bool CheckNumber(int number, Rule.Field field) {
        // An empty field accepts any number.
        if (field.prev_card_num <= 0) {
            return true;
        }
        int prev_num = 0;
        int num = 0;
        bool eleven = m_Rule.FIELD_INFO.eleven_back;
        // Under eleven_back both numbers go through InversNumber, and under revolution they go
        // through it again, so with both rules it is applied twice.
        if (eleven) {
            prev_num = common.Mathe.InversNumber(field.prev_number);
            num = common.Mathe.InversNumber(number);
        } else {
            prev_num = field.prev_number;
            num = number;
        }
        if (SingletonBase<CardManager>.instance.GetFieldInfo().revolution) {
            prev_num = common.Mathe.InversNumber(prev_num);
            num = common.Mathe.InversNumber(num);
        }

        // 場の数値が手札より同じか大きかったら
        if (num <= prev_num) {
            // A tie also loses: a field 5 against a card 5 is not playable.
            return false;
        }
        return true;
    }

    /// <summary>
    /// 複数枚を出せる手札にしているか
    /// </summary>
    /// <param name="card"></param>
    /// <param name="cards"></param>
    /// <param name="check_joker"></param>
    /// <param name="prev_num"></param>
    public bool CheckCardNum(Card.CardInfo info, int player_id, int prev_num, bool[] _change, int prev_number, Rule.Field field) {
        int size = m_PlayerCard[player_id].Count;
        int num = 0;

        bool change = false;
        // For a non-joker, lit cards with the same number plus lit jokers are counted, the card
        // itself included. For example, a field of 3 with two lit 7s and a lit joker gives 3,
        // which is enough.
        if (!info.joker) {
            for (int i = 0; i < size; ++i) {
                if (_change[i]) { // カードが見えていたら

                    // ジョーカーが持つ数字も同じならチェック
                    if (info.number == m_PlayerCard[player_id][i].CARD_INFO.number ||
                        m_PlayerCard[player_id][i].CARD_INFO.joker) {
                        ++num;
                    }
                }
            }

            if (num >= prev_num) {
                change = true;
            }
        } else { // ジョーカー

            bool joker_change = false;
            // A joker may answer only within a limit on prev_number. With neither revolution nor
            // eleven_back, prev_number must be 12 or less. With only one of them it must be 0 or
            // more, and with both, 12 or less.
            int check_num = 12;
            if (field.revolution) {

                check_num = 0;
                if (field.eleven_back) {
                    check_num = 12;
                    if (prev_number <= check_num) {
                        joker_change = true;
                    }
                } else {
                    if (prev_number >= check_num) {
                        joker_change = true;
                    }
                }
            } else {

                if (field.eleven_back) {
                    check_num = 0;
                    if (prev_number >= check_num) {
                        joker_change = true;
                    }
                } else {
                    if (prev_number <= check_num) {
                        joker_change = true;
                    }
                }
            }

            if (!joker_change) {
                change = false;
            } else {
                // ジョーカー使用
                if (prev_num >= 2) {
                    // Equal-number pairs (i, j) are counted with i == j included, so each lit
                    // non-joker position counts at least once. prev_num - 1 hits suffice, so a
                    // field pair needs one lit non-joker card.
                    for (int i = 0; i < size; ++i) {
                        for (int j = 0; j < size; ++j) {
                            // まず数値が被っているか
                            // 真(カードの数字が一致 && Changeのフラグが立っている && ジョーカーではない)
                            if (m_PlayerCard[player_id][i].CARD_INFO.number == m_PlayerCard[player_id][j].CARD_INFO.number &&
                                _change[i] && !m_PlayerCard[player_id][i].CARD_INFO.joker) {
                                ++num;

                                if (num >= prev_num - 1) {
                                    change = true;
                                    break;
                                }
                            }
                        }
                    }
                } else if (prev_num < 2) {
                    // A joker that passed the limit can always answer a single card.
                    change = true;
                }
            }
        }
        return change;
    }
    /// <summary>
    /// 階段カードを出せるか
    /// </summary>
    /// <param name="field"></param>
    /// <param name="_change"></param>
    /// <param name="card"></param>
    /// <param name="pre_system"></param>
    public void CheckChainNumber(bool[] change, Card card, int list_number, bool joker, bool[] sub_change) {
        // Looks upward from list_number for a same-mark run of lit cards still in hand. When joker
        // is true it may bridge one gap of two. If the run is long enough, its members are marked
        // in sub_change.
        int size = m_PlayerCard[card.CARD_INFO.player].Count;
        int[] count = new int[size]; // 番号保持
        int count_setback = 1; // Countの添字

        // 99で初期化
        for (int i = 0; i < size; ++i) {
            count[i] = common.Value.error_number;
        }
        // count collects run members in ascending hand position, starting with the seed.
        count[0] = list_number;
        int pre_num = 0;
        int joker_count = 0;
        int use_joker = 0;

        if (joker) { ++use_joker; }

        common.Value.MARK type = card.CARD_INFO.mark;
        for (int i = list_number + 1; i < size; ++i) {
            // Cards of other marks, played cards and unlit cards are skipped rather than ending
            // the run. A same-mark card more than one step past the run's top ends it, unless the
            // joker bridges a gap of exactly two.
            if (m_PlayerCard[card.CARD_INFO.player][i].CARD_STATE != Card.STATE.IN_FIELD &&
                type == m_PlayerCard[card.CARD_INFO.player][i].CARD_INFO.mark &&
                change[i]) {
                // joker_count is how far the run already reaches above the seed's number. For
                // example, seed 4, then 5 gives 1, then 7 with the joker gives 3.
                pre_num = card.CARD_INFO.number + joker_count - m_PlayerCard[card.CARD_INFO.player][i].CARD_INFO.number;
                pre_num = Mathf.Abs(pre_num);
                if (Mathf.Abs(pre_num) > 1) {
                    if (pre_num == 2) {
                        if (use_joker > 0) {
                            --use_joker;
                            count[count_setback] = i;
                            ++count_setback;
                            joker_count += 2;
                        } else { break; }
                    } else { break; }
                } else if (pre_num == 1) {
                    ++joker_count;
                    count[count_setback] = i;
                    ++count_setback;
                }
            }
        }

        // An unspent joker can extend the run by one more card.
        if (use_joker > 0) {
            ++joker_count;
        }

        // Needs at least two steps beyond the seed and at least the field count minus one. For
        // example, 4, 5, 6 gives 2 and answers fields of up to 3 cards.
        if (joker_count >= 2 && SingletonBase<CardManager>.instance.GetFieldInfo().prev_card_num - 1 <= joker_count) {
            count_setback = 0;
            // count is ascending, so a single pass over the positions marks each member in turn.
            for (int i = 0; i < size; ++i) {
                if (i == count[count_setback]) {
                    sub_change[i] = true;
                    ++count_setback;
                }
            }

            // The joker at the last position is marked together with the run.
            if (joker) {
                sub_change[size - 1] = true;
            }
        }
    }

    /// <summary>
    /// 場のカードと数字のマークが合っているかチェック
    /// </summary>
    /// <param name="mark"></param>
    /// <param name="field"></param>
    /// <returns></returns> 一致ならtrue
    private bool CheckCardMark(common.Value.MARK mark, Rule.Field field) {
        if (field.prev_mark[0] == common.Value.MARK.NONE) { return true; } // ジョーカー出ていたら見れるじゃん
        // Example: on a pair of hearts and spades, a hearts card passes and a clubs card does not.
        // field.prev_mark must hold at least prev_card_num entries.
        int num = field.prev_card_num;
        common.Value.MARK[] prev_mark = new common.Value.MARK[num];
        for (int i = 0; i < num; ++i) { // 場のカードの色を捕獲
            prev_mark[i] = field.prev_mark[i];
        }
        for (int i = 0; i < num; ++i) { // 場のマークに合致
            if (mark == prev_mark[i]) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// スローするカードにジョーカーがあるか
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public void FindHandJoker(ref int joker_number, ref bool hand_joker) {
        if (m_StockNum <= 0) {
            return;
        }

        // Adds the number of picks before the first joker to joker_number. From a caller's 0 it
        // ends as that joker's index, or as m_StockNum when no joker was picked. hand_joker is
        // only ever set to true here.
        int index = 0;
        while (index < m_StockNum) {
            if (m_ThrowCard[index].CARD_INFO.joker) {
                hand_joker = true;
                break;
            }
            ++index;
            ++joker_number;
        }
    }

    /// <summary>
    /// プレイヤー指定で探索
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public void FindJoker(ref int joker_number, ref bool joker, int plyaer_id) {
        FindJoker(ref joker_number, ref joker, m_PlayerCard[plyaer_id]);
    }

    /// <summary>
    /// ジョーカー探して場所を返す
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public void FindJoker(ref int joker_number, ref bool joker, List<Card> list) {
        // An empty list leaves both outputs untouched.
        if (list.Count <= 0) {
            return;
        }

        // Only the last card is examined, which relies on the hand order putting the joker last.
        // joker is never cleared here, so a caller passing true also gets the last index.
        if (list[list.Count - 1].CARD_INFO.joker) {
            joker = true;
        }
        if (joker) {
            joker_number = list.Count - 1;
        } else {
            joker_number = common.Value.error_number;
        }
    }

    /// <summary>
    /// 選ばれたカード設定
    /// </summary>
    /// <param name="player_id"></param>
    public void SelectCard(int player_id) {
        int num = m_Rule.FIELD_INFO.prev_card_num;
        if (num <= 0) { // カードが場にないときは選択ではない
            return;
        }

        // WAIT cards join the pick as SELECT2 until the pick matches the field count; any further
        // WAIT cards are made unselectable and faded.
        foreach (var card in m_PlayerCard[player_id]) {
            if (card.CARD_STATE == Card.STATE.WAIT) {
                if (m_StockNum < num) {
                    card.Select(Card.STATE.SELECT2);
                    m_ThrowCard[m_StockNum] = card;
                    ++m_StockNum;
                } else {
                    // 最終的にSELECTに飛んでくる
                    // それと同時にカード選択できない処理に入る
                    card.SetSelectFlag(false);
                    card.StartFade(false);
                }
            }
        }
    }

    /// <summary>
    /// 見える状態から出せる状態に切り替え
    /// </summary>
    /// <param name="feladenableg"></param> 出せるか出せないか
    /// <param name="player"></param> プレイヤーの番号
    private void ChangeCardFade(bool[] flag, int player) {
        // flag needs an entry for every hand position.
        for (int i = 0; i < m_PlayerCard[player].Count; ++i) {
            m_PlayerCard[player][i].SetSelectFlag(flag[i]);
            m_PlayerCard[player][i].StartFade(flag[i]);
        }
    }

    private void ChangeCardFade(List<bool> flag, int player) {
        // List overload, used with m_PlayerCardCheck; same per-position rule.
        for (int i = 0; i < m_PlayerCard[player].Count; ++i) {
            m_PlayerCard[player][i].SetSelectFlag(flag[i]);
            m_PlayerCard[player][i].StartFade(flag[i]);
        }
    }

    public void StockHand(Card obj) {
        // Appends after the last pick; the array holds _max_hand_num entries.
        m_ThrowCard[m_StockNum] = obj;
        ++m_StockNum;
    }

    public void MoveUpdate(Card obj, Vector2 pos) {
        // Every other picked card is moved to pos, so the whole pick follows the dragged card.
        for (int i = 0; i < m_StockNum; ++i) {
            if (obj != m_ThrowCard[i]) {
                m_ThrowCard[i].SetPosition(new Vector3(pos.x, pos.y, 0.0f));
            }
        }
    }

    /// <summary>
    /// 選ばれたカードがお互いを追いかけているか判定
    /// </summary>
    /// <returns></returns> 出せるか出せないか
    public bool CheckSelectMove() {
        bool flag = false;
        // True as soon as any picked card reports SELECT_MOVE.
        for (int i = 0; i < m_StockNum; ++i) {
            if (m_ThrowCard[i].SELECT_MOVE) {
                flag = true;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// 親オブジェクト、並び順の設定
    /// </summary>
    /// <param name="obj"></param>
    public void SetParents(Card obj) {
        int[] list = new int[m_StockNum];
        // Picks are ordered by hand index, and std is obj's place in that order.
        SortIndexArray(list);
        int std = 0;
        for (; std < m_StockNum; ++std) {
            if (obj.CARD_INFO.index == list[std]) { break; }
        }
        Vector3 pos;
        for (int i = 0; i < m_StockNum; ++i) {
            for (int j = 0; j < m_StockNum; ++j) {
                if (list[i] == m_ThrowCard[j].CARD_INFO.index) {
                    // Running tweens on the card are stopped before the new move starts.
                    iTween.Stop(m_ThrowCard[j].gameObject);
                    m_ThrowCard[j].transform.SetParent(m_ParentsTransform[(int)PARENTS.THROW]);
                    // Offsets step _space away from obj on each side. For example, picked indexes
                    // 2, 4 and 7 with obj at 4 give -30, 0 and +30 for a _space of 30.
                    pos = new Vector3(_space, 0.0f, 0.0f) * (i - std);
                    m_ThrowCard[j].MoveStart(pos); // 上げる時のトランスファ/移動を変える
                    m_ThrowCard[j].SetPosition(obj.RECT.localPosition);
                    break;
                }
            }
        }
    }

    // 場に持ってきたカードの情報をリセット
    public void ResetHandInfo() {
        if (m_StockNum <= 0) { return; }
        // Only the references are cleared; the cards themselves are not moved or reset.
        for (int i = 0; i < m_StockNum; ++i) {
            m_ThrowCard[i] = null;
        }
        m_StockNum = 0;
    }

    /// <summary>
    /// 整列位置やその他リセット
    /// </summary>
    /// <param name="player"></param>
    public void ResetSelectHand(Card card) {
        if (m_StockNum <= 0) { return; }
        // Drops card from the pick and closes the gap: picks A, B, C minus A become B, C, with the
        // count at 2. If card is not among the picks, nothing shifts but the count still drops by
        // one.
        int idx = 0;

        for (; idx < m_StockNum; ++idx) {
            if (card == m_ThrowCard[idx]) {
                m_ThrowCard[idx] = null;
                break;
            }
        }
        // 並び替え
        for (int i = idx; i < m_StockNum; ++i) { // リストをずらす基準点
            m_ThrowCard[i] = null;
            if (m_StockNum > 0) {
                for (; i < m_StockNum - 1; ++i) { // 終点はStockNUmから一つ引いた数があっているか確認
                    if (m_ThrowCard[i + 1] != null) {
                        m_ThrowCard[i] = m_ThrowCard[i + 1];
                        m_ThrowCard[i + 1] = null;
                    }
                }
            }
        }

        --m_StockNum;

        // Fewer than three picks cannot form a run.
        if (m_StockNum < 3) {
            m_ChainFlag = false;
        }
    }

    /// <summary>
    /// プレイヤーのカード状態がSELECTになっていたらSELECT2に設定
    /// </summary>
    /// <param name="player_id"></param>
    public void SelectToSelect2(int player_id) {
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (m_PlayerCard[player_id][i].CARD_STATE == Card.STATE.SELECT) {
                m_PlayerCard[player_id][i].CARD_STATE = Card.STATE.SELECT2;
            }
        }
    }
    // 捨てるカードを手札に戻す
    public void ReturnHand() {
        if (m_StockNum <= 0) { return; }
        /* インデックスで並び替える
         捨てるカードは、並んでいるか分からない
         途中虫食い状態になっていたりする
         捨てるカードのインデックスの番号で並び替えるのは、MoveUpdateを行う時に
         手札の並びを基準に直前にずらされたカードから行っている*/
        int[] list = new int[m_StockNum];
        SortIndexArray(list);
        // The owner is read from the first pick before the slots are cleared below.
        int player = m_ThrowCard[0].CARD_INFO.player;

        for (int i = 0; i < m_StockNum; ++i) {
            for (int j = 0; j < m_StockNum; ++j) {
                if (m_ThrowCard[j] && list[i] == m_ThrowCard[j].CARD_INFO.index) {
                    m_ThrowCard[j].ReturnHand(true, true);
                    m_ThrowCard[j] = null;
                }
            }
        }
        // The count is zeroed before ResetHandCheck, so that call takes its empty-pick branch and
        // restores the turn-start flags.
        m_StockNum = 0;
        m_ChainFlag = false;
        SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.THROW, false);
        SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.CANCEL, false);
        ResetHandCheck(player);
    }

    // カードを表にして捨てる
    public void ReverseCard() {
        for (int i = 0; i < m_StockNum; ++i) {
            m_ThrowCard[i].ReverceIndex(false);
        }
    }

    // プレイヤーのカード
    public void ThrowCard() {
        // Plays made this way go through CheckCardThrow first.
        CpuThrowCard(true);
    }

    /// <summary>
    /// CPUの捨てるカード処理
    /// </summary>
    public void CpuThrowCard(bool falg) {

        // 場にカードを持ってきていなかったら返す
        if (m_StockNum <= 0) { return; }

        // 場と捨てるカードの数が合わないときは返すかフラグ(あえて入力を行わせない)
        if (falg) {
            // With falg false the pick is played without running CheckCardThrow.
            if (!CheckCardThrow()) { return; }
        }

        // プレイヤーのときは押せないようにする
        if (MainScene.m_TurnNumber <= 0) {
            SingletonBase<GameUIManager>.instance.MovePauseButton(false);
            SingletonBase<GameUIManager>.instance.SetIconMove(false);
            SingletonBase<CardManager>.instance.SetCardTouch(false);
        }

        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)) {
            Core.Sound.SoundManager.instance.PlaySE(Core.Sound.SoundTable.eSE.ThrowCard);
        }

        // パスカウントをリセット
        SingletonBase<GameUIManager>.instance.Resetpass();

        // プレイヤー数チェック
        SingletonBase<GameUIManager>.instance.CheckPlayerNum();

        // 次のターンの人に枠に色を付ける
        if (m_ThrowCard[0].CARD_INFO.player <= 0) {
            // Status frames 0 to 2: a play by player 0 clears all three, and a play by player p
            // lights frame p - 1, so player 2 lights frame 1.
            for (int i = 0; i < 3; ++i) {
                SingletonBase<GameUIManager>.instance.ChangeStatusColor(i, false);
            }
        } else {
            for (int i = 0; i < 3; ++i) {
                if (m_ThrowCard[0].CARD_INFO.player - 1 == i) {
                    SingletonBase<GameUIManager>.instance.ChangeStatusColor(i, true);
                } else {
                    SingletonBase<GameUIManager>.instance.ChangeStatusColor(i, false);
                }
            }
        }

        // ジョーカー情報設定
        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.JOKER) && !m_ChainFlag) {
            // Outside run mode, picked jokers get their mark and number now; in run mode
            // ChangeJoker would leave them as they are.
            for (int i = 0; i < m_StockNum; ++i) {
                if (m_ThrowCard[i].CARD_INFO.joker) {
                    ChangeJoker(m_ThrowCard[i], true);
                }
            }
        }

        // スぺ3返し属性設定
        if (m_TrushNum > 0 &&
            m_ThrowCard[0].CARD_INFO.number == 0 &&
            m_ThrowCard[0].CARD_INFO.mark == common.Value.MARK.SPADE &&
            m_TrushCard[m_TrushNum - 1].CARD_INFO.joker) {
            // A spade 3 on a joker sets return_spade3 and eight_cut and shows the cut-in. The
            // message state follows only on a CPU turn, while the player has not cleared, and when
            // CreateMessage returns true.
            m_Rule.FIELD_INFO.return_spade3 = true;
            m_Rule.FIELD_INFO.eight_cut = true;
            SingletonBase<EffectManager>.instance.CreateEffect(EffectManager.CUT_IN.SPADE3);
            if (!SingletonBase<GameManager>.instance.PLAYER_CLEAR &&
    MainScene.m_TurnNumber > 0 &&
    SingletonBase<EffectManager>.instance.CreateMessage(Message.MessageText.STATUS_PATTERN.EXTRA, MainScene.m_Player[MainScene.m_TurnNumber].PLAYER_INFO.character_id, false)) {
                MainScene.m_GameState = MainScene.GAME_STATE.MESSAGE;
                MainScene.m_NextState = MainScene.GAME_STATE.EFFECT;
            }
        }

        // バースト属性の移動
        m_Rule.FieldUpdate(m_ThrowCard);

        // 整列前プレイヤー番号獲得
        int pre_player = m_ThrowCard[0].CARD_INFO.player;

        // Sorted numbers of the picks; SetThrowMove lays the cards out in this order.
        int[] list = new int[m_StockNum];
        for (int i = 0; i < m_StockNum; ++i) {
            list[i] = m_ThrowCard[i].CARD_INFO.number;
        }
        // 並び替え
        common.Mathe.BubbleSort(list);

        for (int i = 0; i < m_StockNum; ++i) {
            m_ThrowCard[i].transform.SetParent(m_ParentsTransform[(int)PARENTS.THROW]);
        }

        // 捨てるカードを整列する

        SetThrowMove(list, m_ThrowCard[0].CARD_INFO.player);

        // 現在まで捨てたカードの色をゆっくり灰色にしていく
        for (int i = 0; i < m_TrushNum; ++i) {
            // Only earlier plays are greyed: m_TrushNum still excludes this play, although
            // SetThrowMove has already added it to the list.
            m_TrushCard[i].ChangeTrushColor();
        }

        m_TrushNum += m_StockNum;

        // 手札リストに並び替え
        IndexUpdate(pre_player, false);
        // IndexUpdate renumbers the remaining hand without moving it, and SortRestCard then
        // animates the new fan.
        SortRestCard(pre_player);
        m_StockNum = 0;
        m_ChainFlag = false;
    }

    public void CheckJekor() {
        int joker_num = 0;
        bool joker = false;

        FindJoker(ref joker_num, ref joker, MainScene.m_TurnNumber);

        if (!joker) { return; }
    }

    // 捨てるカードを整列する
    private void SetThrowMove(int[] array, int player_id) {
        // 整列位置設定
        Vector3 parent_angle = m_ThrowCard[0].RECT.parent.transform.eulerAngles;
        // Positions are computed relative to the first pick's parent rotation.
        Vector2[] ipos = new Vector2[m_StockNum];    // 移動位置を事前に計算
        Vector2 pos = Vector2.zero;
        float x = 0.0f;
        float y = 0.0f;

        // 計算
        for (int i = 0; i < m_StockNum; ++i) {
            ipos[i] = new Vector2(_throw_pos.x, _throw_pos.y);
            x = Random.Range(_throw_space_x * 0.5f, _throw_space_x + _throw_space_x * 0.5f);
            y = Random.Range(_throw_space_y * 0.5f, _throw_space_y + _throw_space_y * 0.5f);
            // Each card's step is random between 0.5 and 1.5 times the spacing, and the start is
            // centred by half the spacing per extra card. With 3 picks and spacing 40, the start
            // is -40 on each axis and the third card lands between 0 and 80.
            pos = new Vector2((m_StockNum - 1) * -_throw_space_x * 0.5f + i * x, (m_StockNum - 1) * -_throw_space_y * 0.5f + i * y);
            // The offset turns with the parent and is then added to _throw_pos.
            ipos[i] += common.Mathe.GetRoatationPosition(pos, parent_angle.z);
        }

        // 位置設定
        for (int i = 0; i < m_StockNum; ++i) {
            for (int j = 0; j < m_StockNum; ++j) {
                // Cards are matched to the sorted numbers, equal numbers in pick order, and a
                // matched slot is nulled so it is not used twice. Each card joins m_TrushCard in
                // sorted order.
                if (m_ThrowCard[j] && array[i] == m_ThrowCard[j].CARD_INFO.number) {
                    m_ThrowCard[j].SetTrushState(Card.STATE.THROW);
                    m_TrushCard.Add(m_ThrowCard[j]);
                    // The state was just set by SetTrushState(THROW), so this check only skips
                    // cards whose state is IN_FIELD after that call.
                    if (m_ThrowCard[j].CARD_STATE != Card.STATE.IN_FIELD) {
                        StartCoroutine(m_ThrowCard[j].MovePlayerHand(ipos[i]));
                    }

                    m_ThrowCard[j] = null;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// ジョーカーの変更
    /// </summary>
    /// <param name="card"></param>
    /// <param name="flag"></param>
    public void ChangeJoker(Card card, bool flag) {
        // flag false resets a joker to mark NONE and number 13; flag true assigns a value only
        // outside run mode.
        if (flag) {
            if (!m_ChainFlag) {
                if (m_StockNum <= 1) {
                    // A lone joker copies the field's first mark. Its number goes through
                    // InversNumber once for eleven_back and once more for revolution.
                    card.CARD_INFO.mark = m_Rule.FIELD_INFO.prev_mark[0];
                    if (m_Rule.FIELD_INFO.eleven_back) {
                        card.CARD_INFO.number = common.Mathe.InversNumber(card.CARD_INFO.number);
                    }
                    if (m_Rule.FIELD_INFO.revolution) {
                        card.CARD_INFO.number = common.Mathe.InversNumber(card.CARD_INFO.number);
                    }
                } else {
                    if (m_Rule.FIELD_INFO.sibari) {
                        // Under a lock, field marks are counted against the marks of the non-joker
                        // picks, and the joker takes a field mark the picks do not yet cover; the
                        // highest such mark value wins. For example, field hearts and spades with
                        // picks hearts plus joker makes the joker spades.
                        int[] mark = new int[4];
                        int[] num = new int[4];

                        for (int i = 0; i < m_Rule.FIELD_INFO.prev_card_num; ++i) {
                            ++mark[(int)m_Rule.FIELD_INFO.prev_mark[i]];

                            if (!m_ThrowCard[i].CARD_INFO.joker) {
                                ++num[(int)m_ThrowCard[i].CARD_INFO.mark];
                            }
                        }

                        for (int i = 0; i < 4; ++i) {
                            if (mark[i] > 0 && mark[i] != 5 && mark[i] != num[i]) {
                                card.CARD_INFO.mark = (common.Value.MARK)i;
                            }
                        }
                    } else {
                        card.CARD_INFO.mark = common.Value.MARK.DAIA;
                    }
                    // The joker then takes the number of the first non-joker pick, which makes a
                    // same-number set.
                    for (int i = 0; i < m_StockNum; ++i) {
                        if (!m_ThrowCard[i].CARD_INFO.joker) {
                            card.CARD_INFO.number = m_ThrowCard[i].CARD_INFO.number;
                            break;
                        }
                    }
                }

                // DAIA is the fallback when no mark was assigned.
                if (card.CARD_INFO.mark == common.Value.MARK.NONE) {
                    card.CARD_INFO.mark = common.Value.MARK.DAIA;
                }
            }
        } else {
            card.CARD_INFO.mark = common.Value.MARK.NONE;
            card.CARD_INFO.number = 13;
        }
    }

    /// <summary>
    /// 場にカードを出しに入ったときに条件を満たしているか
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    public bool CheckCardThrow() {

        // 場にカードを持ってきていないとき
        if (m_StockNum <= 0) { return false; }

        // 都落ち
        if (!CheckTaboo()) { return false; }

        // 場に出す枚数が違っていたら
        if (!CheckCardNum()) { return false; }

        int joker_num = 0;
        bool throw_joker = false;
        FindHandJoker(ref joker_num, ref throw_joker);

        // Run mode with two picks: two different numbers are refused, because CheckChain needs
        // three. A picked joker instead copies the other pick's number, forming a pair.
        if (m_ChainFlag) {  // 階段状態だったら
            if (m_StockNum <= 2) {
                if (!throw_joker) {
                    if (m_ThrowCard[0].CARD_INFO.number != m_ThrowCard[1].CARD_INFO.number && !CheckChain()) {
                        return false;
                    }
                } else {
                    int number = 0;
                    for (int i = 0; i < m_StockNum; ++i) {
                        if (i != joker_num) {
                            number = m_ThrowCard[i].CARD_INFO.number;
                            break;
                        }
                    }
                    m_ThrowCard[joker_num].CARD_INFO.number = number;
                }
            } else {
                // 2枚以下じゃなくかつジョーカーなしのならば階段処理に移行する
                if (m_ThrowCard[0].CARD_INFO.number != m_ThrowCard[1].CARD_INFO.number && !CheckChain()) {
                    return false;
                }
            }
        } else {
            // A lone joker outside run mode gets number 13.
            if (throw_joker && m_StockNum == 1) {
                m_ThrowCard[0].CARD_INFO.number = 13;
            }
        }

        return true;
    }

    /// <summary>
    /// 捨てるカードが置いてある場の枚数と一致しているか
    /// </summary>
    /// <param name="field"></param>
    /// <param name="card"></param>
    public bool CheckCardNum() {
        if (m_Rule.FIELD_INFO.prev_card_num > 0 && m_Rule.FIELD_INFO.prev_card_num != m_StockNum) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 都落ち
    /// </summary>
    /// <param name="card"></param>
    /// <param name="player_id"></param>
    /// <param name="eight_cut"></param>
    public bool CheckTaboo() {
        if (m_StockNum <= 0) { return true; }
        int rest_num = 0;
        int taboo_num = 0;

        int pre_number = 0;
        int number = 0;
        int player_id = 0;
        // The owner is taken from the last non-null pick.
        for (int i = 0; i < m_StockNum; ++i) {
            if (m_ThrowCard[i]) {
                player_id = m_ThrowCard[i].CARD_INFO.player;
            }
        }

        bool revo = false;
        // With the REVOLUTION rule on, a play of four or more picks counts as flipping the order
        // for the check below.
        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.REVOLUTION)) {
            if (m_StockNum > 3) {
                revo = true;
            }
        }

        // rest_num counts cards that would be left in hand after this play.
        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD &&
                m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.SELECT &&
                m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.SELECT2 &&
                m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.MOVE) {
                ++rest_num;
            }
        }

        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {
            if (m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD &&
                m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.SELECT &&
                m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.SELECT2 &&
                m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.MOVE) {

                if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.EIGHT_CUT) &&
                    m_PlayerCard[player_id][i].CARD_INFO.number == common.Value.taboo_eight) { // 八切属性で手持ちの数が5のカードがあったらカウント
                    ++taboo_num;
                    continue;
                }

                number = m_PlayerCard[player_id][i].CARD_INFO.number;
                // pre_number starts at taboo_max and becomes |taboo_max - taboo_max| = 0 once for
                // revo and once more for a field revolution. With both, it returns to |0 -
                // taboo_max| = taboo_max.
                pre_number = common.Value.taboo_max;
                if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.REVOLUTION)) {
                    if (revo) {
                        pre_number -= common.Value.taboo_max;
                        pre_number = Mathf.Abs(pre_number);
                    }

                    if (m_Rule.FIELD_INFO.revolution) { // ワン上がり
                        pre_number -= common.Value.taboo_max;
                        pre_number = Mathf.Abs(pre_number);
                    }
                }

                if (number == pre_number) {
                    // カード番号が2ならカウント
                    ++taboo_num;
                } else if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.JOKER) && m_PlayerCard[player_id][i].CARD_INFO.joker) {
                    ++taboo_num;
                }
            }
        }

        // If every remaining card is forbidden, the play is refused and the warning shown. If
        // nothing would remain, this play is the last, and each pick is checked instead.
        if (rest_num == taboo_num && rest_num > 0) { // 都落ち

            SetTabooMessage(true);
            return false;
        } else if (rest_num <= 0) {
            for (int i = 0; i < m_StockNum; ++i) {

                if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.EIGHT_CUT) &&
                    m_ThrowCard[i].CARD_INFO.number == common.Value.taboo_eight) { // 八切属性で手持ちの数が5のカードがあったらカウント
                    ++taboo_num;
                    SetTabooMessage(true);
                    return false;
                }

                number = m_ThrowCard[i].CARD_INFO.number;
                pre_number = common.Value.taboo_max;
                // Here only a field revolution switches the number to 0; revo is not applied.
                if (m_Rule.FIELD_INFO.revolution) { // ワン上がり
                    pre_number -= common.Value.taboo_max;
                    pre_number = Mathf.Abs(pre_number);
                }

                if (number == pre_number) {
                    // カード番号が2ならカウント
                    ++taboo_num;
                    SetTabooMessage(true);
                    return false;
                }

                if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.JOKER) && m_ThrowCard[i].CARD_INFO.joker) {
                    ++taboo_num;
                    SetTabooMessage(true);
                    return false;
                }
            }
        }
        // Legal play: the warning is hidden.
        SetTabooMessage(false);
        return true;
    }

    /// <summary>
    /// 都落ちの演出
    /// </summary>
    /// <param name="flag"></param>
    private void SetTabooMessage(bool flag) {
        // Only the player's turn (m_TurnNumber 0 or less) touches the warning, and only when its
        // state actually changes.
        if (MainScene.m_TurnNumber > 0) {
            return;
        }
        if (SingletonBase<EffectManager>.instance.GetTabooMessageActive() == flag) {
            return;
        }

        SingletonBase<EffectManager>.instance.SetTabooMessageActive(flag);
    }

    /// <summary>
    /// 階段を作るにあたって余計なカードが混じっていないか
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    public bool CheckChainNumber() {
        // False outside run mode; true with no picks, or when any pick differs in number from the
        // first.
        if (!m_ChainFlag) {
            return false;
        }
        if (m_StockNum <= 0) {
            return true;
        }
        int num = m_ThrowCard[0].CARD_INFO.number;
        for (int i = 0; i < m_StockNum; ++i) {
            if (m_ThrowCard[i].CARD_INFO.number != num) {
                return true;
            }
        }

        return false;
    }

    public bool CheckChain() {
        // Fewer than three picks never form a run.
        if (m_StockNum < 3) { return false; }
        int num = 0;
        int[] list = new int[m_StockNum];
        for (int i = 0; i < m_StockNum; ++i) {
            list[i] = m_ThrowCard[i].CARD_INFO.number;
        }
        common.Mathe.BubbleSort(list, m_Rule.FIELD_INFO.eleven_back);
        // After sorting, neighbours must differ by exactly 1 in either direction: 7, 5, 6 passes
        // and 5, 5, 6 fails on the 0 gap. Picked jokers take part with whatever number they hold.
        for (int i = 0; i < m_StockNum - 1; ++i) {
            num = list[i] - list[i + 1];
            num = Mathf.Abs(num);
            if (num != 1) {
                return false;
            }
        }

        return true;
    }

    public bool CheckRevolution() {
        // True only when the REVOLUTION rule is on and the field is currently revolved.
        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.REVOLUTION) && SingletonBase<CardManager>.instance.GetFieldInfo().revolution) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 場に捨てる処理
    /// </summary>
    public void TrushField() {
        // Places the pick straight onto the field as IN_FIELD under the FIELD parent, without
        // starting any move coroutine; ChangeJoker itself skips run mode.
        if (SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.JOKER)) {
            for (int i = 0; i < m_StockNum; ++i) {
                if (m_ThrowCard[i].CARD_INFO.joker) {
                    ChangeJoker(m_ThrowCard[i], true);
                }
            }
        }

        // スぺ3返し属性設定
        if (m_TrushNum > 0 &&
            m_ThrowCard[0].CARD_INFO.number == 0 &&
            m_ThrowCard[0].CARD_INFO.mark == common.Value.MARK.SPADE &&
            m_TrushCard[m_TrushNum - 1].CARD_INFO.joker) {
            m_Rule.FIELD_INFO.return_spade3 = true;
            m_Rule.FIELD_INFO.eight_cut = true;
            SingletonBase<EffectManager>.instance.CreateEffect(EffectManager.CUT_IN.SPADE3);
            // Unlike CpuThrowCard, the message and state change happen on every turn here.
            SingletonBase<EffectManager>.instance.CreateMessage(Message.MessageText.STATUS_PATTERN.EXTRA, MainScene.m_Player[MainScene.m_TurnNumber].PLAYER_INFO.character_id, false);
            MainScene.m_GameState = MainScene.GAME_STATE.MESSAGE;
            MainScene.m_NextState = MainScene.GAME_STATE.EFFECT;
        }

        // バースト属性の移動
        m_Rule.FieldUpdate(m_ThrowCard);

        // 整列前プレイヤー番号獲得
        int pre_player = m_ThrowCard[0].CARD_INFO.player;

        int[] list = new int[m_StockNum];
        for (int i = 0; i < m_StockNum; ++i) {
            list[i] = m_ThrowCard[i].CARD_INFO.number;
        }
        // 並び替え
        common.Mathe.BubbleSort(list, m_Rule.FIELD_INFO.eleven_back);

        for (int i = 0; i < m_StockNum; ++i) {
            for (int j = 0; j < m_StockNum; ++j) {
                // There is no break after a match: all picks sharing a number are taken at that
                // number's first entry, and later equal entries find only nulled slots.
                if (m_ThrowCard[j] && list[i] == m_ThrowCard[j].CARD_INFO.number) {
                    m_ThrowCard[j].SetTrushState(Card.STATE.IN_FIELD);
                    m_ThrowCard[j].transform.SetParent(m_ParentsTransform[(int)PARENTS.FIELD]);
                    m_TrushCard.Add(m_ThrowCard[j]);
                    m_ThrowCard[j] = null;
                }
            }
        }

        // 現在まで捨てたカードの色をゆっくり灰色にしていく
        for (int i = 0; i < m_TrushNum; ++i) {
            m_TrushCard[i].ChangeTrushColor();
        }

        m_TrushNum += m_StockNum;

        // 手札リストに並び替え
        IndexUpdate(pre_player, false);
        m_StockNum = 0;

        if (MainScene.m_TurnNumber <= 0) {
            SingletonBase<CardManager>.instance.SetCardTouch(false);
        }
    }

    public void ResetTrsuhCard() {
        // Destroys every field card object and empties the list; m_TrushNum is left as it is.
        foreach (Card card in m_TrushCard) {
            DestroyObject(card.gameObject);
        }
        m_TrushCard.Clear();
    }

    // インデックスで並び替え
    private void SortIndexArray(int[] array) {
        // array needs at least m_StockNum slots; it receives the picks' hand indexes, sorted.
        if (m_StockNum <= 0) { return; }
        for (int i = 0; i < m_StockNum; ++i) { // 格納
            array[i] = m_ThrowCard[i].CARD_INFO.index;
        }

        common.Mathe.BubbleSort(array);
    }
    public void IndexUpdate(int player_id, bool check) {
        // Numbers the cards still in hand 0, 1, 2 and so on in list order, skipping played cards,
        // and sets their sibling order to match. With check, it also sets the deal layout.
        int idx = 0;

        // The angle step counts the whole list, played cards included: 30 with 10 cards gives 6
        // degrees.
        float angle_step = _sort_move_angle * 2 / m_PlayerCard[player_id].Count;

        for (int i = 0; i < m_PlayerCard[player_id].Count; ++i) {

            // 場にカードがないとき順番を設定
            if (m_PlayerCard[player_id][i].CARD_STATE != Card.STATE.IN_FIELD) {
                m_PlayerCard[player_id][i].CARD_INFO.index = idx;
                m_PlayerCard[player_id][i].transform.SetSiblingIndex(idx);
                if (check) {
                    // Positions, delays and angles use the list position i, not the renumbered
                    // idx.
                    m_PlayerCard[player_id][i].DROW_POSITION = new Vector3(m_StdX, 0.0f, 0.0f);
                    m_PlayerCard[player_id][i].END_POSITION = new Vector3(m_StdX + m_CardSpace * i, 0.0f, 0.0f);
                    m_PlayerCard[player_id][i].WAIT_FRAME = (i) / _card_wait_demical;
                    m_PlayerCard[player_id][i].CARD_ANGLE = angle_step * i;
                }

                ++idx;
            }
        }
    }

    /// <summary>
    /// 生成時処理
    /// </summary>
    protected override void Initialize() {
        // Counts and flags start empty; m_PlayerCardCheck stays null until ResetCardCheckFlag
        // allocates it.
        m_StockNum = 0;
        m_TrushNum = 0;
        m_MaxHand = _max_hand_num;

        m_PrevTouchPosition = Vector2.zero;    //前回タッチポジション
        m_CheckFlag = true;
        m_ChainFlag = false;
        m_PlayerTouch = false;

        m_PlayerCardCheck = null;
        m_FirstSelectCard = null;

        // The pick array is sized for the largest possible play.
        m_ThrowCard = new Card[_max_hand_num];

        int num = common.Value.max_player_num;
        m_PlayerCard = new List<Card>[num];
        for (int i = 0; i < num; ++i) {
            m_PlayerCard[i] = new List<Card>();
        }
        m_TrushCard = new List<Card>();

        m_PlayerTransform = new Transform[num];
        // One transform per PARENTS value up to THROW, found by the names in m_object_name.
        m_ParentsTransform = new Transform[(int)PARENTS.THROW + 1];
        for (int i = 0; i < (int)PARENTS.THROW + 1; ++i) {
            m_ParentsTransform[i] = GameObject.Find(m_object_name[i]).transform;
        }
        // The Rule instance is parented under this manager.
        m_Rule = Instantiate(_rule).GetComponent<Rule>();
        m_Rule.transform.SetParent(transform);
    }

    protected override void ClassDestroy() {
        // Every card object is destroyed together with the manager.
        ReleaseCard();
    }

    // オブジェクト名
    public enum PARENTS {
        /// <summary>
        /// Values index m_ParentsTransform and m_object_name; Initialize fills the entries up to
        /// THROW.
        /// </summary>
        CANVAS = 0,
        FIELD,
        THROW,
        NUM
    }
}
