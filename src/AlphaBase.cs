/*
 * Runs a repeating alpha cycle for m_Color: fade in, hold, fade out, then fade in again. AlphaInit
 * starts the cycle at a fade-in and hides the object, and each AlphaUpdate call advances the
 * current phase by Time.deltaTime.
 */
using UnityEngine;

public class AlphaBase : MonoBehaviour
{
	public float _fade_in_intertval;		///< フェードインにかける時間.
	public float _fade_out_interval;		///< フェードアウトにかける時間.
	public float _fade_wait_interval;	///< フェードインの完了からフェードアウトを開始するまでの待機時間.

	protected Color m_Color;
	protected float m_WaitFrame;
	protected float m_Frame;

	protected bool m_AlphaFlag;
	protected bool m_Active;

	/// <summary>
	/// 動作フラグ.
	/// </summary>
	public bool ACTIVE
	{
		get{return m_Active;}
		set{m_Active = value;}
	}

	/// <summary>
	/// 透明度.
	/// </summary>
	public virtual void AlphaUpdate()
	{
		Color col = m_Color;
		float interval = 0.0f;

		// 非透明.
		if(m_WaitFrame < _fade_wait_interval && !m_AlphaFlag)
		{
			m_WaitFrame += Time.deltaTime;
			return;
		}
		// 透明から非透明へフェード.
		if(m_AlphaFlag)
		{
			interval = _fade_in_intertval;
			// A zero interval skips to the next phase without dividing. On overshoot, Lerp clamps
			// the ratio to 1.
			if(m_Frame < interval)
			{
				m_Frame += Time.deltaTime;
				col.a = Mathf.Lerp(0.0f, 1.0f, m_Frame / interval);
			}else
			{
				m_Frame = 0.0f;
				m_AlphaFlag = false;
			}
		// 非透明から透明へフェード.
		}else
		{
			interval = _fade_out_interval;
			if(m_Frame < interval)
			{
				m_Frame += Time.deltaTime;
				col.a = Mathf.Lerp(1.0f, 0.0f, m_Frame / interval);
			}else
			{
				m_Frame = 0.0f;
				m_WaitFrame = 0.0f;
				m_AlphaFlag = true;
			}
		}
		m_Color = col;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void AlphaInit()
	{
		m_Active = false;
		m_AlphaFlag = true;
		m_Frame = 0.0f;
		m_WaitFrame = 0.0f;
		m_Color = common.Value.clear_color;
		gameObject.SetActive(false);
	}
}
