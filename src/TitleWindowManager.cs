using UnityEngine;
using common;

/// <summary>
/// タイトルにあるウィンドウを開閉することに特化したクラス
/// </summary>
public class TitleWindowManager : WindowBase
{
	#region --- 構造体
   public enum MENU {
		OPTION = 0,  // オプション画面
        TUTORIAL,     // チュートリアル画面
		NUM,         // 個数
	};
	#endregion //--- 構造体

	#region --- プレハブ
	/// <summary>
	/// This value is copied into m_Interval in Awake, so changing it later has no effect.
	/// </summary>
	public float _interval;                // スケール倍率
	public MenuBase[] _window_prefab;       // ウィンドウ群
	#endregion //---プレハブ
	
	/// <summary>
	/// ウィンドウのトランスフォーム
	/// </summary>
	/// <returns>The window transform.</returns>
	/// <param name="id">Identifier.</param>
	public Transform GetWindowTransform(MENU id)
	{
		return _window_prefab[(int)id].transform;
	}

	/// <summary>
	/// ウィンドウを開く
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void OpenWindow(MENU id)
	{
		// The window is made active before scaling, so it is visible during the open animation.
		_window_prefab[(int)id].gameObject.SetActive(true);
		if(id == MENU.OPTION) {
			// The option window's point text is refreshed on every open, so it shows the current
			// MY_POINT.
			_window_prefab[(int)id].GetComponent<OptionWindow>().SetPointText(GameManager.instance.MY_POINT);
		}
		StartCoroutine(Scaling(true));
	}

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void CloaseWindow(MENU id)
	{
		// The menu is reset before it is hidden, so the next open starts from its initial state.
		_window_prefab[(int)id].Reset();
		_window_prefab[(int)id].gameObject.SetActive(false);
		StartCoroutine(Scaling(false));
	}
	#region --- MonoBehaviour 継承
	/// <summary>
	/// 初期化処理 最初1回
	/// </summary>
	void Awake()
	{
		WindowInitialze();
		// WindowInitialze runs first and m_Interval is assigned after it, so this value is the one
		// that stays.
		m_Interval = _interval;
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	void Start()
	{
        for (int i = 0; i < (int)MENU.NUM; i++) {
			_window_prefab[i].gameObject.SetActive(false);
		}
		// Every window and the manager itself start hidden. OpenWindow activates only the
		// requested one.
		this.gameObject.SetActive(false);
	}
	#endregion //--- MonoBehaviour 継承
}
