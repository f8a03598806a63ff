using UnityEngine;
using System.Collections;
using UnityEngine.UI;

//*****************************************************
/**
	 *	ゲーム内コマンド処理.
	 */
//*****************************************************
/// <summary>
/// ゲーム内コマンド処理.
/// </summary>
public class CommandButton : RectTransformBase, ICanvasRaycastFilter
{
	//*****************************************************
	/** 
	 * 定義(public).
	 */
	//*****************************************************
	//! ボタンの種類.
	/*!
	 *	ボタンの種類を定義.
	 */
	/// <summary>
	/// ボタンの種類.
	/// </summary>
	public enum BUTTON_TYPE
	{
        THROW,	/** スロー.        		*/  /// スロー
        CANCEL,	/** キャンセル.    		*/  /// キャンセル
        PASS,	/** パス.        		*/  /// パス
        SKIP,	/** スキップ.     		*/  /// スキップ
        TRADE,	/** トレード.			*/  /// トレード
		NUM		/** 数.			    	*/  /// 数
	};

    //*****************************************************
    /** 
     * 定義(private).
     */
    //*****************************************************
    private RectTransform m_StartRect;//! 開始時の座標
    private Vector2 m_EndPosition;	  //! 移動終了座標
    private Vector2 m_StartPosition;  //! 移動開始座標
    /// 種類
    public BUTTON_TYPE m_Type;		  //! 種類
    private bool m_ShowFlag;		  //! 表示フラグ
    private bool m_DistFlag;		  //! アクティブフラグ
    private bool m_TouchFlag;		  //! タッチ判定フラグ
    public float _interval = 0.3f;	  //! 動作間隔


    //*****************************************************
    /** 
     * アクセサ(public).
     */
    //*****************************************************
    public bool ACTIVE
    {
        get { return m_ActiveFlag; }
    }

    public bool TOUCH
    {
        get { return m_TouchFlag; }
        set { m_TouchFlag = value; }
    }

    public bool SHOW_FLAG
    {
        get { return m_ShowFlag; }
    }

    public BUTTON_TYPE TYPE
    {
        get { return m_Type; }
    }

    public Vector2 END_POSITION
    {
        get { return m_EndPosition; }
        set { m_EndPosition = value; }
    }

    public Vector2 START_POSITION
    {
        get { return m_StartPosition; }
        set { m_StartPosition = value; }
    }

    //*****************************************************
    /** 
     * メソッド(public).
     */
    //*****************************************************

    //! アクティブ設定.
	/*!
	 * オブジェクトのアクティブフラグを
	 * 設定する
	 * @param active	: アクティブフラグ
	 */
    /// <summary>
    /// アクティブフラグの設定
    /// </summary>
    /// <param name="active">アクティブフラグ</param>
    public void SetActiveFlag(bool active)
    {
        this.gameObject.SetActive(active);
    }
	
	//! リセット.
	/*!
	 *	ボタンを初期化する.
	 */
    /// <summary>
    /// ボタンを初期化
    /// </summary>
    public void Reset()
    {
        // Move(false) sets the active flag back to true for one interval, so the false assigned
        // just above lasts only until that call.
        m_ActiveFlag = false;
		Move(m_ActiveFlag);
        m_ShowFlag = false;
        m_DistFlag = false;
		m_Rect = m_StartRect;
    }
	
	//! レイキャストのヒット判定.
	/*!
	 *	スクリーンタッチ判定を回避する.
	 *	@param sp			: タッチ座標.
	 *	@param eventCamera	: カメラ情報.
	 *	@retval true	： ヒット判定有り.
	 *	@retval false	： ヒット判定無し.
	 */
    /// <summary>
    /// タッチ判定を回避
    /// </summary>
    /// <param name="sp">タッチ座標</param>
    /// <param name="eventCamera">カメラ情報</param>
    /// <returns>
    /// true : 判定有り
    /// false : 判定無し
    /// </returns>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        bool ret = true;

        // Touches are accepted only while no slide is in progress and the button is touchable;
        // Move sets both flags, so a button sliding in or out never takes a tap.
        if (m_ActiveFlag || !m_TouchFlag)
        {
            ret = false;
        }
        return ret;
    }

    //! 移動.
	/*!
	 * アイコンを移動する
	 * @param flag	: 表示管理フラグ
	 */
    /// <summary>
    /// ボタンの移動
    /// </summary>
    /// <param name="flag">表示管理フラグ</param>
    public void Move(bool flag)
    {
        // Marks the button busy for one interval; ActiveUpdate clears the flag after the same
        // _interval the tween uses.
        m_ActiveFlag = true;
        m_DistFlag = flag;
        m_ShowFlag = flag;
        Vector2 dist;
        // Sliding out to the end position makes the button touchable, and sliding back to the
        // start disables touch.
        if (m_DistFlag)
        {
            dist = m_EndPosition;
            m_TouchFlag = true;
        }
        else
        {
            dist = m_StartPosition;
            m_TouchFlag = false;
        }
        iTweenCommon.MoveTo(m_Rect, dist, _interval, iTween.EaseType.easeOutCirc, true, iTween.LoopType.none);
        // Started by name, so the timer of an earlier slide still running is stopped first and the
        // flag clears only after this slide.
        StopCoroutine("ActiveUpdate");
        StartCoroutine("ActiveUpdate");
    }


    //*****************************************************
    /** 
     * アクセサ(private).
     */
    //*****************************************************
    private bool m_ActiveFlag { get; set; }

    //*****************************************************
    /** 
     * コルーチン(private).
     */
    //*****************************************************

    //! アクティブ状態の更新.
	/*!
	 *	アクティブ状態へ更新する.
	 * @return IEnumerator : コルーチン
	 */
    /// <summary>
    /// ActiveFlagの更新
    /// </summary>
    /// <returns></returns>
    private IEnumerator ActiveUpdate()
    {
        yield return new WaitForSeconds(_interval);
        m_ActiveFlag = false;
    }

    //*****************************************************
    /** 
     * イベント(private).
     */
    //*****************************************************

    //! 初期化.
	/*!
	 *	コンポーネントを取得する.
	 */
    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        m_TouchFlag = true;
        Initialize();
        m_ActiveFlag = false;
        m_ShowFlag = false;
        m_DistFlag = false;
        // Keeps the rect captured at Awake, and Reset assigns it back to m_Rect.
        m_StartRect = m_Rect;
    }
}
