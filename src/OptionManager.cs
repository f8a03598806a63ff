/*
 * Opens and closes the title screen's option and tutorial windows, recording which are open in
 * m_ShowWindowFlag, indexed by WINDOW. OpenMenu and OpenTutorial do nothing while any recorded
 * window, the code button's window, the non-vital window or the TapJoy placement is showing.
 * Otherwise they play a sound when SE is on, set their flag and call OpenWindow, which shows and
 * fades in the back fade before asking TitleWindowManager to open the window. The close methods
 * only act when their flag is set, and they clear it after CloseWindow. Awake must run first
 * because it creates the flag array and takes OptionBackFade from the fade prefab.
 */
using UnityEngine;
using UnityEngine.UI;

// action


//=============================================================================
//      オプション操作クラスです.
//=============================================================================
public class OptionManager : MonoBehaviour
{
	/// <summary>
	/// ウィンドウ
	/// </summary>
	public	enum	WINDOW
	{
		/// <summary>
		/// Each value is also an index into m_ShowWindowFlag, and NUM sets the array size and the
		/// loop bound in CheckOpenWindow, so any new window belongs before NUM. Only OPTION and
		/// TUTORIAL are set by methods in this class.
		/// </summary>
		OPTION,	
		TUTORIAL,	
		TAKING,			
		NUM,			
	}		


	// 親キャンバス
	public	GameObject			_canvas;

	// 暗幕
	public	GameObject			_fade_prefab;

	// コードオブジェクト.
	public	GameObject			_code_object;

	// コードオブジェクト.
	public	CodeButton			_code_button;

	// バイタルビュー.
	public	TitleVitalManager	_vital;	

	// フェードインターバル.
	public	float				_anim_interval;

	// ウィンドウのオブジェクト.
	public	NonVitalWindow		_non_vital_window;

	// タイトル・ウィンドウ・マネジャー.
	public	TitleWindowManager	_title_window_manager;


	// ウィンドウの表示フラグ.
	private bool[]				m_ShowWindowFlag;

	// バックフェード.
	private	OptionBackFade		m_BackFade;


	// バイタル表示メッセージ.
	public void	ShowVitalMessage()
	{
		// 非表示チェック.
		if( _non_vital_window.SHOW == true )
		{
			// 既に、表示中.
			return;
		}

		// オブジェクトを有効にする.
		_non_vital_window.gameObject.SetActive( true );

		// ウィンドウを開く.
		_non_vital_window.OpenWindow();
	}


	// バイタルの減少.
	public void	VitalAnimation()
	{
		// ウィンドウを開く.
		_vital.DecVital();
	}


	/// <summary>
	/// The vital view's GameObject is activated before ShowStart is called, so the start runs on an
	/// active object.
	/// </summary>
	public void	ShowVital()
	{
		// バイタルウィンドウを表示する.
		_vital.gameObject.SetActive( true );

		// 表示開始.
		_vital.ShowStart();
	}


	/// <summary>
	/// Returns true when any WINDOW flag is set, or when a code button is assigned and its OPEN is
	/// true. With no code button assigned, only the flags decide.
	/// </summary>
	public bool	CheckOpenWindow()
	{
		// 初期化.
		bool	ret	=false;

		// ウィンドウの開閉状態を調べる.
		for( int i = 0; i < (int)WINDOW.NUM; i++ )
		{
			// ウィンドウ表示中を調べる.
			if( m_ShowWindowFlag[i] == true )
			{
				// 表示中.
				ret	=true;
				// The first set flag is enough, so the scan stops there.
				break;
			}
		}

		// スコンフィグのコードウィンドウ.
		if( _code_button != null )
		{
			// 戻り値.
			ret			=ret || _code_button.OPEN;
		}

		return	ret;
	}


