/*
 * Owns the play screen UI: the five command buttons, three status panels, field-rule markers,
 * trade banner, pause button and pause screen, plus the skip speed-up and the pass count.
 * Initialize fetches the components from the prefab arrays and gives each command button a start
 * position and an end position shifted straight up by its move distance. IconMove then slides
 * buttons between the two positions and keeps THROW and CANCEL from showing alongside PASS. Pass
 * counts passes against m_NowPlayerNum and, once a round is complete, clears the field and sets
 * the game state to TRUSH. ShowPass and GetShowPassFlag index the panels by player id minus one.
 */
using UnityEngine;
using System;
using common;
using Core.Base;
using Core.Sound;

//*****************************************************
/**
	 *	ゲーム内UI処理.
	 */
//*****************************************************
/// <summary>
/// ゲーム内UI処理.
/// </summary>
public class GameUIManager : SingletonBase<GameUIManager>
{
	//*****************************************************
	/** 
	 * 定義(public).
	 */
	//*****************************************************
	public GameObject[] _button_prefab;		//! コマンドボタンプレファブ
	/// <summary>
	/// Needs at least three entries; entry k pairs with the k-th leave direction (left, up, right)
	/// and, in the pass methods, with player id k+1.
	/// </summary>
	public GameObject[] _status_prefab;		//! プレイヤーステータスプレファブ
	/// <summary>
	/// Indexed by FieldExtra.EXTRA, so it needs one entry per value below NUM.
	/// </summary>
	public GameObject[] _field_extra_prefab;//! フィールドマークプレファブ
    public GameObject _trade_info;          //! トレードインフォメーションプレファブ

	/// ゲーム内ボタン
	public PauseButton _pause_button;		//! ポーズボタン
	public OfferButton _offer_button;		//! OFFERボタン
	public NonVitalWindow _non_vital_window;//! お知らせウィンドウ
	public Pause _pause;					//! ポーズ画面
	
	//*****************************************************
	/** 
	 * 定義(private).
	 */
	//*****************************************************
	private int m_NowPlayerNum;			//! プレイヤー人数
	/// <summary>
	/// Set to 320 by 640 in Initialize and exposed through CANVAS_RECT.
	/// </summary>
	private RectTransform m_CanvasRect; //! キャンバスの大きさ
	/// <summary>
	/// Passes since the field was last cleared; Pass compares it with m_NowPlayerNum minus 2.
	/// </summary>
	private int m_PassCount;			//! パスカウント
	/// <summary>
	/// While set, EffectAnimation and EffectManager suppress their SE and messages; it is cleared
	/// by ChangeGameFrame(false) and by Initialize.
	/// </summary>
	private bool m_SkipFlag;			//! スキップフラグ
	
	private CommandButton[] m_Button;	//! コマンドボタン
	private PlayerStatus[] m_Status;	//! プレイヤーステータス
	private FieldExtra[] m_FieldExtra;	//! フィールド演出ステータス
    private Tradenfomation m_TradeInfo; //! トレードインフォメーション
	
	//! 各操作ボタンの座標	
	private readonly Vector2[] _button_pos = new Vector2[(int)CommandButton.BUTTON_TYPE.NUM]
	{
		new Vector2( 150.0f,-275.0f),	// スロー
		new Vector2(-150.0f,-275.0f),	// キャンセル
		new Vector2(-150.0f,-275.0f),	// パス
		new Vector2(0.0f, -275.0f),// スキップ
        new Vector2(0.0f, -275.0f)
	};
	
	//! 各プレイヤーの離脱方向
	private readonly Vector3[] _status_leave_dir = new Vector3[]
    {
        new Vector3(-200.0f,   0.0f, 0.0f),	// 左
		new Vector3(   0.0f, 200.0f, 0.0f),	// 上
		new Vector3( 200.0f,   0.0f, 0.0f)	// 右
    };
    // 各スキルボタンの移動距離
	private readonly float[] _button_move_dist = new float[(int)CommandButton.BUTTON_TYPE.NUM]
	{
		375.0f,		// スロー
		375.0f,		// キャンセル
		375.0f,		// パス
        550.0f,		// スキップ
        825.0f      // トレード
	};
	// ポーズボタンの座標
    private readonly Vector2 _button_pause_pos = new Vector2(-240.0f, -40.0f);
    // オファーボタンの座標
    private readonly Vector2 _button_offer_pos = new Vector2(240.0f, -40.0f);

