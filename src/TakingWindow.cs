using UnityEngine;
using UnityEngine.UI;

// action


//=============================================================================
//      アルファーをトグルとして起動させるクラスです.
//=============================================================================
public class TakingWindow : WindowBase
{
	/// <summary>
	/// Awake this instance.
	/// ウィンドウ制御取得.
	/// 補間を初期化.
	/// </summary>
	void	Awake()
	{
		// 初期化.
		WindowInitialze();

		// ウィンドウを非表示.
		m_ActiveFlag	=false;
		// Starts hidden; WindowBase scaling opens it later.
		gameObject.SetActive( false );
	}
}
