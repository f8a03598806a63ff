/*
 * Text element that sets its string and derives a height from its line count: 80 plus 30 for each
 * line after the first.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Core.Base;

/// <summary>
/// UI共通テキスト.
/// </summary>
public class UICommonText : CachedMonoBehaviour {

	private const float _ADD_MESSAGE_SIZE_HEIGHT = 30f;
	private const float _DEFAULT_MESSAGE_SIZE_HEIGHT = 80f;

	private Button m_button;
	private UIPopupWindow popUpWindow;

	public float ContentSize {
		get;
		private set;
	}

	public void SetText(string text)
	{
		Text textComp = GetComponent<Text>();
		textComp.text = text;
		float textHeight = 0f;
		string[] split = textComp.text.Split('\n');
		// E.g. three lines split into 3 parts, giving 80 + 2 * 30 = 140; text with no newline
		// stays at 80.
		textHeight = (split.Length - 1) * _ADD_MESSAGE_SIZE_HEIGHT;
		// テキストの改行数に応じて高さをここで計算しましょ.
		ContentSize = _DEFAULT_MESSAGE_SIZE_HEIGHT + textHeight;
	}

	void Start()
	{
		if( popUpWindow == null )
		{
			popUpWindow = transform.GetComponentInParent<UIPopupWindow>();
		}
	}
}
