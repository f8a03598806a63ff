/*
 * Slides a button between a start and an end anchored position. Settting fixes both points and
 * snaps to the start, and Move, which the caller must run with StartCoroutine, tweens to the end
 * with iTween or snaps back. ACTIVE is true while Move runs, and SHOW holds the last requested
 * state. Awake must run before Settting or Reset, since it fetches the RectTransform.
 */
using UnityEngine;
using System.Collections;

public class OfferButton : IgnoreTouch {
	public bool SHOW			{ get { return m_ShowFlag; }}			// オファー画面が表示されているか
	public Vector2 END_POSITION	{ get { return m_EndPosition; } set { m_EndPosition = value; }}			// 終着座標
	public Vector2 START_POSITION	{ get { return m_StartPosition; } set { m_StartPosition = value; }}		// 初期座標
	public bool ACTIVE{ get { return m_Active; } }

	const float m_interval = 0.3f;
	Vector2 m_EndPosition;
	Vector2 m_StartPosition;
	bool m_ShowFlag;
	bool m_Active;			// 移動中か？
	RectTransform m_Rect;

	//===============================================
	///<summary>リセット</summary>
	//===============================================
	public void Reset()
	{
		// Clears ACTIVE and snaps back to the start, but leaves SHOW as it was.
		m_Active = false;
		m_Rect.anchoredPosition = m_StartPosition;
	}

	//===============================================
	///<summary>セッティング</summary>
	//===============================================
	public void Settting(Vector2 start, Vector2 end)
	{
		m_Rect.anchoredPosition = m_StartPosition = start;
		m_EndPosition = end;
	}

	//===============================================
	///<summary>アニメーション開始</summary>
	//===============================================
	public IEnumerator Move(bool flag)
	{
		// SHOW changes at once, before the motion finishes; ACTIVE clears one frame after the 0.3
		// s wait.
		m_Active = true;
		m_ShowFlag = flag;

		//iTween処理
		if(flag)
		{
			iTweenCommon.MoveTo(m_Rect, m_EndPosition, m_interval, iTween.EaseType.easeOutCirc, true, iTween.LoopType.none);
			yield return new WaitForSeconds(m_interval);
		}
		else m_Rect.anchoredPosition = m_StartPosition;

		yield return null;

		m_Active = false;
	}

	//===============================================
	///<summary>タッチ判定セッター</summary>
	//===============================================
	public void SetTouch(bool flag)
	{
		TOUCH = flag;
	}

	//===============================================
	///<summary>初期化</summary>
	//===============================================
	void Awake()
	{
		TOUCH = true;
		m_Active = false;
		m_Rect = GetComponent<RectTransform>();
	}
}
