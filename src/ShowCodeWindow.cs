using UnityEngine;
using UnityEngine.UI;

// action
using System.Collections;
using System.Collections.Generic;


//=============================================================================
//      コード表示ウィンドウを拡大、縮小させるクラスです.
//=============================================================================
public class ShowCodeWindow : WindowBase
{
	/// <summary>
	/// メッセージ表示用のテキスト
	/// </summary>
	public	Text		_message_text;




	/// <summary>
	/// Sets the message.
	/// </summary>
	/// <param name="s">S.</param>
	public void SetMessage( string s )
	{
		// テキストのデータが入っているかを調べる.
		if(( _message_text == null )||( s == string.Empty ))
		{
			// データが無効
			return;
		}

		// テキストを表示する.
		_message_text.text	=s;
	}


	/// <summary>
	/// 拡大を行う.
	/// </summary>
	/// <returns>The scaling.</returns>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public override IEnumerator Scaling( bool flag )
	{
		// 開始.
		// 初期化.
		m_Frame			=0;

		// 開閉フラグを設定する.
		if( flag == true )
		{
			// ウィンドウ表示.
			m_ShowFlag	=flag;
		}

		// 拡大からスタートする。
		float	size			=0;

		// 開始値を設定する.
		float	start_size		=m_Image.rectTransform.localScale.x;

		// 補間時間.
		while( m_Frame < m_Interval )
		{
			// 時間を進める。
			m_Frame			+=Time.deltaTime;

			// フラグを調べる.
			if( flag == true )
			{
				// 少しずつ拡大させる.
				size				=Mathf.Lerp( start_size, 1, m_Frame / m_Interval );
			}
			else
			{
				// 少しずつ縮小させる.
				size				=Mathf.Lerp( start_size, 0, m_Frame / m_Interval );
			}

			// サイズを設定する.
			m_Image.rectTransform.localScale	=new Vector3( size, size, size );

			// 戻り値.
			yield return	null;
		}

		// 補間時間を超えた.
		if( m_Frame > m_Interval )
		{
			// 調整.
			m_Frame			=m_Interval;
		}

		// Applies the exact end scale after the loop, because the last frame can stop short of or
		// run past the interval.
		if( flag == true )
		{
			// 少しずつ拡大させる.
			size				=Mathf.Lerp( start_size, 1, m_Frame / m_Interval );
		}
		else
		{
			// 少しずつ縮小させる.
			size				=Mathf.Lerp( start_size, 0, m_Frame / m_Interval );

			// ウィンドウ非表示.
			m_ShowFlag			=flag;
		}

		// サイズを調整する.
		m_Image.rectTransform.localScale	=new Vector3( size, size, size );

		// 非表示状態にする。
		// アクティブ状態かを調べる.
		if(( m_ActiveFlag == false )&&( flag == false ))
		{
			// 有効ボタンではない.
			// ゲームオブジェクトを表示非表示.
			gameObject.SetActive( false );
		}
	}


	/// <summary>
	/// Awake this instance.
	/// ウィンドウ制御取得.
	/// 補間を初期化.
	/// </summary>
	void	Awake()
	{
		// 初期化.
		WindowInitialze();
		// Fixed open and close time of 0.2 seconds.
		m_Interval		=common.Value.window_interval;
	}
}
