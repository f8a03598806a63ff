/*
 * Drives the in-game cut-in animations, the background fade behind them, the character message
 * window, the dialog message and the petal particles. A cut-in requested while another plays is
 * appended to m_StockCutIn, a fixed queue of CUT_IN.NUM slots padded with NONE. CheckStockCutIn
 * replays the head of that queue, PopStock removes it, and GetCutInPlay reports whether the
 * current animation still runs. m_CutInFlag marks a cut-in in progress and is cleared by PopStock,
 * ResetStock or GetCutInPlay. The arrays are built in Start, so cut-ins cannot be requested before
 * Start has run.
 */
using UnityEngine;
using common;
using Message;

//*****************************************************
/**
	 *	ゲーム内演出アニメーション処理.
	 */
//*****************************************************
/// <summary>
/// ゲーム内演出アニメーション処理.
/// </summary>
public class EffectManager : SingletonBase<EffectManager>
{
	//*****************************************************
	/** 
	 * 定義(public).
	 */
	//*****************************************************
	//! ゲームオブジェクトタイプ.
	/*!
	 *	ゲーム内で使用するエフェクトオブジェクトの列挙型.
	 */
	/// <summary>
	/// ゲームオブジェクトタイプ.
	/// </summary>
	public enum OBJECT
	{
	    MESSAGE,		//!MESSAGE
		TABOO,			//!TABOO
		NUM	//!中間管理数	   
	};
	
	//! カットインタイプ.
	/*!
	 *	カットインタイプの列挙
	 */
	/// <summary>
	/// カットインタイプの定義
	/// </summary>
	public enum CUT_IN
	{
		START,			//!開始演出.
		EIGHT_CUT,		//!8切り.
		ELEVEN_BACK,  	//!11バック
		REVOLUTION,	 	//!革命
		SPADE3, //!スペード3返し
        RANK1,      //!RANK1演出
        RANK2,      //!RANK2演出
        RANK3,      //!RANK3演出
        RANK4,      //!RANK4演出
		NUM,			//!カットインの数
		NONE			//!演出再生無し
	};
	
	public GameObject[] _effect_object;	//! ゲーム内用プレファブ
	public GameObject[] _effect;		//! ゲーム内演出プレファブ
    public EffectBackFade _fade;		//! 背景フェード
	public RosePetal _rose_petal;		//! 紙吹雪エフェクト
	
	//*****************************************************
	/** 
	 * 定義(private).
	 */
	//*****************************************************
	private bool m_CutInFlag;						//! 演出フラグ
	/// <summary>
	/// Count of filled slots in m_StockCutIn, from 0 up to CUT_IN.NUM.
	/// </summary>
	private int m_StockCutInNum;					//! ストックされる演出数
	private CUT_IN[] m_StockCutIn;					//! ストック演出ID
	private CUT_IN m_NowCutIn;						//! 現在の演出ID
	private MessageWindow m_Message;				//! メッセージ
	private TabooMessage m_Taboo;					//! ダイアログメッセージ
	private EffectAnimation[] m_CutInAnimation;		//! 演出アニメーション
	
	//*****************************************************
	/** 
	 * アクセサ(public).
	 */
	//*****************************************************
	public bool CUTIN_FLAG
	{
		get { return m_CutInFlag;}
	}

    // ダイアログメッセージのアクティブ設定
    public void SetTabooMessageActive(bool flag)
    {
        // Objects are activated only when showing; on hide the fade-out coroutine hides the fade
        // object itself when it ends.
        if (flag)
        {
            m_Taboo.gameObject.SetActive(true);
        }
        m_Taboo.ACTIVE = flag;
        if (flag)
        {
            _fade.gameObject.SetActive(true);
        }
        _fade.FadeAnimation(flag);
    }
	
	public bool GetTabooMessageActive()
	{
		return m_Taboo.ACTIVE;
	}
	
	//! リセット.
	/*!
	 *	演出管理/オブジェクト管理をリセットする.
	 */
	 /// <summary>
	 /// 演出管理/オブジェクト管理の初期化
	 /// </summary>
	public void Reset()
	{
		ResetStock();
		
		m_Message.Reset();
	}
	
