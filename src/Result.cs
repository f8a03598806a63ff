/*
 * Drives the end-of-game results panel. Start builds one ResultFrame per player and a row of vital
 * icons, all clear and hidden. StartResult saves progress and runs Animation, which waits, slides
 * the panel and every frame into place, then fades in buttons, texts and icons. SetName fills a
 * frame with a character and rank. DecVital spends one vital per tap, behind several guards. Once
 * Animation has set m_Active during the RESULT state, Update keeps the icons matching
 * GameManager's vital count and shows TIME modulo recovery_second. Reset returns everything to its
 * clear, hidden start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;

//リザルトシーン
///<summary>
///
/// 命名規約(上から順に優先順位高い)
///
/// ・クラス名 : パスカルケース
/// ・クラス変数 : 接頭にm_のアンダーバー、キャメルケース
/// ・列挙子クラス : 接頭にe_のアンダーバー、パスカルケース
/// ・定数変数 : 大文字、アッパースネークケース
/// ・構造体名 : 接頭にまとめる構造体の略をつける、パスカルケース
/// ・構造体変数 : 上と同じ
/// ・列挙子変数 : 上と同じ
/// ・オーバロード関数 : パブリック変数
/// ・デリゲート関数 : 接頭にdel_のアンダーバー、パスカルケース
/// ・メソッド、アノテーション : パスカルケース
/// ・名前空間 : パスカルケース
/// ・プロパティー : パスカルケース
/// ・列挙 , ジェネリック : T +パスカルケース
/// ・インターフェース : 接頭にiのアンダーバー、キャメルケース
///         
///         戻り値　private Vector3
///                 string
///          
///                 private m_Position 
///                 
///                 名前空間// < MainScene//
///                 クラス名// < Player//
///                 変数名// < int _player_name//
///                         void PlayerAnnotation// <アノテーション名//
///                             {
///                               showAnnotation():R     
///                             }
///                 名前空間// < MainScene.UI //
///                 クラス名// < Timer //
///                 変数名// < int _now_time //
///                 メソッド名// < void TimerStart()
/// </summary>
public class Result : RectTransformBase
{
    //説明
    //xとz軸すべては使わない

    //変数
    // ***************************************************

    public enum OBJECT
    {//オブジェクト
        FRAME,          //フレーム
        VITAL,          //回数アイコン
        NUM,
    }
    public enum TEXT
    {
        MESSAGE,        //メッセージ
        TIME,           //プレイ時間
        NUM,
    }

    public enum IMAGE
    {
        EXIT,           //終了ボタン
        CONTINUE,       //続けるボタン
        LOGO,           //ゲームオーバーロゴ
        NUM,
    }

    public Vector3 _std_vital_position; //回数アイコンの初期位置
    //移動系
    public Vector3 _start_position;     //開始
    public Vector3 _under_position;     //下の4つ  
    public float _frame_space;           //項目の幅
    public float _wait_frame;           //待ち時間
    public float _move_interval;        //移動の速さ
    public float _fade_interval;        //フェードの速さ
    public float _vital_space;          //回数アイコンの幅

    //オブジェクト
    public GameObject[] _object_prefab; //オブジェクトのプレハブ
    public Image[] _button_prefab;      // ボタンのプレハブ
    public Text[] _text_prefab;         //ゲーム説明のテキストプレハブ

    private float m_Frame;              //カウント

    //UIパーツ
    private Vital[] m_VitalImage;      //回数アイコンイメージ
    private ResultFrame[] m_ResultFrame;
    /// <summary>
    /// Turned on by Animation only after its first wait, which is what lets Update start syncing
    /// icons and the time text.
    /// </summary>
    private bool m_Active;                  //処理中はfalse
    /// <summary>
    /// True from the start of Animation until its fade loop ends; DecVital ignores taps meanwhile.
    /// </summary>
    private bool m_MoveFlag;
    /// <summary>
    /// Set after one successful DecVital and cleared only by Reset, Start or the PUSH_FLAG setter,
    /// so one vital is spent per results screen.
    /// </summary>
    private bool m_ButtonPushFlag;          //卑怯な行為ができなくするためのフラグ

    // ***************************************************

    /// <summary>
    /// ボタンを押したかのフラグのプロパティー
    /// </summary>
    public bool PUSH_FLAG
    {
        get { return m_ButtonPushFlag; }
        set { m_ButtonPushFlag = value; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Reset()
    {
        m_Frame = 0.0f;
        m_Active = false;
        m_MoveFlag = false;
        m_ButtonPushFlag = false;
        
        // Returns the panel to the start height with x and z zeroed, so the next Animation tween
        // slides it to the origin again.
        m_Rect.localPosition = new Vector3(0.0f, _start_position.y, 0.0f);
        //プレイヤーと敵のリザルト物の初期化
        for (int i = 0; i < common.Value.max_player_num; i++)
        {
            m_ResultFrame[i].Reset();
        }

        // _button_prefab must hold at least IMAGE.NUM, that is three, images; each is made fully
        // clear.
        for (int i = 0; i < (int)IMAGE.NUM; i++)
        {
            _button_prefab[i].color = common.Value.clear_color;
        }
        // Only alpha is zeroed on the two texts, so each keeps its color, such as the yellow Start
        // gave the TIME text.
        Color text0 = _text_prefab[(int)TEXT.MESSAGE].color;
        Color text1 = _text_prefab[(int)TEXT.TIME].color;
        text0.a = 0.0f;
        text1.a = 0.0f;
        _text_prefab[(int)TEXT.MESSAGE].color = text0;
        _text_prefab[(int)TEXT.TIME].color = text1;

        //回数
        for (int i = 0; i < common.Value.max_vital; i++)
        {
            m_VitalImage[i].Reset(common.Value.clear_color);
        }

        // Deactivating the object also stops coroutines running on it, including a half-finished
        // Animation and the frames' slides.
        this.gameObject.SetActive(false);
    }

    public void StartResult(int player_rank)
    {
        GameUIManager.instance.ChangeGameFrame(false);

        for (int i = 0; i < common.Value.max_player_num; i++)
        {
            m_ResultFrame[i].SetActiveFlag(true);
        }

        EffectManager.instance.SetRosePetal(false);

        //1位の場合、gachaをPLAYする
        if (player_rank <= (int)common.Value.RANK.DAIHUCOU)
        {
            if (GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY))
            {
                Core.Sound.SoundManager.instance.PlaySE(Core.Sound.SoundTable.eSE.RankTop);
            }
        }

        //スキップの処理
        if (GameUIManager.instance.GetButtonShow(CommandButton.BUTTON_TYPE.SKIP) == true)
        {
            GameUIManager.instance.IconMove(CommandButton.BUTTON_TYPE.SKIP, false);
        }

        GameUIManager.instance.Reset();

        // PLAY_COUNT stops at sercret_game_num; the save below runs on every result regardless.
        if (GameManager.instance.PLAY_COUNT < common.Value.sercret_game_num)
        {
            GameManager.instance.PLAY_COUNT++;
        }
        GameManager.instance.SaveDataFile();
        
        // Started by name, so this string has to match the coroutine's method name.
        StartCoroutine("Animation");
    }

    IEnumerator Animation()
    {
        //開始時にprefabの点とrectの点が重なっている。なので待つのです。

        m_MoveFlag = true;
        yield return new WaitForSeconds(_wait_frame);

        m_Active = true;

        GameUIManager.instance.SetUIActive(false);

        for (int i = 0; i < common.Value.max_player_num; i++)
        {
            StartCoroutine(m_ResultFrame[i].AnimationStart());
        }

        iTweenCommon.MoveTo(m_Rect, Vector3.zero, _move_interval, iTween.EaseType.easeOutSine, true);
        // The wait equals the tween time, so the fade starts once the panel has arrived.
        yield return new WaitForSeconds(_move_interval);

        //アルファ値を変化させて表示
        m_Frame = 0.0f;
        // Both colors are read once and only their alpha changes: buttons, vital icons and the
        // message take the EXIT button's RGB, while the TIME text keeps its own.
        Color button_color = _button_prefab[(int)IMAGE.EXIT].color;
        Color btn_text_color = _text_prefab[(int)TEXT.TIME].color;

        while (m_Frame < _fade_interval)
        {
            m_Frame += Time.deltaTime;
            // Lerp clamps its factor, so the last step lands on alpha 1; with a 0.5 second fade,
            // 0.25 seconds in gives alpha 0.5.
            button_color.a = Mathf.Lerp(0.0f, 1.0f, m_Frame / _fade_interval);
            btn_text_color.a = button_color.a;

            for(int i = 0;i < (int)IMAGE.NUM;i++)
            {
                _button_prefab[i].color = button_color;
            }
            _text_prefab[(int)TEXT.MESSAGE].color = button_color;
            _text_prefab[(int)TEXT.TIME].color = btn_text_color;
            for (int i = 0; i < common.Value.max_vital; i++)
            {
                m_VitalImage[i].SetColor(button_color);
            }

            yield return null;
        }
        // Taps are accepted from here, a full fade interval before the vital icons get their
        // animation flag.
        m_MoveFlag = false;
        yield return new WaitForSeconds(_fade_interval);

        //苦肉対応。本当はスクリプトでやって欲しい
        for (int i = 0; i < common.Value.max_vital; i++)
        {
            m_VitalImage[i].ANIMATION = true;
        }
    }

    /// <summary>
    /// リザルト画面で再生処理を行っていた時の
    /// 回数が１回だけだったので、関数として作りました。
    /// </summary>
    public void DecVital()
    {
        // The checks run in order: a vital already spent, none left (which shows the message
        // instead), a popup open, a placement showing, or the panel still moving each end the tap.
        if (PUSH_FLAG == true) return;

        // Testing for zero here also keeps the index VITAL - 1 below from going negative.
        if (GameManager.instance.VITAL <= 0)
        {
            GameUIManager.instance.ShowVitalMessage();
            return;
        }

        if (GameUIManager.instance.GetShowFlag() == true) return;

        if(GameManager.instance.GetTapJoy().SHOW_PLACEMENT == true)return;

        if (m_MoveFlag == true) return;

        if (GameManager.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY) == true)
        {
            Core.Sound.SoundManager.instance.PlaySE(Core.Sound.SoundTable.eSE.OptionTouch);
        }

        // Icons sit left to right by index, so VITAL - 1 is the rightmost lit one; with VITAL 3 it
        // is icon 2. The count and push flag change only if that icon reports that its animation
        // started.
        if (m_VitalImage[GameManager.instance.VITAL - 1].StartAnimation() == true)
        {
            GameManager.instance.SetVital(-1);
            m_ButtonPushFlag = true;
        }
    }

    /// <summary>
    /// リザルト画面の各状態登場
    /// </summary>
    public void SetName(int number, common.Value.CHARACTER id, common.Value.RANK rank)
    {
        // number indexes the frames built in Start, so it must be below max_player_num, and Start
        // must already have run.
        m_ResultFrame[number].SetResultFrame(id, rank);
    }

    // ***************************************************

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        Initialize();

        m_Frame = 0.0f;
        m_Active = false;
        m_MoveFlag = false;
        m_ButtonPushFlag = false;

        int player_num = common.Value.max_player_num;
        m_ResultFrame = new ResultFrame[player_num];
        // Each frame starts at _start_position.x and at half this panel's own image height, with z
        // zero.
        Vector3 size = new Vector3(_start_position.x, GetComponent<Image>().rectTransform.sizeDelta.y * 0.5f);
        for (int i = 0; i < player_num; i++)
        {
            m_ResultFrame[i] = (Instantiate(_object_prefab[(int)OBJECT.FRAME]) as GameObject).GetComponent<ResultFrame>();
            // Parented before SettingPosition, so the local position it sets is relative to this
            // panel; the scale is reset after parenting.
            m_ResultFrame[i].transform.SetParent(transform);
            // Frames stack upward by _frame_space: with a space of 100, frame 2 ends 200 units
            // above _under_position.
            m_ResultFrame[i].SettingPosition(size, _under_position + new Vector3(0.0f,  _frame_space * i, 0.0f), _move_interval);
            m_ResultFrame[i].transform.localScale = Vector3.one;
            m_ResultFrame[i].SetActiveFlag(false);
        }

        m_Rect.localPosition = new Vector3(0.0f, _start_position.y, 0.0f);
        // ボタン
        for (int i = 0; i < (int)IMAGE.NUM; i++)
        {
            _button_prefab[i].color = common.Value.clear_color;
        }

        //回数
        m_VitalImage = new Vital[common.Value.max_vital];
        for (int i = 0; i < common.Value.max_vital; i++)
        {
            m_VitalImage[i] = (Instantiate(_object_prefab[(int)OBJECT.VITAL]) as GameObject).GetComponent<Vital>();
            m_VitalImage[i].RECT.SetParent(transform);
            m_VitalImage[i].RECT.localPosition = _std_vital_position + new Vector3(_vital_space * i, 0.0f, 0.0f);
            // Only the first VITAL icons are lit at build time, and all of them stay clear until
            // the fade-in colors them.
            if (i < GameManager.instance.VITAL)
            {
                m_VitalImage[i].SetVital(true, false);
            }
            else
            {
                m_VitalImage[i].SetVital(false);
            }
            m_VitalImage[i].SetColor(common.Value.clear_color);
            m_VitalImage[i].RECT.localScale = Vector3.one;
        }


        _text_prefab[(int)TEXT.MESSAGE].text = common.Text.vital_text;

        _text_prefab[(int)TEXT.MESSAGE].color = common.Value.clear_color;
        Color clear = Color.yellow;
        clear.a = 0.0f;
        _text_prefab[(int)TEXT.TIME].color = clear;

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// リザルト画面のUI
    /// </summary>
    void Update()
    {
        // The A and S keys add or remove one vital; they are checked before the state and m_Active
        // tests, so they work whenever this object is active.
        if (Input.GetKeyUp(KeyCode.A))
        {
            GameManager.instance.SetVital(1);
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            GameManager.instance.SetVital(-1);
        }
        if (MainScene.m_GameState != MainScene.GAME_STATE.RESULT) return;

        if (m_Active == false) return;

        for (int i = 0; i < common.Value.max_vital; i++)
        {
            if (i < GameManager.instance.VITAL)
            {
                // A lit icon gets SetVital(true) only when it is not already active, while icons
                // above the count are switched off every frame.
                if (m_VitalImage[i].ACTIVE == false)
                {
                    m_VitalImage[i].SetVital(true);
                }
            }
            else
            {
                m_VitalImage[i].SetVital(false);
            }
        }

        // The int cast binds to TIME before the modulo: TIME 1234.7 with a recovery_second of 300
        // gives 1234 % 300 = 34 seconds.
        int sec = (int)GameManager.instance.TIME % common.Value.recovery_second;
        _text_prefab[(int)TEXT.TIME].text = common.Mathe.SettingTime(sec);

    }

    // ***************************************************
}
