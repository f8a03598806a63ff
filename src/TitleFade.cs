using UnityEngine;
using UnityEngine.UI;
using System.Collections;


//=============================================================================
//      タイトルフェードクラスです.
//=============================================================================
public class TitleFade : MonoBehaviour
{
	public	Vector3		_max_scale;			// 最大スケール.
	public	float		_scaling_interval;	// スケールアニメーションの補間時間.

	private	bool		m_FadeEnd;			// フェードの終了フラグ.
	private float		m_Frame;			// 補間用のフレーム.


	/// <summary>
	/// フェードの終了フラグを取得する.
	/// </summary>
	/// <value><c>true</c> if fade end; otherwise, <c>false</c>.</value>
	public bool	FADE_END
	{
		get
		{
			return	m_FadeEnd;
		}
	}


	/// <summary>
	/// アニメーションを開始する.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public IEnumerator ScalingAnimation( System.Action<bool> callback )
	{
		// 初期化.
		m_Frame				=0;

		// スケーリングを行う.
		float	size		=0;
		// The image grows from 0 to _max_scale.x and then fades out over the same interval; the
		// callback fires in between.
		while( m_Frame < _scaling_interval )
		{
			// 時間を進める。
			m_Frame			+=Time.deltaTime;

			// 少しずつ拡大させる.
			size				=Mathf.Lerp( 0, _max_scale.x, m_Frame / _scaling_interval );

			// スケールを調整する。
			GetComponent<RectTransform>().localScale	=new Vector3( size, size, size );

			// 無効化.
			yield return	false;
		}

		// スケーリング変更フラグを起動させる。
		callback( true );

		// 初期化.
		m_Frame				=0;

		// 実装の色を取得する.
		Color	color		=GetComponent<Image>().color;

		// 補間時間分を調べる.
		while( m_Frame < _scaling_interval )
		{
			// 時間を進める。
			m_Frame			+=Time.deltaTime;

			// 全体の色を決める.
			color.a				=Mathf.Lerp( 1f, 0, m_Frame / _scaling_interval );

			// 実処理関数に色を反映させる.
			GetComponent<Image>().color	=color;

			// 無効化.
			yield return	false;
		}

		// フェード処理終了.
		m_FadeEnd			=true;
	}


	void	Awake()
	{
		m_Frame				=0;
		m_FadeEnd			=false;

		// スケールを調整する.
		GetComponent<RectTransform>().localScale	=Vector3.zero;
		// Starts inactive and at zero scale, so whoever starts the coroutine must activate the
		// object first.
		gameObject.SetActive( false );
	}
}
