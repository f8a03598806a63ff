using UnityEngine;
using UnityEngine.UI;



//=============================================================================
//      ページ切替の選択、非選択を切り替えるクラスです.
//=============================================================================
public class PageObjectBase : MonoBehaviour
{
	/// <summary>
	/// 色を反映させるます.
	/// </summary>
	/// <param name="color">Color.</param>
	public void SetColor( Color color )
	{
		// テキストの場合.
		if( GetComponent<Text>() == true )
		{
			// カラーを反映させる。
			GetComponent<Text>().color	=color;
		}

		// 不正解の表示の場合.
		if( GetComponent<Image>() == true )
		{
			// カラーを反映させる。
			GetComponent<Image>().color	=color;
		}
	}


	/// <summary>
	/// テキストの色を取得します.
	/// </summary>
	/// <returns>The color.</returns>
	public Color GetColor()
	{
		// テキスト音声オブジェクトの色を取得する.
		Color	col		=common.Value.clear_color;

		// テキストの場合.
		if( GetComponent<Text>() == true )
		{
			// カラーを取得する。
			col	=GetComponent<Text>().color;
		}

		// 画像の場合.
		if( GetComponent<Image>() == true )
		{
			// カラーを取得する。
			col	=GetComponent<Image>().color;
		}

		// カラーを返す.
		return	col;
	}
}
