/*
 * Shows a character's speech window. StartMessage decides whether to speak using per-pattern block
 * counters and a percentage roll. One of the pattern methods then picks a text line and face
 * sprite from Message.MessageText, and the Animation coroutine slides the window up, fades it in,
 * holds it, then slides and fades it out. A tap ends the hold early through the shared m_MoveFrame
 * timer, and CheckSercret can shift the picked line and arm a secret effect that Animation starts
 * and stops. Awake must run first, since it builds the image, text and counter arrays the other
 * methods use.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MessageWindow : RectTransformBase, IPointerDownHandler
{
	/// <summary>
	/// Hidden position of the window. Animation raises it by _window_height, so with the defaults
	/// it slides from (0,-660) to (0,-475) and back.
	/// </summary>
	public Vector2 _start_pos = new Vector2(0f, -660f);                                                                 // 開始位置
	public float _window_height		= 185f;																			// ウィンドウの高さ
	public float _move_interval		= 0.3f;																			// メッセージウィンドウ移動演出間隔
	public float _show_interval		= 3f;																				// 表示時間
	public float _fade_interval		= 0.2f;

	public SercretEffect _sercret;
	public GameObject _character;
	public GameObject[] _text;

	[SerializeField]
	int[] m_CreateCount;
	[SerializeField]
	int[] m_RecoveryCount;

	public bool m_ShowFlag;					// 表示中か？ (現在、演出中は継続してStartMessageが呼ばれる事が無い為、)
	public bool m_Active { get; set; }	// Messageが生成されているか？ (表示以外の操作は検知しておく)

	bool m_SercretEffectFlag;	// シークレット演出をするフラグ

	float m_MoveFrame;	
	float m_Frame;
	Image m_Character;
	Text[] m_Text;

	/// <summary>
	/// Indexed by STATUS_PATTERN: after a pattern is shown, it is rejected for (value + 1) calls.
	/// With 5, rejected calls 1 to 5 only count up, the sixth rejected call clears both counters,
	/// and the seventh call may show again. With 0, only the next call is rejected.
	/// </summary>
	readonly int[] _recovery_count = new int[(int)Message.MessageText.STATUS_PATTERN.NUM]{ 0, 5, 0, 5, 2, 0, 0 };			// 再生成開始までの値
	/// <summary>
	/// Compared with a roll from Random.Range(1, max_percent), whose upper bound is exclusive. A
	/// roll at or below this value lets the message through, so an entry of 15 passes rolls 1 to
	/// 15.
	/// </summary>
	readonly int[] _start_percent = new int[(int)Message.MessageText.STATUS_PATTERN.NUM]{ 15, 30, 70, 15, 65, 100, 100 };	// 生成確率
	/// <summary>
	/// CheckSercret arms the secret effect only on a roll at or below this value, and only when the
	/// SECRET rule is on and PLAYER_CLEAR is false.
	/// </summary>
	const float m_sercret_percent = 65f;	// シークレット演出の発生率

	/// <summary>
	/// Indexes into _text and m_Text; NUM is the count that Awake and FadeImage loop over, so _text
	/// needs at least that many entries.
	/// </summary>
	public enum TEXT
	{ 
		NAME,
		MESSAGE,
		NUM
	}
    
    //===============================================
	///<summary>リセット</summary>
    //===============================================
	public void Reset()
    {
		// Clearing both counters for every pattern lets each one show again on its next passing
		// roll; the window is also hidden.
		for(int i = 0, max = (int)Message.MessageText.STATUS_PATTERN.NUM; i < max; i ++)
		{
			m_CreateCount[i] = 0;
			m_RecoveryCount[i] = 0;
		}
		gameObject.SetActive(false);
	}

	//===============================================
	///<summary>開始</summary>
	//===============================================
	public bool StartMessage(Message.MessageText.STATUS_PATTERN pattern, int character_id)
	{
		// Rejected pattern: the call is counted and CreateCheck may lift the block, but nothing is
		// shown on this call even when the block is lifted here.
		if(m_CreateCount[(int)pattern] > 0)
		{
			m_RecoveryCount[(int)pattern]++;
			CreateCheck(pattern);
			gameObject.SetActive(false);
			return false;
		}

		// The roll lies in 1 to max_percent-1 and is checked against _start_percent for this
		// pattern.
		int pecent = Random.Range(1, common.Value.max_percent);
		if(pecent > _start_percent[(int)pattern])
		{
			gameObject.SetActive(false);
			return false;
		}

		string message = string.Empty;

		switch(pattern)
		{
			//ゲームスタート時の処理
			case Message.MessageText.STATUS_PATTERN.START_GAME:message = StartGame(pattern, character_id);break;
			//手札を決めたときの処理
			case Message.MessageText.STATUS_PATTERN.SELECT_HAND:message = SelectHand(pattern, character_id);break;
			//あがった時
			case Message.MessageText.STATUS_PATTERN.EXTRA:message = Extra(pattern, character_id);break;
			//パスをした時
			case Message.MessageText.STATUS_PATTERN.PASS:message = Pass(pattern, character_id);break;
			//最後の試合に負けた時
			case Message.MessageText.STATUS_PATTERN.CLEAR:message = Clear(pattern, character_id);break;
			//居なくなった時
			case Message.MessageText.STATUS_PATTERN.LEAVE:message = Leave(pattern, character_id);break;
			//登場時のメッセージ
			case Message.MessageText.STATUS_PATTERN.ENTER:message = Enter(pattern, character_id);break;
		}

		// メッセージが無いときは…
		if(message == string.Empty)
		{
			// An empty text, which Clear returns when the clear order is not first, ends here
			// without advancing the counters, so the pattern stays eligible.
			return false;
		}

		//テキストを書き換える
		m_Text[(int)TEXT.NAME].text = common.Text.character_name[character_id];
		m_Text[(int)TEXT.MESSAGE].text = message;

		// 演出開始
		m_Active = true;
		// m_Active stays true until Animation finishes its last step; the coroutine runs on this
		// component, so the GameObject must be active when it starts.
		StartCoroutine(Animation(true));

		// 次回から生成されないようにする
		m_CreateCount[(int)pattern] ++;

		// Runs right after the show is counted. With a recovery value of 0 nothing resets here (0
		// > 0 is false), so the next call is still rejected once.
		CreateCheck(pattern);

		return true;
	}

	/// <summary>
	/// Lifts the block once the rejected-call count exceeds the pattern's _recovery_count entry,
	/// zeroing both counters together.
	/// </summary>
	void CreateCheck(Message.MessageText.STATUS_PATTERN pattern)
	{
		if(m_RecoveryCount[(int)pattern] > _recovery_count[(int)pattern])
		{
			m_CreateCount[(int)pattern] = 0;
			m_RecoveryCount[(int)pattern] = 0;
		}
	}

	#region 状況メッセージ

	///<summary>
	///ゲームスタート時の処理
	///</summary>
	string StartGame(Message.MessageText.STATUS_PATTERN pattern, int character_id)
	{
		// Text ids for this pattern and character lie in [start_num, end_num). The roll picks an
		// offset in that span, or 0 when the span is empty, because Random.Range(0, 0) returns 0.
		int start_num = Message.MessageText.GetTextStartNumber(pattern, character_id, true);
		int end_num = Message.MessageText.GetTextStartNumber(pattern, character_id, false);

		//文章抽選
		int text_num = UnityEngine.Random.Range(0, end_num - start_num);

		// Offsets 2 and up are kept only when the secret effect is armed; otherwise they drop by
		// 2, so in a span of four, offset 3 becomes 1.
		CheckSercret(ref text_num);

		start_num += text_num;

		// 表情画像
		int face_num = Message.MessageText.GetFacePattern(start_num, character_id);
		// The face sprite is looked up from the chosen text id, so the image always matches the
		// line.
		m_Character.sprite = common.Mathe.Load(face_num);

		//抽選された文章の取得
		return Message.MessageText.LoadText((common.Value.CHARACTER)character_id, start_num);
	}
	///<summary>
	///手札を決めたときの処理
	///</summary>
	string SelectHand(Message.MessageText.STATUS_PATTERN pattern, int character_id)
	{
		int start_num = Message.MessageText.GetTextStartNumber(pattern, character_id, true);
		int end_num = Message.MessageText.GetTextStartNumber(pattern, character_id, false);

		//文章抽選
		int text_num = UnityEngine.Random.Range(0, end_num - start_num);

		CheckSercret(ref text_num);

		start_num += text_num;

		// 表情画像
		int face_num = Message.MessageText.GetFacePattern(start_num, character_id);
		m_Character.sprite = common.Mathe.Load(face_num);

		return Message.MessageText.LoadText((common.Value.CHARACTER)character_id, start_num);
	}

	//===============================================
	///<summary>
	///あがった時
	///</summary>
	//===============================================
	string Extra(Message.MessageText.STATUS_PATTERN pattern, int character_id)
	{
		// Picks from the whole span with no CheckSercret step, the same way Pass, Leave and Enter
		// do, so every offset can come up and no secret effect is armed.
		int start_num = Message.MessageText.GetTextStartNumber(pattern, character_id, true);
		int end_num = Message.MessageText.GetTextStartNumber(pattern, character_id, false);


		//文章抽選
		start_num += UnityEngine.Random.Range(0, end_num - start_num);

		// 表情画像
		int face_num = Message.MessageText.GetFacePattern(start_num, character_id);
		m_Character.sprite = common.Mathe.Load(face_num);

		return Message.MessageText.LoadText((common.Value.CHARACTER)character_id, start_num);
	}

	//===============================================
	///<summary>
	///パスをした時
	///</summary>
	//===============================================
	string Pass(Message.MessageText.STATUS_PATTERN pattern, int character_id)
	{
		int start_num = Message.MessageText.GetTextStartNumber(pattern, character_id, true);
		int end_num = Message.MessageText.GetTextStartNumber(pattern, character_id, false);


		//文章抽選
		start_num += UnityEngine.Random.Range(0, end_num - start_num);

		// 表情画像
		int face_num = Message.MessageText.GetFacePattern(start_num, character_id);
		m_Character.sprite = common.Mathe.Load(face_num);

		return Message.MessageText.LoadText((common.Value.CHARACTER)character_id, start_num);
	}

	//===============================================
	///<summary>
	///最後の試合に負けた時
	///</summary>
	//===============================================
	string Clear(Message.MessageText.STATUS_PATTERN pattern, int character_id)
	{
		// 表示する終了順が一位以外ならば表示しない
		if(MainScene.m_ClearOrder>0) return string.Empty;


		int start_num = Message.MessageText.GetTextStartNumber(pattern, character_id, true);
		int end_num = Message.MessageText.GetTextStartNumber(pattern, character_id, false);

		//文章抽選
		int text_num = UnityEngine.Random.Range(0, end_num - start_num);

		CheckSercret(ref text_num);

		start_num += text_num; 
		
		// 表情画像
		int face_num = Message.MessageText.GetFacePattern(start_num, character_id);
		m_Character.sprite = common.Mathe.Load(face_num);

		return Message.MessageText.LoadText((common.Value.CHARACTER)character_id, start_num);
	}

	//===============================================
	///<summary>
	///ゲームから居なくなった
	///</summary>
	//===============================================
	string Leave(Message.MessageText.STATUS_PATTERN pattern, int character_id)
	{
		int start_num = Message.MessageText.GetTextStartNumber(pattern, character_id, true);
		int end_num = Message.MessageText.GetTextStartNumber(pattern, character_id, false);


		//文章抽選
		start_num += UnityEngine.Random.Range(0, end_num - start_num);

		// 表情画像
		int face_num = Message.MessageText.GetFacePattern(start_num, character_id);
		m_Character.sprite = common.Mathe.Load(face_num);

		return Message.MessageText.LoadText((common.Value.CHARACTER)character_id, start_num);
	}

	//===============================================
	///<summary>
	///ゲームに登場した
	///</summary>
	//===============================================
	string Enter(Message.MessageText.STATUS_PATTERN pattern, int character_id)
	{
		int start_num = Message.MessageText.GetTextStartNumber(pattern, character_id, true);
		int end_num = Message.MessageText.GetTextStartNumber(pattern, character_id, false);


		//文章抽選
		start_num += UnityEngine.Random.Range(0, end_num - start_num);

		// 表情画像
		int face_num = Message.MessageText.GetFacePattern(start_num, character_id);
		m_Character.sprite = common.Mathe.Load(face_num);

		return Message.MessageText.LoadText((common.Value.CHARACTER)character_id, start_num);
	}

	#endregion

	//===============================================
	///<summary>アニメーション</summary>
	//===============================================
	IEnumerator Animation(bool flag)
	{	
		// m_MoveFrame is shared by the move wait and the hold wait, and OnPointerDown writes it,
		// so it is zeroed before each phase.
		m_MoveFrame = 0;

		//移動先座標   
		Vector2 to = _start_pos + new Vector2(0f, _window_height);
		// The tween runs by itself while the loop below counts deltaTime up to the same duration.
		iTweenCommon.MoveTo(m_Rect, to, _move_interval, iTween.EaseType.easeOutCubic, true, iTween.LoopType.none);

		//移動時間分待機                                                
		while(m_MoveFrame < _move_interval)
		{
			m_MoveFrame += Time.deltaTime;
			yield return null;
		}

		//移動時間
		m_MoveFrame = 0;

		// OnPointerDown ignores taps until this flag is set, so taps during the slide-in have no
		// effect.
		m_ShowFlag = true;
		// The fade-in runs alongside the hold wait, not before it.
		StartCoroutine(FadeImage(flag));


		if(m_SercretEffectFlag)
		{
			_sercret.gameObject.SetActive(true);
			_sercret.StartEffect();
		}	
		

		//表示する時間分待機
		while(m_MoveFrame < _show_interval)
		{
			// A tap sets m_MoveFrame to _show_interval, which ends this loop at its next check.
			m_MoveFrame += Time.deltaTime;
			yield return null;
		}

		if(m_SercretEffectFlag)
		{
			_sercret.StopEffect();
		}

		//フェードアウト
		if(flag)
		{
			//画像を移動する
			iTweenCommon.MoveTo(m_Rect, _start_pos, _move_interval, iTween.EaseType.easeOutCubic, true, iTween.LoopType.none);

			//画像のアルファ値変更
			StartCoroutine(FadeImage(false));
			//移動時間待機
			yield return new WaitForSeconds(_move_interval);
		}	

		// The secret flag and its object are cleared only here, after the closing step, so one
		// arming by CheckSercret lasts for one showing.
		if(m_SercretEffectFlag)
		{
			m_SercretEffectFlag = false;
			_sercret.gameObject.SetActive(false);
		}

		// Resetting m_Active last marks the window free again for callers that read it.
		m_MoveFrame = 0;
		m_ShowFlag = false;
		m_Active = false;
	}

	//===============================================
	///<summary>フェード</summary>
	//===============================================
	IEnumerator FadeImage(bool flag)
	{
		// Fades from the character image's current alpha toward 1 or 0 over _fade_interval.
		// Mathf.Lerp clamps the ratio, so the last step lands exactly on the target even when
		// deltaTime overshoots.
		m_Frame = 0f;

		Color color = m_Character.color;
		float alpha = color.a;

		while(m_Frame < _fade_interval)
		{
			m_Frame += Time.deltaTime;

			if(flag)
			{
				//だんだん明るく
				color.a = Mathf.Lerp(alpha, 1f, m_Frame / _fade_interval);
			}
			else
			{
				//だんだん暗く
				color.a = Mathf.Lerp(alpha, 0f, m_Frame / _fade_interval);
			}

			m_Character.color = color;


			for(int i = 0; i < (int)TEXT.NUM; i++)
			{
				// The texts get the whole color taken from the character image, including its RGB,
				// not only its alpha.
				m_Text[i].color = color;
			}

			yield return null;	//次のフレームに処理を回す
		}

		m_Character.color = color;	//透明度を返してコルーチン処理終了
	}

	//接触時
	public void OnPointerDown(PointerEventData eventData)
	{
		// Taps count only during the hold phase. Pushing the timer to _show_interval ends the hold
		// on the next frame.
		if(m_ShowFlag == false) return;
		m_MoveFrame = _show_interval;
	}

	///<summary>シークレット演出判定</summary>
	void CheckSercret(ref int text_num)
	{
		// The effect is skipped when the SECRET rule is off, the roll exceeds m_sercret_percent,
		// or PLAYER_CLEAR is set. For example, a roll of 70 skips it.
		int percent = UnityEngine.Random.Range (1, common.Value.max_percent);

		//x%以上ならば演出しない
		if (	(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SECRET) == false) 
			||	(percent > m_sercret_percent)
			||	(SingletonBase<GameManager>.instance.PLAYER_CLEAR)) {
			//秘密の番号を外す
			if (text_num >= 2)	{
				// Moves the pick back into offsets 0 and 1 when no effect will play; offsets 0 and
				// 1 themselves are left unchanged.
				text_num = text_num - 2;
			}
		}
		else 
		{
			//シークレットの文字が含まれていないならば、演出しない
			if (text_num < 2) return;

			//シークレット演出 true
			m_SercretEffectFlag = true;

		}
	}
	
	//初期化
	void Awake()
	{
		Initialize();
	
		//フラグ初期化
		m_ShowFlag = false;
		m_SercretEffectFlag = false;
		m_Active = false;
		
		//時間初期化
		m_Frame = 0;
		m_MoveFrame = 0;

		//キャラクター画像取得
		m_Character = _character.GetComponent<Image>();
		// The character image and the texts start fully transparent, and FadeImage raises their
		// alpha from there.
		m_Character.color = common.Value.clear_color;
		m_Text = new Text[(int)TEXT.NUM];

		//テキスト取得
		for(int i = 0; i < (int)TEXT.NUM; i++)
		{
			m_Text[i] = _text[i].GetComponent<Text>();
			m_Text[i].color = common.Value.clear_color;
		}

		//生成フラグ全てリセット
		int pattern_num = (int)Message.MessageText.STATUS_PATTERN.NUM;
		// Fresh arrays replace any serialized values, so every pattern starts unblocked.
		m_CreateCount = new int[pattern_num];
		m_RecoveryCount = new int[pattern_num];
		for(int i = 0; i < pattern_num; i++)
		{
			m_CreateCount[i] = 0;
			m_RecoveryCount[i] = 0;
		}

		_sercret.gameObject.SetActive(false);
		// Both the secret effect object and the window start inactive.
		gameObject.SetActive(false);
	}
}
