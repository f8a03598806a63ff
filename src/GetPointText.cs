/*
 * Fades a UI Text from transparent red to full opacity over _interval seconds, optionally playing
 * a sound effect first. Awake caches the Text and hides it; StartAnimation then runs a per-frame
 * coroutine raising alpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GetPointText : MonoBehaviour {
    public float _interval = 0;

    private float   m_Frame     = 0;
    private Text    m_Text      = default(Text);
    public readonly Color m_default_color = new Color(1, 0, 0, 0);

    public Text GetText() {
        if (m_Text == null) {
            m_Text = GetComponent<Text>();
        }
        return m_Text;
    }

    public void     StartAnimation() {
        if(GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)) {
            Core.Sound.SoundManager.instance.PlaySE(Core.Sound.SoundTable.eSE.RecoveryVital);
        }
        StartCoroutine(Animaton());
    }
    IEnumerator Animaton() {

        m_Frame         = 0;
        Color _color    = m_Text.color;
        float _start    = _color.a;

        while (m_Frame < _interval) {
            m_Frame += Time.deltaTime;
            // Clamping makes the last frame land exactly on alpha 1.
            if(m_Frame > _interval) {
                m_Frame = _interval;
            }
            // E.g. start 0, interval 0.5, frame 0.25 gives alpha 0.5.
            _color.a = Mathf.Lerp(_start, 1, m_Frame / _interval);
            m_Text.color = _color;
            yield return null;
        }
    }
    void    Awake() {

        m_Frame = 0;
        m_Text  = GetComponent<Text>();
        // Zero alpha hides the text until animated.
        m_Text.color = m_default_color;
    }
}
