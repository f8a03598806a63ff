/*
 * Fades the alpha of the attached UI Image toward an upper or lower limit over a set number of
 * seconds, using one coroutine for each direction. Awake caches the Image, applies the default
 * color and takes the limits and interval from the inspector defaults. StartFade stops the
 * opposite coroutine by name and starts the requested one. Both coroutines count time in the
 * shared m_Frame, which StartFade zeroes before each start.
 */
using UnityEngine;

using System.Collections;

public class Fade : IgnoreTouch {
    private float m_MaxAlpha;

    private float m_MinAlpha;

    private float m_Interval;

    /// <summary>
    /// Seconds elapsed in the current fade. FadeIn and FadeOut both read and advance it, so
    /// starting either direction restarts the count.
    /// </summary>
    private float m_Frame;

    private bool m_FadeFlag;

    private UnityEngine.UI.Image m_Image;

    public Color _default_color = Color.black;

    public float _default_alpha = 1.0f;

    public float _default_interval = 1.0f;

    # region accesser
    public float INTERVAL{
		set{
			m_Interval = value;
		}
	}

	public float MAX_ALPHA{
		set{
			m_MaxAlpha = value;
		}
	}

	public float MIN_ALPHA{
		set{
			m_MinAlpha = value;
		}
	}

	public bool FADE{
		get{
			return m_FadeFlag;
		}
	}
	#endregion

	public void SetColor(Color color){
		if(m_Image){
			m_Image.color = color;
		}

	}

	public void Reset(){
	}

	/// <summary>
	/// True fades toward m_MaxAlpha and false toward m_MinAlpha, and FADE then reports that
	/// direction. The coroutines are started by name so that StopCoroutine with the same string can
	/// cancel them.
	/// </summary>
	public void StartFade(bool flag){
		m_Frame = 0.0f;
		if(flag){
			this.StopCoroutine("FadeOut");
			this.StartCoroutine("FadeIn");
		}else{
			this.StopCoroutine("FadeIn");
			this.StartCoroutine("FadeOut");
		}
		m_FadeFlag = flag;
	}

	private IEnumerator FadeIn(){
		UnityEngine.Color color = m_Image.color;
		// The start is captured once, so the fade is linear from the current alpha, even partway
		// through an interrupted fade. For example, with start 0.4, max 1 and interval 1, alpha is
		// 0.7 after 0.5 s.
		float start = color.a;
		while(m_Frame < m_Interval){
			m_Frame += Time.deltaTime;
			color.a = UnityEngine.Mathf.Lerp(start,m_MaxAlpha,m_Frame/m_Interval);
			GetComponent<UnityEngine.UI.Image>().color = color;
			yield return null;
		}
	}

	private IEnumerator FadeOut(){
		UnityEngine.Color color = m_Image.color;
		float start = color.a;
		while(m_Frame < m_Interval){
			m_Frame += Time.deltaTime;
			color.a = UnityEngine.Mathf.Lerp(start,m_MinAlpha,m_Frame/m_Interval);
			GetComponent<UnityEngine.UI.Image>().color = color;
			yield return null;
		}
	}

	private void Awake(){
		m_Frame = 0.0f;
		m_MaxAlpha = _default_alpha;
		m_MinAlpha = 0.0f;
		m_Interval = _default_interval;
		m_Image = GetComponent<UnityEngine.UI.Image>();
		m_Image.color = _default_color;
		m_FadeFlag = true;
	}


}