	/// <summary>
	/// オプションを開きます.
	/// </summary>
	public void OpenMenu()
	{
		// ウィンドウが開いているかを調べる.
		if( CheckOpenWindow() == true )
		{
			// 何かのウィンドウが開いています。
			// 処理を行わず、終了する。
			return;
		}

		// ウィンドウの開閉状態を調べる.
		if( _non_vital_window.SHOW == true )
		{
			// 既に、表示中.
			return;
		}

		// Twap-Joyのウィンドウが表示中かを調べる.
		if( SingletonBase<GameManager>.instance.GetTapJoy().SHOW_PLACEMENT == true )
		{
			// Tap-Joyのウィンドウ表示中。
			return;
		}

		// スピーカー出力オンかを調べる.
		if( SingletonBase<GameManager>.instance.GetRuleFlag( GameManager.eRULE.SE_PLAY ) == true )
		{
			// スピーカーON。
			// 効果音(ようこそ)
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE( Core.Sound.SoundTable.eSE.OptionTouch );
		}

		// ウィンドウの開閉状態を設定する。
		m_ShowWindowFlag[(int)WINDOW.OPTION]	=true;

		// コードオブジェクトがあるかを調べる.
		if( _code_object != null )
		{
			// オプションの親オブジェクトを変更する.
			_code_object.SetActive( true );
			// Moves the code object under the option window so it is shown with that window.
			// SetParent with one argument keeps the world transform, so the local scale is reset
			// to one on the next line.
			_code_object.transform.SetParent( _title_window_manager.GetWindowTransform( TitleWindowManager.MENU.OPTION ) );
			_code_object.transform.localScale	=Vector3.one;
		}

		// オプションを開く.
		OpenWindow( TitleWindowManager.MENU.OPTION );
	}


	/// <summary>
	/// オプションを閉じます.
	/// </summary>
	public void	CloseMenu()
	{
		// ウィンドウが表示されているかを調べる.
		if( m_ShowWindowFlag[(int)WINDOW.OPTION] == false )
		{
			// 非表示状態.
			// 処理はしない。
			return;
		}

		// スピーカー出力オンかを調べる.
		if( SingletonBase<GameManager>.instance.GetRuleFlag( GameManager.eRULE.SE_PLAY ) == true )
		{
			// スピーカーON。
			// 効果音(ようこそ)
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE( Core.Sound.SoundTable.eSE.Cancel );
		}

		// コードオブジェクトがあるかを調べる.
		if( _code_object != null )
		{
			// オプションの親オブジェクトを変更する.
			_code_object.SetActive( false );
			// Returns the code object under this manager while it is hidden, so it does not stay
			// inside the closed option window.
			_code_object.transform.SetParent( transform );
			_code_object.transform.localScale	=Vector3.one;
		}

		// オプションウィンドウを閉じる.
		CloseWindow( TitleWindowManager.MENU.OPTION );

		// ウィンドウの開閉状態を設定する。
		m_ShowWindowFlag[(int)WINDOW.OPTION]	=false;
	}


	/// <summary>
	/// Shows the code window directly under the canvas, outside the option window, and returns
	/// early when no code object is assigned.
	/// </summary>
	public void	OpenSuccessWindow()
	{
		// コードウィンドウがあるかを調べる.
		if( _code_object == null )
		{
			// コードオブジェクトは存在していない.
			return;
		}

		// コードを表示する.
		_code_button.gameObject.SetActive( true );

		// オブジェクトの設定を行う。
		_code_object.transform.SetParent( _canvas.transform );
		// The code button's own transform is scaled to zero while the code object keeps scale one,
		// so only the window opened by SuccessOpenWindow is visible.
		_code_button.GetComponent<Button>().transform.localScale	=Vector3.zero;
		_code_object.transform.localScale							=Vector3.one;

		// コードウィンドウの開閉を行う。
		_code_button.SuccessOpenWindow();
	}


