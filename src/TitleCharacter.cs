using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Core.Base;
using System.Collections;


//=============================================================================
//      タイトルキャラクタークラスです.
//=============================================================================
public class TitleCharacter : MonoBehaviour
{
	public	UnityEngine.UI.Image	_fade_image;		// フェード用のイメージ.
	public	Vector3					_start_scale	=new Vector3( 2.0f, 2.0f, 2.0f );		// 開始時のスケール

	public	float					_fade_interval;

	private	Vector3	m_EndPosition;			// 終了位置.
	private	Vector3	m_EndScale;				// 終了スケール.
	private float	m_Frame;				// 補間フレーム.
	private float	m_WaitFrame;			// 待機時間.

	private	float	m_Interval;				// 補間時間.
	private	bool	m_Animation;			// アニメーションの状態.

	/// <summary>
	/// アニメーション中かを送るプロパティです.
	/// </summary>
	/// <value>
	/// アニメーション中なtrue, アニメーション中でない場合,
	/// falseを返します.
	/// </value>
	public bool ANIMATION
	{
		get
		{
			return m_Animation;
		}
	}


	/// <summary>
	/// 移動を登録します.
	/// </summary>
	/// <param name="character_id">Point list.</param>
	public void SettingMove( Vector3 start, Vector3 end, Vector3 scale, float interval, float wait, int character_id )
	{
		// 初期座標に配置する。
		GetComponent<RectTransform>().localPosition	=start;

		// 終了位置を設定する.
		m_EndPosition	=end;

		// 補間時間を設定する.
		m_Interval		=interval;

		// 補間時間を設定する.
		m_WaitFrame		=wait;

		// 終了時のスケールを設定する.
		m_EndScale		=scale;

		// スケールを設定する.
		GetComponent<RectTransform>().localScale	=_start_scale;

		// 画像の読み込みを行う。
		int		no		=0;
		// Sprite IDs: the character sprite is character_id, and its fade overlay uses the sprite
		// five IDs higher.
		GetComponent<Image>().sprite	=common.Mathe.Load( no + character_id );

		// イラストコードを反映させる。
		no				+=5;
		_fade_image.sprite	=common.Mathe.Load( no + character_id );
	}


	/// <summary>
	/// アニメーションを起動します.
	/// </summary>
	public IEnumerator Animation()
	{
		// アニメーション中にする。
		m_Animation			=true;

		// 待機させる.
		yield return	new WaitForSeconds( m_WaitFrame );

		// 色を反映させる.
		GetComponent<Image>().color			=Color.white;
		_fade_image.color					=Color.white;

		// 落下を開始する。
		iTweenCommon.MoveTo( GetComponent<RectTransform>(), (Vector2)m_EndPosition, m_Interval, iTween.EaseType.easeOutExpo, true, iTween.LoopType.none );

		// 補間時間分を調べる.
		float		size		=0;
		// The scale runs on a frame timer alongside the iTween move, which lasts the same
		// m_Interval.
		while( m_Frame < m_Interval )
		{
			// 時間を進める。
			m_Frame				+=Time.deltaTime;

			// スケールを決める.
			size				=Mathf.Lerp( _start_scale.x, m_EndScale.x, m_Frame / m_Interval );

			// スケールを反映させる.
			GetComponent<RectTransform>().localScale	=new Vector3( size, size, size );

			// 無効化.
			yield return	null;
		}

		// 初期化.
		m_Frame					=0;

		// フェードを実行する。
		// 実装の色を取得する.
		Color	color		=_fade_image.color;

		// 補間時間分を調べる.
		while( m_Frame < _fade_interval )
		{
			// 時間を進める。
			m_Frame				+=Time.deltaTime;

			// 全体の色を決める.
			color.a				=Mathf.Lerp( 1f, 0, m_Frame / _fade_interval );

			// 色を反映させる。
			_fade_image.color	=color;

			// 無効化.
			yield return	null;
		}

		// アニメーション終了.
		m_Animation			=false;

		// フェードを削除する。
		Destroy( _fade_image.gameObject );

		// 次の移動に移行させる。
		TitleScene.m_MoveNum++;
	}


	/// <summary>
	/// Awake this instance.
	/// </summary>
	void	Awake()
	{
		// パラメータ初期化など.
		m_Frame							=0;
		// m_Frame is reset here and after the scale loop; Animation relies on it being zero at the
		// start.
		m_WaitFrame						=0;
		m_EndScale						=Vector3.zero;

		// スケールを調整する.
		GetComponent<RectTransform>().localScale	=_start_scale;

		// 色を消しておく。
		GetComponent<Image>().color		=common.Value.clear_color;
		// Both images stay invisible until Animation passes its wait time.
		_fade_image.color				=common.Value.clear_color;
	}
}