    // メッセージがアクティブ状態か判定
	public bool GetMessageActive()
	{
		return m_Message.m_Active;
	}
	
	// ランダムにプレイヤー取得
	public Value.CHARACTER SelectPlayerID(Player[] player)
	{
        // 位置のランダム取得
		int num = UnityEngine.Random.Range(1, 4);
		
		// Range with int bounds excludes the upper one, so num is 1 to 3 and index 0 is never
		// chosen; the array needs at least four entries.
		return player[num].PLAYER_INFO.character_id;
	}
	
	// メッセージ開始
	public bool CreateMessage(MessageText.STATUS_PATTERN pattern, Value.CHARACTER character_id, bool player_turn)
	{
        // スキップ中または演出を出さない状態なら処理を抜ける
        if (GameUIManager.instance.SKIP ||
            !GameManager.instance.GetRuleFlag(GameManager.eRULE.CUT_IN_PLAY))
        {
            return false;
        }

		// Only one message shows at a time; a request while a message is open is dropped, not
		// queued.
		if (m_Message.m_Active)
		{
			return false;
		}
		
        // プレイヤーのターンなら処理を抜ける
		if (MainScene.m_TurnNumber <= 0 && player_turn)
		{
			return false;
		}
		
        // 値判定外なら処理を抜ける
		if (character_id >= Value.CHARACTER.NUM)
		{
			return false;
		}
		m_Message.gameObject.SetActive(true);
		
        // シーン毎のメッセージタイプを取得し、開始する
		return m_Message.StartMessage(pattern, (int)character_id);
	}
	
    //*****************************************************
	/** 
	 * 演出処理.
	 */
	//*****************************************************
	public int STOCK_CUTIN
	{
		get { return m_StockCutInNum; }
	}
	
	// 紙吹雪アクティブ設定
	public void SetRosePetal(bool flag)
	{
		// 演出を出さない状態なら処理を抜ける
		if (!GameManager.instance.GetRuleFlag(GameManager.eRULE.EFFECT_PLAY))
		{
			return;
		}
		
		if (flag)
		{
			// Turning petals off leaves the object active and only switches the particle system.
			_rose_petal.gameObject.SetActive(true);
			_rose_petal.SetParticleSysytem(true);
		}
		else
		{
			_rose_petal.SetParticleSysytem(flag);
		}
	}
	
	// 演出の再生開始
	public void CreateEffect(CUT_IN id)
	{
		// 値が有効範囲外なら処理を抜ける
		if (id >= CUT_IN.NUM)
		{
			return;
		}
		
		// 演出を出さない状態で呼ばれたら処理を抜ける
		if (id > CUT_IN.START && id < CUT_IN.RANK1)
		{
			// Only EIGHT_CUT through SPADE3 obey the effect rule; START and the RANK cut-ins play
			// even with effects off.
			if (!GameManager.instance.GetRuleFlag(GameManager.eRULE.EFFECT_PLAY))
			{
				return;
			}
		}
		
		if (m_CutInFlag)
		{
			// When every slot is full the request is dropped.
			if ( m_StockCutInNum >= (int)CUT_IN.NUM)
			{
				return;
			}
			m_StockCutIn[m_StockCutInNum] = id;
			m_StockCutInNum += 1;
			return;
		}
		
		m_CutInFlag = true;
		// The started cut-in also takes a slot, so a PopStock after it finishes removes it from
		// the queue.
		m_StockCutIn[m_StockCutInNum] = id;
		m_StockCutInNum += 1;
		m_NowCutIn  = id;
		
		// Only cut-ins before RANK1 get the background fade, timed to the animation length.
		if (m_NowCutIn < CUT_IN.RANK1)
        {
            _fade.gameObject.SetActive(true);
            _fade.StartFade(m_CutInAnimation[(int)m_NowCutIn].ANIM_LENGTH);
        }
		
		m_CutInAnimation[(int)m_NowCutIn].StartAnimation();
	}
    //*****************************************************
	/** 
	 * ストック処理.
	 */
	//*****************************************************
	// ストック演出の開始
	private void PlayStockEffect(CUT_IN id)
	{
		m_CutInFlag = true;
		m_NowCutIn = id;
		
		if (m_NowCutIn < CUT_IN.RANK1)
        {
			_fade.gameObject.SetActive(true);
            _fade.StartFade(m_CutInAnimation[(int)m_NowCutIn].ANIM_LENGTH);
        }
		
		m_CutInAnimation[(int)m_NowCutIn].StartAnimation();
	}

