/*
 * Builds the option list in Awake by creating one OptionButton for each option GameManager reports
 * and parenting each to this window. Each button gets its title, its rule id (the loop index cast
 * to eRULE), the current rule flag and a position. The first four buttons form a column down from
 * _start_pos, and the rest form a second column down from _middle_pos, with _option_space between
 * buttons. The SECRET button then either starts hidden, with the code object moved to the last
 * sibling, or starts shown, with the code object destroyed, depending on GameManager.SERCRET.
 * SetSercretButton later reveals that button.
 */
using UnityEngine;


//=============================================================================
//      オプション・ウィンドウクラスです.
//=============================================================================
public class OptionWindow : MenuBase
{
	public	GameObject	_button_prefab;		// プレハブ.
	public	GameObject	_code_object;		// スコンフィグ.
	public	CodeButton	_code_button;		// スコンフィグのボタン.
	/// <summary>
	/// Top of the first column. Button i (0 to 3) sits at this y minus i times _option_space, so
	/// with the defaults the y values are 340, 270, 200 and 130.
	/// </summary>
	public	Vector3		_start_pos			=new Vector3( -95f,  340f, 0 );		// ボタン開始位置.
	/// <summary>
	/// Top of the second column, used from index 4 on. With the defaults the y values are 0, -70,
	/// -140 and so on.
	/// </summary>
	public	Vector3		_middle_pos			=new Vector3( -95f,    0 , 0 );		// ボタン開始位置.
	public	float		_option_space		=70f;								// オプションボタンの間隔.
	/// <summary>
	/// Read by rule index, so the order must follow eRULE and there must be at least GetOptionNum
	/// entries.
	/// </summary>
	public string[]		_option_title		=							// オプションタイトル.
	{
		"BGM再生",
		"SE再生",
		"エフェクト再生",
		"キャラクターセリフ再生",
		"8切り",
		"11バック",
		"階段",
		"マーク縛り",
		"革命",
		"ジョーカー",
	};

	public	UnityEngine.UI.Text		_point_text;	// 所有ポイント.


	// ボタン.
	private OptionButton[]	m_Button;


	/// <summary>
	/// Activates the SECRET button before its fade starts, so the fade runs on an active object.
	/// The open argument is passed straight to SercretButtonFade.
	/// </summary>
	public void SetSercretButton( bool open )
	{
		// スピーカー出力オンかを調べる.
		if( SingletonBase<GameManager>.instance.GetRuleFlag( GameManager.eRULE.SE_PLAY ) == true )
		{
			// スピーカーON。
			// 効果音(ようこそ)
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE( Core.Sound.SoundTable.eSE.GameStart );
		}

		m_Button[(int)GameManager.eRULE.SECRET].gameObject.SetActive( true );

		// 最強縛りを解放する.
		m_Button[(int)GameManager.eRULE.SECRET].SercretButtonFade( open );
	}


	/// <summary>
	/// ポイント表示.
	/// </summary>
	/// <param name="point">Point.</param>
	public void	SetPointText( int point )
	{
		// ポイントの数値を表示する。
		_point_text.text	=point.ToString();
	}


	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// ボタンの設定を行う.
		SettingButton();
	}


	/// <summary>
	/// Settings the button.
	/// ゲームマネジャーにあるオプションボタンの個数を取得し、
	/// 同じ個数を生成し、配置する。
	/// </summary>
	void	SettingButton()
	{
		// オプションボタンの登録個数を取得する。
		int			option_max	=SingletonBase<GameManager>.instance.GetOptionNum();

		// ボタン配置用データを作成する.
		m_Button				=new OptionButton[option_max];

		// 位置格納用のデータを送る。
		Vector3		pos			=Vector3.zero;

		GameObject	obj			=null;

		// 上部のボタンを配置する。
		int			end_top		=4;
		// Declared outside the first loop so that the second loop carries on from index 4.
		int			i			=0;
		for( ; i < end_top; i++ )
		{
			// ボタン配置用データを作成する。
			obj						=Instantiate( _button_prefab ) as GameObject;

			// オブジェクトの親子関係を設定する。
			obj.transform.SetParent( transform );

			// オプションボタンのデータを送る。
			m_Button[i]			=obj.GetComponent<OptionButton>();

			// ボタンを配置する。
			// ボタンの位置を取得する。
			pos						=_start_pos - new Vector3( 0, _option_space, 0 ) * i;

			// ボタンの詳細設定を行う。
			m_Button[i].SettingButton( _option_title[i], (GameManager.eRULE)i, SingletonBase<GameManager>.instance.GetRuleFlag( (GameManager.eRULE)i ), pos );
		}

		// 残りのボタンを配置する.
		int	cnt	=0;
		// cnt counts from zero here, so the second column is spaced from _middle_pos regardless of
		// the rule index i.
		while( i < option_max )
		{
			// ボタン配置用データを作成する。
			obj						=Instantiate( _button_prefab ) as GameObject;

			// オブジェクトの親子関係を設定する。
			obj.transform.SetParent( transform );

			// オプションボタンのデータを送る。
			m_Button[i]			=obj.GetComponent<OptionButton>();

			// ボタンを配置する。
			// ボタンの位置を取得する。
			pos						=_middle_pos - new Vector3( 0, _option_space, 0 ) * cnt;

			// ボタンの詳細設定を行う。
			m_Button[i].SettingButton( _option_title[i], (GameManager.eRULE)i, SingletonBase<GameManager>.instance.GetRuleFlag( (GameManager.eRULE)i ), pos );

			i++;
			cnt++;
		}

		// 最強縛り削除フラグを調べる.
		if( SingletonBase<GameManager>.instance.SERCRET == false )
		{
			// オブジェクトの配置位置を設定する.
			int		num		=transform.childCount;

			// 最強縛りのボタンを非表示状態からスタートさせる。
			m_Button[(int)GameManager.eRULE.SECRET].SettingAlpha( false );

			// オプションコントローラーを一番後ろに行かせる。
			_code_object.transform.SetSiblingIndex( num );
		}
		else
		{
			// 最強縛りを表示する。
			m_Button[(int)GameManager.eRULE.SECRET].SettingAlpha( true );

			// オプションコントローラーを削除する。
			Object.Destroy( _code_object.gameObject );
		}
	}
}