	//*****************************************************
	/** 
	 * アクセサ(public).
	 */
	//*****************************************************
	public bool SKIP
    {
        get { return m_SkipFlag; }
    }

	public int PASS_COUNT
	{
	    get { return m_PassCount; }
	    set { m_PassCount = value; }
	}
	
	public RectTransform CANVAS_RECT
    {
        get { return m_CanvasRect; }
    }
	
	public int PLAYER_NUM
	{
		set { m_NowPlayerNum = value; }
	}
	
    //*****************************************************
	/** 
	 * メソッド(public).
	 */
	//*****************************************************
	
    //! プレイシーンをリセット.
	/*!<
	 * ボタン、ステータス、場演出を初期配置にリセットする
	 */
    /// <summary>
    /// プレイシーンのリセット
    /// </summary>
	public void Reset()
	{
		for (int i = 0; i < (int)CommandButton.BUTTON_TYPE.NUM; i++)
		{
			// CommandButton.Reset slides each button back to its start position.
			m_Button[i].Reset();
		}
		
		for (int j = 0; j < (int)FieldExtra.EXTRA.NUM; j++)
		{
			m_FieldExtra[j].Reset();
		}
		
		for (int k = 0; k < m_Status.Length; k++)
		{
			m_Status[k].Reset();
		}
        m_TradeInfo.Reset();
	}
	
    //! お知らせウィンドウの表示判定を返す
	public bool GetShowFlag()
	{
		return _non_vital_window.SHOW;
	}
	
    //! お知らせウィンドウを開く
	public void ShowVitalMessage()
	{
		// Already open: return so that OpenWindow is not run again.
		if (_non_vital_window.SHOW)
		{
			return;
		}
		
        _non_vital_window.gameObject.SetActive(true);
        _non_vital_window.OpenWindow();
	}
    //*****************************************************
	/** 
	 * 演出処理.
	 */
	//*****************************************************
	
