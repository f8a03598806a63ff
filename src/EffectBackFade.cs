/*
 * Fades the alpha of an Image through coroutines in two modes. StartFade runs Fade, which raises
 * alpha and then lowers it to zero, each half taking half the given time, and then hides the
 * object. FadeAnimation runs StartFadeIn toward opaque or StartFadeOut toward transparent over
 * _default_frame, stopping the opposite one first. All three coroutines share m_Frame as their
 * elapsed-time counter and clear m_ActiveFlag when they finish. Callers set the object active
 * before starting either mode, since Awake hides it and a coroutine cannot start on an inactive
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

//*****************************************************
/**
	 *	背景フェード処理.
	 */
//*****************************************************
/// <summary>
/// 背景フェード処理.
/// </summary>
public class EffectBackFade :IgnoreTouch
{
	//*****************************************************
	/** 
	 * 定義(public).
	 */
	//*****************************************************
	public float _default_frame = 0.3f;		//! フェードデフォルト時間

	//*****************************************************
	/** 
	 * 定義(private).
	 */
	//*****************************************************
	private bool m_ActiveFlag;				//! アクティブフラグ
	/// <summary>
	/// Length of each Fade phase, half the time passed to StartFade.
	/// </summary>
	private float m_Interval;				//! 間隔
	/// <summary>
	/// Elapsed seconds of the running coroutine, shared by all three; starting a new fade resets
	/// it.
	/// </summary>
	private float m_Frame;                  //! フレーム
	private Image m_Image;					//! Image

	//*****************************************************
	/** 
	 * アクセサ(public).
	 */
	//*****************************************************
	public bool ACTIVE
	{ 
		get {return m_ActiveFlag;}
	}
	
	public float INTERVAL
    {
        set { m_Interval = value; }
    }

    //*****************************************************
	/** 
	 * メソッド(public).
	 */
	//*****************************************************

    //! フェード処理開始.
	/*!
	 *	フェード処理を開始する
	 */
    /// <summary>
    /// 背景色がフェードする
    /// </summary>
    public void StartFade(float frame)
    {
        // Restarting mid-fade snaps the image back to the clear color before the new Fade begins.
        if (m_ActiveFlag)
        {
            m_Image.color = common.Value.clear_color;
            StopCoroutine("Fade");
        }
        m_ActiveFlag = true;
        // Example: StartFade(1.0) gives 0.5 s to rise and 0.5 s to fall, so the whole fade spans
        // the full 1.0 s.
        m_Interval = frame * 0.5f;
        StartCoroutine("Fade");
    }
	
	//! フェードアニメーション.
	/*!
	 *	アニメーションを開始する
	 *	@param flag		: アニメーション管理フラグ
	 */
	 /// <summary>
	 /// フェードアニメーション
	 /// </summary>
	 /// <param name="flag">アニメーション管理フラグ</param>
	public void FadeAnimation(bool flag)
	{
		m_ActiveFlag = true;
		// Reset here rather than in the coroutines, which carry on from wherever m_Frame stands.
		m_Frame = 0.0f;

		if (flag)
		{
			StopCoroutine("StartFadeOut");
			StartCoroutine("StartFadeIn");
		}
		else
		{
			StopCoroutine("StartFadeIn");
			StartCoroutine("StartFadeOut");
		}
	}
	
	//! フェードイン開始.
	/*!
	 *	フェードインを開始する
	 *	@return IEnumerator : コルーチン
	 */
	 /// <summary>
	 /// フェードインアニメーション
	 /// </summary>
	 /// <returns>IEnumerator : コルーチン</returns>
	public IEnumerator StartFadeIn()
	{
		Color color = m_Image.color;
		// Starting from the current alpha lets a fade-in that interrupts a fade-out carry on
		// smoothly; e.g. from alpha 0.4 with _default_frame 0.3, after 0.15 s alpha is 0.7.
		float start = color.a;
		
		while( m_Frame < _default_frame)
		{
			m_Frame += Time.deltaTime;
			
			if (m_Frame > _default_frame)
			{
				m_Frame = _default_frame;
			}
			
			color.a = Mathf.Lerp(start, 1.0f, m_Frame/_default_frame);
			m_Image.color = color;
			yield return null;
		}
		
		if (m_Frame > _default_frame)
		{
			m_Frame = _default_frame;
		}
		
		color.a = Mathf.Lerp(start, 1.0f, m_Frame/_default_frame);
		
		m_ActiveFlag = false;
	}
	
	//! フェードアウト開始.
	/*!
	 *	フェードアウトを開始する
	 *	@return IEnumerator : コルーチン
	 */
	 /// <summary>
	 /// フェードアウトアニメーション
	 /// </summary>
	 /// <returns>IEnumerator : コルーチン</returns>
	public IEnumerator StartFadeOut()
	{
		Color color = m_Image.color;
		float start = color.a;
		
		while( m_Frame < _default_frame)
		{
			m_Frame += Time.deltaTime;
			
			if (m_Frame > _default_frame)
			{
				m_Frame = _default_frame;
			}
			color.a = Mathf.Lerp(start, 0.0f, m_Frame/_default_frame);
			m_Image.color = color;
			yield return null;
		}
		
		if (m_Frame > _default_frame)
		{
			m_Frame = _default_frame;
		}
		
		color.a = Mathf.Lerp(start, 0.0f, m_Frame/_default_frame);
		
		m_ActiveFlag = false;
		// Only the fade-out hides the object; a finished fade-in leaves it shown.
		gameObject.SetActive(false);
	}
	
	//! フェード.
	/*!
	 *	フェード処理
	 *	@return IEnumerator : コルーチン
	 */
	 /// <summary>
	 /// フェードアニメーション
	 /// </summary>
	 /// <returns>IEnumerator : コルーチン</returns>
	IEnumerator Fade()
	{
		m_Frame = 0.0f;
		
		Color color = m_Image.color;
		float start = color.a;
		
		// With frame 0, m_Interval is 0, both loops are skipped and the object is hidden after the
		// zero wait.
		while( m_Frame < m_Interval)
		{
			m_Frame += Time.deltaTime;
			
			if (m_Frame > m_Interval)
			{
				m_Frame = m_Interval;
			}
			color.a = Mathf.Lerp(start, 2.0f, m_Frame/m_Interval);
			m_Image.color = color;
			yield return null;
		}
		
		yield return new WaitForSeconds(0.0f);
		
		m_Frame = 0.0f;
		start = color.a;
		
		while( m_Frame < m_Interval)
		{
			m_Frame += Time.deltaTime;
			
			if (m_Frame > m_Interval)
			{
				m_Frame = m_Interval;
			}
			color.a = Mathf.Lerp(start, 0.0f, m_Frame/m_Interval);
			m_Image.color = color;
			yield return null;
		}
		
		m_ActiveFlag = false;
		gameObject.SetActive(false);
	}
	
    //*****************************************************
	/** 
	 * イベント(private).
	 */
	//*****************************************************

    //! 初期化.
	/*!
	 *	コンポーネントを取得する。
	 * 	透明度を初期化する
	 */
	 /// <summary>
	 /// イベント初期化
	 /// </summary>
    void Awake()
    {
		m_Image = GetComponent<Image>();
        m_Image.color = common.Value.clear_color;
        m_ActiveFlag = false;
		gameObject.SetActive(false);
    }
}
