/*
 * Drives one playing card on a Unity UI canvas. It builds the card's front and back images,
 * animates the card through dealing, sorting, selecting, trading, throwing and discarding, and
 * turns pointer events into selection and drag-to-throw actions. Motion coroutines are chosen from
 * m_State: iTweenCommon tweens the position while a per-frame loop rotates the card against the
 * shared m_Frame timer, and most motions end by incrementing GameManager.m_MoveCardNum. Selection
 * and throwing go through the CardManager singleton, which holds the stocked hand, the target
 * card, the TOUCH flag and the last touch position for all cards. CreateCard must run before any
 * color or image call, because it allocates m_Image; Awake sets the state to DRAW so the first
 * MoveUpdate plays the deal.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Inherits m_Rect and Initialize from RectTransformBase; the pointer interfaces make the
/// EventSystem call the handlers below on this card's graphic.
/// </summary>
public class Card : RectTransformBase, IPointerDownHandler,IEventSystemHandler,IPointerUpHandler,IDragHandler,IBeginDragHandler,IEndDragHandler,IPointerEnterHandler
{
	/// <summary>
	/// MoveUpdate dispatches only DRAW, SORT and PUT. The pointer handlers move a card between
	/// WAIT, NONE, SELECT, SELECT2 and MOVE. IN_FIELD marks a thrown card and makes Reset,
	/// StartFade and SetSelectFlag ignore it.
	/// </summary>
	public enum STATE
	{
		DRAW,
		SORT,
		TRADE,
		PUT,
		WAIT,

		SELECT,
		SELECT2,
		MOVE,
		NONE,
		THROW,
		IN_FIELD,
		TRUSH,

		NUM
	};

	/// <summary>
	/// Duration in seconds of FadeIn and FadeOut, so a color change finishes within a few frames.
	/// </summary>
	private const float m_interval			= 0.05f;	//色変化のインターバル
	private const float m_move_interval		= 1.0f;		//移動のインターバル
	private const float m_sort_interval		= 0.3f;		//ソートのインターバル
	private const float m_throw_interval	= 0.5f;		//投げのインターバル
	private const float m_trush_interval	= 1.0f;		//最終手札カードのインターバル
	private const float m_trade_interval	= 0.8f;		//カード交換のインターバル
	private const float m_put_interval		= 0.45f;	//手札に戻すときのインターバル
	private const float m_rest_sort_interval = 0.2f;	//残りカードソートのインターバル
	private const float m_select_interval	= 0.2f;		//カード選択時間

	/// <summary>
	/// MovePlayerHand multiplies its 0.25 s base by this, giving a 0.5 s rotation window.
	/// </summary>
	private const float m_move_late_frame_power	= 2.0f;	//投げ時の経過値

	//----------------------------------------------------
	//変数
	//----------------------------------------------------
	public GameObject[] _image_object;
	public float		_mark_scale = 0.6f;
	/// <summary>
	/// SelectMoveUp lifts the card this far along its own tilted up axis, not straight up the
	/// screen.
	/// </summary>
	public float		_select_up_height = 50;
	/// <summary>
	/// Together with m_min_power and m_dec_power, sets the time scale of the throw spin in
	/// MovePlayerHand: it starts at 1.5 and drops by 0.02 each frame down to 0.15, so the spin
	/// starts fast and then slows.
	/// </summary>
	public float		m_start_power = 1.5f;
	public float		m_min_power = 0.15f;
	public float		m_dec_power = 0.02f;
	/// <summary>
	/// Target color for dimming in FadeIn and for cards recolored by ChangeTrushColor; FadeIn
	/// compares its red channel to detect an already dimmed card.
	/// </summary>
	public Color		_non_select_color;
	[SerializeField]
	private CardInfo	m_Info;				//カードの情報
	/// <summary>
	/// Offset added in OnDrag to bring the target card's local position into the same frame as the
	/// pointer.
	/// </summary>
	public  Vector3		m_ParentPosition;	//親トランスフォーム
	/// <summary>
	/// Resting spot in the hand. SortMove and RestSortMove overwrite it, and SelectMoveDown and
	/// ReturnHand move the card back to it.
	/// </summary>
	public  Vector3		m_StartPosition;	//スタート時の位置
	/// <summary>
	/// Destination of DrawMove and MovePut.
	/// </summary>
	public  Vector3		m_DrowPosition;		//カード末代の位置
	/// <summary>
	/// Destination of SortMove.
	/// </summary>
	public  Vector3		m_EndPosition;		//終了時の位置
	private Vector3		m_AnchorPosition;	//アンカー位置
	/// <summary>
	/// Offset from the first selected card, so that cards dragged together keep their spacing.
	/// </summary>
	private Vector3		m_Space;			//位置の差分
	/// <summary>
	/// Screen-to-canvas scale set in Awake; for example a 1280-wide default canvas on a 1920-pixel
	/// screen gives x = 0.667.
	/// </summary>
	public Vector2		m_MoveOffset;
	public Vector2[]	_delta_size = new Vector2[]{ 
											new Vector2( 120,184),
											new Vector2( 27,28),
											new Vector2( 120,184)};

	//投げた方向
	private readonly float[] _throw_angle = new float[2] { 10.0f, 60.0f};

	/// <summary>
	/// Base duration of the throw tween. Reset and Awake restore it to m_throw_interval, and each
	/// detected flick halves it.
	/// </summary>
	private float		m_ThrowInterval;	//移動までのインターバル
	private float		m_ScalePower;

	/// <summary>
	/// Delay in seconds before DrawMove starts moving.
	/// </summary>
	private float		m_WaitFrame;	//開始前の待機時間
	/// <summary>
	/// The card's fan angle in the hand. SortMove rotates by -m_CardAngle, and RestSortMove aligns
	/// to m_CardAngle plus the parent's rotation.
	/// </summary>
	private float		m_CardAngle;	//角度

	/// <summary>
	/// Every coroutine and StartFade share this single elapsed-time counter, so starting one resets
	/// the progress of any other still running on this card.
	/// </summary>
	private float		m_Frame;		//経過時間

	/// <summary>
	/// Distance from the drag point to CardManager._throw_pos; OnEndDrag throws only when it is
	/// under 130.
	/// </summary>
	private float		m_Length;

	/// <summary>
	/// Zero until CreateCard sets it to PARTS.NUM, so the image loops do nothing before the card is
	/// built.
	/// </summary>
	private int			m_ImageNum;
	/// <summary>
	/// When set, MovePlayerHand waits an extra 0.5 s before counting the card as moved; it is
	/// cleared after that wait and in MoveStart.
	/// </summary>
	private bool		m_ThrowWaitFlag;	//投げた後の待機

	/// <summary>
	/// True while the select lift or drop tween runs; exposed through SELECT_MOVE.
	/// </summary>
	private bool		m_SelectMoveFlag;

	private bool		m_ColorUpdateFlag{get;set;}
	public STATE		m_State;

	/// <summary>
	/// Indexed by PARTS: BACK is 0 and FRONT is 1.
	/// </summary>
	private Image[]		m_Image;//表、裏

	//----------------------------------------------------
	//構造体
	//----------------------------------------------------
	[System.Serializable]
	public class CardInfo
	{
		public int					number;		//数値
		public common.Value.MARK	mark;		//マーク
		public int					player;		//プレイヤーの識別子
		public int					index;		//何枚目
		/// <summary>
		/// Set by ChangeTrushColor, so the recolor happens only once.
		/// </summary>
		public bool					trush;		//捨てられらか
		/// <summary>
		/// When false, every pointer handler returns at once for this card.
		/// </summary>
		public bool					Touch;		//タッチ有効か
		public bool					joker;		//ジョーカー
		
		//--------
		public CardInfo()
		{
			number = 0;
			mark = common.Value.MARK.DAIA;
			player = 0;
			index = 0;
			Touch = false;
			joker = false;
		}
		public CardInfo(int _number,common.Value.MARK _mark,int _player,int _index,bool _trush, bool _touch, bool _joker)
		{
			number = _number;
			mark = _mark;
			player = _player;
			index = _index;
			trush = false;
			Touch = _touch;
			joker = _joker;
		}
	};

	/// <summary>
	/// Indexes _image_object and m_Image; ReverceIndex also uses this order as the sibling order.
	/// </summary>
	public enum PARTS
	{
		BACK,
		FRONT,
		NUM
	}

	//----------------------------------------------------
	//ゲッタ
	//----------------------------------------------------
	public CardInfo	CARD_INFO
	{
		get{ return m_Info;	}
		set{ m_Info = value;}
	}
	public Vector3 PARENT_POSITION
	{
		set{ m_ParentPosition = value;}
	}
	public Vector3 START_POSITION
	{
		get{ return m_StartPosition;}
		set{ m_StartPosition = value;}
	}
	public Vector3 DROW_POSITION
	{
		get{ return m_DrowPosition;}
		set{ m_DrowPosition = value;}
	}
	public Vector3 END_POSITION
	{
		get{ return m_EndPosition;}
		set{ m_EndPosition = value;}
	}
	public float THROW_INTERVAL
	{
		set{ m_ThrowInterval = value;}
	}
	public float WAIT_FRAME
	{
		set{ m_WaitFrame = value;}
	}
	public STATE CARD_STATE
	{
		get{ return m_State;}
		set{ m_State = value;}
	}
	public float CARD_ANGLE
	{
		get{ return m_CardAngle;}
		set{ m_CardAngle = value;}
	}
	public bool SELECT_MOVE
	{
		get{ return m_SelectMoveFlag;}
	}
	public bool THROW_WAIT
	{
		set{ m_ThrowWaitFlag = value;}
	}

	//----------------------------------------------------
	//メソッド
	//----------------------------------------------------
	//リセット
	public void Reset()
	{
		// Cards already on the field keep their state and color.
		if( m_State == STATE.IN_FIELD ){ return; }

		m_ThrowInterval	= m_throw_interval;
		m_ScalePower	= m_start_power;
		m_State			= STATE.WAIT;
		m_ColorUpdateFlag = true;

		m_Frame			= 0.0f;
		// m_Frame is zeroed first because the fade loop runs only while m_Frame is below
		// m_interval.
		StartCoroutine("FadeOut");
	}

	public void StartFade(bool flag)
	{
		// Only cards of player 0 or lower that are not on the field fade; true brightens to white
		// and false dims to _non_select_color.
		if( m_State == STATE.IN_FIELD ||
			m_Info.player > 0){ return; }

		m_ColorUpdateFlag = true;
		m_Frame = 0.0f;

		if(flag){
			// Stopping the opposite coroutine keeps two fades from writing colors on the same
			// frame.
			StopCoroutine("FadeIn");
			StartCoroutine("FadeOut");
		}else{
			StopCoroutine("FadeOut");
			StartCoroutine("FadeIn");
		}
	}

	/// <summary>
	/// カード色をフェードイン
	/// </summary>
	/// <returns>The in.</returns>
	private IEnumerator FadeIn()
	{
		//もともと選択されている場合は処理しない
		if( m_Image[ (int)PARTS.BACK].color.r <= _non_select_color.r )
		{
			// A back image whose red channel is already at or below the target counts as dimmed,
			// so the fade is skipped.
			m_ColorUpdateFlag = false;
			yield break;
		}

		Color start = m_Image[(int)PARTS.FRONT].color;
		Color color = _non_select_color - start;
		// c holds the full color change. For example, starting at white with a target of 0.5 gray,
		// at m_Frame 0.025 of 0.05 each channel is 1 + (-0.5 × 0.5) = 0.75.
		Color c = color;

		//経過値がインターバルになるまで
		while (m_Frame < m_interval)
		{
			//経過値を更新
			m_Frame += Time.deltaTime;
			//経過値がインターバルを超えたらストップ
			if (m_Frame > m_interval)
			{ m_Frame = m_interval; }

			//色を線形補間で計算
			color = start + c * m_Frame / m_interval;
			//画像の枚数分ループ（裏、枠）
			for (int i = 0; i < m_ImageNum; i++)
			{
				//参照が外れたときのエラー回避
				if (m_Image[i])
				{
					//補間した色を設定（int)スケスケアルファ値を１にしとかないとずっと見えない
					color.a = 1;
					// Alpha is forced to 1 so the card stays opaque whatever alpha the
					// interpolation produces.
					m_Image[i].color = color;
				}
			}

			yield return null;
		}

		//インターバル終了後に色を完全に戻す
		for (int i = 0; i < m_ImageNum; i++)
		{
			if (m_Image[i])
			{
				// Sets the exact target once the time is used up, so the last frame's fraction
				// leaves no remainder.
				m_Image[i].color = _non_select_color;
			}
		}
	}
	
	/// <summary>
	/// カードの色をフェードアウトに
	/// </summary>
	/// <returns>The out.</returns>
	private IEnumerator FadeOut()
	{
		//もともと選択されている場合は処理しない
		if( m_Image[ (int)PARTS.FRONT].color.r >= 1.0f )
		{
			// A front image whose red channel is already 1 counts as fully bright.
			m_ColorUpdateFlag = false;
			yield break;
		}

		Color prev_color = m_Image[(int) PARTS.FRONT].color;//元の色	
		// Difference from the current color to white, scaled by elapsed time in the loop.
		Color color = Color.white - prev_color;				//白と今の色の差分
		Color c = color;

		//経過値が、1f以下のとき
		while (m_Frame < m_interval)
		{
			//経過値を更新
			m_Frame += Time.deltaTime;
			//経過値が１を超えた時ストップ
			if (m_Frame > m_interval) { m_Frame = m_interval; }

			//色を線形補間で計算
			color = prev_color + c * m_Frame / m_interval;
			//画像の枚数分ループ
			for (int i = 0; i < m_ImageNum; i++)
			{
				if (m_Image[i])
				{
					//補間した色を設定
					color.a = 1;//アルファ正規以下の場合表示されねえんだわｗｗｗｗｗｗｗｗ
					m_Image[i].color = color;
				}
			}

			yield return null;
		}

		//インターバル終了後に色を完全に戻す
		for (int i = 0; i < m_ImageNum; i++)
		{
			if (m_Image[i])
			{
				m_Image[i].color = Color.white;
			}
		}
	}

	public void ChangeTrushColor()
	{
		// The trush flag makes repeat calls do nothing.
		if(m_Info.trush){ return;}

		//ポイントで色を変更
		for (int i = 0; i < m_ImageNum; i++)
		{
			if (m_Image[i])
			{
				m_Image[i].color = _non_select_color;
			}
		}

		m_Info.trush = true;
	}

	/// <summary>
	/// 移動の更新
	/// </summary>
	public void MoveUpdate()
	{		
		// Each motion coroutine changes m_State as its first step, so repeated calls walk the
		// stages: DRAW runs DrawMove, which sets SORT; the next call runs SortMove, which sets
		// WAIT, and WAIT does nothing.
		switch(m_State)
		{
		case STATE.DRAW:	StartCoroutine( "DrawMove");		break;
		case STATE.SORT:	StartCoroutine( "SortMove");		break;
		case STATE.PUT:		StartCoroutine( "MovePut");		break;
		case STATE.WAIT:									break;
		}
	}

	/// <summary>
	/// カードを配る際の移動
	/// </summary>
	/// <returns>The move.</returns>
	private IEnumerator DrawMove()
	{
		// The state advances as soon as the coroutine starts, not when the move ends.
		m_State = STATE.SORT;

		float frame = m_move_interval;

		// Snaps to the deal origin before the wait, so the card waits there rather than at its old
		// spot.
		m_Rect.transform.localPosition = m_StartPosition;

		//一定時間待つ
		yield return new WaitForSeconds( m_WaitFrame);

		//カード移動SE
		if(m_Info.player <= 0 && SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)){
			// The sound plays only for cards of player 0 or lower, and only when the SE_PLAY rule
			// is on.
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE(Core.Sound.SoundTable.eSE.ThrowCard);}

		m_Frame = 0.0f;

		// iTween handles the position while the loop below handles rotation; both last
		// m_move_interval, which is 1 s.
		iTweenCommon.MoveTo( m_Rect ,m_DrowPosition,  frame , iTween.EaseType.easeOutCubic ,true, iTween.LoopType.none);

		//カードの角度を取る
		Vector3 q = m_Rect.transform.eulerAngles;

		//経過値がインターバルになるまで
		while (m_Frame < frame)
		{
			//経過値を更新
			m_Frame += Time.deltaTime;
			//経過値がインターバルを超えたらストップ
			if (m_Frame > frame) { m_Frame = frame; }

			// Rotation grows linearly from q to q plus _sort_move_angle; with an angle of 30, at
			// 0.5 s z is q.z + 15.
			m_Rect.transform.eulerAngles = q + 
				 new Vector3(0, 0, SingletonBase<CardManager>.instance._sort_move_angle * (m_Frame / frame));

			yield return null;
		}
		// After the loop m_Frame equals frame, so this writes the full angle.
		m_Rect.transform.eulerAngles = q + 
			new Vector3(0, 0, SingletonBase<CardManager>.instance._sort_move_angle * (m_Frame / frame));

		//終わりにカードの総数を追加
		SingletonBase<GameManager>.instance.m_MoveCardNum ++;
	}

	/// <summary>
	/// 配られている時、手札並び替えの移動
	/// </summary>
	/// <returns>The move.</returns>
	private IEnumerator SortMove()
	{
		// The state goes to WAIT at once, so the next MoveUpdate call does nothing.
		m_State = STATE.WAIT;

		m_Frame = 0.0f;

		float frame = m_sort_interval;

		//移動距離
		Vector3 move = m_EndPosition - m_Rect.transform.localPosition;

		Vector3 q = m_Rect.transform.eulerAngles;

		Vector3 pos = m_Rect.transform.localPosition;

		//手札から自分までの距離
		float len = SingletonBase<CardManager>.instance._card_center_top_len;

		float rad		= 0.0f;
		float rad2		= 0.0f;
		float scale		= 0.0f;
		float angle		= SingletonBase<CardManager>.instance._sort_move_angle;

		float player_angle	= SingletonBase<CardManager>.instance.
									GetPlayerTransform( m_Info.player).eulerAngles.z;
		float y = 0;

		//経過値がインターバルになるまで
		while (m_Frame < frame)
		{
			//経過値を更新
			m_Frame += Time.deltaTime;
			//経過値がインターバルを超えたらストップ
			if (m_Frame > frame) { m_Frame = frame; }

			// Fraction of the move completed, from 0 to 1; it drives both the rotation and the
			// straight-line position.
			scale = m_Frame/frame;

			//角度
			m_Rect.transform.eulerAngles = q + new Vector3(0,0,-m_CardAngle * scale);

			// The card's tilt relative to its player's rotation; cos is even and periodic, so
			// Unity reporting z in 0 to 360 does not change y.
			rad  = (m_Rect.transform.eulerAngles.z - player_angle) * Mathf.Deg2Rad;
			rad2 = angle  * Mathf.Deg2Rad;

			// Arc lift. With len 100 and a sort angle of 60, cos gives 50, so a card at 0°
			// relative tilt rises 50 and a card at 60° rises 0.
			y		= Mathf.Cos( rad) * len - Mathf.Cos( rad2) * len;

			m_Rect.transform.localPosition = pos + move * scale + new Vector3( 0,y,0);

			yield return null;
		}

		// Uses the final scale and y from the last loop pass, which are 1 and the end lift.
		m_Rect.transform.localPosition = pos + move * scale + new Vector3( 0,y,0);

		//ソート終了でstartpositionを最終位置に
		m_StartPosition = m_Rect.transform.localPosition;
			
		SingletonBase<GameManager>.instance.m_MoveCardNum ++;
	}

	/// <summary>
	/// 手札に戻す際の移動
	/// </summary>
	/// <returns>The move.</returns>
	public IEnumerator MovePut()
	{		
		//フレームを初期化
		m_State = STATE.WAIT;

		m_Frame = 0.0f;

		float frame = m_put_interval;

		iTweenCommon.MoveTo( m_Rect ,m_DrowPosition , frame , iTween.EaseType.easeOutCirc,true, iTween.LoopType.none);

        Vector3 q = m_Rect.transform.eulerAngles;

		// The extra angle that the loop below blends in from 0, measured from the card's angle
		// relative to its parent.
		float MoveAngle	= common.Mathe.GetNearAngle( q.z -transform.parent.eulerAngles.z , SingletonBase<CardManager>.instance._sort_move_angle );
		
		//経過値がインターバルになるまで
		while (m_Frame < frame)
		{
			//経過値を更新
			m_Frame += Time.deltaTime;

			//経過値がインターバルを超えたらストップ
			if (m_Frame > frame) { m_Frame = frame;}
		
			//角度
			m_Rect.transform.eulerAngles = new Vector3( 0,0,q.z + 
			                                           Mathf.Lerp( 0, MoveAngle, m_Frame / frame));
	
			yield return null;
		}
			
		// The end angle is set outright to the sort angle plus the parent's rotation, not derived
		// from q.z plus MoveAngle.
		q.z = SingletonBase<CardManager>.instance._sort_move_angle + transform.parent.eulerAngles.z;

		m_Rect.transform.eulerAngles = q;
		
		SingletonBase<GameManager>.instance.m_MoveCardNum ++;
	}

    /// <summary>
    /// カード転送の際の移動
    /// </summary>
    /// <returns>The move.</returns>
    public IEnumerator MoveTrade( int to , Vector2 pos ,float angle , Transform parents)
    {
		m_State = STATE.WAIT;

		float interval	 = m_trade_interval;
		m_Frame			= 0.0f;

		//移動
		iTweenCommon.MoveTo( m_Rect , pos , interval , iTween.EaseType.easeOutCubic,true, iTween.LoopType.none);

        //カードの角度を取る
        Vector3 q = m_Rect.transform.eulerAngles;

		// The loop blends this angle into q.z, the same way MovePut does.
		float MoveAngle	= common.Mathe.GetNearAngle( q.z , angle );

		//経過値がインターバルになるまで
		while (m_Frame < interval)
		{
			//経過値を更新
			m_Frame += Time.deltaTime;

			//経過値がインターバルを超えたらストップ
			if (m_Frame > 1.0f) { m_Frame = 1.0f;}
            
			//角度
			m_Rect.transform.eulerAngles = new Vector3( 0,0,q.z + 
			                                           Mathf.Lerp( 0, MoveAngle, m_Frame / interval));
            
			yield return null;
		}
			
		//最終的な角度
		m_Rect.transform.eulerAngles = new Vector3( 0,0,q.z + 
			                                       Mathf.Lerp( 0, MoveAngle, m_Frame / interval));
		// Holds a further half interval (0.4 s) before reparenting and handing the card to
		// TradeListFactor with the target player `to`.
		yield return new WaitForSeconds( interval * 0.5f);

		transform.SetParent( parents );	

		//最終的な差し替え
		SingletonBase<CardManager>.instance.TradeListFactor( this, to);

		//終わり次第カードの総数を追加
		SingletonBase<GameManager>.instance.m_MoveCardNum ++;
	}

	public void SelectCardMove( bool flag )
	{
		// The flag is raised before the coroutine starts, so SELECT_MOVE reads true at once.
		m_SelectMoveFlag = true;

		//音を鳴らす
		if(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)){
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE(Core.Sound.SoundTable.eSE.ThrowCard);}

		//選択時
		if(flag){
			StartCoroutine( "SelectMoveUp");
		}else{
			StartCoroutine( "SelectMoveDown");}
	}
	
	private IEnumerator SelectMoveUp()
	{
		//フレームを初期化
		m_Frame = 0.0f;
		
		Vector2 to = Vector2.zero;

		// The lift offset is rotated by minus the card's z angle so it follows the card's tilt;
		// with a tilt of 0 it is simply 50 up.
		to = new Vector2( m_StartPosition.x , m_StartPosition.y)
					+ common.Mathe.GetRoatationPosition(new Vector2( 0 ,_select_up_height) , - m_Rect.transform.eulerAngles.z);

		iTweenCommon.MoveTo( m_Rect , to , m_select_interval , iTween.EaseType.easeOutCirc,true, iTween.LoopType.none);
		
		// Waits exactly as long as the tween before clearing the flag.
		yield return new WaitForSeconds( m_select_interval );

		m_SelectMoveFlag = false;
	}

	private IEnumerator SelectMoveDown()
	{
		//フレームを初期化
		m_Frame = 0.0f;
		
		Vector2 to = Vector2.zero;
		
		to = new Vector2( m_StartPosition.x , m_StartPosition.y);

		iTweenCommon.MoveTo( m_Rect , to , m_select_interval , iTween.EaseType.easeOutCirc,true, iTween.LoopType.none);
		
		yield return new WaitForSeconds( m_select_interval );

		m_SelectMoveFlag = false;
	}

	/// <summary>
	/// プレイヤーの手札からマウスに移動。
	/// </summary>
	/// <returns>The mouse.</returns>
	public IEnumerator MovePlayerHand(Vector2 pos)
	{
		// IN_FIELD is set first, so Reset, StartFade and SetSelectFlag already ignore this card
		// during the throw.
		m_State = STATE.IN_FIELD;

		float interval = m_ThrowInterval;

		//移動時間を差分で求め調整する
		Vector3		dir = SingletonBase<CardManager>.instance._throw_pos - m_Rect.transform.localPosition ;
		float		len = dir.magnitude;

		Vector2		dir2 = pos - new Vector2(m_Rect.transform.localPosition.x ,m_Rect.transform.localPosition.y);
		float		len2 = dir2.magnitude;

		// Scales the duration by the ratio of this move's length to the length to the throw spot;
		// for example 0.5 s × 200 / 400 gives 0.25 s.
		interval *= len2 / len;

		iTweenCommon.MoveTo( m_Rect ,  pos , interval , iTween.EaseType.easeOutCubic ,true, iTween.LoopType.none);

        //カードの角度を取る
        Vector3 q = m_Rect.transform.eulerAngles;

		float angle = 0.0f;

		//投げる角度を求める
		angle = Random.Range( _throw_angle[0], _throw_angle[1] );
		//左右を求める
		if(Random.Range(0,2) == 0){
			// The integer overload of Random.Range excludes its upper bound, so this yields 0 or 1
			// and flips the spin direction half the time.
			angle *= -1.0f;
		}

		float frame = 0.25f;
		frame *= m_move_late_frame_power;

		//経過値がインターバルになるまで
		while (m_Frame < frame)
		{
			//経過値を更新
			m_Frame += Time.deltaTime * m_ScalePower;

			//経過値がインターバルを超えたらストップ
			if (m_Frame > frame) { m_Frame = frame;}

			//移動減速
			if( m_ScalePower > m_min_power ){
				// m_Frame advances by deltaTime times a shrinking power; at 60 fps the first frame
				// adds about 0.025, and later frames add less until the power floors at
				// m_min_power.
				m_ScalePower -= m_dec_power;
			}else{
				m_ScalePower = m_min_power;}

			//角度
			m_Rect.transform.eulerAngles = q + 
				new Vector3(0, 0, angle * (m_Frame / frame));

			yield return null;
		}

		//反映
		m_Rect.transform.eulerAngles = q + 
			new Vector3(0, 0, angle * (m_Frame / frame));

		//親を変更
		transform.SetParent( SingletonBase<CardManager>.instance.GetParentsTransform(CardManager.PARENTS.FIELD));

		//八切り判定
		bool wait = false;
		// Extra 0.5 s wait applies when the EIGHT_CUT rule is on and the number equals 5, or when
		// THROW_WAIT was set.
		if(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.EIGHT_CUT) && m_Info.number == 5){
			wait = true;}

		if( wait || m_ThrowWaitFlag)
		{
			yield return new WaitForSeconds( 0.5f);
			m_ThrowWaitFlag = false;
		}

		//終わり次第カードの総数を追加
		SingletonBase<GameManager>.instance.m_MoveCardNum ++;

	}

	/// <summary>
	/// 残りカードのソート
	/// </summary>
	/// <returns>The sort move.</returns>
	public IEnumerator RestSortMove( Vector2 pos)
	{
		//フレームを初期化
		m_Frame = 0.0f;

		float interval = m_rest_sort_interval;

		//移動
		iTweenCommon.MoveTo( m_Rect , pos , interval , iTween.EaseType.easeOutQuart,true, iTween.LoopType.none);

		//カードの角度
		Vector3 q = m_Rect.transform.eulerAngles;
		
		// The target is the fan angle plus the parent's rotation; the loop blends MoveAngle in
		// from 0.
		float MoveAngle	= common.Mathe.GetNearAngle( q.z , m_CardAngle + transform.parent.eulerAngles.z);
		
		//経過値がインターバルになるまで
		while (m_Frame < interval)
		{
			//経過値を更新
			m_Frame += Time.deltaTime;
			
			//経過値がインターバルを超えたらストップ
			if (m_Frame > interval) { m_Frame = interval;}
			
			//角度
			m_Rect.transform.eulerAngles = new Vector3( 0,0,q.z + 
			                                           Mathf.Lerp( 0, MoveAngle, m_Frame / interval));
			
			yield return null;
		}

		//最終的な角度
		if( m_Frame > interval ){ m_Frame = interval; }	//たまにずれることがあるので修正

		m_Rect.transform.eulerAngles = new Vector3( 0,0,q.z + 
			                                       Mathf.Lerp( 0, MoveAngle, m_Frame / interval));
		// Records the new spot so later selection lifts start from it.
		m_StartPosition = m_Rect.transform.localPosition;
	}

	/// <summary>
	/// 山札に戻るまで移動する
	/// </summary>
	/// <returns>The trush.</returns>
	public IEnumerator MoveTrush( Vector3 pos)
	{
		// Sets TRUSH before moving.
		m_State = STATE.TRUSH;
		float interval = m_trush_interval;

		// Fetches the RectTransform when m_Rect is unset, since the tween needs it.
		if( ! m_Rect) {m_Rect = GetComponent<RectTransform>();}

		m_Frame = 0.0f;

		iTweenCommon.MoveTo( m_Rect ,  pos , interval , iTween.EaseType.easeOutCubic ,true, iTween.LoopType.none);

		//指定時間移動する
		yield return new WaitForSeconds( interval);
		
		//終わり次第カードの総数を追加
		SingletonBase<GameManager>.instance.m_MoveCardNum ++;

		//カード情報を消す
		SingletonBase<CardManager>.instance.DestroyCard( this);

		//オブジェクトを消す
		Destroy(gameObject);
	}
	
	/// <summary>
	/// カード生成時に呼ぶ処理
	/// </summary>
	/// <param name="info">カードの情報.</param>
	public void CreateCard( CardInfo info, bool flag)
	{		
		// Keeps the passed object itself, not a copy, so changes made through CARD_INFO and by
		// this card are shared.
		m_Info			= info;
		int number	= info.number;

		transform.localScale = Vector3.one;

		if(number >= common.Value.face_card_number){	//文字列テーブルとの関係でこの場合は0にしておく
			number = 0;}

		// Allocates the image arrays; every later image call depends on this.
		m_ImageNum  = (int)PARTS.NUM;
		m_Image		= new Image[ m_ImageNum ];

		for (int i = 0; i < (int)PARTS.NUM; i++)
		{
			//オブジェクトを生成し親を設定
			GameObject g = Instantiate (_image_object[i]);

			m_Image[i] = g.GetComponent<Image>();

			//カード生成
			SingletonBase<CardManager>.instance.CreateCard( ref m_Image[i] , m_Info.number,i,m_Info.mark,info.joker);

			SettingImageTransform( m_Image[i],i);
		}

		//オブジェクトの順番を変更
		if(flag){
			// True builds the card face down.
			ReverceIndex( true);}
	}

	private void SettingImageTransform( Image image , int num)
	{
		// Parents the image to the card and resets its local transform, so each part sits
		// centered, unrotated and at unit scale.
		m_Image[num].transform.SetParent(transform);
		m_Image[num].rectTransform.anchoredPosition = transform.position;
		m_Image[num].transform.localRotation = new Quaternion(0, 0, 0, 1);
		m_Image[num].rectTransform.localPosition =  Vector3.zero;
		m_Image[num].transform.localScale = Vector3.one;
	}

	/// <summary>
	/// カードの順番を逆転
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void ReverceIndex( bool flag)
	{
		int order = 0;

		//反転する
		if(flag){
			// With two images, BACK moves to the last sibling and so draws on top, and FRONT is
			// also hidden.
			for (int i = m_ImageNum-1 ; i >= 0; i--)
			{
				order = (m_ImageNum - 1) - i;
				m_Image[i].transform.SetSiblingIndex(order);
			}
			m_Image[ (int)PARTS.FRONT].gameObject.SetActive(false);
		}else{
			
			// Restores the sibling order BACK then FRONT, so the front draws on top, and shows the
			// front.
			for (int i = 0 ; i < m_ImageNum; i ++)
			{
				m_Image[i].transform.SetSiblingIndex(i);
			}
			m_Image[ (int)PARTS.FRONT].gameObject.SetActive(true);
		}
	}

	public void ReleaseCardBack()
	{
		// Only cards of player 0 or lower lose their back image.
		if( m_Info.player > 0){ return; }
		Destroy(m_Image[(int)PARTS.BACK].gameObject);
	}

	/// <summary>
	/// オブジェクトの破棄
	/// </summary>
	public void ObjectFinalize()
	{
		//配列分だけ削除
		// The back image of the human's cards may already be gone through ReleaseCardBack.
		for (int i = 0; i < m_ImageNum; i++)
		{
			if( m_Image [i]){ DestroyObject (m_Image [i].gameObject);}
		}
	}

	/// <summary>
	/// 手札に返す
	/// </summary>
	public void ReturnHand(bool flag, bool return_flag)
	{
		Transform p = null;

		// Drops the selection lift before reparenting.
		SelectCardMove( false);

		//フラグがあるならプレイヤーに返す
		if (flag)
		{	
			//プレイヤーのトランスフォームを受け取る
			p = SingletonBase<CardManager>.instance.GetPlayerTransform( m_Info.player);

			// A joker going back to its player is reverted through ChangeJoker while the JOKER
			// rule is on.
			if(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.JOKER) && m_Info.joker){
				SingletonBase<CardManager>.instance.ChangeJoker(this,false);}
		}
		else
		{
			//キャンバスに返す
			p = SingletonBase<CardManager>.instance.GetParentsTransform( CardManager.PARENTS.CANVAS);
		}

		transform.SetParent( p);
	
		//順番を戻す
		if(flag){
			// Restores the card's slot in the hand from CARD_INFO.index.
			transform.SetSiblingIndex( m_Info.index);}

		//元の位置に戻す
		if(return_flag){
			m_Rect.transform.localPosition = m_StartPosition;}

		m_SelectMoveFlag = false;
		m_State = STATE.WAIT;

		// Reruns the hand-wide check after this card's state changes.
		SingletonBase<CardManager>.instance.CheckTaboo();
	}

	public void SetSelectFlag( bool flag)
	{
		// Field and selected cards are left as they are; otherwise true makes the card selectable
		// (WAIT) and false makes it NONE.
		if( m_State == STATE.IN_FIELD		||
			m_State == STATE.SELECT		||
			m_State == STATE.SELECT2)
		{ return; }

		for(int i = 0 ; i < m_ImageNum;++i)
		{
			if( flag){
				m_State = STATE.WAIT;
			}else{
				m_State = STATE.NONE;
			}
		}
	}

	/// <summary>
	/// カードをクリック
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerDown(PointerEventData eventData)
	{
		// Mouse buttons have negative ids and touches count up from 0, so a second or later finger
		// is ignored.
		if(! m_Info.Touch || eventData.pointerId > 0){ return; }

		// Input is accepted only during TRADE or while m_TurnNumber is 0 or less.
		if(MainScene.m_GameState != MainScene.GAME_STATE.TRADE && MainScene.m_TurnNumber > 0){ return; }

		//自分ならカード取る取らないを決める
		if( m_State == STATE.WAIT )
		{
			// A full hand accepts no new card; in TRADE, the stocked cards are returned instead.
			if( SingletonBase<CardManager>.instance.STOCK_NUM >= SingletonBase<CardManager>.instance.MAX_HAND )
			{
				if( MainScene.m_GameState == MainScene.GAME_STATE.TRADE){
					SingletonBase<CardManager>.instance.ReturnHand();}

				return;
			}

			//タッチ位置を記録
			SingletonBase<CardManager>.instance.PREV_TOUCH_POS = eventData.position - SingletonBase<GameUIManager>.instance.CANVAS_RECT.sizeDelta * 0.5f;

			SingletonBase<CardManager>.instance.TARGET_CARD = this;
			SingletonBase<CardManager>.instance.FIRST_SELECT_CARD = this;
			SingletonBase<CardManager>.instance.TOUCH = true;

			// Stocks the card before marking it SELECT, and resets the hand checks afterward.
			SingletonBase<CardManager>.instance.StockHand( this );//手札に格納
			Select(Card.STATE.SELECT);

			SingletonBase<CardManager>.instance.ResetHandCheck( m_Info.player );

			//禁止判定
			SingletonBase<CardManager>.instance.CheckTaboo();
		}
		else if( m_State == STATE.NONE )
		{
			//取らない処理をしていい場合リセットする
			if( SingletonBase<CardManager>.instance.STOCK_NUM > 0)
			{
				SingletonBase<CardManager>.instance.ReturnHand();
			}
		}
	}
		
	/// <summary>
	/// カードに入る
	/// </summary>
	public void OnPointerEnter(PointerEventData eventData)
	{
		if(! m_Info.Touch || eventData.pointerId > 0){ return; }

		if(MainScene.m_GameState != MainScene.GAME_STATE.TRADE && MainScene.m_TurnNumber > 0){ return; }

		// TOUCH is on only while a press that began on a card is still held, so sliding across
		// cards selects each one entered.
		if(! SingletonBase<CardManager>.instance.TOUCH){ return; }

		//タッチ位置の記録
		SingletonBase<CardManager>.instance.PREV_TOUCH_POS = eventData.position - SingletonBase<GameUIManager>.instance.CANVAS_RECT.sizeDelta * 0.5f;
		SingletonBase<CardManager>.instance.TARGET_CARD = this;

		if( m_State == STATE.WAIT)
		{
			//次勝鎮の上限値を超えていた場合か
			if( SingletonBase<CardManager>.instance.STOCK_NUM >= SingletonBase<CardManager>.instance.MAX_HAND )
			{return;}	
			
			SingletonBase<CardManager>.instance.StockHand( this );//手札に格納
			
			Select(Card.STATE.SELECT);

			SingletonBase<CardManager>.instance.ResetHandCheck( m_Info.player );

			//キャンセルと追加ボタンを有効
			if( SingletonBase<CardManager>.instance.CheckThrow() ){
				SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.CANCEL , true);
				SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.THROW  , true);}
		}
	}

	public void Select( STATE state )
	{
		// Starts the lift tween before setting the state.
		SelectCardMove( true );
		m_State = state;	
	}

	/// <summary>
	/// ドラッグしたときの処理
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnBeginDrag(PointerEventData eventData)
	{
		if(! m_Info.Touch || ! SingletonBase<CardManager>.instance.CHECK_FLAG || eventData.pointerId > 0) { return; }

		if(MainScene.m_GameState != MainScene.GAME_STATE.TRADE && MainScene.m_TurnNumber > 0){ return; }

		if( ! SingletonBase<CardManager>.instance.CheckCardThrow() ){ return; }

		SingletonBase<CardManager>.instance.PREV_TOUCH_POS = eventData.position - SingletonBase<GameUIManager>.instance.CANVAS_RECT.sizeDelta * 0.5f;

		//2通目の選択以外は処理しない
		if( m_State != STATE.SELECT2){ return; }

		//並び替え中フラグが出てたら
		if( SingletonBase<CardManager>.instance.CheckSelectMove()){ return; }

		// This card leads the group, and CardManager regroups the other selected cards under it.
		m_State  = STATE.MOVE;

		//親を子供の始めの子供に
		SingletonBase<CardManager>.instance.SetParents( this );
	}

	public void MoveStart(Vector3 space)
	{
		m_State		 = STATE.MOVE;
		m_ThrowWaitFlag = false;
		// For example, a space of (40,0) keeps the card 40 units to the right of the first
		// selected card.
		m_Space		 = space;

		//差分を詰める
		m_Rect.transform.localPosition = (SingletonBase<CardManager>.instance.FIRST_SELECT_CARD.transform.localPosition + m_Space);
	}

	public void SetPosition( Vector3 pos )
	{
		m_Rect.transform.localPosition = pos + m_Space;
	}

	/// <summary>
	/// ドラッグ時に毎フレーム呼ばれる処理
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnDrag(PointerEventData eventData)
	{
		if(! m_Info.Touch || ! SingletonBase<CardManager>.instance.CHECK_FLAG || eventData.pointerId > 0) { return; }

		if(MainScene.m_GameState != MainScene.GAME_STATE.TRADE && MainScene.m_TurnNumber > 0){ return; }

		if( ! SingletonBase<CardManager>.instance.CheckCardThrow() ){ return; }

		//フリックしたかのチェック
		if( CheckFrick( eventData ) )
		{
			SingletonBase<CardManager>.instance.TOUCH = false;
			SingletonBase<CardManager>.instance.ThrowCard();
			return;
		}

		Card card = SingletonBase<CardManager>.instance.TARGET_CARD;

		//ターゲットカードがない場合処理しない
		if( card == null ){ return; }

		Vector2 pos;

		//オフセット付きで指の位置を求める
		Vector2 event_pos = new Vector2( eventData.position.x * m_MoveOffset.x , eventData.position.y * m_MoveOffset.y);

		//基準座標に
		pos = event_pos - SingletonBase<GameUIManager>.instance.CANVAS_RECT.sizeDelta * 0.5f;

		// Moves the followers through CardManager, puts this card under the finger, and updates
		// the distance to the throw spot.
		if(m_State == STATE.MOVE)
		{
			//移動の更新
			SingletonBase<CardManager>.instance.MoveUpdate( this, pos );

			m_Rect.transform.localPosition =  new Vector3(pos.x, pos.y, 0);

			//捨て場との位置を求め
			m_Length = Vector3.Distance(SingletonBase<CardManager>.instance._throw_pos , pos);
		}
		else if( card.CARD_STATE != STATE.NONE && card.CARD_STATE != STATE.IN_FIELD )
		{			
			//逐一現在の位置を記録
			SingletonBase<CardManager>.instance.PREV_TOUCH_POS = eventData.position - SingletonBase<GameUIManager>.instance.CANVAS_RECT.sizeDelta * 0.5f;

			if( SingletonBase<CardManager>.instance.CheckSelectMove()){ return; }
			if( m_State != STATE.SELECT && m_State != STATE.SELECT2 ){ return; }

			// The target card's corner position in the pointer's frame, shifted by half of this
			// card's size.
			Vector3 card_pos = card.transform.localPosition + m_ParentPosition - new Vector3( m_Rect.sizeDelta.x , m_Rect.sizeDelta.y) * 0.5f;

			Vector2 distance = pos - new Vector2( card_pos.x ,card_pos.y);

			// The drag must rise more than _move_start_height plus half the card height above the
			// target before it becomes a move.
			if( distance.y < CardManager._move_start_height + m_Rect.sizeDelta.y * 0.5f ){ return; }

			//終了フラグを案
			SingletonBase<CardManager>.instance.TOUCH = false;

			m_State  = STATE.MOVE;

			//親を子供の始めの子供に
			SingletonBase<CardManager>.instance.SetParents( this );

			//移動
			SingletonBase<CardManager>.instance.MoveUpdate( this , new Vector2(pos.x,pos.y));
			
			// OnBeginDrag now only records the touch position and returns, since the state is
			// MOVE; the nested OnDrag then sees almost no movement in the flick check and takes
			// the MOVE branch.
			OnBeginDrag( eventData );
			OnDrag( eventData );
		}
	}

	bool CheckFrick( PointerEventData eventData )
	{
		bool ret = false;

		Vector2 current_position = eventData.position - SingletonBase<GameUIManager>.instance.CANVAS_RECT.sizeDelta * 0.5f;

		//現在の位置が閾値以下ならリターン
		if( current_position.y > SingletonBase<GameUIManager>.instance.CANVAS_RECT.sizeDelta.y * 0.5f ){	return ret ;}

		Vector2 dist = current_position - SingletonBase<CardManager>.instance.PREV_TOUCH_POS;

		// Updated on every call, so dist is the movement within one drag event.
		SingletonBase<CardManager>.instance.PREV_TOUCH_POS = current_position;

		// For example, y going from -200 to -120 gives a dist of 80, which is a flick if that
		// exceeds m_frick_y; the halved interval speeds up the throw.
		if( dist.y > CardManager.m_frick_y )
		{
			ret = true;
			m_ThrowInterval *= 0.5f;
		}

		return ret;
	}

	/// <summary>
	/// ドラッグが終わった時の処理
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnEndDrag (PointerEventData eventData)
	{	
		if(! m_Info.Touch || ! SingletonBase<CardManager>.instance.CHECK_FLAG || eventData.pointerId > 0) { return; }

		//ゲーム終了後はドラッグ処理をしない
		if( MainScene.m_TurnNumber > 0 ){ return; }

		// Only a card that is being dragged as a group leader ends here.
		if( m_State != STATE.MOVE ){ return; }

		//目的地が捨て場の場合陣形カード処理
		if( m_Length < 130.0f && SingletonBase<CardManager>.instance.CheckCardThrow() &&  SingletonBase<CardManager>.instance.CheckTaboo() )
		{
			//カードを捨て場に投げる
			SingletonBase<CardManager>.instance.TrushField();

			//カード移動SE
			if(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)){
				Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE(Core.Sound.SoundTable.eSE.ThrowCard);}

			// After a throw, the pass counter, indexes and remaining cards are updated, and the
			// turn ends.
			SingletonBase<GameUIManager>.instance.SetIconMove( false );

			//配り終わった残りの総数をいれておく
			SingletonBase<GameManager>.instance.m_MoveCardNum += SingletonBase<CardManager>.instance.STOCK_NUM;

			//最初の子供に親を戻す
			SingletonBase<GameUIManager>.instance.Resetpass();
			// Reindexes and sorts the player's remaining cards after the throw.
			SingletonBase<CardManager>.instance.IndexUpdate( m_Info.player, false );

			//ソート
			SingletonBase<CardManager>.instance.SortRestCard( m_Info.player );

			// Ends the turn, so input guarded by m_GameState stops here.
			MainScene.m_GameState = MainScene.GAME_STATE.TURN_END;

			//ポーズボタンの演出
			SingletonBase<GameUIManager>.instance.MovePauseButton( false);
		}
		else
		{
			//禁止チェック
			SingletonBase<CardManager>.instance.CheckTaboo();
			//元に戻す
			SingletonBase<CardManager>.instance.ReturnHand();
		}
	}

	public void SetTrushState( STATE state)
	{
		m_State= state;
	}
	
	/// <summary>
	/// カードを離したとき The Up handler.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerUp( PointerEventData eventData )
	{
		if(! m_Info.Touch || eventData.pointerId > 0) { return; }

		if(MainScene.m_GameState != MainScene.GAME_STATE.TRADE && MainScene.m_TurnNumber > 0){ return; }

		switch( m_State )
		{
		case STATE.SELECT:	//このリセットはすべてのプレイヤーに行われるので注意
							// Released once after selection, the card becomes SELECT2, so it can
							// now be dragged or tapped again to deselect.
							m_State = STATE.SELECT2;
							SingletonBase<CardManager>.instance.SelectToSelect2( m_Info.player );

							//ボタンの追加
							if( SingletonBase<CardManager>.instance.CheckThrow() ){
								SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.CANCEL , true);
								SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.THROW  , true);}
							break;

		case STATE.SELECT2:	//選択した時に1枚目の判定に入るのでタッチ判定オフのときは処理しない
							// A press on a SELECT2 card leaves TOUCH off, so this release
							// deselects it and updates the throw, cancel and pass buttons.
							if( ! SingletonBase<CardManager>.instance.TOUCH )
							{
								ReturnHand( true , false );
								SingletonBase<CardManager>.instance.ResetSelectHand( this );
								SingletonBase<CardManager>.instance.ResetHandCheck( m_Info.player );

								//投げるボタンの追加削除
								if( ! SingletonBase<CardManager>.instance.CheckThrow() ){
									SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.THROW  , false);}

								//キャンセルボタンの追加削除
								if( SingletonBase<CardManager>.instance.STOCK_NUM <= 0){
									SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.CANCEL , false);}

								//パスボタンの追加削除
								if( SingletonBase<CardManager>.instance.GetFieldInfo().prev_card_num > 0){
									SingletonBase<GameUIManager>.instance.IconMove(CommandButton.BUTTON_TYPE.PASS  , true);}
							}
							break;
		}

		// Clearing TOUCH stops OnPointerEnter from stocking more cards once the finger lifts.
		SingletonBase<CardManager>.instance.TOUCH = false;
	}

	//----------------------------------------------------
	//メソッド
	//----------------------------------------------------
	private void Awake()
	{
		//初期化
		m_SelectMoveFlag= false;
		m_ThrowInterval = m_throw_interval;
		// DRAW makes the first MoveUpdate play the deal.
		m_State			= STATE.DRAW;
		m_Frame			= 0.0f;
		m_ScalePower	= m_start_power;
		m_CardAngle		= 0.0f;
		m_ColorUpdateFlag = false;
		m_DrowPosition	= new Vector3();
		m_Info			= new CardInfo();
		// Default canvas size divided by the screen size; it is used to scale drag positions in
		// OnDrag.
		float x			= common.Value.default_canvas_size.x / Screen.width;
		float y			= common.Value.default_canvas_size.y / Screen.height;

		m_MoveOffset	= new Vector2( x , y );

		// Runs after the fields above are set.
		Initialize();
	}
}