	/// <summary>
	/// チュートリアルを開きます.
	/// </summary>
	public void	OpenTutorial()
	{
		// ウィンドウが開いているかを調べる.
		if( CheckOpenWindow() == true )
		{
			// 何かのウィンドウが開いています。
			// 処理を行わず、終了する。
			return;
		}

		// ウィンドウの開閉状態を調べる.
		if( _non_vital_window.SHOW == true )
		{
			// 既に、表示中.
			return;
		}

		// Twap-Joyのウィンドウが表示中かを調べる.
		if( SingletonBase<GameManager>.instance.GetTapJoy().SHOW_PLACEMENT == true )
		{
			// Tap-Joyのウィンドウ表示中。
			return;
		}

		// スピーカー出力オンかを調べる.
		if( SingletonBase<GameManager>.instance.GetRuleFlag( GameManager.eRULE.SE_PLAY ) == true )
		{
			// スピーカーON。
			// 効果音(ようこそ)
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE( Core.Sound.SoundTable.eSE.OptionTouch );
		}

		// ウィンドウの開閉状態を設定する。
		m_ShowWindowFlag[(int)WINDOW.TUTORIAL]	=true;

		// ウィンドウを開く.
		OpenWindow( TitleWindowManager.MENU.TUTORIAL );
	}


	/// <summary>
	/// チュートリアルを閉じます.
	/// </summary>
	public void	CloseTutorial()
	{
		// ウィンドウが表示されているかを調べる.
		if( m_ShowWindowFlag[(int)WINDOW.TUTORIAL] == false )
		{
			// 非表示状態.
			// 処理はしない。
			return;
		}

		// スピーカー出力オンかを調べる.
		if( SingletonBase<GameManager>.instance.GetRuleFlag( GameManager.eRULE.SE_PLAY ) == true )
		{
			// スピーカーON。
			// 効果音(ようこそ)
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE( Core.Sound.SoundTable.eSE.Cancel );
		}

		// タイトルウィンドウを閉じる.
		CloseWindow( TitleWindowManager.MENU.TUTORIAL );

		// ウィンドウの開閉状態を設定する。
		m_ShowWindowFlag[(int)WINDOW.TUTORIAL]	=false;
	}


	/// <summary>
	/// タイトルウィンドウを起動します.
	/// </summary>
	/// <param name="id">獲得情報</param>
	void OpenWindow( TitleWindowManager.MENU id )
	{
		// 暗幕を表示する。
		m_BackFade.SetActive( true );

		// フェード.
		m_BackFade.INTERVAL		=_anim_interval;

		// フェードアニメーション起動.
		StartCoroutine( m_BackFade.StartFade( true ) );

		// ウィンドウを表示.
		_title_window_manager.gameObject.SetActive( true );

		// 指定タイトルウィンドウ起動.
		_title_window_manager.OpenWindow( id );
	}


	/// <summary>
	/// タイトルウィンドウを閉じます.
	/// </summary>
	/// <param name="id">獲得情報</param>
	void	CloseWindow( TitleWindowManager.MENU id )
	{
		// 暗幕を非表示する。
		m_BackFade.SetActive( false );

		// フェードアニメーション起動.
		StartCoroutine( m_BackFade.StartFade( false ) );

		// 指定タイトルウィンドウ起動.
		_title_window_manager.CloaseWindow( id );
	}


	/// <summary>
	/// Awake this instance.
	/// ウィンドウ開閉データを初期化する。
	/// コントロールにUIの状態を送る。
	/// バックフェードのデータを送る。
	/// </summary>
	void	Awake()
	{
		// 全ウィンドウ初期化.
		int	max_window	=(int)WINDOW.NUM;

		// ウィンドウ開閉用配列を作成.
		m_ShowWindowFlag	=new bool[max_window];

		// ウィンドウの開き状態を設定.
		for( int i = 0; i < max_window; i++ )
		{
			// ウィンドウ非表示状態.
			m_ShowWindowFlag[i]	=false;
		}

		// コードボタンがあるかを調べる.
		if( _code_button != null )
		{
			// 親オブジェクトを設定する。
			_code_button.PARENTS	=transform;
		}

		// バックフェードを取得する.
		m_BackFade				=_fade_prefab.GetComponent<OptionBackFade>();

		// フェード.
		m_BackFade.INTERVAL		=_anim_interval;
	}
}