    //*****************************************************
	/** 
	 * スタック処理.
	 */
	//*****************************************************
	// ストックカットインの存在判定
	public bool CheckStockCutIn()
	{
		if (m_StockCutInNum <= 0)
		{
			return false;
		}
		
		// Replays the oldest entry without removing it; PopStock does the removal.
		m_NowCutIn = m_StockCutIn[0];
		PlayStockEffect(m_StockCutIn[0]);
		return true;
	}
    // 最も古いストックを削除
	public void PopStock()
	{
		if (m_StockCutInNum <= 0)
			return;
		
		m_StockCutInNum -= 1;
        int num = 0;
		// Shifts entries left until a NONE slot, then blanks the last moved slot. Example: [A, B,
		// NONE] has j=0 copy B and j=1 hit NONE, giving [B, NONE] with a count of 1.
		for (int j = 0; j < (int)CUT_IN.NUM - 1 ; j++)
		{
			if (m_StockCutIn[j + 1] == CUT_IN.NONE)
			{
				break;
			}
			m_StockCutIn[j] = m_StockCutIn[j + 1];
            num = j + 1;
		}
		m_StockCutIn[num] = CUT_IN.NONE;
		m_CutInFlag = false;
	}

    // ストックをリセット
	public void ResetStock()
	{
		// With nothing queued it returns without touching m_CutInFlag.
		if (m_StockCutInNum <= 0)
			return;
		
		m_StockCutInNum = 0;
		
		for (int j = 0; j < (int)CUT_IN.NUM; j++)
		{
			m_StockCutIn[j] = CUT_IN.NONE;
		}
		
		m_CutInFlag = false;
	}

    //演出再生中か判定
	public bool GetCutInPlay()
	{
        // 値判定外なら処理を抜ける
		if (m_NowCutIn == EffectManager.CUT_IN.NONE)
		{
			return false;
		}
		// Reading this also clears m_CutInFlag once the animation reports it has stopped.
		if (m_CutInAnimation[(int)m_NowCutIn].ANIMATION_PLAY)
		{
			return true;
		}
		m_CutInFlag = false;
		
		return false;
	}
    //*****************************************************
	/** 
	 * イベント(private).
	 */
	//*****************************************************
	//! 初期化.
	/*!
	 *	初期化を行う.
	 */
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Initialize()
	{
		m_CutInFlag = false;
        m_StockCutInNum = 0;
        m_NowCutIn = CUT_IN.NONE;
		m_Message = _effect_object[(int)OBJECT.MESSAGE].GetComponent<MessageWindow>();
		m_Taboo = _effect_object[(int)OBJECT.TABOO].GetComponent<TabooMessage>();
	}
	
	/// <summary>
	/// 生成したオブジェクトの格納・非表示処理
	/// </summary>
	void Start ()
	{
		// Cut-in objects are hidden here and shown again by StartAnimation; _effect must hold one
		// object per CUT_IN value below NUM, in enum order.
		m_CutInAnimation = new EffectAnimation[(int)CUT_IN.NUM];
        m_StockCutIn = new CUT_IN[(int)CUT_IN.NUM];
		
		for (int i = 0; i < (int)CUT_IN.NUM; i++)
		{
			m_CutInAnimation[i] = _effect[i].GetComponent<EffectAnimation>();
            m_StockCutIn[i] = CUT_IN.NONE;
			m_CutInAnimation[i].gameObject.SetActive(false);
		}
	}
}
