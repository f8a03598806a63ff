/*
 * Builds and animates popup windows. OpenTemplate or Open calls setup, which puts a fading mask
 * under the UI system root and instantiates the window prefab; buttons then go under the Button
 * child and a content copy under ContentRoot. Start parents the window to the same root at half
 * scale, Update grows mOpenRate to 1 before entering CONTROL, and after Close runs it back to 0
 * before destroying mask and window. Every frame the content area's minimum height follows the
 * content, capped at 600.
 */
using UnityEngine;
using UnityEngine.UI;
using Core.Base;

/// <summary>
/// UI共通ウインドウ.
/// </summary>
public class UIPopupWindow : CachedMonoBehaviour {
	/// <summary>
	/// Height cap shared with ScrollText, which enables scrolling above it.
	/// </summary>
	public const float _CONTENT_HEIGHT_MAX = 600f;
	/// <summary>
	/// About 0.133 s, used for the open and close animations and the mask fades.
	/// </summary>
	private const float OPEN_SEC = 0.2f / 1.5f;

	// ウィンドウタイプ.
	public enum Type {
		NOBUTTON,
		OK,				// OKのみ
		OK_CANCEL,		// OK,CANCEL
		DECIDE,			// 決定のみ
		DECIDE_CANCEL,	// 決定,CANCEL
		YES_NO,			// YES,NO
		TITLE,			// タイトルに戻る
		UPDATE,			// 更新
		CANCEL,			// CANCELのみ
		CLOSE,			// 閉じる
	};

	public enum eWindowState {
		CLOSED,
		OPEN_INIT,
		OPEN,
		CONTROL,
		CLOSE,
	}
	
	private State<eWindowState> m_State = new State<eWindowState>();
	public eWindowState State{
		get{ return m_State.NowState;}
		set{ m_State.SetState(value);}
	}
	private RectTransform m_UIRect;

	private RectTransform m_ContentRoot;
	public RectTransform ContentRoot
	{
		get{
			if(m_ContentRoot == null)
			{
				m_ContentRoot = cachedTransform.FindChild("ContentRoot").GetComponent<RectTransform>();
			}
			return m_ContentRoot;
		}
	}
	private RectTransform m_Button;
	public RectTransform Button
	{
		get{
			if(m_Button == null)
			{
				m_Button = cachedTransform.FindChild("Button").GetComponent<RectTransform>();
			}
			return m_Button;
		}
	}
	private PopupContentBase Content;

	private float mOpenRate; // 開閉率

	public Image Mask;

	// 共通サイズで用意しておく
	public static UIPopupWindow OpenTemplate( Type type, string title ,
	                                         string message ,
	                                         PopupContentBase content = null ,
	                                         UICommonButton.ButtonAction buttonOKAction = null ,
	                                         UICommonButton.ButtonAction buttonCancelAction = null  )
	{
		UIPopupWindow window = setup(title);
		// NOBUTTON has no case, so it adds no buttons.
		switch(type)
		{
			case Type.OK:
				window.addOKButton(null,0,buttonOKAction);
				break;
			case Type.OK_CANCEL:
				window.addOKButton(null,0,buttonOKAction);
				window.addCancelButton(null,0,buttonCancelAction);
				break;
			case Type.DECIDE:
				window.addOKButton("DECIDE",0,buttonOKAction);
				break;
			case Type.DECIDE_CANCEL:
				window.addOKButton("DECIDE_CANCEL",0,buttonOKAction);
				window.addCancelButton(null,0,buttonCancelAction);
				break;
			case Type.YES_NO:
				window.addOKButton("COMMON_BUTTON_YES",0,buttonOKAction);
				window.addCancelButton("COMMON_BUTTON_NO",0,buttonCancelAction);
				break;
			case Type.TITLE:
				// Without a caller action this button calls DebugCommon.ASSERT(false, ...) and
				// then returns true, closing the window.
				window.addOKButton(
					"タイトルに戻る",0,buttonOKAction ?? (() => {
						DebugCommon.ASSERT(false, "タイトルに戻る処理がありません。\nソースを編集して処理を追加して下さい。");
						return true;
					})
				);
				break;
			case Type.UPDATE:
				window.addOKButton("更新する",0,buttonOKAction);
				break;
			case Type.CANCEL:
				window.addCancelButton(null,0,buttonCancelAction);
				break;
			case Type.CLOSE:
				window.addCancelButton("COMMON_BUTTON_CLOSE",0,buttonCancelAction);
				break;
		}

		// Unity's bool conversion treats destroyed objects as null too. A given content object is
		// cloned by SetContent; the message is used only when no content is given, in a ScrollText
		// copy.
		if( content )
		{
			window.SetContent(content);
		}
		else if( message != null )
		{
			window.SetContent(UIManager.instance.contentPrefab.ContentScrollText);
			ScrollText scrollText = (ScrollText)window.GetContent();
			scrollText.SetText(message);
		}
		
		return window;
	}
	// プログラムでボタンを設定しに行く.
	public static UIPopupWindow Open( string title, PopupContentBase content = null)
	{
		UIPopupWindow window = setup(title);
		
		if( content )
		{
			window.SetContent(content);
		}
		
		return window;
	}	
	
