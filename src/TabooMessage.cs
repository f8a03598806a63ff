/*
 * Fades an image's alpha through AlphaBase. Each frame, Update copies the image color into
 * m_Color, lets AlphaUpdate change it and writes it back. While m_Active is false, this goes on
 * only as long as alpha stays above zero. Awake and Reset start the image fully clear with the
 * object inactive.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using common;

/// <summary>
/// 禁止マークの処理
/// </summary>
/// //*********・・・１２枚以上のメッセージ。
///　　　　　　非アクティブにすると、スクリプトが停止する！！見えなくするだけ！！！
///　　　　　　禁止マークは関数切り詰めたので、アクティブを変えられる。
public class TabooMessage : AlphaBase
{
    //*****************************

    private Image m_Image;

    //*****************************

    /// <summary>
    /// 初期化
    /// </summary>
    public void Reset()
    {
        m_Image.color = common.Value.clear_color;
        m_Color = m_Image.color;
        m_AlphaFlag = true;
        m_Active = false;
        m_Frame = 0.0f;
        this.gameObject.SetActive(false);
    }

    void Awake()
    {
        AlphaInit();
        m_Image = GetComponent<Image>();
        m_Image.color = common.Value.clear_color;

        m_Color = m_Image.color;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// アルファ値の処理 （見えなくする処理を説明）
    /// </summary>
    void Update()
    {
        if (m_Active == false) {            
            if (m_Color.a > 0.0f) {
                // The color is reread from the image each frame, so color changes made elsewhere
                // carry into the written-back value.
                m_Color = m_Image.color;
                AlphaUpdate();
                m_Image.color = m_Color;
            }
            return;
        }

        m_Color = m_Image.color;
        AlphaUpdate();
        m_Image.color = m_Color;
    }
}
