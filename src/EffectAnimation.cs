/*
 * Plays one cut-in animation on its own object: StartAnimation shows the object, fires the
 * Animator trigger named by _animation_name and marks m_Play, and EndAnimation clears m_Play,
 * freezes the Animator and hides the object. EffectManager reads ANIMATION_PLAY to tell when a
 * cut-in has finished and uses ANIM_LENGTH as the time of the background fade behind it. The two
 * SE methods play _se only while the SE rule flag is on, and type 1 also stays silent during skip.
 */
using UnityEngine;

//*****************************************************
/**
	 *	ゲーム内演出アニメーション処理.
	 */
//*****************************************************
/// <summary>
/// ゲーム内演出アニメーション処理.
/// </summary>
public class EffectAnimation : MonoBehaviour 
{
	//*****************************************************
	/** 
	 * 定義(public).
	 */
	//*****************************************************
	public Core.Sound.SoundTable.eSE _se;			//! 使用するSE
	/// <summary>
	/// Set by hand to match the clip and returned as it is, so it must be kept in step with the
	/// clip length.
	/// </summary>
	public float _anim_length;						//! アニメーションの再生時間
	public string _animation_name;					//! アニメーション名
    protected bool m_Play;                          //! アニメーション再生中フラグ
    protected Animator m_Animator;                  //! Animatorコンポーネント

	//*****************************************************
	/** 
	 * アクセサ(public).
	 */
	//*****************************************************
	public bool ANIMATION_PLAY
    {
        get { return m_Play; }
        set { m_Play = value; }
    }

	public float ANIM_LENGTH
	{
		get { return _anim_length; }
	}

    //*****************************************************
	/** 
	 * メソッド(public).
	 */
	//*****************************************************
	
	//! アニメーション再生.
	/*!
	 *	アニメーションを再生する
	 */
    /// <summary>
    /// アニメーション再生
    /// </summary>
    public virtual void StartAnimation()
    {
        // Activating first matters: if the object has never been active, Awake runs during
        // SetActive and fetches m_Animator before the trigger is set.
        this.gameObject.SetActive(true);
		m_Animator.SetTrigger(_animation_name);
		m_Play = true;
        m_Animator.speed = 1.0f;
    }

    // SEを再生する
    /// <summary>
    /// SE再生タイプ１
    /// </summary>
    public void StartSEType1()
    {
        if (GameUIManager.instance.SKIP)
        {
            return;
        }

        // SEを再生する状態なら再生する
        if (GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
        {
            // 再生
            Core.Sound.SoundManager.instance.PlaySE(_se);
        }
    }

    // SEを再生する
    public void StartSEType2()
    {
        // SEを再生する状態なら再生する
        if (GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
        {
            // 再生
            Core.Sound.SoundManager.instance.PlaySE(_se);
        }
    }
	
	//! アニメーション終了.
	/*!
	 *	アニメーションを終了する
	 */
    /// <summary>
    /// アニメーション終了
    /// </summary>
    public void EndAnimation()
    {
        // 再生を終了
		m_Play = false;
        // Speed 0 holds the current pose; StartAnimation sets it back to 1.
        m_Animator.speed = 0.0f;
        this.gameObject.SetActive(false);
    }

    //*****************************************************
	/** 
	 * イベント(private).
	 */
	//*****************************************************

    //! 初期化.
	/*!
	 *	コンポーネントを取得する。
	 * 	アニメーション再生フラグを初期化する
	 */
    /// <summary>
    /// 初期化処理
    /// </summary>
    void Awake()
    {
        m_Play = false;
        m_Animator = GetComponent<Animator>();
    }
}