    //! スキップ処理を開始.
	/*!
	 *	スキップ処理を開始する
	 */
    /// <summary>
    /// スキップ処理を開始
    /// </summary>
    public void StartSkip()
    {
        // A second call while skipping is ignored, so the sound plays only once.
        if (m_SkipFlag)
        {
            return;
        }

        if (GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
        {
            SoundManager.instance.PlaySE(SoundTable.eSE.OptionTouch);
        }

        m_SkipFlag = true;
        Time.timeScale = Value.quick_frame;
        // Slides the skip button back to its start position now that skipping is on.
        IconMove(CommandButton.BUTTON_TYPE.SKIP, false);
    }
	
	//! スキップ処理を切り替える.
	/*!
	 *	スキップ状態を切り替える.
	 *	@param flag	: スキップ状態.
	 */
	 /// <summary>
	 /// スキップ状態を切り替える
	 /// </summary>
	 /// <param name="flag"></param>
	public void ChangeGameFrame(bool flag)
	{
		// Unlike StartSkip, this plays no sound and leaves the skip button where it is.
		if (flag)
		{
			m_SkipFlag = true;
			Time.timeScale = Value.quick_frame;
		}
		else
		{
			m_SkipFlag = false;
			Time.timeScale = Value.default_frame;
		}
	}
	
	// プレイ中にボタンや座標を非表示
	public void SetUIActive(bool active)
	{
		for (int i = 0; i < (int)CommandButton.BUTTON_TYPE.NUM; i++)
		{
			m_Button[i].SetActiveFlag(active);
		}
		
		for (int k = 0; k < m_Status.Length; k++)
		{
			// Pass marks are cleared before the panels are hidden; showing the panels again does
			// not bring the marks back.
			if (!active)
			{
				m_Status[k].ShowPass(false);
			}
			m_Status[k].SetActiveFlag(active);
		}
	}
	
    // トレード告知イベントの再生開始
	public void StartScaleAnimation(bool flag, int player_rank)
    {
		m_TradeInfo.gameObject.SetActive(true);

        // Activated first so StartScaling runs on a shown object.
        m_TradeInfo.StartScaling(flag, player_rank);
    }

    //*****************************************************
	/** 
	 * ポーズ処理.
	 */
	//*****************************************************
	public void MovePauseButton(bool flag)
	{
		if (_pause_button.SHOW == flag)
		{
			return;
		}
		
		// A slide that is still running is stopped before the new one starts.
		if (_pause_button.ACTIVE)
		{
			iTween.Stop(_pause_button.gameObject);
		}
		// Move returns a coroutine, which runs on this manager.
		StartCoroutine(_pause_button.Move(flag));
	}
	
	public bool GetPauseShow()
	{
		return _pause.SHOW;
	}
	
	public void SetPauseButtonTouch(bool flag)
	{
		// Covers the first two Pause.BUTTON values.
		for (int i = 0; i < 2; i++)
		{
			_pause.SetButtonTouch((Pause.BUTTON)i, flag);
		}
	}
	
    // ポーズ画面を開く
	public void OpenPause()
	{
		// Turns off touch on the pause button, the cards and the command buttons, and pauses any
		// shown pass marks; ResetPause undoes each of these.
		GameManager.instance.PAUSE = true;
		_pause_button.TOUCH = false;
		_pause.StartAnimnation(true);
		
		CardManager.instance.SetCardTouch(false);
		
        if (GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
        {
            SoundManager.instance.PlaySE(SoundTable.eSE.OptionTouch);
        }
		for (int i = 0; i < (int)CommandButton.BUTTON_TYPE.NUM; i++)
		{
			m_Button[i].TOUCH = false;
		}

		for (int j = 0; j < m_Status.Length; j++)
		{
			if (m_Status[j].SHOW_PASS)
			{
				// Only panels that are showing a pass mark are paused.
				m_Status[j].Pause(false);
			}
		}
	}
	
    // ポーズ画面を閉じる
	public void CloasePause()
	{
		if (GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
        {
            SoundManager.instance.PlaySE(SoundTable.eSE.OptionTouch);
        }
		
		// Touch flags cleared by OpenPause stay off here; ResetPause restores them.
		_pause.SetButtonTouch(Pause.BUTTON.RESTART, false);
		_pause.StartAnimnation(false);
	}
	
	public void ResetPause()
	{
		GameManager.instance.PAUSE = false;
		_pause_button.TOUCH = true;
		
		CardManager.instance.SetCardTouch(true);
		for (int i = 0; i < (int)CommandButton.BUTTON_TYPE.NUM; i++)
		{
			m_Button[i].TOUCH = true;
		}

		for (int j = 0; j < m_Status.Length; j++)
		{
			if (m_Status[j].SHOW_PASS)
			{
				m_Status[j].Pause(true);
			}
		}
	}
	
	public void ShowOfferWall()
	{
        GameManager.instance.GetTapJoy().ShowOfferWall();
	}
    //*****************************************************
	/** 
	 * プレイヤーステータス管理.
	 */
	//*****************************************************

    // プレイヤーステータスの演出開始
	public void ChangeStatusColor(int player_id, bool flag)
    {
        m_Status[player_id].ChangeStatusColor(flag);
    }
	
	// ランク割り当て
	public void SettingRank(int player_id, Value.RANK rank)
    {
        m_Status[player_id].SettingRank(rank);
    }
	
    // プレイヤーステータスの演出フラグを返す
	public bool GetStatusMoveFlag(int player_id)
	{
		return m_Status[player_id].MOVE_FLAG;
	}
	
	// セーブデータによるステータスの設定
	public void SettingPlayerStatus(int player_id, GameManager.SaveData data)
	{
		// The coroutine runs on this manager rather than on the panel.
		StartCoroutine(m_Status[player_id].ChangeStatus(data));
	}

	// セーブデータによるステータスの設定
	public void SettingUI(int player_id, GameManager.SaveData data)
	{
		m_Status[player_id].SettingUI(data);
	}

	
    //*****************************************************
	/** 
	 * ボタン管理.
	 */
	//*****************************************************
	
    //! ボタンの表示判定を返す
	public bool GetButtonShow(CommandButton.BUTTON_TYPE type)
    {
        return m_Button[(int)type].SHOW_FLAG;
    }
	
    //! セレクト中ボタンを全て移動させます
	public void SetIconMove(bool flag)
	{
		// Order matters: opening PASS last closes THROW and CANCEL, so a true call ends with only
		// PASS shown, while a false call closes all three.
		IconMove(CommandButton.BUTTON_TYPE.CANCEL, flag);
		IconMove(CommandButton.BUTTON_TYPE.THROW, flag);
		IconMove(CommandButton.BUTTON_TYPE.PASS, flag);
	}

    //! ボタンの移動
	/*!
	 *	ボタンを移動させる.
	 *	@param type	: ボタンの種類
	 *	@param flag	: ボタンの移動方向.
	 */
	public void IconMove(CommandButton.BUTTON_TYPE type, bool flag)
	{
		switch (type)
		{
		case CommandButton.BUTTON_TYPE.THROW:
			// Before TURN_START these three buttons never move.
			if (MainScene.m_GameState < MainScene.GAME_STATE.TURN_START)
			{
				return;
			}
			
			// 開く場合
			if (flag && m_Button[(int)CommandButton.BUTTON_TYPE.PASS].SHOW_FLAG)
			{
				// THROW and CANCEL never show together with PASS; opening either one closes PASS
				// first.
				m_Button[(int)CommandButton.BUTTON_TYPE.PASS].Move(false);
			}
			
			// 開くなら
			if (flag && m_Button[(int)type].SHOW_FLAG)
			{
				// Already in the requested state: return so Move does not restart the slide and
				// the touch timer.
				return;
			}
			
			// 閉じているなら
			if (!flag && !m_Button[(int)type].SHOW_FLAG)
			{
				return;
			}
			
			m_Button[(int)type].Move(flag);
			break;
			
		case CommandButton.BUTTON_TYPE.PASS:
			if (MainScene.m_GameState < MainScene.GAME_STATE.TURN_START)
			{
				return;
			}
			
			// 開く場合
			if (flag)
			{
				if (m_Button[(int)CommandButton.BUTTON_TYPE.THROW].SHOW_FLAG)
				{
					m_Button[(int)CommandButton.BUTTON_TYPE.THROW].Move(false);
				}
				
				if (m_Button[(int)CommandButton.BUTTON_TYPE.CANCEL].SHOW_FLAG)
				{
					m_Button[(int)CommandButton.BUTTON_TYPE.CANCEL].Move(false);
				}
			}
			
			// 開くなら
			if (flag && m_Button[(int)type].SHOW_FLAG)
			{
				return;
			}
			
			// 閉じているなら
			if (!flag && !m_Button[(int)type].SHOW_FLAG)
			{
				return;
			}
			
			m_Button[(int)type].Move(flag);
			break;
			
		case CommandButton.BUTTON_TYPE.CANCEL:
			if (MainScene.m_GameState < MainScene.GAME_STATE.TURN_START)
			{
				return;
			}
			
			// 開く場合
			if (flag && m_Button[(int)CommandButton.BUTTON_TYPE.PASS].SHOW_FLAG)
			{
				m_Button[(int)CommandButton.BUTTON_TYPE.PASS].Move(false);
			}
			
			// 開くなら
			if (flag && m_Button[(int)type].SHOW_FLAG)
			{
				return;
			}
			
			// 閉じているなら
			if (!flag && !m_Button[(int)type].SHOW_FLAG)
			{
				return;
			}
			
			m_Button[(int)type].Move(flag);
			break;
		// Skip and trade move in any game state.
		case CommandButton.BUTTON_TYPE.SKIP:
		    // 開くなら
			if (flag && m_Button[(int)type].SHOW_FLAG)
			{
				return;
			}
			
			// 閉じているなら
			if (!flag && !m_Button[(int)type].SHOW_FLAG)
			{
				return;
			}
			
			m_Button[(int)type].Move(flag);
			break;
        case CommandButton.BUTTON_TYPE.TRADE:
            // 開くなら
            if (flag && m_Button[(int)type].SHOW_FLAG)
            {
                return;
            }

            // 閉じているなら
            if (!flag && !m_Button[(int)type].SHOW_FLAG)
            {
                return;
            }

            m_Button[(int)type].Move(flag);
            break;
		}
	}

    //*****************************************************
	/** 
	 * Pass処理.
	 */
	//*****************************************************

    //! プレイヤー人数を保持
	public void CheckPlayerNum()
    {
        // A change in player count restarts the pass count.
        if (m_NowPlayerNum != MainScene.m_PlayerNum)
        {
            m_PassCount = 0;
            m_NowPlayerNum = MainScene.m_PlayerNum;
        }
    }
	
	
	//! パスを行う
	public void Pass()
	{
        // No pass is taken while the dialog message is open.
        if (EffectManager.instance.GetTabooMessageActive())
		{
			return;
    	}
    	
   	 	// 攻めるプレイヤーなら
   	 	if (MainScene.m_TurnNumber <= 0 && _pause_button.SHOW && _pause_button.ACTIVE)
    	{
    	    // Returns on the own turn (m_TurnNumber 0 or below) while the pause button reports
    	    // both SHOW and ACTIVE.
    	    return;
    	}
		
		// Card touch is turned off in both branches below.
		CardManager.instance.SetCardTouch(false);
		
	    // パスカウントが穴を除いたプレイヤーの数に満たないなら
	    if (m_PassCount < m_NowPlayerNum - 2)
	    {
			// Own turn only: play the sound, slide the pause button away and close the pass
			// button.
			if (MainScene.m_TurnNumber <= 0)
	        {
                if (GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
                {
                    SoundManager.instance.PlaySE(SoundTable.eSE.Action);
		        }
	 
			    GameUIManager.instance.MovePauseButton(false);
			    IconMove(CommandButton.BUTTON_TYPE.PASS, false);
	        }
	         
	         // 加算
	         m_PassCount += 1;
	        MainScene.TurnUpdate(false);
	    }
	    // 一周し終わったなら(パスカウントを戻し、場カードを削除する)
	    else
	    {
			// Reached once the count reaches m_NowPlayerNum minus 2; with 4 players the first two
			// passes only advance the turn and the third clears the field.
			Resetpass();
	        CardManager.instance.TrushCard();
	        // Hides the pass marks of players 1 onward.
	        for (int i = 1; i < Value.max_player_num; i++)
	        {
	            ShowPass(i, false);
	        }
	         
	         // 攻めるプレイヤーなら
	        if (MainScene.m_TurnNumber <= 0)
	        {
                if (GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
                {
                    SoundManager.instance.PlaySE(SoundTable.eSE.Action);
		        }
	         
			    GameUIManager.instance.MovePauseButton(false);
			    IconMove(CommandButton.BUTTON_TYPE.PASS, false);
	        }
	         
	        // Unlike the branch above, this path does not call TurnUpdate and leaves the next step
	        // to the TRUSH state.
	        MainScene.m_GameState = MainScene.GAME_STATE.TRUSH;
	    }
	}
	
    // パス判定を返す
	public bool GetShowPassFlag(int player_id)
	{
		// playerなら
		if (player_id <= 0)
		{
			return false;
		}
		// Ids 0 and below return false; any other id maps to the panel at id minus one.
		return m_Status[player_id - 1].SHOW_PASS;
	}

    // リセット
	public void Resetpass()
	{
		// When no pass was counted, it returns without clearing the pass marks or checking the
		// player count.
		if (m_PassCount <= 0)
	        return;
	    
        // Run before zeroing so that a changed player count is picked up.
        CheckPlayerNum();
        m_PassCount = 0;
	    
	    // プレイヤーのパス表示を削除
		for (int i = 0; i < m_Status.Length; i++)
		{
			m_Status[i].ShowPass(false);
		}
	}

	public void ShowPass(int player_id, bool active)
	{
		// player_id must be 1 to 3, since 0 would index -1.
		m_Status[player_id - 1].ShowPass(active);
	}
	//*****************************************************
	/** 
	 * Field演出管理
	 */
	//*****************************************************
	
    // 場演出の表示を切り替える
	public void ShowFieldExtra(FieldExtra.EXTRA id, bool flag)
	{
		// For REVOLUTION the flag argument is ignored: each call toggles the marker, stopping the
		// petals when hiding it and starting them when showing it unless PLAYER_CLEAR is set.
		bool playFlag = flag;
		
		// 革命なら
	    if (id == FieldExtra.EXTRA.REVOLUTION)
		{
            // 表示中なら
            if (m_FieldExtra[(int)id].EXTRA_FLAG)
            {
                EffectManager.instance.SetRosePetal(false);
                playFlag = false;
            }
            else
            {
				// パーティクルエフェクトを再生できるなら
				if (!GameManager.instance.PLAYER_CLEAR)
				{
	            	EffectManager.instance.SetRosePetal(true);
				}
                playFlag = true;
            }
		}
		// 革命以外なら 
        else
        {   
            // 同じフラグなら処理を抜ける
			if (m_FieldExtra[(int)id].EXTRA_FLAG && flag)
			{
				// Other markers act only when the request changes their state.
				return;
			}
			if (!m_FieldExtra[(int)id].EXTRA_FLAG && !flag)
			{
				return;
			}
        }
		
		// SetActiveFlag(false) also hides the marker object, after which StartExtra only swaps its
		// sprite.
		m_FieldExtra[(int)id].SetActiveFlag(playFlag);
		m_FieldExtra[(int)id].StartExtra(playFlag);
	}
	
	
    //*****************************************************
	/** 
	 * イベント(private).
	 */
	//*****************************************************
	//! 初期化.
	/*!
	 *	ステータスの初期化を行う.
	 *	各ボタン、ステータス、場演出を初期化する
	 */
	 /// <summary>
	 /// ステータスのリセット
	 /// </summary>
	protected override void Initialize()
	{
		m_PassCount = 0;
		m_SkipFlag = false;
		// Starts at the maximum; CheckPlayerNum brings it in line with MainScene.m_PlayerNum.
		m_NowPlayerNum = Value.max_player_num;
		
		int max = (int)CommandButton.BUTTON_TYPE.NUM;
		m_Button = new CommandButton[max];
		for (int i = 0; i < max; i++)
		{
			// Button i must come from _button_prefab[i] in BUTTON_TYPE order, since positions and
			// distances are looked up by the same index.
			m_Button[i]					  = _button_prefab[i].GetComponent<CommandButton>();
			m_Button[i].START_POSITION	  = _button_pos[i];
			// Example: THROW starts at (150, -275) and ends at (150, 100); TRADE starts at (0,
			// -275) and ends at (0, 550).
			m_Button[i].END_POSITION	  = _button_pos[i] + new Vector2(0, _button_move_dist[i]);
		}
		
		// Three panels, matching the three leave directions.
		max = 3;
		m_Status = new PlayerStatus[max];
		
		// プレイヤーの存在分回す
		for (int k = 0; k < max; k++)
        {
            m_Status[k] = _status_prefab[k].GetComponent<PlayerStatus>();
            m_Status[k].SetLeavePosition(_status_leave_dir[k]);
        }
		
		max = (int)FieldExtra.EXTRA.NUM;
		m_FieldExtra = new FieldExtra[max];
		
		for (int j = 0; j < max; j++)
		{
			m_FieldExtra[j] = _field_extra_prefab[j].GetComponent<FieldExtra>();
			// Markers start hidden; ShowFieldExtra activates them.
			m_FieldExtra[j].gameObject.SetActive(false);
		}

		m_CanvasRect = GetComponent<RectTransform>();
		m_CanvasRect.sizeDelta = new Vector2(320.0f, 640.0f);

        m_TradeInfo = _trade_info.GetComponent<Tradenfomation>();
		
		// Passes (-240, 335), the pause position raised by THROW's 375, and then (-240, -40).
		_pause_button.Settting(_button_pause_pos + new Vector2(0.0f, _button_move_dist[(int)CommandButton.BUTTON_TYPE.THROW]), _button_pause_pos);
	}
}
