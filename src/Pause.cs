/*
 * Shows and hides a pause panel by scaling its rect between 0 and 1 over _interval seconds.
 * StartAnimnation starts ScalingUp or ScalingDown by name. ScalingUp sets SHOW and enables touch
 * on the command buttons when it ends, while ScalingDown clears SHOW and then calls
 * GameUIManager.ResetPause. Reset zeroes the scale without changing SHOW.
 */
using UnityEngine;
using System.Collections;

//----------------------------------------------
/// <summary>Pause機能</summary>
//----------------------------------------------
public class Pause : RectTransformBase
{
	const float _interval	= 0.2f;			// 切り替え間隔

	public enum BUTTON
	{
		RESTART	= 0,
		CANCEL,
		NUM
	}

	//===============================
	//このクラスしか使わない変数
	//===============================
	public PauseCommandButton[] _button_prefab;

	float m_Frame;
	bool m_ShowFlag;

	public bool SHOW			{ get { return m_ShowFlag; }}			// Pause画面が表示されているか


	//===============================================
	///<summary>リセット</summary>
	//===============================================
	public void Reset()
	{
		m_Frame = 0f;
		m_Rect.localScale = Vector3.zero;
	}
	
	//===============================================
	///<summary>ボタンアクティブフラグ</summary>
	//===============================================
	public void SetButtonTouch(BUTTON id, bool flag)
	{
		// id indexes _button_prefab directly, so the array order must match BUTTON.
		_button_prefab[(int)id].TOUCH = flag;
	}

	//===============================================
	///<summary>オン／オフの管理</summary>
	//===============================================
	public void StartAnimnation(bool flag)
	{
		if(flag)
		{
			StartCoroutine("ScalingUp");
		}
		else
		{
			StartCoroutine("ScalingDown");
		}
	}

	//===============================================
	///<summary>表示</summary>
	//===============================================
	IEnumerator ScalingUp()
	{
		m_Frame = 0f;

		//現在の比率
		float size = m_Rect.localScale.x;
		// Growth starts from the current scale. Because Lerp clamps at 1, the size after the loop
		// is exactly 1.
		float start_size = size;

		while(m_Frame < _interval)
		{
			m_Frame += Time.deltaTime;		//フレーム加算

			//拡大
			size = Mathf.Lerp(start_size, 1f, m_Frame / _interval);
			m_Rect.localScale = new Vector3(size, size, size);

			yield return null;
		}

		//処理を終了
		m_Rect.localScale = new Vector3(size, size, size);	//比率を設定して保持しておく
		m_ShowFlag = true;

		// The buttons become touchable only after the panel is fully shown; _button_prefab needs
		// at least BUTTON.NUM entries.
		for(int i = 0; i < (int)BUTTON.NUM; i++)
		{
			_button_prefab[i].SetTouch(true);
		}
	}

	//===============================================
	///<summary>非表示</summary>
	//===============================================
	IEnumerator ScalingDown()
	{
		m_Frame = 0f;

		//現在の比率
		float size = m_Rect.localScale.x;
		float start_size = size;

		while(m_Frame < _interval)
		{
			m_Frame += Time.deltaTime;		//フレーム加算

			//縮小
			size = Mathf.Lerp(start_size, 0f, m_Frame / _interval);
			m_Rect.localScale = new Vector3(size, size, size);

			yield return null;
		}

		//処理を終了
		m_Rect.localScale = new Vector3(size, size, size);	//比率を設定して保持しておく
		m_ShowFlag = false;

		// The UI manager is told only after the panel has shrunk to zero.
		SingletonBase<GameUIManager>.instance.ResetPause();
	}

	//==========================================================================
	///<summary>
	///初期化
	///@param 
	///@return 無し
	///</summary>
	//==========================================================================
	void Awake()
	{
		// Initialize runs first so that m_Rect is ready before the scale is set.
		Initialize();
		
		m_Frame = 0f;

		m_ShowFlag = false;
		m_Rect.localScale = Vector3.zero;
		Initialize();
	}
}
