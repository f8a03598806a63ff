/*
 * Fades a tutorial page's parts together. FadeIn and FadeOut are coroutines that move the alpha of
 * one shared color from its current value to 1 or 0 over _interval seconds, and FadeOut then
 * deactivates the page. Init makes every part clear and hides the page.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// チュートリアル　ページ
/// </summary>
public class TutorialPage : MonoBehaviour
{
    #region --- プレハブ
    public PageObjectBase[] _page_object;
    #endregion //--- プレハブ

    #region --- 変数
    private float m_Frame;
    public const float _interval = 0.1f;
    #endregion //--- 変数

    public void SetColor(Color color)
    {
        for (int i = 0; i < _page_object.Length; i++)
        {
            if (_page_object[i])
            {
                _page_object[i].SetColor(color);
            }
        }
    }

    public IEnumerator FadeIn()
    {
        m_Frame = 0f;
        float frame = _interval;
        // The color of the first part, which must be set, is applied to every part, so all of them
        // end with its RGB. Starting from its current alpha lets a fade begin where an interrupted
        // one stopped: from 0.4, after 0.05 s of the 0.1 s the alpha is 0.7.
        Color c = _page_object[0].GetColor();
        float start_alpha = c.a;
        float alpha = c.a;

        while (m_Frame < frame)
        {
            m_Frame += Time.deltaTime;
            alpha = Mathf.Lerp(start_alpha, 1f, m_Frame / frame);
            c.a = alpha;
            for(int i=0; i<_page_object.Length; i++)
            { 
                if (_page_object[i])
                {
                    _page_object[i].SetColor(c);
                }
            }
			yield return null;
		}
    }

    public IEnumerator FadeOut()
    {
        m_Frame = 0f;
		float frame = _interval;
        Color c = _page_object[0].GetColor();
        float start_alpha = c.a;
        float alpha = c.a;

        while (m_Frame < frame)
        {
            m_Frame += Time.deltaTime;
            alpha = Mathf.Lerp(start_alpha, 0f, m_Frame / frame);
            c.a = alpha;
            for(int i=0; i<_page_object.Length; i++)
            { 
                if (_page_object[i])
                {
                    _page_object[i].SetColor(c);
                }
            }
			yield return null;
        }
        this.gameObject.SetActive(false);
    }

    public void Init()
    {
        m_Frame = 0f;
        for (int i = 0; i < _page_object.Length; i++)
        {
            if (_page_object[i])
            {
                _page_object[i].SetColor(common.Value.clear_color);
            }
        }
        this.gameObject.SetActive(false);
    }
}
