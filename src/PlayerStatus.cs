/*
 * Drives one player's status panel: frame, face and pass images plus name, level and rank texts,
 * all found in _UIObject. ChangeStatus swaps the shown character by sliding the panel to
 * m_LeavePopsition, refilling it through SettingUI, optionally waiting for an entry message,
 * setting MainScene's state, and sliding back to m_StartPosition. MOVE_FLAG is true throughout.
 * The pass marker is handled by the PassIcon component on the PASS image. Awake takes both
 * positions from the panel's current place, and SetLeavePosition offsets the leave point from
 * there.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerStatus : RectTransformBase
{
	public float _move_interval;
	/// <summary>
	/// Entries 0 to 2 are the FRAME, FACE and PASS images and entries 3 to 5 the NAME, LEVEL and
	/// RANK texts, in the order Awake reads them.
	/// </summary>
	public GameObject[] _UIObject;

	public Vector3 m_LeavePopsition;
	public Vector3 m_StartPosition;

	public bool m_ShowPassFlag;

	bool m_MoveFlag;

	public bool SHOW_PASS{ get { return m_ShowPassFlag; } }
	public bool MOVE_FLAG{ get { return m_MoveFlag; } }

	private enum IMAGE
	{
		FRAME = 0,
		FACE,
		PASS,
		NUM
	}

	private enum TEXT
	{
		NAME = 0,
		LEVEL,
		RANK,
		NUM
	}

	Image[] m_Image;
	Text[] m_Text;
    public common.Value.CHARACTER m_CharacterID;

    //===============================================
    ///<summary>セットアクティブフラグ</summary>
    //===============================================
    public void SetActiveFlag(bool active)
	{
		gameObject.SetActive(active);
	}

	//===============================================
	///<summary>退場座標の加算</summary>
	//===============================================
	public void SetLeavePosition(Vector3 pos)
	{
		// Offsets add up: two calls with (100,0) put the leave point 200 to the right of where
		// Awake found the panel.
		m_LeavePopsition += pos;
	}

	//===============================================
	///<summary>リセット</summary>
	//===============================================
	public void Reset()
	{
		// Returns to the normal frame sprite and scales the pass marker away.
		ChangeStatusColor(false);
		ShowPass(false);
	}

	//===============================================
	///<summary>PASS中の処理</summary>
	//===============================================
	public void Pause(bool flag)
	{
		PassIcon passIcon = _UIObject[(int)IMAGE.PASS].GetComponent<PassIcon>();
		passIcon.Pause(flag);
	}

	//===============================================
	///<summary>ステータス背景色チェンジ</summary>
	//===============================================
	public void ChangeStatusColor(bool flag)
	{
		if(flag)
		{
			//光らせる
			m_Image[(int)IMAGE.FRAME].sprite = common.Mathe.Load(12);
		}
		else
		{
			//通常色
			m_Image[(int)IMAGE.FRAME].sprite = common.Mathe.Load(13);
		}
	}

	//===============================================
	///<summary>pass反映フラグ</summary>
	//===============================================
	public void ShowPass(bool active)
	{
		PassIcon passIcon = _UIObject[(int)IMAGE.PASS].GetComponent<PassIcon>();
		passIcon.SetpassIcon(active);
		// SHOW_PASS follows the requested state at once, while PassIcon animates toward it.
		m_ShowPassFlag = active;
	}

	//===============================================
	///<summary>キャラクターのステータス表示切り替え</summary>
	//===============================================
	public IEnumerator ChangeStatus(GameManager.SaveData data)
	{
		m_MoveFlag = true;

		//スライドアウト
		iTweenCommon.MoveTo(m_Rect, new Vector2(m_LeavePopsition.x, m_LeavePopsition.y), _move_interval, iTween.EaseType.easeInOutQuad, true, iTween.LoopType.none);

		yield return new WaitForSeconds(_move_interval);
		// The panel is refilled while it is away from its normal place, so the swap is not seen.
		SettingUI(data);

		//登場時の演出が有るならば…
		if(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.CUT_IN_PLAY))
		{
			//メッセージ生成
			while(SingletonBase<EffectManager>.instance.CreateMessage(Message.MessageText.STATUS_PATTERN.ENTER, data.character_id, false) == false)
			{
				// CreateMessage is retried every frame until it accepts the ENTER message, so this
				// coroutine waits for as long as it keeps returning false.
				yield return null;
			}
		}

		// The state is set only after the entry message is accepted or skipped, and before the
		// slide-in finishes.
		MainScene.m_GameState = MainScene.GAME_STATE.MESSAGE;						
		MainScene.m_NextState = MainScene.GAME_STATE.CHARACTER_TRADE;

		//スライドイン
		iTweenCommon.MoveTo(m_Rect, new Vector2(m_StartPosition.x, m_StartPosition.y), _move_interval, iTween.EaseType.easeInOutQuad, true, iTween.LoopType.none);
		yield return new WaitForSeconds(_move_interval);

		m_MoveFlag = false;
	}

	//===============================================
	///<summary>UIセット</summary>
	//===============================================
	public void SettingUI(GameManager.SaveData data)
	{
		//キャラクターIDセット
		m_CharacterID = data.character_id;

		//IDデータ取得
		int index = (int)data.character_id;

		//キャラクター画像取得
		int face = 68 + index;
        // The face sprite number is 68 plus the character index; index 2 loads sprite 70.
        m_Image[(int)IMAGE.FACE].sprite = common.Mathe.Load(face);

		//キャラクター名取得
		m_Text[(int)TEXT.NAME].text = common.Text.character_name[index];

		string str = null;
		int level = data.cpu_level;

		//レベルが10を超えていた場合は、10にする（暫定処置）
		if(level > common.Value.max_cpu_level)
		{
			level = common.Value.max_cpu_level;
		}

		//レベル取得
		str = "Lv" + level;
		m_Text[(int)TEXT.LEVEL].text = str;


		//もし階級が大富豪以下ならば表示させるタイトルを変える
		index = (int)data.player_rank;

		// Ranks numbered 4 and up show a blank title, and lower ones read rank_name.
		if((int)data.player_rank >= 4)
		{
			str = string.Empty;
		}
		else
		{
			str = common.Text.rank_name[index];
		}

		m_Text[(int)TEXT.RANK].text = str;
	}

	//===============================================
	///<summary>ランクのセッター</summary>
	//===============================================
	public void SettingRank(common.Value.RANK rank)
	{
		// Unlike SettingUI, this writes rank_name for every rank, including 4 and up.
		m_Text[(int)TEXT.RANK].text = common.Text.rank_name[(int)rank];
	}

	//===============================================
	///<summary>Awake</summary>
	//===============================================
	void Awake()
	{
		Initialize();

        m_CharacterID = common.Value.CHARACTER.PLAYER;
        m_ShowPassFlag = false;

		m_Image = new Image[(int)IMAGE.NUM];
		m_Text = new Text[(int)TEXT.NUM];

        //画像ゲットコンポーネント
        for (int i = 0; i < (int)IMAGE.NUM; i++)
		{
			m_Image[i] = _UIObject[i].GetComponent<Image>();
		}
		
		//テキストゲットコンポーネント
		for(int i = 0; i < (int)TEXT.NUM; i++)
		{
			// Texts follow the images in _UIObject, at index IMAGE.NUM + i.
			m_Text[i] = _UIObject[(int)IMAGE.NUM + i].GetComponent<Text>();
		}

		//座標取得
		m_LeavePopsition = m_Rect.anchoredPosition;
		// The leave and start points begin equal; only SetLeavePosition moves the leave point
		// apart.
		m_StartPosition = m_LeavePopsition;

		m_MoveFlag = false;
	}
}
