/*
 * Fades an Image's alpha between 0 and a maximum over INTERVAL seconds, and deactivates the object
 * after a fade-out. Awake clears the color, hides the object and sets the interval to 0. INTERVAL
 * must therefore be set before StartFade; otherwise the loop never runs, and a fade-out just hides
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using common;

public class OptionBackFade : UnityEngine.MonoBehaviour {

	public float _max_alpha;

	private float m_Interval;

	private float m_MaxAlpha;

	private float m_Frame;

	public float INTERVAL{
		set{ m_Interval = value; }
	}

	public void SetActive( bool flag )
	{
		gameObject.SetActive (flag);
	}

	public IEnumerator StartFade( bool flag )
	{
		m_Frame = 0;

		Color color = GetComponent<Image> ().color;

		while ( m_Frame < m_Interval )
		{
			m_Frame += Time.deltaTime;

			if (flag) {
				// With an interval of 0.5 and a maximum of 0.6, alpha is 0.3 after 0.25 seconds.
				// Mathf.Lerp clamps t, so the last step lands exactly on the maximum or 0.
				color.a = Mathf.Lerp (0, m_MaxAlpha, m_Frame / m_Interval);
			} else {
				color.a = Mathf.Lerp (m_MaxAlpha, 0, m_Frame / m_Interval);
			}

			GetComponent<Image> ().color = color;

			yield return null;
		}

		if (!flag) {
			gameObject.SetActive (false);
		}
	}

	void Awake()
	{
		m_Frame = 0;

		m_Interval   = 0;

		m_MaxAlpha = Mathe.ChangeValue (_max_alpha);

		GetComponent<Image>().color = Value.clear_color;

		gameObject.SetActive (false);
	}
}
