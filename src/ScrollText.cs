/*
 * Popup content showing a message in a scroll view. ContentHeight is the scroll content's height,
 * and each frame Update turns the scrollbar and the ScrollRect on only when that height exceeds
 * the window's 600 cap, since the window never grows its content area past 600. Child parts are
 * looked up by path once and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollText : PopupContentBase {
	public override float ContentHeight
	{
		get{
			return Content.sizeDelta.y;
		}
	}

	private Scrollbar m_Scrollbar;
	public Scrollbar Scrollbar
	{
		get{
			if(m_Scrollbar == null)
			{
				m_Scrollbar = cachedTransform.FindChild("Scrollbar").GetComponent<Scrollbar>();
			}
			return m_Scrollbar;
		}
	}
	private RectTransform m_Content;
	public RectTransform Content
	{
		get{
			if(m_Content == null)
			{
				m_Content = cachedTransform.FindChild("Scroll/Content").GetComponent<RectTransform>();
			}
			return m_Content;
		}
	}
	private Text m_Text;
	public Text TextContent
	{
		get{
			if(m_Text == null)
			{
				m_Text = Content.FindChild("Text").GetComponent<Text>();
			}
			return m_Text;
		}
	}
	private ScrollRect m_Scroll;
	public ScrollRect Scroll
	{
		get{
			if(m_Scroll == null)
			{
				m_Scroll = cachedTransform.FindChild("Scroll").GetComponent<ScrollRect>();
			}
			return m_Scroll;
		}
	}
	
	public void SetText(string message)
	{
		TextContent.text = message;
	}
	
	void Update () 
	{
		if(ContentHeight > UIPopupWindow._CONTENT_HEIGHT_MAX)
		{
			Scrollbar.gameObject.SetActive(true);
			Scroll.enabled = true;
		}
		else
		{
			Scrollbar.gameObject.SetActive(false);
			Scroll.enabled = false;
		}
	}

}
