/*
 * Pages through a list of TutorialPage objects, with m_PageNum as the shown index. BackPage and
 * FrontPage fade the current page out and the next one in, and switch the back and front buttons
 * at either end. PageUpdate writes the 1-based label, and Reset returns to page 0 with only that
 * page opaque and visible.
 */
using UnityEngine;
using UnityEngine.UI;
using Core.Sound;
using Core.Base;
using common;

/// <summary>
/// チュートリアル　ウィンドウ
/// </summary>
public class TutorialWindow : MenuBase {
    #region --- 構造体
    private enum BUTTON
    {
        BACK = 0,
        FRONT,
        CLOSE,
        NUM,
    }
	#endregion //--- 構造体

    #region --- プレハブ
    public Button[] _button_prefab;
    public UnityEngine.UI.Text     _page_prefab;
    public TutorialPage[] _tutorial_page;

	#endregion //--- プレハブ

    #region --- 変数
    private int    m_MaxpageNum;         // 最大ページ数
    private int    m_PageNum;            // 現在のページ番号
    #endregion //--- 変数

    public override void Reset()
    {
        _button_prefab[(int)BUTTON.BACK].gameObject.SetActive(false);
        _button_prefab[(int)BUTTON.FRONT].gameObject.SetActive(true);

        m_PageNum = 0;
        PageUpdate();
        _tutorial_page[0].SetColor(Color.white);
        _tutorial_page[0].gameObject.SetActive(true);

        for (int i = 1; i < _tutorial_page.Length; i++) {
            _tutorial_page[i].SetColor(Value.clear_color);
            _tutorial_page[i].gameObject.SetActive(false);
        }
    }

    public void BackPage()
    {
        if(m_PageNum <= 0){ return; }
        if(GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
        {
            SoundManager.instance.PlaySE(SoundTable.eSE.OptionTouch);
        }
        // Coroutines are started by name so the StopCoroutine name calls can cancel a fade still
        // running on that page; the new page is activated first because a coroutine can't start on
        // an inactive object.
        _tutorial_page[m_PageNum].StopCoroutine("FadeIn");
        _tutorial_page[m_PageNum].StartCoroutine("FadeOut");
        m_PageNum--;
        _tutorial_page[m_PageNum].gameObject.SetActive(true);
        _tutorial_page[m_PageNum].StopCoroutine("FadeOut");
        _tutorial_page[m_PageNum].StartCoroutine("FadeIn");
        PageUpdate();

        // ボタン表示切替
        if (m_PageNum <= 0) {
            _button_prefab[(int)BUTTON.BACK].gameObject.SetActive(false);
        }
        _button_prefab[(int)BUTTON.FRONT].gameObject.SetActive(true);
    }

    public void FrontPage()
    {
		// This is the last valid index; with 4 pages it is 3, where FRONT is hidden and the label
		// reads 4/4.
		int max_page_num = m_MaxpageNum - 1;
		if(m_PageNum >= max_page_num){ return; }
		if(GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
		{
			SoundManager.instance.PlaySE(SoundTable.eSE.OptionTouch);
		}
		_tutorial_page[m_PageNum].StopCoroutine("FadeIn");
		_tutorial_page[m_PageNum].StartCoroutine("FadeOut");
		m_PageNum++;
        _tutorial_page[m_PageNum].gameObject.SetActive(true);
		_tutorial_page[m_PageNum].StopCoroutine("FadeOut");
		_tutorial_page[m_PageNum].StartCoroutine("FadeIn");
		PageUpdate();
		
		// ボタン表示切替
        if (m_PageNum > 0) {
            _button_prefab[(int)BUTTON.BACK].gameObject.SetActive(true);
        }
        if (m_PageNum >= max_page_num) {
            _button_prefab[(int)BUTTON.FRONT].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ページ数更新
    /// </summary>
    private void PageUpdate()
    {
        _page_prefab.text = (m_PageNum + 1) + "/" + m_MaxpageNum;
    }

    #region --- MonoBehaviour 継承
    // Use this for initialization
    void Awake()
    {
        // Page 0 is skipped here because Reset makes it white and visible.
        for (int i = 1; i < _tutorial_page.Length; i++) {
            _tutorial_page[i].Init();
        }
        // Reset's PageUpdate runs before m_MaxpageNum is set, so the label is written again after
        // it.
        Reset();
        m_MaxpageNum = _tutorial_page.Length;
        PageUpdate();
	}
	#endregion //--- MonoBehaviour 継承
}
