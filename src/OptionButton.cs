/*
 * An option-list entry whose label, frame, toggle and text always share one color. SettingButton
 * places the entry and assigns its rule id. SettingAlpha shows it white or hides it with the clear
 * color. SercretButtonFade acts only on the SECRET entry, either fading it to opaque or turning it
 * white at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class OptionButton : UnityEngine.MonoBehaviour {

	public OptionFrame _option_frame;

	public Image _back_frame;

	public Image _toggle;

	public Text _text;

	private const float m_interval = 0.4f;

	private float m_Frame;

	public void SercretButtonFade( bool opne )
	{
		// Entries for every other rule ignore the call.
		if (_option_frame.OPTION_ID != GameManager.eRULE.SECRET) {
			return;
		}

		if (opne) {
			StartCoroutine (Fade ());
		} else {
			Color color = new Color (1.0f, 1.0f, 1.0f, 1.0f);

			GetComponent<Text> ().color = color;
			_back_frame.color = color;
			_toggle.color = color;
			_text.color = color;
		}
	}

	IEnumerator Fade()
	{
		Color color = _back_frame.color;

		float alpha = color.a;

		float start = alpha;

		// m_Frame is reset only by SettingButton, so a second Fade without a new setup ends at
		// once. The fade keeps the frame's RGB: from alpha 0, it reaches 0.25 after 0.1 seconds.
		while ( m_Frame < m_interval )
		{
			m_Frame += Time.deltaTime;

			alpha = Mathf.Lerp( start, 1, m_Frame / m_interval );

			color.a = alpha;

			GetComponent<Text> ().color = color;
			_back_frame.color = color;
			_toggle.color = color;
			_text.color = color;

			yield return null;
		}
	}

	public void SettingButton( string title, GameManager.eRULE id, bool active, Vector3 pos )
	{
		m_Frame = 0;

		GetComponent<Text> ().text = title;
		_option_frame.OPTION_ID = id;

		GetComponent<RectTransform> ().localPosition = pos;
		GetComponent<RectTransform> ().localScale = Vector3.one;
	}

	public void SettingAlpha( bool apear )
	{
		if (apear) {
			GetComponent<Text> ().color = Color.white;
			_back_frame.color = Color.white;
			_toggle.color = Color.white;
			_text.color = Color.white;
		} else {
			GetComponent<Text> ().color = common.Value.clear_color;
			_back_frame.color = common.Value.clear_color;
			_toggle.color = common.Value.clear_color;
			_text.color = common.Value.clear_color;
		}

		// The colors are set before activation, so a shown entry never appears with stale alpha.
		gameObject.SetActive (apear);
	}
}
