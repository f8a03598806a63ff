using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Core.Base;


//=============================================================================
//      タイトルのチュートリアルボタンのクラスです.
//=============================================================================
public class TitleButton : IgnoreTouch
{
	public	Text		_text;			// テキスト.
	public	float		_interval;		// 補間時間.

	/// <summary>
	/// Set only after Fade finishes, so callers can use it to wait for the fade-in.
	/// </summary>
	private	bool		m_ShowFlag;
	private float		m_Frame;


	/// <summary>
	/// 表示フラグを取得する.
	/// </summary>
	/// <value><c>true</c> if show flag; otherwise, <c>false</c>.</value>
	public bool	SHOW_FLAG
	{
		get
		{
			return	m_ShowFlag;
		}
	}


	/// <summary>
	/// フェードインを行います.
	/// </summary>
	public System.Collections.IEnumerator Fade()
	{
		// 初期化.
		m_Frame				=0;

		// 実装の色を取得する.
		Color	color		=GetComponent<Image>().color;

		// 補間時間分を調べる.
		while( m_Frame < _interval )
		{
			// 時間を進める。
			m_Frame			+=Time.deltaTime;

			// 全体の色を決める.
			color.a				=Mathf.Lerp( 0, 1, m_Frame / _interval );

			// 実処理関数に色を反映させる.
			if( gameObject.GetComponent<Image>() != null )
			{
				// カラーを反映させる。
				GetComponent<Image>().color	=color;

				// テキストがある場合.
				if( _text != null )
				{
					// テキストを反映させる。
					_text.color	=color;
				}
			}

			// 無効化.
			yield return	null;
		}

		// 表示する。
		m_ShowFlag	=true;
	}


	/// <summary>
	/// Awake this instance.
	/// </summary>
	void	Awake()
	{
		// 初期化.
		m_Frame				=0;
		m_ShowFlag			=false;

		// 実処理関数に色を反映させる.
		if( gameObject.GetComponent<Image>() != null )
		{
			// カラーを反映させる。
			GetComponent<Image>().color	=common.Value.clear_color;

			// テキストがある場合.
			if( _text != null )
			{
				// テキストを反映させる。
				_text.color	=common.Value.clear_color;
			}
		}
	}
}
