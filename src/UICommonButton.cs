/*
 * Wraps a Button placed inside a popup window. Start finds the enclosing UIPopupWindow and the
 * Button, and Update makes the button clickable only while that window is in its CONTROL state, so
 * clicks are ignored during the open and close animations.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Core.Base;

/// <summary>
/// UI共通ボタン.
/// </summary>
public class UICommonButton : CachedMonoBehaviour {
	public delegate bool ButtonAction();
	private Button m_button;
	private UIPopupWindow popUpWindow;

	public void SetOnClickLisner(UnityAction action)
	{
		if (m_button == null) {
			m_button = gameObject.GetComponent<Button>();
		}
		DebugCommon.ASSERT(m_button != null);
		// Listeners accumulate; each call adds one more.
		m_button.onClick.AddListener (action);
	}

	public void SetButtonText(string text)
	{
		Text caption = cachedTransform.FindChild("Text").GetComponent<Text>();
		caption.text = text;
	}

	void Start()
	{
		if( popUpWindow == null )
		{
			popUpWindow = transform.GetComponentInParent<UIPopupWindow>();
		}
		if( m_button == null )
		{
			m_button = gameObject.GetComponent<Button>();
		}
	}

	void Update()
	{
		SetButtonState();
	}

	private void SetButtonState()
	{
		if(popUpWindow.State == UIPopupWindow.eWindowState.CONTROL)
		{
			m_button.interactable = true; 
		}
		else
		{
			m_button.interactable = false; 
		}
	}
}
