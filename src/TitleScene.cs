/*
 * Drives the title screen as a per-frame state machine. After SceneInitialize resets its state,
 * Update_Action waits _start_wait seconds, starts the character animation and waits for m_MoveNum
 * to reach 4. It then runs the fade coroutine, reveals the title objects, vital display, poster,
 * BGM and buttons, and idles in WAIT. CheckBgm runs every frame ahead of the switch and, once the
 * reveal sets m_BgmCheckFlag, restarts the title BGM on a fixed cycle. StartGame and OpenStore are
 * button handlers guarded by the shared SCENE_END flag, the tap-point placement flag and open
 * option windows, and leaving the scene stops the BGM and saves data.
 */
using UnityEngine;
using System.Collections;
using CielaSpike;
using Core.Sound;
using Core.Base;
using static SceneList;
using Core.Scene;
using common;

/// <summary>
/// タイトル
/// </summary>
public class TitleScene : SceneBase
{
	#region --- 構造体
	/// <summary>
	/// ボタン
	/// </summary>
	public enum BUTTON
	{
		START = 0, // スタート
		OPTION,    // オプション
        TUTORIAL,  // チュートリアル
		NUM,       // 個数
	}

	/// <summary>
	/// タイトルオブジェクト
	/// </summary>
	public enum TITLE_OBJECT
	{
		LOGO = 0, // ロゴ
        EFFECT,   // エフェクト
		POSTER,   // ポスター
		NUM,      // 個数
	}

	/// <summary>
	/// ステート
	/// </summary>
	public enum TITLE_STATE
	{
		START_WAIT = 0, // 開始待機
		CHARCTER_ANIM,  // キャラクターアニメ(※ TitleCharacterManager参照)
		FADE,           // 初期状態に戻るフェード
		FADE_END,       // フェード終了待機
		WAIT,           // 待機
        NUM,            // 個数
	}
	#endregion //--- 構造体

	#region --- 定数
	/// <summary>
	/// Compared in CheckBgm with summed Time.deltaTime, so this is a period in seconds: the BGM is
	/// stopped after 70 s of play.
	/// </summary>
	private const float m_bgm_reset_frame = 70f;
	#endregion //--- 定数

	#region --- プレハブ
	public CharacterManager  _char_manager;  // キャラクターマネージャ
	public OptionManager    _option_manager; // オプションマネージャ
	public TitleFade    _fade;            // フェード
	public float        _start_wait;      // 開始待ち時間
	public GameObject[] _title_prefab;    // タイトルオブジェクト
	public GameObject[] _title_button;    // ボタンオブジェクト 
	#endregion //--- プレハブ
	
	#region --- 変数
	/// <summary>
	/// Public and static, so code outside this instance can raise it; this class only resets it to
	/// 0 in SceneInitialize and moves from CHARCTER_ANIM to FADE once it reaches 4.
	/// </summary>
	static public int m_MoveNum;           // 落ちているカウント
	private TITLE_STATE m_State;           // ステート
	private float m_Frame;                 // フレーム
	private bool m_FadeFlag;               // フェードしてるかどうか
	private TitleButton[] m_Button;        // ボタンスクリプト
	private float m_BgmFrame;             // BGMフレーム
    private bool  m_BgmResetWaitFlag;      // ボリューム戻し待ちフラグ
	private bool m_BgmCheckFlag;           // BGMチェックフラグ
	#endregion //--- 変数
	
	
	
	#region --- SceneBase オーバライド
	/// <summary>
	/// シーン名
	/// </summary>
	public override string mSceneName
	{
		get{ return "01_Title"; }
	}
	
	/// <summary>
	/// 前のシーンの終了待ち
	/// </summary>
	/// <returns>The <see cref="IEnumerator"/> object.</returns>
	public override IEnumerator Wait_Action()
	{
		// Thread Ninja's JumpToUnity moves the coroutine onto Unity's main thread, which
		// SceneInitialize needs because it calls Unity APIs; JumpBack returns it to the background
		// thread.
		yield return Ninja.JumpToUnity;
        SceneInitialize();
        yield return Ninja.JumpBack;
		yield return 0;
	}
	
