using UnityEngine;
using UnityEngine.UI;

//*****************************************************
/**
	 *	場演出管理処理.
	 */
//*****************************************************
/// <summary>
/// 場演出管理処理.
/// </summary>
public class FieldExtra : MonoBehaviour
{ 
	//*****************************************************
	/** 
	 * 定義(public).
	 */
	//*****************************************************
	//! 場演出型.
	/*!
	 *	場演出ボタンの型の列挙
	 */
    /// <summary>
    /// 場演出型
    /// </summary>
	public enum EXTRA
	{
		ELEVEN_BACK,	/// 11バック
		FIXING,			/// 都落ち
		REVOLUTION, 	/// 革命
		NUM				/// 個数
	};
	
	public Text _text;				//! テキスト
	
	//*****************************************************
	/** 
	 * 定義(private).
	 */
	//*****************************************************
	private bool m_ExtraFlag;		//! アップフラグ
	private Image m_Image;			//! Image

	//*****************************************************
	/** 
	 * アクセサ(public).
	 */
	//*****************************************************
	public bool EXTRA_FLAG
    {
        get { return m_ExtraFlag; }
    }
	
	//*****************************************************
	/** 
	 * メソッド(public).
	 */
	//*****************************************************
	
	// リセット.
	/*!
	 *	場演出ボタンのリセットを行う.
	 */
    /// <summary>
    /// リセット
    /// </summary>
	public void Reset()
	{
		m_ExtraFlag = false;
		// Sprites are loaded by index from common.Mathe; 73 is the shown state and 74 the hidden
		// state.
		m_Image.sprite = common.Mathe.Load((int)Core.ResourcesCore.ResourcesTable.eResourcePath.UIResourcesFieldOff);
		this.gameObject.SetActive(false);
	}

    //! アクティブフラグ設定.
	/*!
	 * オブジェクトのアクティブフラグを設定する
	 * @param active		:アクティブフラグ
	 */
    /// <summary>
    /// アクティブフラグ設定
    /// </summary>
    /// <param name="active">アクティブフラグ</param>
    public void SetActiveFlag(bool active)
    {
        this.gameObject.SetActive(active);
    }

    //! 演出開始.
	/*!
	 *	場演出を開始する
	 */ 
	 /// <summary>
	 /// 場演出を開始
	 /// </summary>
	public void StartExtra(bool flag)
	{
		// The flag is set before the sprite swap, so EXTRA_FLAG reflects the request even if the
		// object is hidden.
		m_ExtraFlag = flag;
		Sprite sprite = null;
		
		// アクティブなら
		if (m_ExtraFlag)
		{
			sprite = common.Mathe.Load((int)Core.ResourcesCore.ResourcesTable.eResourcePath.UIResourcesFieldOn);
		}
		else
		{
			sprite = common.Mathe.Load((int)Core.ResourcesCore.ResourcesTable.eResourcePath.UIResourcesFieldOff);
		}
		
		m_Image.sprite = sprite;
	}
	
    //*****************************************************
	/** 
	 * イベント(private).
	 */
	//*****************************************************
	
	//! 初期化.
	/*!
	 *	初期化処理
	 *	アップフラグの管理
	 */
	 /// <summary>
	 /// 初期化処理
	 /// </summary>
    void Awake()
    {
		m_ExtraFlag = false;
		m_Image = GetComponent<Image>();
		this.gameObject.SetActive(false);
    }
}
