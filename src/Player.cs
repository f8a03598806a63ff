/*
 * Holds one seat's data in PlayerInfo and, for CPU seats, creates and drives an AI child.
 * SettingPlayer fills PlayerInfo from GameManager's per-CPU tables or from the player's save data,
 * renames the GameObject and registers its transform with CardManager. AIAction then starts the
 * AI's Action coroutine for that seat. Awake replaces any serialized PlayerInfo, so SettingPlayer
 * must come after it.
 */
using UnityEngine;
using System;

public class Player : RectTransformBase
{
	public GameObject _prefab_card;
	public GameObject _AI;

	public float _turn_interval	= 5.0f;				// ユーザターン秒数

	Vector3 m_Roat;
	
	[SerializeField]
	public PlayerInfo m_Info;
	CPU m_AI;

	[System.Serializable]
	public class PlayerInfo
	{
		public int card_num;										//使ったカードの枚数
		public common.Value.CHARACTER character_id;							//キャラクタID
		public int player_id;									//プレイヤー番号
		public common.Value.RANK rank;											//階級
		public bool cpu;										//CPUか？
		public int level;										//レベル

		//===============================================
		///<summary>コンストラクタ</summary>
		//===============================================
		public PlayerInfo()
		{
			card_num = 0;
			character_id = common.Value.CHARACTER.PLAYER;
			player_id = 0;
			rank  = common.Value.RANK.NONE;
			cpu = false;
			level = 1;
		}

		//===============================================
		///<summary>コンストラクタ</summary>
		//===============================================
		public PlayerInfo(	int _card_num,
							common.Value.CHARACTER _character_id,
							int _player_id,
							common.Value.RANK _rank,
							bool _cpu,
							int _level)
		{
			card_num = _card_num;
			character_id = _character_id;
			player_id = _player_id;
			rank  = _rank;
			cpu = _cpu;
			level = _level;
		}
	}

	//===============================================
	///<summary>プロパティ</summary>
	//===============================================
	public PlayerInfo PLAYER_INFO			{ get { return m_Info; } }	// プレイヤー情報取得用
	public Vector3 ROAT		{ get { return m_Roat; } 		set{ m_Roat = value; }}

	//===============================================
	///<summary>ランクのセッター</summary>
	//===============================================
	public void SetRank(int rank)
	{
		m_Info.rank = (common.Value.RANK)rank;
	}

	//===============================================
	///<summary>レベルのセッター</summary>
	//===============================================
	public void SetLevel(int level)
	{
		if(m_Info == null)return;
		m_Info.level = level;
		// The AI level is capped at 9 while PlayerInfo keeps the raw value; a level of 12 stores
		// 12 but sets CPU_LEVEL to 9.
		if(m_AI != null)m_AI.CPU_LEVEL = level > 9 ? 9 : level;
	}

	//===============================================
	///<summary>プレイヤー情報セット</summary>
	//===============================================
	public void SettingPlayer(bool cpu_flag, int player_id)
	{
		// CPU seats read GameManager's tables at player_id - 1, so seat 1 uses entry 0.
		m_Info.player_id = player_id;

		//ユーザーのCPU化
		if(cpu_flag)
		{
			//インデックス変換
			int setup_id = player_id - 1;

			//CPUレベルのセット
			m_Info.level = SingletonBase<GameManager>.instance.GetCpuLevel(setup_id);

			//プレイヤーランクのセット
			m_Info.rank = SingletonBase<GameManager>.instance.GetPlayerRank(setup_id);

			//キャラクターIDのセット
			m_Info.character_id = SingletonBase<GameManager>.instance.GetCharacterID(setup_id);

			//CPUのみ、AIをセット
			m_AI = Instantiate(_AI).GetComponent<CPU>();
			// Parenting the AI to this player keeps it under the seat it acts for.
			m_AI.transform.SetParent(transform);

			if(m_AI != null)
			{
				int level = m_Info.level;
				//レベルの上限
				if(level > 9)level = 9;

				m_AI.CPU_LEVEL = level;
			}
		}
		else
		{
			GameManager.SaveData data = SingletonBase<GameManager>.instance.GetPlayerDate();

			// The human seat stores level 0; its rank and character come from the save data.
			m_Info.level = 0;

			//プレイヤーランクのセット
			m_Info.rank = data.player_rank;

			//キャラクターIDのセット
			m_Info.character_id = data.character_id;
		}

		m_Info.cpu = cpu_flag;		
		// Seat 2 becomes "Player2"; Awake leaves the name empty until this runs.
		name = "Player" + m_Info.player_id;

		//情報登録
		SingletonBase<CardManager>.instance.SetPlayerTransform(player_id, transform);
	}

	//===============================================
	///<summary>AIの処理開始</summary>
	//===============================================
	public void AIAction()
	{
		if(m_AI != null)
		{
			// The AI coroutine runs on this Player, so it stops if this object is deactivated or
			// destroyed.
			StartCoroutine(m_AI.Action(m_Info.player_id));
		}
	}


	//===============================================
	///<summary>Awake</summary>
	//===============================================
	void Awake()
	{
		Initialize();

		name = string.Empty;
		m_AI = null;
		// A fresh PlayerInfo starts with the PLAYER character, rank NONE, level 1 and no CPU flag.
		m_Info = new PlayerInfo();
	}
}
