/*
 * Moves a rect transform vertically. Start calls Initialize, then places the rect at _start_height
 * on y. RisePoster tweens it to (0, _end_height) over _interval with an ease-out curve.
 */
using UnityEngine;


//=============================================================================
//      タイトル立て看板クラスです.
//=============================================================================
public class TitlePoster : RectTransformBase
{
	public	float	_start_height;	// 開始位置.
	public	float	_end_height;	// 終了位置.
	public	float	_interval;		// 補間時間.


	/// <summary>
	/// 看板を立てます.
	/// </summary>
	public System.Collections.IEnumerator RisePoster()
	{
		// 終了位置.
		Vector2		to			=new Vector2( 0.0f, _end_height );

		// 動きを設定する。
		iTweenCommon.MoveTo( m_Rect, to, _interval, iTween.EaseType.easeOutQuad, true, iTween.LoopType.none );

		// 戻り値.
		yield return	null;
	}


	void	Start()
	{
		// 初期化を行う。
		Initialize();

		// 位置を設定する。
		Vector3	pos		=m_Rect.anchoredPosition;
		// Only y is changed here; x keeps its placed value until RisePoster moves it to 0.
		pos.y			=_start_height;
		m_Rect.anchoredPosition	=pos;
	}
}
