using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;


//=============================================================================
//      オプションのアクティブタイプフレーム設定クラスです.
//=============================================================================
public class OptionFrame : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	/// <summary>
	/// Pointer travel below this many units on release counts as a tap, which flips the toggle
	/// instead of settling it by distance.
	/// </summary>
	private const float		m_serach_range	= 20f;

	/// <summary>
	/// 最小値.
	/// 最大値.
	/// </summary>
	public	Vector2[]	_move_pos;

	/// <summary>
	/// ガイド用のイメージ.
	/// </summary>
	public	Image			_image;

	/// <summary>
	/// 補間用の値.
	/// </summary>
	public	float			_interval;

	/// <summary>
	/// テキスト.
	/// </summary>
	public	string[]		_text = { "OFF", "ON" };

	/// <summary>
	/// テキスト.
	/// </summary>
	public	Text			_button_text;

	/// <summary>
	/// テキストの位置.
	/// </summary>
	public	Vector3[]		_button_text_pos =
	{
		new Vector3( 17f, -8f, 0 ),
		new Vector3( -19f, -8f, 0 ),
	};

	/// <summary>
	/// Half the track width, set in Awake from _move_pos; a drag past it commits the toggle to the
	/// far side. Example: ends at -20 and 20 give 20.
	/// </summary>
	private	float				m_LimitRange;
	private	Vector2				m_TogglePos;
	private	Vector2				m_TapPosition;
	private	bool				m_Active;
	private	bool				m_Touch;
	private	Image				m_ToggleImage;
	/// <summary>
	/// Toggle state: 0 is OFF and 1 is ON, and it indexes _move_pos, _text and _button_text_pos, so
	/// those arrays need at least two entries.
	/// </summary>
	private	int					m_Move;
	/// <summary>
	/// Set by the owner before Start runs, since Start reads the stored rule flag for this ID.
	/// </summary>
	private GameManager.eRULE	m_OptionID;


	/// <summary>
	/// オプションIDを取得、設定するプロパティです.
	/// </summary>
	/// <value>The option identifier.</value>
	public GameManager.eRULE OPTION_ID
	{
		get
		{
			return m_OptionID;
		}
		set
		{
			m_OptionID =value;
		}
	}


	/// <summary>
	/// タップの初期位置の設定と移動中かの判定の設定を行います.
	/// </summary>
	public void OnPointerDown( PointerEventData eventData )
	{
		// アニメーション中かを調べる.
		if( m_Active == true ) 
		{
			// アニメーション中の為、無視する。
			return;
		}

		// タップフラグを起動させる.
		m_Touch				=true;

		// タップ開始位置から中心の座標を取得する。
		m_TapPosition		=eventData.position - SingletonBase<GameManager>.instance.CANVAS_SIZE*0.5f;

		// トグルボタンの位置を取得する.
		m_TogglePos			=m_ToggleImage.rectTransform.localPosition;

		// アニメーション中に設定する。
		m_Active			=true;
	}


	/// <summary>
	/// トグルボタンのスワイプ移動を行います.
	/// </summary>
	public void OnDrag( PointerEventData eventData )
	{
		// Tapしているかを調べる.
		if( m_Touch == false )
		{
			// Tapしていない状態なので、処理の必要はない。
			return;
		}

		// トグルボタンの座標を取得する。
		Vector2	tmp_pos			=new Vector2( m_ToggleImage.rectTransform.localPosition.x, m_ToggleImage.rectTransform.localPosition.y );

		// トグルの開始位置にタップ開始位置からのX軸方向の距離を加える.
		tmp_pos.x				=m_TogglePos.x + eventData.position.x - SingletonBase<GameManager>.instance.CANVAS_SIZE.x * 0.5f - m_TapPosition.x;

		// 位置が最小位置
		if( tmp_pos.x <= _move_pos[0].x )
		{
			// 設定位置を最大位置に設定する.
			tmp_pos.x			=_move_pos[0].x;

			// 移動位置に変更が有るかを調べる.
			if( m_Move > 0 )
			{
				// 移動状態を変更する.
				m_Move			=0;

				// オプションの状態を設定する.
				SetUI( m_Move );
			}
		}
		// 位置が最大位置
		else
		{
			// Between the two ends the state is left as it is and only the knob follows the
			// finger.
			if( tmp_pos.x >= _move_pos[1].x )
			{
				// 設定位置を最大位置に設定する.
				tmp_pos.x			=_move_pos[1].x;

				// 移動位置に変更が有るかを調べる.
				if( m_Move <= 0 )
				{
					// 移動状態を変更する.
					m_Move			=1;

					// オプションの状態を設定する.
					SetUI( m_Move );
				}
			}
		}

		// 設定座標の設定を行う。
		m_ToggleImage.rectTransform.localPosition	=tmp_pos;
	}


	/// <summary>
	/// タップフラグを停止します.
	/// トグルボタンの位置を修正します.
	/// </summary>
	public void OnPointerUp( PointerEventData eventData )
	{
		// タップフラグを確認する。
		if( m_Touch == false ) 
		{
			// Tapしていない状態なので、処理の必要はない。
			return;
		}

		// トグルの位置を取得する.
		Vector2	tmp_pos			=new Vector2( m_ToggleImage.rectTransform.localPosition.x, m_ToggleImage.rectTransform.localPosition.y );

		// 移動した距離を取得する.
		Vector2	diff			=tmp_pos - m_TogglePos;

		// 移動距離を取得する.
		float	dpos			=diff.magnitude;

		// タップ開始座標と終了座標を取得する.
		Vector2 pos				=new Vector2( eventData.position.x, eventData.position.y );
		// Both the tap position and this one are measured from the canvas centre, so start_tap is
		// the pointer's travel since the press.
		Vector2 pos2			=pos - SingletonBase<GameManager>.instance.CANVAS_SIZE * 0.5f;
		Vector2	start_tap		=pos2 - m_TapPosition;


		// 移動別の判定を行う.
		// 左移動
		if( diff.x < 0 )
		{
			// 移動位置を調べる.
			if( m_Move > 0 )
			{
				// 移動距離を調べる.
				// 中間より大きく反対側より離れているかを調べる.
				if( dpos > ( m_LimitRange * 2 ) )
				{
					// 中心よりずっとはなれている。
					// 全表示、全非表示状態を設定する.
					m_Move	=0;
				}
				else
				{
					// Past half the track the knob snaps to the side it is moving toward; short of
					// it, it returns. Example: with m_LimitRange 20, a 25 unit drag commits.
					if( dpos > m_LimitRange )
					{
						// 移動距離が中心を超えている.
						m_Move	=0;
					}
					else
					{
						// 中心までに移動できていない。
						m_Move	=1;
					}
				}
			}
			else
			if( dpos < m_serach_range )
			{
				// 移動距離がない為、次の状態にする。
				m_Move	=1;
			}
			else
			{
				// 移動距離がない為、次の状態にする。
				m_Move	=0;
			}
		}
		// 右方向
		else
		if( diff.x > 0 )
		{
			// 設定を調べる.
			if( m_Move <= 0 )
			{
				// 移動距離を調べる.
				// 中間より大きく反対側より離れているかを調べる.
				if( dpos > ( m_LimitRange * 2 ) )
				{
					// 中心よりずっとはなれている。
					// 自動最適化状態を設定する.
					m_Move	=1;
				}
				else
				{
					if( dpos > m_LimitRange )
					{
						// 移動距離が中心を超えている.
						m_Move	=1;
					}
					else
					{
						// 中心までに移動できていない。
						m_Move	=0;
					}
				}
			}
			else
			if( dpos < m_serach_range )
			{
				// 移動距離がない為、次の状態にする。
				m_Move	=0;
			}
			else
			{
				// 移動距離がない為、次の状態にする。
				m_Move	=1;
			}
		}
		else
		{
			// 移動距離がない.
			if( m_Move == 0 )
			{
				// 次の画面に送る.
				// 次の画像に送りではい場合は、移動方の方向で処理を行う.
				if( start_tap.x >= 0 )
				{
					// A release with no knob movement works as a tap: tapping right of where the
					// press began turns ON, and tapping left turns OFF.
					m_Move	=1;
				}
			}
			else
			if( m_Move == 1 )
			{
				// 次の準備できている。
				// 次の画像に送りではい場合は、移動方の方向で処理を行う.
				if( start_tap.x <= 0 )
				{
					m_Move	=0;
				}
			}
		}

		// 移動処理を起動する。
		StartCoroutine( "Move" );
	}


	/// <summary>
	/// 移動予定位置まで移動させます.
	/// </summary>
	IEnumerator Move()
	{
		// 移動を行う.
		iTweenCommon.MoveTo( m_ToggleImage.rectTransform, _move_pos[m_Move], _interval, iTween.EaseType.easeInOutCubic, true, iTween.LoopType.none );

		// 移動を待機する。
		yield return	new WaitForSeconds( _interval );

		// オプションの状態を切り替える。
		SetUI( m_Move );
	}


	/// <summary>
	/// トグルボタンの画像とテキストを切り替えます.
	/// フラグを初期化します.
	/// </summary>
	/// <param name="move">Move.</param>
	void SetUI( int move )
	{
		// UI画像を設定する。
		if( m_Move <= 0 )
		{
			// Sprite 10 is the OFF guide image and sprite 11 the ON one, the same pairing Start
			// uses.
			_image.sprite	=common.Mathe.Load( 10 );
		}
		else
		{
			_image.sprite	=common.Mathe.Load( 11 );
		}

		// テキストを切り替える。
		SetText( m_Move );

		// ボタンの押下を行う。
		PushButton( m_Move );

		// 停止状態に設定する。
		m_Active			=false;

		// タップフラグを停止する.
		m_Touch				=false;
	}


	/// <summary>
	/// トグルボタンのテキストと位置を切り替えます.
	/// </summary>
	/// <param name="move">Move.</param>
	void SetText( int move )
	{
		// Hit番号
		int		hit_no		=0;

		// テキスト位置にVectorの変数を設定する。
		Vector3	pos			=Vector3.zero;

		// 無効状態化を調べる.
		if( move == 1 )
		{
			// 有効状態.
			hit_no++;
		}

		// テキスト位置を取得する。
		pos					=_button_text_pos[hit_no];

		// オプションの位置を変更する、
		_button_text.rectTransform.localPosition	=pos;

		// テキストを変更する。
		_button_text.text			=_text[hit_no];
	}


	/// <summary>
	/// 押下時の効果音を出します.
	/// </summary>
	/// <param name="move">Move.</param>
	public void PushButton( int move )
	{
		// オプションの名前を決めて行う。
		bool	flag					=false;

		// フラグの判定を行う。
		if( move == 1 )
		{
			// お方時が有効.
			flag							=true;
		}

		// オプションの機能の処理を行う。
		SettingRule( flag );

		// オプションを切り替えた時の効果音を出力する。
		// スピーカー出力オンかを調べる.
		if( SingletonBase<GameManager>.instance.GetRuleFlag( GameManager.eRULE.SE_PLAY ) == true )
		{
			// スピーカーON。
			// 効果音(ようこそ)
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE( Core.Sound.SoundTable.eSE.OptionTouch );
		}
	}


	/// <summary>
	/// オプションのBGM、SEの音量調整を行う。.
	/// それ以外は、ゲームマネジャーにフラグを設定します.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	void SettingRule( bool flag )
	{
		// オプションIDを調べる.
		switch( m_OptionID )
		{
		// BGM再生をオフ.
		case GameManager.eRULE.BGM_PLAY:
			// 初期化.
			float	sound_range		=0f;

			// フラグを調べる.
			if( flag == true )
			{
				// オンの状態.
				// サウンド範囲を設定する。
				sound_range					=0.1f;
			}

			// サウンドボリュームを設定する。
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.SetBgmVolume( sound_range );
			// BGM is capped at 0.1 when on while SE gets full volume, so the two switches use
			// different levels.
			break;

		// SE再生をオフ.
		case GameManager.eRULE.SE_PLAY:
			// 初期化.
			sound_range		=0f;

			// フラグを調べる.
			if( flag == true )
			{
				// オンの状態.
				// サウンド範囲を設定する。
				sound_range					=1f;
			}

			// サウンドボリュームを設定する。
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.SetSeVolume( sound_range );
			break;
		}

		// ゲームマネジャーにフラグを設定する。
		SingletonBase<GameManager>.instance.SetRuleFlag( m_OptionID, flag );
	}


	/// <summary>
	/// Awake this instance.
	/// オプションアクティブ状態を 今回起動に設定する。
	/// タップ開始位置を停止にする.
	/// アニメーションの停止にする。
	/// タップフラグを停止する。
	/// </summary>
	void Awake()
	{
		// オプション起動状態.
		// 今回起動にする。
		m_Move					=1;

		// タップ開始位置を初期化する。
		m_TapPosition			=Vector2.zero;

		// 点灯アニメーション状態を停止する。
		m_Active				=false;

		// タップ状態を停止する.
		m_Touch					=false;

		// トグルボタンのUIを取得する.
		m_ToggleImage			=GetComponent<Image>();

		// 規定範囲を取得する.
		m_LimitRange			=(_move_pos[1].x - _move_pos[0].x) * 0.5f;
	}


	/// <summary>
	/// Start this instance.
	/// オプションの初期値を設定を行います.
	/// </summary>
	void Start()
	{
		// オプションの初期化データを設定する。
		if( SingletonBase<GameManager>.instance.GetRuleFlag( m_OptionID ) == true )
		{
			// オプション起動状態.
			// 今回起動にする。
			m_Move					=1;

			// UI画像を設定する。
			_image.sprite	=common.Mathe.Load( 11 );
		}
		else
		{
			// オプション停止状態.
			// 停止を設定する。
			m_Move					=0;

			// UI画像を設定する。
			_image.sprite	=common.Mathe.Load( 10 );
		}

		// テキストを切り替える。
		SetText( m_Move );

		// 設定位置を取得する。
		m_ToggleImage.rectTransform.localPosition	=_move_pos[m_Move];
	}	
}