	/// <summary>
	/// ゲーム開始
	/// </summary>
	public void StartGame()
	{
		// The guards run in this order: a scene change already under way, a showing tap-point
		// placement, the start button not yet faded in (SHOW_FLAG) or an open option window each
		// make the tap do nothing.
		if(GameManager.instance.SCENE_END){ return; }

		if(GameManager.instance.GetTapJoy().SHOW_PLACEMENT){ return; }
		if(!m_Button[0].SHOW_FLAG){ return; }  // フェードが終わってなかったら飛ばす
		if(_option_manager.CheckOpenWindow()){ return; } // ウィンドウが開いてたら飛ばす

		// ライフがなかったらメッセージ表示
		if (GameManager.instance.VITAL < 1) {
			_option_manager.ShowVitalMessage ();
			return;
		}

		if(GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
		{
			SoundManager.instance.PlaySE(SoundTable.eSE.GameStart);
		}
		// Set before changing scenes so repeat taps are stopped by the first guard;
		// SceneInitialize clears it on the next entry.
		GameManager.instance.SCENE_END = true;
        _option_manager.VitalAnimation();

		if(!DataStorage.instance.IsInit)
        {
            SceneManager.instance.ChangeScene(eScene._Main, ChangeSceneManager.eChangeType.Fade, true, false);
		}
        else
        {
            SceneManager.instance.ChangeScene(eScene._Main, ChangeSceneManager.eChangeType.Fade, true, false);
        }
    }

	/// <summary>
	/// ストアを開く
	/// </summary>
	public void OpenStore()
	{
		if(GameManager.instance.GetTapJoy().SHOW_PLACEMENT){ return; }
		if(_option_manager.CheckOpenWindow()){ return; } // ウィンドウが開いてたら飛ばす
		Application.OpenURL(common.Text.android_hp_url);
	}

	/// <summary>
	/// キャンバスサイズ設定
	/// </summary>
	public override void UpdateStart_Action()
	{
		GameManager.instance.SetCanvasSize();
	}
	
	/// <summary>
	/// 通常更新
	/// </summary>
	public override void Update_Action()
	{
		// BGMチェック
		CheckBgm();

		// ステートごとに分岐
		switch(m_State)
		{
		case TITLE_STATE.START_WAIT :
			// 開始待ち
			if(m_Frame < _start_wait)
			{
				m_Frame += Time.deltaTime;
			}
			else
			{
				m_State = TITLE_STATE.CHARCTER_ANIM;
				_char_manager.StartCharacterAnim();
			}
			break;
			
			
		case TITLE_STATE.CHARCTER_ANIM :
			// 全部キャラクターが落下したらフェードさせる
			if(m_MoveNum >= 4)
			{
				_fade.gameObject.SetActive(true);
				// The lambda stores the coroutine's bool result in m_FadeFlag, which the FADE
				// state polls each frame.
				StartCoroutine(_fade.ScalingAnimation((bool r) => { m_FadeFlag = r; }));
				m_State = TITLE_STATE.FADE;
			}
			break;

			
		case TITLE_STATE.FADE :
			// フェードが終わったらタイトルオブジェクトを表示する
			if(m_FadeFlag)
			{
				for (int i = 0; i < (int)TITLE_OBJECT.NUM; i++)
				{
					_title_prefab[i].SetActive(true);
				}
                _option_manager.ShowVital();

				m_BgmCheckFlag = true;
				m_State = TITLE_STATE.FADE_END;
			}
			break;
			
			
		case TITLE_STATE.FADE_END :
			// フェードが終了したらポスターを動かす
			if(_fade.FADE_END)
			{
				StartCoroutine(_title_prefab[(int)TITLE_OBJECT.POSTER].GetComponent<TitlePoster>().RisePoster());
				m_State = TITLE_STATE.WAIT;
				Destroy(_fade.gameObject);

				// BGM鳴らす
				SoundManager.instance.PlayBGM(SoundTable.eBGM.Title, 0.4f, true);

				if(GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
				{
					SoundManager.instance.PlaySE(SoundTable.eSE.TitleStart);
				}

				IgnoreTouch[] ignore_touch = new IgnoreTouch[(int)TITLE_OBJECT.NUM];
				
				// ボタンをタッチ可能にする
				for (int i = 0; i < (int)BUTTON.NUM; i++)
				{
					ignore_touch[i] = _title_button[i].GetComponent<IgnoreTouch>();
					ignore_touch[i].TOUCH = true;
					
					m_Button[i].gameObject.SetActive(true);
					StartCoroutine(m_Button[i].Fade());
				}
				
				_title_button[0].GetComponent<StartMessage>().ACTIVE = true;

				// Opens the success window once the play count reaches
				// common.Value.sercret_game_num and SERCRET is still false.
				if(GameManager.instance.PLAY_COUNT >= common.Value.sercret_game_num && !GameManager.instance.SERCRET)
				{
					CheckPlayCount();
				}
			}
			break;
			
			
		case TITLE_STATE.WAIT :
			break;
		}
	}

	/// <summary>
	/// プレイが30回経過したら解放
	/// </summary>
	private void CheckPlayCount()
	{
       _option_manager.OpenSuccessWindow();
	}
	
	/// <summary>
	///削除
	/// </summary>
	/// <returns>The <see cref="IEnumerator"/> object.</returns>
	public override IEnumerator Removeing_Action()
	{
		yield return Ninja.JumpToUnity;
		// Fades the BGM out over bgm_fade_frame and saves before the scene is removed, on the main
		// thread for the same reason as Wait_Action.
		SoundManager.instance.StopBGM(common.Value.bgm_fade_frame);
        GameManager.instance.SaveDataFile();
		yield return Ninja.JumpBack;
		yield return 0;
	}
	#endregion //--- SceneBase オーバライド
	
	
	
	#region --- SceneBaseBehaviour オーバライド
	/// <summary>
	/// キャンバス縮小幅
	/// </summary>
	public override float GameMainSize_W
	{
		get{  return	0.01f; }
	}
	
	/// <summary>
	/// キャンバス縮小幅
	/// </summary>
	public override float GameMainSize_H
	{
		get{ return	0.01f; }
	}
	#endregion //--- SceneBaseBehaviour オーバライド
	
	
	
	#region --- メソッド
	/// <summary>
	/// 初期化
	/// </summary>
	private void SceneInitialize()
	{
		// シーン番号
		GameManager.instance.SCENE_STATE = common.Value.SCENE.TITLE;
		// Called from Wait_Action; resets the state, frame, move counter and flags so a new visit
		// starts again from START_WAIT.
		m_State = TITLE_STATE.START_WAIT;
		GameManager.instance.SCENE_END = false;

		m_Frame     = 0f;
		m_MoveNum   = 0;
		m_BgmCheckFlag = false;
		m_BgmResetWaitFlag = false;
		m_FadeFlag  = false;
		
		// 背景・ロゴ等非表示
		for (int i = 0; i < (int)TITLE_OBJECT.NUM; i++)
		{
			_title_prefab[i].SetActive(false);
		}
		
		// BGM音量設定
		SoundManager.instance.SetBgmVolume(common.Value.bgm_volume);
		if(!GameManager.instance.GetRuleFlag(GameManager.eRULE.BGM_PLAY))
		{
			SoundManager.instance.SetBgmVolume(0f);
		}
		
		// SE音量設定
		if(!GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
		{
			SoundManager.instance.SetSeVolume(0f);
		}
		
		// ボタンコンポーネント取得
		m_Button = new TitleButton[(int)BUTTON.NUM];
		// Caches the TitleButton components; StartGame reads m_Button[0] and FADE_END fades each
		// button, so this must run before either.
		for (int i = 0; i < (int)BUTTON.NUM; i++)
		{
			m_Button[i] = _title_button[i].GetComponent<TitleButton>();
		}

		GameManager.instance.GetTapJoy().CheckTapPoint();
    }
    
    /// <summary>
    /// 共通セーブデータを保存
    /// </summary>
    void OnApplicationQuit()
    {
        GameManager.instance.SaveDataFile();
    }

	/// <summary>
	/// BGMチェック
	/// </summary>
	private void CheckBgm()
	{
        // Does nothing until the FADE state sets m_BgmCheckFlag, or while BGM is turned off.
        if(!m_BgmCheckFlag || !GameManager.instance.GetRuleFlag(GameManager.eRULE.BGM_PLAY))
		{ 
			return;
		}

		// 一定時間ごとにBGMを再生し直す
		if (!m_BgmResetWaitFlag) {
            if(m_BgmFrame < TitleScene.m_bgm_reset_frame)
            {
                m_BgmFrame += Time.deltaTime;
			} else {
                m_BgmFrame = 0f;
                m_BgmResetWaitFlag = true;
                SoundManager.instance.StopBGM(common.Value.bgm_fade_frame);
			}
        } else {
            if (m_BgmFrame < 1f) {
                m_BgmFrame += Time.deltaTime;
			} else {
                m_BgmFrame = 0f;
                m_BgmResetWaitFlag = false;
                if (GameManager.instance.GetRuleFlag(GameManager.eRULE.BGM_PLAY)) {
                    SoundManager.instance.SetBgmVolume(common.Value.bgm_volume);
                }
                SoundManager.instance.PlayBGM(SoundTable.eBGM.Title, 0.4f, true);
            }
        }
	}
	#endregion //--- メソッド
}
