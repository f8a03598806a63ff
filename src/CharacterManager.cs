/*
 * Spawns five title-screen characters from one prefab as children of this object, and sets each up
 * from the same index of the parallel arrays. Each character gets a start and end position, a
 * scale, the move interval, a wait staggered by its index, and an id. StartCharacterAnim then runs
 * every character's Animation coroutine on this component. It depends on Awake having filled
 * m_Character first.
 */
using UnityEngine;
using common;

public class CharacterManager : UnityEngine.MonoBehaviour {

	/// <summary>
	/// タイトルキャラの生成オブジェクト
	/// </summary>
	public GameObject _character_prefab;

	/// <summary>
	/// 移動インターバル
	/// </summary>
	public float _move_interval;

	/// <summary>
	/// 待機インターバル
	/// </summary>
	public float _wait_interval;

	/// <summary>
	/// The five arrays below are read by the same index 0–4 in Awake, so each must hold at least
	/// five entries in matching order.
	/// </summary>
	public Value.CHARACTER[] _character_id = {
		Value.CHARACTER.HARUSE,
		Value.CHARACTER.ASAMI,
		Value.CHARACTER.IMASAKU,
		Value.CHARACTER.TSUKISHIRO,
		Value.CHARACTER.KASHII,
	};

	public Vector3[] _character_start_pos = {
		new Vector3 (360, 0, 0),
		new Vector3 (-360, 0 , 0),
		new Vector3 (250, 0, 0),
		new Vector3 (-250, 0, 0),
		new Vector3 (0, 0, 0),
	};

	public Vector3[] _character_end_pos = {
		new Vector3 (-221, -191, 0),
		new Vector3 (229, -193, 0),
		new Vector3 (-104, -207, 0),
		new Vector3 (110, -238, 0),
		new Vector3 (0, -255, 0),
	};

	public Vector3[] _character_scale = {
		new Vector3 (0.75f, 0.75f, 0),
		new Vector3 (0.75f, 0.75f, 0),
		new Vector3 (0.85f, 0.85f, 0),
		new Vector3 (0.9f, 0.9f, 0),
		new Vector3 (1, 1, 0),
	};

	TitleCharacter[] m_Character;

	public void StartCharacterAnim()
	{
		// The count of five is fixed here and in Awake, not taken from the array lengths.
		for (int i = 0; i < 5; ++i)
		{
			// The coroutines run on this manager, so disabling or destroying it stops every
			// character's animation.
			StartCoroutine (m_Character [i].Animation ());
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		m_Character = new TitleCharacter[5];

		GameObject child = null;

		for (int i = 0; i < 5; ++i)
		{
			child = Instantiate( _character_prefab ) as GameObject;
			child.transform.SetParent (transform);
			m_Character [i] = child.GetComponent<TitleCharacter> ();
			// The wait grows with the index: with _wait_interval 0.5, the characters wait 0, 0.5,
			// 1.0, 1.5 and 2.0.
			m_Character [i].SettingMove (_character_start_pos [i], _character_end_pos [i], _character_scale [i], _move_interval, _wait_interval * i, (int)_character_id [i]);
		}
	}
}
