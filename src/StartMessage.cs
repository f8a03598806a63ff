using UnityEngine;
using UnityEngine.UI;


//=============================================================================
//      タイトルの開始メッセージをトグルにして表示させるクラスです.
//=============================================================================
public class StartMessage : AlphaBase
{
	/// <summary>
	/// 表示用のイメージ.
	/// </summary>
	public	Image		_image;




	/// <summary>
	/// Update this instance.
	/// アルファー変更の停止.
	/// </summary>
	void Update()
	{
		// 強制停止.
		if( m_Active == false )
		{
			// 無効の場合、処理を何もしない。
			return;
		}

		// 実装の色を決める関数.
		m_Color					=_image.color;

		// 親の関数の起動.
		AlphaUpdate();

		// 実処理関数に色を反映させる.
		_image.color			=m_Color;
	}


	/// <summary>
	/// Awake this instance.
	/// </summary>
	void	Awake()
	{
		// Starts fully transparent so the message stays hidden until the alpha cycle is switched
		// on.
		m_Color					=common.Value.clear_color;

		// 画像を設定する、
		_image.color			=m_Color;

		// 初期化.
		AlphaInit();
	}
}
