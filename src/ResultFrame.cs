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
public class ResultFrame : RectTransformBase
{
    //説明
    //xとz軸すべては使わない

    //変数
    // ***************************************************

    public enum IMAGE
    {
        /// <summary>
        /// Indexes into _image_prefab.
        /// </summary>
        FACE,       //キャラクタの顔
        RANK,      //順位
        NUM,
    }

    //イメージ
    public Image[] _image_prefab;

    //テキスト
    public Text _name_prefab;

    /// <summary>
    /// Shown as the name when the id is at or beyond CHARACTER.NUM.
    /// </summary>
    public string _player_name = "あなた";

    //レベルアップ
    public GameObject _get_point_text;

    //移動系
    private Vector3 m_StartPosition;              //開始
    private Vector3 m_EndPosition;              //終了
    private float m_MoveInterval;              //移動の速さ
    /// <summary>
    /// Local offset for the spawned point text.
    /// </summary>
    private readonly Vector3 m_get_point_text_pos = new Vector3(100.0f, 30.0f, 0.0f);
    private readonly string m_upper_space = "     ";
    /// <summary>
    /// Added after the score, on the next line.
    /// </summary>
    private readonly string m_under_space = "\n＋   VIP";

    /// <summary>
    /// True only while AnimationStart is moving the frame.
    /// </summary>
    private bool m_Active;                  //処理中はfalse

    GetPointText m_Text;

    // ***************************************************

    public Vector3 START_POSITION
    {
        set { m_StartPosition = value; }
    }

    public Vector3 END_POSITION
    {
        set { m_EndPosition = value; }
    }

    public float MOVE_INTERVAL
    {
        set { m_MoveInterval = value; }
    }

    public bool ACTIVE
    {
        get { return m_Active; }
    }

    /// <summary>
    /// nActiveゲームオブジェクトの設定
    /// </summary>
    public void SetActiveFlag(bool active)
    {
        this.gameObject.SetActive(active);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Reset()
    {
        m_Active = false;

        _name_prefab.text = string.Empty;
        m_Rect.localPosition = m_StartPosition;
        this.gameObject.SetActive(false);

        _image_prefab[(int)IMAGE.FACE].color = Color.white;

        // Destroys the point text so the next SetResultFrame can create and award a new one.
        if (m_Text)
        {
            Destroy(m_Text.gameObject);
            m_Text = null;
        }
    }

    /// <summary>
    /// 初期位置の設定
    /// </summary>
    public void SettingPosition(Vector3 start, Vector3 end, float move)
    {
        m_StartPosition = start;
        // Caches the rect here because this can run before the rect is cached elsewhere.
        m_Rect = GetComponent<RectTransform>();
        m_Rect.localPosition = start;
        m_EndPosition = end;
        m_MoveInterval = move;
    }

    /// <summary>
    /// リザルト設定
    /// </summary>
    public void SetResultFrame(common.Value.CHARACTER id, common.Value.RANK rank)
    {
        // Ids below CHARACTER.NUM are named characters; anything else is treated as the player.
        if (id < common.Value.CHARACTER.NUM)
        {
            _name_prefab.text = common.Text.character_name[(int)id];
        }
        else
        {

            _name_prefab.text = _player_name;
            // Points are added only while no text exists, so repeated calls before Reset award
            // once.
            if (m_Text == null)
            {
                if (rank < common.Value.RANK.NUM)
                {
                    // Only ranks below DAIHINMIN score; the score is read from ranking_score at the
                    // rank index.
                    if (rank < common.Value.RANK.DAIHINMIN)
                    {
                        m_Text = (Instantiate(_get_point_text) as GameObject).GetComponent<GetPointText>();
                        m_Text.transform.SetParent(transform);
                        m_Text.transform.localScale = Vector3.one;
                        m_Text.transform.localPosition = m_get_point_text_pos;
                        m_Text.GetText().text = m_upper_space + common.Value.ranking_score[((int)rank)].ToString() + m_under_space;

                        GameManager.instance.AddPoint(common.Value.ranking_score[((int)rank)]);
                    }
                }
            }
        }

        int load_count = 0;
        // Each of the five characters below NUM has a portrait; the rest get no sprite and a clear
        // face.
        if (id < common.Value.CHARACTER.NUM)
        {
            load_count = (int)Core.ResourcesCore.ResourcesTable.eResourcePath.UIResourcesFaceHaruse + (int)id;
            _image_prefab[(int)IMAGE.FACE].sprite = common.Mathe.Load(load_count);
        }
        else
        {
            _image_prefab[(int)IMAGE.FACE].sprite = null;
            _image_prefab[(int)IMAGE.FACE].color = common.Value.clear_color;
        }
        // The rank sprite index is RankDihugou plus the rank.
        load_count = (int)Core.ResourcesCore.ResourcesTable.eResourcePath.RankDihugou + (int)rank;
        _image_prefab[(int)IMAGE.RANK].sprite = common.Mathe.Load(load_count);

    }

    /// <summary>
    /// 移動処理
    /// </summary>
    public IEnumerator AnimationStart()
    {
        m_Active = true;

        iTweenCommon.MoveTo(m_Rect, m_EndPosition, m_MoveInterval, iTween.EaseType.easeOutSine, true);

        // The point text animates only after the move time has passed.
        yield return new WaitForSeconds(m_MoveInterval);
        
        if (m_Text)
        {
            m_Text.StartAnimation();
        }

        m_Active = false;
    }

    /// <summary>
    /// 初期化シークエンス
    /// </summary>
    void Awake()
    {
        Initialize();
        m_Text = null;
        m_Active = false;
        m_MoveInterval = 0.0f;
        _name_prefab.text = string.Empty;
    }
}
