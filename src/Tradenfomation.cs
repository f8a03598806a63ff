/*
 * Shows a card-exchange instruction that scales in or out. StartScaling picks one of four messages
 * by the player_rank index. Its Scaling coroutine lerps the uniform scale from 0 to 1 when flag is
 * true, or from 1 to 0, over _scaling_interval seconds. Awake and Reset leave the text empty, the
 * scale at zero and the object inactive.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Tradenfomation : RectTransformBase
{
    private static string[] _trade_message = { "交換するカードを\n2枚選んでください", "交換するカードを\n1枚選んでください" , "1枚のカードが\n交換されます" , "2枚のカードが\n交換されます"};

    public float _scaling_interval;
    public Text _text;
    private float m_Frame;

    public void Reset()
    {
        m_Frame = 0.0f;
        _text.text = string.Empty;
        m_Rect.localScale = Vector3.zero;
        this.gameObject.SetActive(false);
    }

    public void StartScaling(bool flag, int player_rank)
    {
        // player_rank is used directly as the message index, so it must be 0 to 3.
        _text.text = _trade_message[player_rank];
        StartCoroutine(Scaling(flag));
    }

    IEnumerator Scaling(bool flag)
    {
        
        m_Frame = 0.0f;
        float size = m_Rect.localScale.x;
        while (m_Frame < _scaling_interval)
        {
            m_Frame += Time.deltaTime;
            if (flag == true)
            {
                // Lerp clamps its factor, so the last frame lands on the target; with a 0.4 second
                // interval, 0.2 seconds in gives scale 0.5.
                size = Mathf.Lerp(0.0f, 1.0f, m_Frame / _scaling_interval);
            }
            else
            {
                size = Mathf.Lerp(1.0f, 0.0f, m_Frame / _scaling_interval);
            }
            m_Rect.localScale = new Vector3(size, size, size);
            yield return null;
        }
    }

    private void Awake()
    {
        Initialize();
        m_Rect = GetComponent<RectTransform>();
        Reset();
    }

}
