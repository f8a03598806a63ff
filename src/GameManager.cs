/*
 * Keeps the game's lasting state as a singleton: stamina, points, play count, rankings, rule
 * flags, five seat records and a player record, persisted in one binary file under
 * Application.persistentDataPath. Initialize builds the arrays, then CheckData writes a fresh file
 * on first launch or loads the existing one. Loading ends in CheckRecovery, which uses RealTimer's
 * saved time stamp to credit stamina regained while the app was closed. SaveDataFile, SavePushData
 * and LoadDataFile share one fixed field order. Pause and quit schedule a local notification for
 * recovery before saving, a later load cancels it, and OpenWindow shows a timed item-gain pop-up.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using common;
using static common.Value;

public class GameManager : SingletonBase<GameManager> {
    /// <summary>
    /// Must equal the length of m_code_digit, because StringToInt indexes that array by group
    /// number.
    /// </summary>
    private const int m_code_check_num = 6;     //チェックコードのコードの数//
    private const int m_check_key_number = 97;  //チェック用の合計値が割る数 //
    private const int m_seccess_number = 91;    //有効なチェックコードが返す合計値//
    //チェックコードの各区切りの桁数//
    private readonly int[] m_code_digit = new int[] { 4, 2, 3, 2, 3, 2 };
    //セーブファイル名//
    private readonly string m_save_file_name = "celebrity";
    /// <summary>
    /// セーブデータ(棒のみ)
    /// </summary>
    [System.Serializable]
    public class SaveData{
        /// <summary>
        /// プレイヤーのランク
        /// </summary>
        public RANK player_rank;
        /// <summary>
        /// キャラクターID
        /// </summary>
        public CHARACTER character_id;
        /// <summary>
        /// CPUのレベル
        /// </summary>
        public int cpu_level;
        public SaveData(RANK rank, CHARACTER id, int level){
            player_rank = rank;
            character_id = id;
            cpu_level = level;
        }
    }
    #region member_field
    //ウィンドウ表示のウェイト
    private const float m_show_wait_frame = 3.0f;
    //時間を取得(制限時間に使用)
    public RealTimer _timer = null;
    //一部のみ（無限連打）
    public AmountWindow _amount_window = null;
    //tapjoyのマネージャー
    public GameObject _tapjoy_manager = null;
    //キャンバスのサイズ取得用
    private Vector2 m_CanvasSize = Vector2.zero;
    /// <summary>
    /// ランキングの格納用配列
    /// </summary>
    public int[] m_Ranking = null;
    //見つけた棒の合計の数値//
    private int m_MyPoint = 0;

    /// <summary>
    /// Five seat records; Initialize gives record i the character id i and CPU level 1 before any
    /// load overwrites them.
    /// </summary>
    [SerializeField]
    private SaveData[] m_SaveData;
    /// <summary>
    /// On load its fields are overwritten in place rather than the record being replaced.
    /// </summary>
    [SerializeField]
    private SaveData m_PlayerData;
    /// <summary>
    /// プレイ回数
    /// </summary>
    private int m_PlayCount = 0;
    /// <summary>
    /// CPUの最大レベル
    /// </summary>
    private int m_MaxCpuLevel = 0;
    //手札を決める際の一番低い数値//
    private int m_LowestNumber = 0;
    //移動枚数設定用//
	public int m_MoveCardNum { get; set; }
    //カードの枚数決定用//
    private int m_CardNum = 0;
    //プレイヤーの合計体力//
    //最大５、５分に一つ回復//
    private int m_Vital = 0;
    //通常ゲーム経過判定用//
    private bool m_GameRound = false;
    //８切りフラグ//
    private bool m_FlagEightCut = false;
    //ポーズ画面フラグ//
    private bool m_PauseFlag = false;
    //プレイヤークリアフラグ//
    private bool m_PlayerClear = false;
    //シーン終了フラグ//
    private bool m_SceneEndFlag = false;
    //非公式カードの解禁フラグ//
    private bool m_SercretFlag = false;
    //プッシュ表示決定用//
    private bool m_PushFlag = false;
	//ゲーム中のルール変更
    public bool[] m_RuleFlag;
	/// <summary>
	/// Fetched in Initialize and, if still null, fetched again in GetTapJoy.
	/// </summary>
	private TapjoyManager m_TapJoyManager = null;
 
    #endregion

    /// <summary>
    /// Initialize switches this to LOGO; OnApplicationQuit saves only while it is not MAIN.
    /// </summary>
    private SCENE m_SceneState = SCENE.MAIN;

    /// <summary>
    /// Indexes m_RuleFlag, and NUM gives both the array length and how many booleans the save file
    /// holds, so member order is file order and inserting a member shifts the layout of existing
    /// saves.
    /// </summary>
    public enum eRULE{ 
		BGM_PLAY = 0,
		SE_PLAY,
		EFFECT_PLAY,
        CUT_IN_PLAY,
		EIGHT_CUT,       //８斬り//
		ELEVEN_BACK,      //１１バック//
		MARK_FIXING,      //縛り//
		REVOLUTION,        //革命//
		JOKER,            //ジョーカー//
		SECRET,        //非公式カードルール//
		NUM,

	}

    #region property_set_get
    public bool SCENE_END { get { return m_SceneEndFlag; } set { m_SceneEndFlag = value; } }
    public float TIME { get { return _timer.TIME; } }
    public bool SERCRET { get { return m_SercretFlag; } set { m_SercretFlag = value; } }
    //手札を配布時に確認をする関数//
    public int LOWEST_NUMBER { get { return m_LowestNumber; } set { m_LowestNumber = value; } }
    //ゲーム全体の進行状況の取得//
    public bool GAME_ROUND { get { return m_GameRound; } set { m_GameRound = value; } }
    
    public SaveData GetPlayerDate() {
        return m_PlayerData;
    }

    /// <summary>
    /// Every per-seat accessor indexes m_SaveData directly, so num must be 0 to 4; any other value
    /// throws IndexOutOfRangeException.
    /// </summary>
    public SaveData GetCharacterData(int num) { 
        return m_SaveData[num];
    }
    public void SetCharacterData(int num, SaveData data) { 
        m_SaveData[num] = data;
    }
    /// <summary>
    /// キャラクターID
    /// </summary>
    /// <param name="num"></param>
    public CHARACTER GetCharacterID(int num) { 
        return m_SaveData[num].character_id;
    }
    /// <summary>
    /// CPUのレベルを取得
    /// </summary>
    /// <param name="num"></param>
    public int GetCpuLevel(int num) { 
        return m_SaveData[num].cpu_level;
    }
    public void SetCpuLevel(int num, int level) {
        // Only the top is capped at max_cpu_level; lower values, including zero, are stored as
        // given.
        if (level > max_cpu_level)
        {
            level = max_cpu_level;
        }
        m_SaveData[num].cpu_level = level; 
    }
    /// <summary>
    /// プレイヤーのランクを取得
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public RANK GetPlayerRank(int num) { 
        return m_SaveData[num].player_rank;
    }
    public void SetPlayerRank(int num, RANK rank) { 
        m_SaveData[num].player_rank = rank;
    }
    /// <summary>
    /// キャラクターIDを取得
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public CHARACTER GetCahracterID(int num) { 
        return m_SaveData[num].character_id;
    }
    /// <summary>
    /// Sets the character ID.
    /// </summary>
    public void SetCharacterID(int num, CHARACTER id) { 
        m_SaveData[num].character_id = id;
    }

    /// <summary>
    /// 自分が見つけた棒の合計数値
    /// </summary>
	public int MY_POINT{ get{ return m_MyPoint; } }
	/// <summary>
	/// ポイントを貯める
	/// </summary>
	/// <param name="point">Point.</param>
	public void AddPoint(int point){
		m_MyPoint += point; 
		// Capped at max_point, so points beyond it are lost.
		if (m_MyPoint > max_point) {
			m_MyPoint = max_point;
		}
    }
	/// 見つけた棒を消費する//
	public void SpendPoint(int point){
		m_MyPoint -= point;
		// Spending more than is held leaves 0 without signalling; callers needing a full payment
		// must compare with MY_POINT first.
		if (m_MyPoint <= 0) {
			m_MyPoint = 0;
		}
	}
    //ポーズ用の変数//
    public bool PAUSE { get { return m_PauseFlag; } set { m_PauseFlag = value; } }
    //プレイヤークリアフラグ//
    public bool PLAYER_CLEAR { get { return m_PlayerClear; } set { m_PlayerClear = value; } }
    /// <summary>
    /// シーンを確認する
    /// </summary>
    public SCENE SCENE_STATE { get { return m_SceneState; } set { m_SceneState = value; } }
    
    /// <summary>
    /// オプションの最大数
    /// </summary>
    /// <returns></returns>
    public int GetOptionNum() { 
        return (int)eRULE.NUM; 
    }
    /// <summary>
    /// 使用するカードの総数（ジョーカー含まず）
    /// </summary>
    public int CARD_NUM { get { return m_CardNum; } set { m_CardNum = value; } }   
    /// <summary>
    /// プレイ回数
    /// </summary>
    public int PLAY_COUNT { get { return m_PlayCount; } set { m_PlayCount = value; } }
    /// <summary>
    /// プレイヤーの合計体力
    /// </summary>
	public int VITAL {
		get{ return m_Vital; }
		set{
			// Stores the value with no clamping and no timer change; RealTimer.Update raises
			// stamina through this setter, whereas SetVital clamps and shifts the timer.
			m_Vital = value;
		}
	}
    /// <summary>
    /// ランクを取得
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public int GetRanking(int num){
		// m_Ranking has four slots and the save and load loops run to max_player_num over it, so
		// max_player_num must not exceed 4.
		return m_Ranking[num];
    }
    public void SetRanking(int num, int id)
    {
        m_Ranking[num] = id;
    }
    /// <summary>
    /// キャンバスのサイズ
    /// </summary>
    public Vector2 CANVAS_SIZE { get { return m_CanvasSize; } }
    /// <summary>
    /// リセット（リトライ用）
    /// </summary>
    public void Reset()
    {
        // Only the move count is cleared; all saved state stays as it is.
        m_MoveCardNum = 0;
    }
	public TapjoyManager GetTapJoy(){
		if (m_TapJoyManager == null) {
			m_TapJoyManager = _tapjoy_manager.GetComponent<TapjoyManager> ();
		}
		return m_TapJoyManager;
	}
	/// <summary>
	/// 獲得アイテム明示用ウィンドウを表示
	/// </summary>
	public void OpenWindow(string name, int amount){
		// The message is the amount, then the name, then a fixed suffix, e.g. 3 and "coin" give
		// "3coin" followed by the suffix.
		string s = amount.ToString () + name + "獲得しました";
		_amount_window.gameObject.SetActive (true);
		// The window is parented under the scene object named Canvas, then its scale and position
		// are reset so it shows centred at full size; with no such object obj.transform throws.
		GameObject obj = GameObject.Find ("Canvas");
		_amount_window.transform.SetParent (obj.transform);
		_amount_window.transform.transform.localScale = Vector3.one;
		_amount_window.transform.transform.localPosition = Vector3.zero;
		_amount_window.SetMessage (s);
		_amount_window.OpenWindow ();
		// Closing starts the window interval plus 3 seconds after opening, e.g. 3.5 s for an
		// interval of 0.5.
		StartCoroutine (CloseSuccessWindow (_amount_window.INTERVAL + m_show_wait_frame));
	}
	private IEnumerator CloseSuccessWindow(float wait){
		yield return new WaitForSeconds (wait);
		_amount_window.ACTIVE = false;
		_amount_window.CloseWindow ();
		// Waits for the close animation to finish before moving the window back under this
		// manager, out of the scene's Canvas, and then writes the save file.
		yield return new WaitForSeconds (_amount_window.INTERVAL);
		_amount_window.transform.SetParent (this.transform);
		SaveDataFile ();
	}
    public void SetVital(int add)
    {
        // Lowering at zero and raising at the maximum are ignored outright, so the timer is not
        // shifted either.
        if (add < 0 && m_Vital <= 0)
        {
            return;
        }
        if (add > 0 && m_Vital >= max_vital)
        {
            return;
        }
        m_Vital += add;
        m_Vital = Mathf.Clamp(m_Vital, 0, max_vital);
        // Each accepted call moves the recovery timer by one recovery_second whatever the size of
        // add: gaining shortens the time to full, losing lengthens it, e.g. losing one with TIME
        // at 100 makes it 100 + recovery_second.
        if (add > 0)
        {
            _timer.TIME -= recovery_second;
        }
        else
        {
            _timer.TIME += recovery_second;
        }
    }
    public int GetMaxHandCardNum()
    {
        // Adding 0.99 rounds up for whole card counts, e.g. 52 gives 13.99, truncated to 13, and
        // 53 gives 14.24, truncated to 14.
        float num = m_CardNum / 4.0f;
        num += 0.99f;
        return (int)num;
    }
    /// <summary>
    /// CPUのレベルを上げる
    /// </summary>
    public int CpuLevelUp()
    {
        // Averages the CPU levels of seats 0 to 2, adds 1 and truncates, e.g. levels 1, 2, 2 give
        // 1.67 + 1, so 2; seats 3 and 4 are not counted.
        float level = 0.0f;
        int cpu_number = 3;
        for (int i = 0; i < cpu_number; i++)
        {
            level += m_SaveData[i].cpu_level;
        }
        level /= (float)cpu_number;
        level += 1.0f;
        m_MaxCpuLevel = (int)level;
        return m_MaxCpuLevel;
    }
    //キャンバスのサイズを取得//
    public void SetCanvasSize()
    {
        GameObject obj = GameObject.Find("Canvas");
        // Without a Canvas the previous size, initially zero, is kept.
        if (obj == null)
        {
            return;
        }
        m_CanvasSize = obj.GetComponent<RectTransform>().sizeDelta;
    }
    /// <summary>
    ///  フラグの値を取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool GetRuleFlag(eRULE id)
    {
        return m_RuleFlag[(int)id];
    }
    /// <summary>
    /// フラグの値を設定する
    /// </summary>
    /// <param name="id"></param>
    /// <param name="flag"></param>
    public void SetRuleFlag(eRULE id, bool flag)
    {
        m_RuleFlag[(int)id] = flag;
    }
    //プレイヤーのデータを更新//
    public void SavePlayerData(Player player_data)
    {
        // Only the rank is copied, and only into memory; the file changes at the next save.
        m_PlayerData.player_rank = player_data.PLAYER_INFO.rank;
    }
    //CPUのデータを更新//
    public void SaveCpuData(int number, Player player_data)
    {
        m_SaveData[number].player_rank = player_data.PLAYER_INFO.rank;  
    }
    /// <summary>
    /// チェックコードが有効か確認する
    /// </summary>
    public bool CheckCode(string code)
    {
        // Sums six digit groups and accepts the code when the sum mod 97 is 91, e.g.
        // "1234567890123456" splits into 1234, 56, 789, 01, 234, 56, summing to 2370, and 2370 mod
        // 97 is 42, so it fails.
        bool flag = false;
        int total = 0;
        int start = 0;
        //すべての数字を合計//
        for (int i = 0; i < m_code_check_num; i++)
        {
            // A code under 16 characters throws IndexOutOfRangeException and a group int.Parse
            // rejects throws FormatException; characters past the 16th are ignored.
            total += StringToInt(code, i, ref start);
        }
        Debug.Log("すべての合計値は : " + total);
        total %= m_check_key_number;
        Debug.Log("97で除余算 : " + total);
        if (total == m_seccess_number)
        {
            flag = true;
        }

        return flag;
    }
    /// <summary>
    /// stringを文字列の長さに応じてintへ変換する
    /// </summary>
    /// <param name="code"></param>
    /// <param name="num"></param>
    /// <param name="start"></param>
    /// <returns></returns>
    private int StringToInt(string code, int num, ref int start)
    {
        // Copies m_code_digit[num] characters from start and advances start past them, so
        // successive calls walk the groups in order and must begin with start at 0.
        string str = string.Empty;
        int count = 0;
        int i = 0;
        while (i < m_code_digit[num])
        {
            str += code[start + i];
            i++;
            count++;
        }
        start += count;
        return int.Parse(str);
    }

    #endregion

    #region database_seting
    protected override void Initialize(){
		// Called once from SingletonBase, in Awake or Start.
		m_SceneState = SCENE.LOGO;

        // The rule, seat and ranking arrays must exist before CheckData, which writes defaults
        // into them or loads the file over them.
        m_RuleFlag = new bool[(int)eRULE.NUM];
		m_SceneEndFlag = false;
		// _tapjoy_manager has to be assigned, as its TapjoyManager is fetched and initialised
		// here.
		m_TapJoyManager = _tapjoy_manager.GetComponent<TapjoyManager> ();
		m_TapJoyManager.Init ();
        m_PlayerClear = false;
        m_PauseFlag = false;
        m_MoveCardNum = 0;
        m_SaveData = new SaveData[5];
        for (int i = 0; i < 5; i++)
        {
            m_SaveData[i] = new SaveData(RANK.NONE, (CHARACTER)i, 1);
        }
		//ランキング用の配列//
		m_Ranking = new int[4]{0,0,0,0};
        CheckData();
        // Runs after the load so the maximum reflects the saved CPU levels.
        CpuLevelUp();

	}

    private void CheckData()
    {
        // A missing file means first launch: defaults are set and written at once, so later loads
        // always find a file.
        //ファイルが作られていない場合//
        if (File.Exists(GetAccessFilePath()) == false)
		{
            //体力を最大に//
            m_Vital = max_vital;
			//一番初めの一番低い値//
			m_LowestNumber = 0;
			//リセボタンに表示する数値//
			m_PlayCount = 0;
			m_MyPoint = 0;
			//1,2,3優勝者の記録用//
			for (int i = 0; i < max_player_num; i++)
			{
				m_Ranking[i] = 0;
			}
			//非公式カードが開放されてるかどうか//
			m_SercretFlag = false;
			m_GameRound = false;
            m_RuleFlag[(int)eRULE.BGM_PLAY] = true;
            m_RuleFlag[(int)eRULE.SE_PLAY] = true;
            m_RuleFlag[(int)eRULE.EFFECT_PLAY] = true;
            m_RuleFlag[(int)eRULE.CUT_IN_PLAY] = true;
            m_RuleFlag[(int)eRULE.JOKER] = true;
            m_RuleFlag[(int)eRULE.EIGHT_CUT] = true;
            m_RuleFlag[(int)eRULE.ELEVEN_BACK] = true;
            m_RuleFlag[(int)eRULE.MARK_FIXING] = true;
            m_RuleFlag[(int)eRULE.REVOLUTION] = true;
            m_RuleFlag[(int)eRULE.SECRET] = false;
			//プレイヤーセーブデータ//
            m_PlayerData = new SaveData(RANK.NONE, CHARACTER.PLAYER, 0);

            m_PushFlag = false;

            SaveDataFile();
		}
		//ファイルが作られている場合//
		else
		{
            LoadDataFile(true);
		}

		// Checked on both branches; the unlock is set in memory only and reaches the file at the
		// next save.
		if (m_PlayCount >= sercret_game_num)
		{
			m_SercretFlag = true;
		}
    }
	public void SaveDataFile()
	{
		using FileStream file = new FileStream(GetAccessFilePath(), FileMode.Create, FileAccess.ReadWrite);
		// Layout, in order: stamina, lowest number, play count and points as Int32, max_player_num
		// ranking Int32s, secret and round flags, eRULE.NUM rule flags, the player record, five
		// seat records, the timer data and the notification flag; LoadDataFile and SavePushData
		// read this exact order.
		BinaryWriter writer = new BinaryWriter(file);
		//セーブ用変数を一時保存//
        writer.Write(m_Vital);
        writer.Write(m_LowestNumber);
		writer.Write(m_PlayCount);
		writer.Write(m_MyPoint);
		for (int i = 0; i < max_player_num; i++)
		{
			writer.Write(m_Ranking[i]);
		}
		writer.Write(m_SercretFlag);
		writer.Write(m_GameRound);
        for (int i = 0; i < (int)eRULE.NUM; i++)
        {
            writer.Write(m_RuleFlag[i]);
        }
        SavePlayerData(ref writer, m_PlayerData);
        for (int i = 0; i < 5; i++)
        {
            SavePlayerData(ref writer, m_SaveData[i]);
        }
        // SaveTime stamps the current time, which CheckRecovery later measures the time away
        // against.
        _timer.SaveTime(ref writer);
        writer.Write(m_PushFlag);
        //ファイル閉じる//
        writer.Close();
	}

    /// <summary>
    /// On pause, writes stamina, points, play count, the secret flag and the rules as they are in
    /// memory, since resume reloads them; the lowest seat, the ranking, the round flag and the
    /// records are rewritten as read, as mid-round the rotated seats are not yet saved.
    /// </summary>
    private void SavePushData()
    {
        //セーブ用変数の引き継ぎ//
        using FileStream file1 = new FileStream(GetAccessFilePath(), FileMode.Open, FileAccess.Read);
        BinaryReader reader = new BinaryReader(file1);
        int vital;
        int lowNum;
        int playCount;
        int point;
        int[] ranking = new int[4];
        bool sercret;
        bool gameRound;
        bool[] rule = new bool[(int)eRULE.NUM];
        // Placeholder values; LoadPlayerData with flag true overwrites every field.
        SaveData tmpPlayerData = new SaveData(RANK.DAIHUCOU, CHARACTER.HARUSE, 0);
        SaveData[] tmpSaveData = new SaveData[5];
        for (int i = 0; i < 5; i++)
        {
            tmpSaveData[i] = new SaveData(RANK.DAIHUCOU, CHARACTER.HARUSE, 0);
        }
        if (reader != null)
        {
            vital = reader.ReadInt32();
            lowNum = reader.ReadInt32();
            playCount = reader.ReadInt32();
            point = reader.ReadInt32();
            for(int i = 0; i < max_player_num; i++)
            {
                ranking[i] = reader.ReadInt32();
            }
            sercret = reader.ReadBoolean();
            gameRound = reader.ReadBoolean();
            for(int i = 0; i < (int)eRULE.NUM; i++)
            {
                rule[i] = reader.ReadBoolean();
            }
            LoadPlayerData(reader, ref tmpPlayerData, true);
            for (int i = 0; i < 5; i++)
            {
                LoadPlayerData(reader, ref tmpSaveData[i], true);
            }
            // Closing releases the read handle before the same path is reopened with
            // FileMode.Create, which truncates it.
            reader.Close();


            using FileStream file2 = new FileStream(GetAccessFilePath(), FileMode.Create, FileAccess.ReadWrite);
            BinaryWriter writer = new BinaryWriter(file2);
            //セーブ用変数を一時保存//
            writer.Write(m_Vital);
            writer.Write(lowNum);
            writer.Write(m_PlayCount);
            writer.Write(m_MyPoint);
            for (int i = 0; i < max_player_num; i++)
            {
                writer.Write(ranking[i]);
            }
            writer.Write(m_SercretFlag);
            writer.Write(gameRound);
            for (int i = 0; i < (int)eRULE.NUM; i++)
            {
                writer.Write(m_RuleFlag[i]);
            }
            // The player and seat records go back exactly as read from the file.
            SavePlayerData(ref writer, tmpPlayerData);
            for (int i = 0; i < 5; i++)
            {
                SavePlayerData(ref writer, tmpSaveData[i]);
            }
            _timer.SaveTime(ref writer);
            // Written after PushMessageShow has run in OnApplicationPause, so the file records
            // that a notification is scheduled.
            writer.Write(m_PushFlag);
            //ファイル閉じる//
            writer.Close();
        }
    }

    /// <summary>
    /// データをロードする
    /// </summary>
    public void LoadDataFile(bool flag = true)
    {
        using FileStream file = new FileStream(GetAccessFilePath(), FileMode.Open, FileAccess.Read);
        BinaryReader reader = new BinaryReader(file);
        if (reader != null)
        {            
            // Throws if the file is missing; CheckData creates it on first launch.
            m_Vital = reader.ReadInt32();
            m_LowestNumber = reader.ReadInt32();
            m_PlayCount = reader.ReadInt32();
            m_MyPoint = reader.ReadInt32();
            for (int i = 0; i < max_player_num; i++)
            {
                m_Ranking[i] = reader.ReadInt32();
            }
            m_SercretFlag = reader.ReadBoolean();
            m_GameRound = reader.ReadBoolean();
            for (int i = 0; i < (int)eRULE.NUM; i++)
            {
                m_RuleFlag[i] = reader.ReadBoolean();
            }
            // With flag false the record bytes are still consumed but the in-memory records are
            // kept; every other field, rules included, is applied.
            LoadPlayerData(reader, ref m_PlayerData, flag);
            for (int i = 0; i < 5; i++)
            {
                LoadPlayerData(reader, ref m_SaveData[i], flag);
            }
            _timer.LoadTime(reader);
            m_PushFlag = reader.ReadBoolean();
            reader.Close();
        }
        // Runs after the timer data is loaded, since it needs the saved remaining time and stamp.
        CheckRecovery();
    }
    /// <summary>
    /// 保存名を取得する//
    /// </summary>
    private string GetAccessFilePath()
    {
        return Application.persistentDataPath + "/" + m_save_file_name;
    }

    /// <summary>
    /// 起動時に回復していたかを確認し、数値を変更する
    /// </summary>
    private void CheckRecovery()
    {
        // A notification scheduled at pause or quit is cancelled first, even when stamina is
        // already full.
        CheckPush();

        if (m_Vital >= max_vital)
        {
            return;
        }
        // Units still missing when the file was saved.
        int vital_num = max_vital - m_Vital;
        int init_time = (int)_timer.TIME;
        long develop_time = _timer.GetDevelopTime();
        // When the time away exceeds the saved time to full, every missing unit has recovered,
        // e.g. 1200 s to full and 1500 s away fill stamina.
        if (init_time < develop_time)
        {
            m_Vital = max_vital;
            return;
        }
        // One unit per whole 900 seconds away, and one more when the rest of the time away exceeds
        // the part-unit left, e.g. 2000 s with 150 s left gives 2 + 1.
        int num = (int)(develop_time / recovery_second);
        if (num > 0)
        {
            m_Vital += num;
        }
        if(init_time % recovery_second < develop_time % recovery_second)
        {
            m_Vital++;
        }
        if (m_Vital > max_vital)
        {
            m_Vital = max_vital;
        }
        // The time to full shrinks by the time away and is handed to the timer, which derives its
        // per-unit counter from it.
        init_time -= (int)develop_time;
        if (vital_num > 0)
        {
            vital_num--;
        }
        _timer.SetStartTime(init_time, vital_num);
    }

    private void SavePlayerData(ref BinaryWriter writer, SaveData data)
    {
        // Three Int32 values: rank, character id, CPU level.
        int tmp = (int)data.player_rank;
        writer.Write(tmp);
        tmp = (int)data.character_id;
        writer.Write(tmp);
        tmp = data.cpu_level;
        writer.Write(tmp);
    }
    private void LoadPlayerData(BinaryReader reader, ref SaveData data, bool flag)
    {
        // Each value is read even when flag is false, so the stream stays aligned for the fields
        // after it.
        int tmp = reader.ReadInt32();
        if (flag)
        {
            data.player_rank = (RANK)tmp;
        }
        tmp = reader.ReadInt32();
        if (flag)
        {
            data.character_id = (CHARACTER)tmp;
        }
        tmp = reader.ReadInt32();
        if (flag)
        {
            data.cpu_level = tmp;
        }
    }

    #endregion
    public void StartVideoShow(){
		//ビデオを見る間待機//
		GameObject obj = GameObject.FindGameObjectWithTag("NonVital");
		// All three NonVital helpers do nothing when no object carries that tag.
		if( obj == null)
		{
			return;
		}
		NonVitalWindow script = obj.GetComponent<NonVitalWindow>();
		script.CloseShow();
    }
	public void CompleteVideoShow(bool flag){
		//ビデオを見る間待機//
		GameObject obj = GameObject.FindGameObjectWithTag("NonVital");
		if( obj == null)
		{
			return;
		}
		if (flag == false) {
			// A failed video also clears the placement flag before the window reports the result.
			m_TapJoyManager.SHOW_PLACEMENT = false;
		}
		NonVitalWindow script = obj.GetComponent<NonVitalWindow>();
		script.OpenSuccess(flag);
	}
	public void StopLoadingMessage(){
		GameObject obj = GameObject.FindGameObjectWithTag("NonVital");
		if( obj == null)
		{
			return;
		}
		NonVitalWindow script = obj.GetComponent<NonVitalWindow>();
		script.StopLoadingMessage ();
	}
	void OnApplicationPause(bool state)
	{
		// Pausing schedules the notification before saving, so the saved flag marks it for
		// CheckPush to cancel on return.
		if(state){
            PushMessageShow();
            SavePushData();
        }
		else{
            // Resuming reloads without touching the in-memory seat records; the load's
            // CheckRecovery also cancels the notification and credits stamina regained while away.
            LoadDataFile(false);
            m_TapJoyManager.CheckTapPoint();
        }
    }
    void OnApplicationQuit()
    {
        // Saves only outside the MAIN scene, again scheduling the notification first so its flag
        // is written.
        if (m_SceneState != SCENE.MAIN)
        {
            PushMessageShow();
            SaveDataFile();
        }
    }

    /// <summary>
    /// プッシュ通知を確認
    /// </summary>
    private void CheckPush()
    {
        // Cancels by push_id only when a notification was recorded as scheduled.
        if (m_PushFlag == false)
        {
            return;
        }
        Core.Base.MonoSingleton<MobileLocalNotification>.instance.Cancel(common.Text.push_id);
        m_PushFlag = false;

    }

    /// <summary>
    /// プッシュ通知の表示
    /// </summary>
    public void PushMessageShow()
    {
        // At most one notification is kept scheduled, and none when stamina is full.
        if (m_PushFlag)
        {
            return;
        }
        if (m_Vital >= max_vital)
        {
            return;
        }
        //キャンセル確認//
        CheckPush();
        string text = string.Empty;
        // Stamina of exactly 4 picks push_message_full; any other value below the maximum picks
        // push_message.
        if (m_Vital == 4)
        {
            text = common.Text.push_message_full;
        }
        else
        {
            text = common.Text.push_message;
        }
        // The delay comes from the timer: the seconds left until the next unit.
        Core.Base.MonoSingleton<MobileLocalNotification>.instance.Show(_timer.GetPushCount(),
            common.Text.push_id, common.Text.push_title_android, common.Text.push_title,
            text, common.Text.push_icon, common.Text.app_icon, common.Text.package);
        m_PushFlag = true;
    }
}