	// ボタンを動的に追加.
	public UICommonButton addOKButton(string caption=null, float width=0, UICommonButton.ButtonAction pushAction=null)
	{
		// A null action becomes one returning true, so the button just closes the window.
		if(pushAction == null)
		{
			pushAction = () => {return true;};
		}

		UICommonButton button = addButton(UIManager.instance.prefab.UITextButtonL, caption, width, pushAction);
		if(caption != null)
		{
			button.SetButtonText(caption);
		}
		return button;
	}
	// キャンセルボタンを動的に追加する.
	public UICommonButton addCancelButton(string caption=null, float width=0, UICommonButton.ButtonAction pushAction=null)
	{
		if(pushAction == null)
		{
			pushAction = () => {return true;};
		}

		// Cancel buttons use the small button prefab, OK buttons the large one.
		UICommonButton button = addButton(UIManager.instance.prefab.UITextButtonS, caption, width, pushAction);
		if(caption != null)
		{
			button.SetButtonText(caption);
		}
		return button;
	}

	// ホームボタンを動的に追加する.
	public void addHomeButton(float width=0, UICommonButton.ButtonAction pushAction=null)
	{
		// A null action falls through to addButton's default, which logs a warning and closes.
		addButton(UIManager.instance.prefab.UITextButtonL , "ホーム行くん", width, pushAction);
		return;
		
	}
		
	private UICommonButton addButton( UICommonButton prefab, string caption, float width, UICommonButton.ButtonAction pushAction = null)
	{
		UICommonButton button = (UICommonButton)Instantiate(prefab);
		button.cachedRectTransform.SetParent(this.Button);
		button.cachedRectTransform.anchoredPosition = Vector3.zero;
		if(pushAction == null)
		{
			pushAction = () => {
				Debug.LogWarning("Not Button Action.");
				return true;
			};
		}
		// The click runs pushAction and closes only when it returns true; returning false keeps
		// the window open.
		button.SetOnClickLisner(() => {
			if(pushAction())
			{
				Close();
			}
		});
		if(caption != null)
		{
			button.SetButtonText(caption);
		}
		return button;
	}

	private static UIPopupWindow setup(string title) {
		// The mask joins the UI system root here, and the window joins it later in its Start, so
		// as a later sibling the window draws over the mask.
		GameObject maskObj = (GameObject)Instantiate(UIManager.instance.prefab.UIMask);
		RectTransform rect = maskObj.GetComponent<RectTransform>();
		rect.SetParent(AppManager.instance.UI.System);
		rect.localScale = Vector3.one;
		rect.sizeDelta = new Vector2(0,0);
		rect.anchoredPosition = new Vector2(0,0);

		Image mask = maskObj.GetComponent<Image>();
		// Alpha drops to 0 at once, then fades up over OPEN_SEC in step with the open animation.
		mask.CrossFadeAlpha(0,0,false);
		mask.CrossFadeAlpha(1.5f,OPEN_SEC,false);

		UIPopupWindow popUpWindow = (UIPopupWindow)Instantiate(UIManager.instance.prefab.PopupWindow);
		popUpWindow.SetTitle (title);
		popUpWindow.Mask = mask;
		return popUpWindow;
	}
	
