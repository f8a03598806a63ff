/*
 * Base for pop-up windows that grow from zero to full scale and shrink back over INTERVAL seconds.
 * WindowInitialze caches the Image, zeroes its scale and sets the interval to 0, so it must run
 * first and INTERVAL must be set before Scaling. Overlapping Scaling calls share m_Frame, and each
 * new call resets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using Core.ResourcesCore;
using common;

public class WindowBase :RectTransformBase {
	protected bool m_ActiveFlag;
	protected bool m_ShowFlag;
	protected Image m_Image;
	protected float m_Interval;
	protected float m_Frame;

	public bool ACTIVE{set{m_ActiveFlag = value;}}
	public float INTERVAL{get{return m_Interval;}set{ m_Interval = value;}}
	public bool SHOW{get{return m_ShowFlag;} set{ m_ShowFlag = value;}}
	/// <summary>
	/// ウィンドウの初期化（外部から呼び出す）
	/// </summary>
	public void WindowInitialze(){
		Initialize ();
		m_ShowFlag = false;
		m_Frame = 0.0f;
		m_Interval = 0.0f;
		m_ActiveFlag = true;
		m_Image = this.GetComponent<Image> ();
		//スケールを最小にしておく
		m_Image.rectTransform.localScale = Vector3.zero;
	}
	virtual public IEnumerator Scaling(bool flag){
		m_Frame = 0.0f;
		if (flag) {
			m_ShowFlag = flag;
		}
		float size = 0.0f;
		float start_size = m_Image.rectTransform.localScale.x;
		while(m_Frame < m_Interval){
			m_Frame += Time.deltaTime;
			if (flag) {
				size = Mathf.Lerp (start_size, 1.0f, m_Frame / m_Interval);

			} else {
				size = Mathf.Lerp (start_size, 0.0f, m_Frame / m_Interval);

			}

			m_Image.rectTransform.localScale = new Vector3 (size, size, size);
			yield return null;
		}
		// The loop can overshoot on the last frame, so time is clamped and the scale snapped
		// exactly to 1 or 0.
		if (m_Frame > m_Interval) {
			m_Frame = m_Interval;
		}
		if(flag){
			size = Mathf.Lerp(start_size, 1.0f, (m_Frame / m_Interval));
		}else{
			size = Mathf.Lerp(start_size, 0.0f, (m_Frame / m_Interval));
			// SHOW turns true as soon as opening starts but false only once shrinking ends.
			m_ShowFlag = flag;
		}
		m_Image.rectTransform.localScale = new Vector3(size, size, size);

		// The object is deactivated only after a close with ACTIVE cleared; otherwise it stays
		// active at scale 0.
		if(m_ActiveFlag == false && flag == false){
			this.gameObject.SetActive (false);
		}
	}
}
