/*
 * Shows the title's life icons. Start builds common.Value.max_vital Vital icons in a row, sets the
 * texts and colors, then shrinks and deactivates the panel, and ShowStart brings it back to full
 * scale and turns on each icon's animation. Update keeps each icon in step with GameManager.VITAL
 * and prints the remaining recovery time every frame.
 */
using UnityEngine;
using common;

/// <summary>
/// タイトルのバイタル管理
/// </summary>
public class TitleVitalManager : MonoBehaviour
{
    #region --- プレハブ
    public Vector3 _std_vital_position; // ヴァイタルを置く基本位置
    public float   _vital_space;        // ヴァイタル間の隙間
    public UnityEngine.UI.Image _design_image; // UIのデザインイメージ
    public UnityEngine.UI.Text  _time_text;    // 残り時間
    public UnityEngine.UI.Text  _vital_text;   // ↓のラベル部分
	public GameObject _vital_prefab;           // バイタルのプレハブ
    #endregion //--- プレハブ

    #region --- 変数
    private Vital[] m_Vital;
    #endregion //--- 変数

    /// <summary>
    /// ライフ１つ減少させる
    /// </summary>
    public void DecVital()
    {
        // Guarding at zero keeps the index below from becoming -1; with VITAL 3 the icon
        // m_Vital[2] animates and VITAL drops to 2.
        if (GameManager.instance.VITAL <= 0) {
            return;
        }
        // ライフを減少させる
        m_Vital[GameManager.instance.VITAL - 1].StartAnimation();
        GameManager.instance.SetVital(-1);
    }

    /// <summary>
    /// 出現演出する
    /// </summary>
    public void ShowStart()
    {
        this.transform.localScale = Vector3.one;
		// Uses m_Vital, so Start must already have built the icons.
		for (int i = 0; i < common.Value.max_vital; i++) {
			m_Vital[i].ANIMATION = true;
		}
    }

    #region --- MonoBehaviour 継承
    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
		m_Vital = new Vital[common.Value.max_vital];
		for (int i = 0; i < common.Value.max_vital; i++) {
			m_Vital[i] = (Instantiate(_vital_prefab) as GameObject).GetComponent<Vital>();
			m_Vital[i].RECT.SetParent(this.transform);
			// Icons step right from the base position; with _vital_space 40 the icon at i = 2 sits
			// 80 units to its right.
			m_Vital[i].RECT.localPosition   = this._std_vital_position + new Vector3(_vital_space * i, 0f, 0f);
			if (i < GameManager.instance.VITAL) {
				m_Vital[i].SetVital(true ,false);
			} else {
				m_Vital[i].SetVital(false);
			}
			m_Vital[i].SetColor(Color.white);
			m_Vital[i].RECT.localScale = Vector3.one;
		}

        this.transform.localScale = Vector3.zero;
        _vital_text.text = common.Text.vital_text;
        GetComponent<UnityEngine.UI.Image>().color = Mathe.ToRGB(0x85001Cu);
        _design_image.color = Mathe.ToRGB(0x9B0023u);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
	{
		for (int i = 0; i < common.Value.max_vital; i++) {
			if (i < GameManager.instance.VITAL) {
				if (!m_Vital[i].gameObject.activeSelf) {
					m_Vital[i].gameObject.SetActive(true);
				}
				if (!m_Vital[i].ACTIVE) {
					m_Vital[i].SetVital(true);
				}
			} else {
				m_Vital[i].SetVital(false);
			}
		}

        // Whole seconds of TIME modulo recovery_second; TIME 125.7 with a divisor of 60 gives 5.
        int rest_time = (int)GameManager.instance.TIME % common.Value.recovery_second;
        _time_text.text = Mathe.SettingTime(rest_time);
    }
    #endregion //--- MonoBehaviour 継承
}