	// Use this for initialization
	void Start () {
		m_State.SetState(eWindowState.CLOSED);

		m_UIRect = AppManager.instance.UI.System;
		cachedTransform.SetParent(m_UIRect);
		cachedTransform.localScale = Vector3.one;
		cachedRectTransform.anchoredPosition = new Vector2(0,0);
		// With mOpenRate at 0 this sets scale 0.5, overriding the scale of one set just above.
		syncOpenRate();
		mOpenRate = 0;
		m_State.SetState(eWindowState.OPEN_INIT);
	}
	
	void Update() {

		switch(m_State.NowState)
		{
		case eWindowState.CLOSED:
			break;
		case eWindowState.CONTROL:
			break;
		case eWindowState.OPEN_INIT:
			m_State.SetState(eWindowState.OPEN);
			break;
		case eWindowState.OPEN:
			// The rate rises by deltaTime / OPEN_SEC: at 60 fps about 0.125 per frame, so opening
			// takes about 8 frames.
			mOpenRate +=  Time.deltaTime * (1 / OPEN_SEC);
			if(mOpenRate >= 1)
			{
				mOpenRate = 1;
				m_State.SetState(eWindowState.CONTROL);
			}
			syncOpenRate();
			break;
		case eWindowState.CLOSE:
			mOpenRate -=  Time.deltaTime * (1 / OPEN_SEC);
			if(mOpenRate <= 0)
			{
				mOpenRate = 0;
				m_State.SetState(eWindowState.CLOSED);
				if(Mask != null)
				{
					Destroy(Mask.gameObject);
				}
				Destroy(gameObject);
			}
			syncOpenRate();
			break;
		}

		ResetContentSize();
	}

	private void ResetContentSize()
	{		
		LayoutElement contentRootElement = ContentRoot.GetComponent<LayoutElement>();

		float height = 0f;
		if(Content != null)
		{
			height = Content.ContentHeight;
			if(height > _CONTENT_HEIGHT_MAX)
			{
				height = _CONTENT_HEIGHT_MAX;
			}
		}
		// No content gives a minimum height of 0; a content height of 750 is capped to 600, where
		// ScrollText starts scrolling.
		contentRootElement.minHeight = height;
	}

	private void syncOpenRate()
	{
		float up; // 上
		
		if(mOpenRate < 0.5f)
		{	// 一回縮小する
			// Below 0.5 the scale rises linearly from 0.5 to 1, e.g. rate 0.25 gives 0.75.
			up = 0.5f + 0.5f*(mOpenRate/0.5f);

		}
		else
		{	// 拡大する
			up = 1f;
			float rate = (mOpenRate-0.5f)/0.5f;
			// Above 0.5 it overshoots by a sine bump, peaking at 1.1 at rate 0.75 and returning to
			// 1 at rate 1; closing replays this in reverse.
			up = 1f + Mathf.Sin(Mathf.PI*rate) * 0.1f;
		}
		// 縮小率を適用する
		cachedTransform.localScale = Vector3.one * up;
	}

	public void SetTitle(string title)
	{
		Text Title = cachedTransform.FindChild("Title/Text").GetComponent<Text>();
		Title.text = title;
	}

	public void SetContent(PopupContentBase prefab)
	{
		// The argument is cloned and the clone replaces the Content reference; the content area's
		// height follows it from the next Update.
		Content = (PopupContentBase)Instantiate(prefab);
		Content.transform.SetParent(ContentRoot);
		Content.cachedRectTransform.anchoredPosition = Vector2.zero;
		Content.cachedTransform.localScale = Vector3.one;
	}
	public PopupContentBase GetContent()
	{
		return Content;
	}

	public void Close()
	{
		// Ignored unless fully open, so it acts once per window and never during the opening
		// animation.
		if (State != eWindowState.CONTROL)
			return;

		if(Mask != null)
		{
			// Fades the mask out over the same time the window takes to shrink.
			Mask.CrossFadeAlpha(0,OPEN_SEC,true);
		}
		State = eWindowState.CLOSE;
	}
}
