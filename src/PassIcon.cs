/*
 * Animates a pass marker. SetpassIcon scales the image in or out over _scale_interval, and while
 * the marker is active, Update fires a jump every _jump_interval seconds. A jump moves the image
 * up by a per-frame speed that _dec_speed lowers each frame until the image falls back to the
 * recorded start height, so its length depends on frame count, not time. Pause starts or stops the
 * jump coroutine by name and switches the Update loop on or off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PassIcon : MonoBehaviour 
{
	public float _start_speed		= 1.2f;					// 開始移動量
	public float _dec_speed			= -0.08f;				// 加算移動量
	public float _jump_interval		= 0.8f;					// ジャンプ間隔
	public float _scale_interval	= 0.3f;					// 拡縮間隔


	float m_StartHeight;
	float m_Speed;
	float m_ScalingFrame;
	float m_JumpFrame;
	bool m_Jump;
	bool m_Active;
	Image m_Image;

	//===============================================
	///<summary>PAUSE中の処理</summary>
	//===============================================
	public void Pause(bool flag)
	{
		if(flag)
		{
			StartCoroutine("Jumping");
		}
		else
		{
			StopCoroutine("Jumping");
		}

		m_Active = flag;
	}

	//===============================================
	///<summary>PASSアイコンセット</summary>
	//===============================================
	public void SetpassIcon(bool flag)
	{
		m_Active = flag;
		m_ScalingFrame = 0;
		StartCoroutine(Scaling(flag));

		if(flag)
		{
			m_Jump = false;
			// Setting the timer to the full interval makes the first jump start on the next Update
			// instead of after a wait. The current height, read next, is the floor each jump
			// returns to.
			m_JumpFrame = _jump_interval;

			//開始位置取得
			m_StartHeight = m_Image.rectTransform.localPosition.y;
		}
	}

	//初期化
	void Awake()
	{
		//フレーム初期化
		m_JumpFrame = 0;
		m_ScalingFrame = 0;
		
		//ジャンプフラグ
		m_Jump = false;
		m_Active = false;
		
		//画像取得
		m_Image = gameObject.GetComponent<Image>();
		// The marker starts invisible at scale zero until SetpassIcon(true).
		m_Image.rectTransform.localScale = Vector3.zero;
	}

	//いろんな処理
	void Update()
	{
		// Nothing runs while inactive; Pause(false) and SetpassIcon(false) both stop this loop.
		if(m_Active == false) return;

		if(m_JumpFrame < _jump_interval)
		{
			m_JumpFrame += Time.deltaTime;
		}
		else if(m_Jump == false)
		{
			//初速度
			m_Speed = _start_speed;
			StartCoroutine("Jumping");
		}
	}

	//===============================================
	///<summary>拡縮アニメーション</summary>
	//===============================================
	IEnumerator Scaling(bool flag)
	{
		m_ScalingFrame = 0;
		float size = 0;
		float start = m_Image.rectTransform.localScale.x;

		while(m_ScalingFrame < _scale_interval)
		{
			m_ScalingFrame += Time.deltaTime;

			if(flag)size = Mathf.Lerp(start, 1, m_ScalingFrame / _scale_interval);
			else size = Mathf.Lerp(start, 0, m_ScalingFrame / _scale_interval);

			m_Image.rectTransform.localScale = new Vector3(size, size, size);

			yield return null;
		}

		//三角形を消す
		if(flag == false)
		{
			m_Image.rectTransform.localScale = Vector3.zero;
		}
	}

	//===============================================
	///<summary>ジャンプ処理</summary>
	//===============================================
	IEnumerator Jumping()
	{
		m_Jump = true;

		Vector3 pos = m_Image.rectTransform.localPosition;
		pos.y += m_Speed;

		// With the defaults the speed goes 1.2, 1.12, 1.04 and so on, turning negative after 15
		// frames, so a jump lasts about 30 frames.
		while(pos.y > m_StartHeight)
		{
			m_Speed += _dec_speed;
			pos.y += m_Speed;

			m_Image.rectTransform.localPosition = pos;
			yield return null;
		}

		//位置を補正
		pos.y = m_StartHeight;
		m_Image.rectTransform.localPosition = pos;
		m_Jump = false;

		// Restarts the wait, so Update begins the next jump _jump_interval seconds after landing.
		m_JumpFrame = 0;
	}
}
