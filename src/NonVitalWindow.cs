/*
 * Runs the popup shown when stamina runs out, which offers to spend in-game points or watch a
 * video, then shows the outcome. OpenWindow shows the first page and animates a background fade
 * together with a window scale-in. PushPointButton and PushShowButton advance m_State, which
 * records the current page and decides what the point button does next. m_Animation blocks
 * repeated presses while the window scales out and its content is swapped after _interval.
 * OpenSuccess delivers the video's outcome, and CloseAll hides everything after _interval and
 * returns the state to NONE.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Core.Sound;

public class NonVitalWindow : MonoBehaviour {

	/// <summary>
	/// Indices into _object_prefab, so the inspector array must follow this order, and NUM is the
	/// count. Loops depend on the order: OpenWindow turns on FADE through SHOW_BUTTON, and
	/// SettingShow hides WINDOW through FRAME.
	/// </summary>
	public enum OBJECT:int{
		FADE,
		WINDOW,
		TITLE_TEXT,
		TEXT,
		CLOSE_BUTTON,
		POINT_BUTTON,
		SHOW_BUTTON,
		SHOW_POINT,
		FRAME,
		LOADING,
		NUM,
	}

	public enum STATE:int{
		NONE,
		POINT,
		VIDEO,
		SUCCESS,
		FAILED,
		NUM,
	}

	/// <summary>
	/// Selects which layout PointWindowReset applies once the window has scaled out.
	/// </summary>
	public enum RESET:int{
		POINT,
		SUCCESS,
		FAILED,
		NUM,
	}

	private readonly Vector3 m_default_title_text_pos = new Vector3(0.0f,90.0f,0.0f);
	private readonly Vector3 m_default_text_pos = new Vector3(40.0f,7.0f,0.0f);
	private readonly Vector3 m_default_close_pos = new Vector3(0.0f,-100.0f,0.0f);
	private readonly Vector3 m_default_point_pos = new Vector3(155.0f,50.0f,0.0f);

	public GameObject[] _object_prefab;

	public UnityEngine.UI.Text _point_button_text;

	/// <summary>
	/// Seconds used for the background fade, for the window scaling and for the waits that swap
	/// page content while the window is scaled out.
	/// </summary>
	public float _interval = common.Value.window_interval;
	
	#region //default -> 0
	private readonly string m_default_point_button_text = "消費する";
	private readonly string m_default_title = "~体力がありません~";
	private readonly string m_default_text = "所持VIPを消費して\n体力を回復する。\n\nビデオ広告を見て\n無料で体力を回復する。";
	private readonly int m_default_font_size = 23;
	private readonly int m_default_button_font_size = 25;
	#endregion

	#region //point -> 1
	private readonly Vector3 m_point_text_pos = new Vector3(40.0f,0.0f,0.0f);
	private readonly Vector3 m_point_button_pos = new Vector3(110.0f,-100.0f,0.0f);
	private readonly Vector3 m_failed_text_pos = new Vector3(70.0f,55.0f,0.0f);
	private readonly Vector3 m_failed_button_pos = new Vector3(0.0f,-15.0f,0.0f);

	private readonly string m_point_title = "~VIP使用~";
	/// <summary>
	/// SettingPoint appends MY_POINT after the trailing spaces.
	/// </summary>
	private readonly string m_point_show = "所持VIP :                         ";
	/// <summary>
	/// Built from stamina_cost, so the shown cost follows the value actually charged in
	/// PushPointButton.
	/// </summary>
	private readonly string m_point_text = "所持VIPを消費して体力を回復しますか？\n( " + common.Value.stamina_cost.ToString() + "VIP消費します )";
	private readonly string m_point_failed_title = "~VIPが足りません~";
	#endregion

	#region //success -> 2
	private readonly string m_success_title = "~体力を回復しました~";
	private readonly string m_success_text = "体力が１ポイント回復しました";
	#endregion

	#region //failed -> 3
	private readonly string m_failed_text = "体力の回復に失敗しました。";
	private readonly string m_failed_point_button_text = "無料で\n取得する";
	private readonly int m_failed_font_size = 18;
	#endregion

	#region
	private readonly int m_show_size = 30;
	#endregion

	/// <summary>
	/// Set while a page swap or a close is pending. PushPointButton and CloseAll return early while
	/// it is set, and PointWindowReset or Close clears it.
	/// </summary>
	private bool m_Animation;

	private bool m_ShowFlag;

	private STATE m_State;

	#region //accessor
	public bool SHOW{
		get{
			return m_ShowFlag;
		}
	}
	#endregion
	
	/// <summary>
	/// Objects below SHOW_POINT are turned on here, while SHOW_POINT, FRAME and LOADING stay off
	/// until a later page needs them. Reset then restores the first page's texts and positions
	/// before anything scales in.
	/// </summary>
	public void OpenWindow(){
		for(int i = 0; i < (int)OBJECT.SHOW_POINT; i++){
			_object_prefab[i].gameObject.SetActive(true);
		}
		Reset();
		if(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)){
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE(SoundTable.eSE.Cancel);
		}
		m_ShowFlag = true;
		// The fade and the window get the same interval, so the background and the window finish
		// animating together.
		OptionBackFade fade_script = _object_prefab[(int)OBJECT.FADE].GetComponent<OptionBackFade>();
		fade_script.gameObject.SetActive(true);
		fade_script.INTERVAL = _interval;
		StartCoroutine(fade_script.StartFade(true));
		WindowBase window = _object_prefab[(int)OBJECT.WINDOW].GetComponent<WindowBase>();
		window.INTERVAL = _interval;
		StartCoroutine(window.Scaling(true));
	}

	private void Reset(){
		UnityEngine.UI.Text title_text = _object_prefab[(int)OBJECT.TITLE_TEXT].GetComponent<UnityEngine.UI.Text>();
		title_text.transform.localPosition = m_default_title_text_pos;
		title_text.text = m_default_title;
		UnityEngine.UI.Text text = _object_prefab[(int)OBJECT.TEXT].GetComponent<UnityEngine.UI.Text>();
		text.fontSize = m_default_font_size;
		text.text = m_default_text;
		text.GetComponent<RectTransform>().anchoredPosition = m_default_text_pos;
		UnityEngine.UI.Button close_button = _object_prefab[(int)OBJECT.CLOSE_BUTTON].GetComponent<UnityEngine.UI.Button>();
		close_button.transform.localPosition = m_default_close_pos;
		UnityEngine.UI.Button point_button = _object_prefab[(int)OBJECT.POINT_BUTTON].GetComponent<UnityEngine.UI.Button>();
		point_button.transform.localPosition = m_default_point_pos;
		_point_button_text.text = m_default_point_button_text;
		_point_button_text.fontSize = m_default_button_font_size;
	}

	/// <summary>
	/// The window scales out and the background fades while Close waits the same _interval before
	/// hiding every object. The m_Animation guard stops a second press from starting another close.
	/// </summary>
	public void CloseAll(){
		if(m_Animation)
    		        return;
		m_Animation = true;
		if(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)){
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE(SoundTable.eSE.Cancel);
		}
		WindowBase window = _object_prefab[(int)OBJECT.WINDOW].GetComponent<WindowBase>();
		window.ACTIVE = false;
		StartCoroutine(window.Scaling(false));
		OptionBackFade fade_script = _object_prefab[(int)OBJECT.FADE].GetComponent<OptionBackFade>();
		fade_script.INTERVAL = _interval;
		StartCoroutine(fade_script.StartFade(false));
		StartCoroutine(Close());
	}

	private IEnumerator Close(){
		yield return new WaitForSeconds(_interval);
		for(int i = 0; i < (int)OBJECT.NUM; i++){
			_object_prefab[i].gameObject.SetActive(false);
		}
		m_State = STATE.NONE;
		m_Animation = false;
		m_ShowFlag = false;
		SingletonBase<GameManager>.instance.GetTapJoy().CheckTapPoint();
	}
	
	public void PushPointButton(){
		if(m_Animation){
			return;
		}
		if(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)){
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE(SoundTable.eSE.OptionTouch);
		}
		// First press switches to the currency page; second press either charges stamina_cost or
		// shows the shortfall; from FAILED it opens the offer wall.
		if(m_State == STATE.NONE){
			// The window scales out here, and PointWindowReset changes the content only after
			// _interval, while the window is scaled down.
			WindowBase window = _object_prefab[(int)OBJECT.WINDOW].GetComponent<WindowBase>(); 
			window.ACTIVE = true;
			m_Animation = true;
			m_State = STATE.POINT;
			StartCoroutine(window.Scaling(false));
			StartCoroutine(PointWindowReset(RESET.POINT,m_point_title));
		}else if(m_State == STATE.POINT){
			WindowBase window = _object_prefab[(int)OBJECT.WINDOW].GetComponent<WindowBase>();
			window.ACTIVE = true;			 
			m_Animation = true;
			StartCoroutine(window.Scaling(false));
			// The balance check and the charge happen together on the second press, so the cost is
			// never charged when MY_POINT is below stamina_cost.
			if(SingletonBase<GameManager>.instance.MY_POINT < common.Value.stamina_cost){
				// Example: with MY_POINT 3 and stamina_cost 5, the shortfall page is shown and
				// nothing is spent; with MY_POINT 5 or more, exactly stamina_cost is spent.
				StartCoroutine(PointWindowReset(RESET.FAILED,m_point_failed_title));
			}else{
				SingletonBase<GameManager>.instance.SpendPoint(common.Value.stamina_cost);
				StartCoroutine(PointWindowReset(RESET.SUCCESS,m_success_title));
			}
		}else if(m_State == STATE.FAILED){
			// SettingResult has already relabelled and moved the point button by this point, so in
			// FAILED a press opens the offer wall instead of spending.
			SingletonBase<GameManager>.instance.GetTapJoy().ShowOfferWall();
		}
	}

	/// <summary>
	/// Waits for the scale-out started by the caller, then re-enables presses and fills in the
	/// title and the page selected by id. It yields one more frame before scaling the window back
	/// in.
	/// </summary>
	private IEnumerator PointWindowReset(RESET id, string title){
		yield return new WaitForSeconds(_interval);
		m_Animation = false;
		_object_prefab[(int)OBJECT.TITLE_TEXT].gameObject.SetActive(true);
		UnityEngine.UI.Text title_text = _object_prefab[(int)OBJECT.TITLE_TEXT].GetComponent<UnityEngine.UI.Text>();
		title_text.text = title;
		switch(id){
		case RESET.POINT:
			SettingPoint();
			break;
		case RESET.SUCCESS:
			SettingResult(true);
			break;
		case RESET.FAILED:
			SettingResult(false);
			break;
		}
		yield return null;
		WindowBase window = _object_prefab[(int)OBJECT.WINDOW].GetComponent<WindowBase>();
		StartCoroutine(window.Scaling(true));
	}

	/// <summary>
	/// Shows the balance and its frame and hides the video button. It mirrors the close button to
	/// the other side of the point button: with m_point_button_pos x at 110, the close button sits
	/// at x -110, and both sit at y -100.
	/// </summary>
	private void SettingPoint(){
		_object_prefab[(int)OBJECT.TITLE_TEXT].gameObject.SetActive(true);
		_object_prefab[(int)OBJECT.SHOW_POINT].gameObject.SetActive(true);
		_object_prefab[(int)OBJECT.FRAME].gameObject.SetActive(true);
		_object_prefab[(int)OBJECT.SHOW_BUTTON].gameObject.SetActive(false);

		UnityEngine.UI.Text point_text = _object_prefab[(int)OBJECT.SHOW_POINT].GetComponent<UnityEngine.UI.Text>();
		point_text.text = m_point_show+SingletonBase<GameManager>.instance.MY_POINT;
		
		UnityEngine.UI.Text window_text = _object_prefab[(int)OBJECT.TEXT].GetComponent<UnityEngine.UI.Text>();
		window_text.text = m_point_text;
		window_text.GetComponent<RectTransform>().anchoredPosition = m_point_text_pos;
		UnityEngine.UI.Button point_close_button = _object_prefab[(int)OBJECT.CLOSE_BUTTON].GetComponent<UnityEngine.UI.Button>();
		point_close_button.transform.localPosition = new Vector3(-m_point_button_pos.x,m_point_button_pos.y,m_point_button_pos.z);
		UnityEngine.UI.Button point_button = _object_prefab[(int)OBJECT.POINT_BUTTON].GetComponent<UnityEngine.UI.Button>();
		point_button.transform.localPosition = m_point_button_pos;
	}

	/// <summary>
	/// Starts the loading indicator and scales the window out. After _interval, SettingShow hides
	/// WINDOW through FRAME, leaving FADE and LOADING visible while the video placement is
	/// requested. m_State becomes VIDEO, so a later failure uses the video failure layout.
	/// </summary>
	public void PushShowButton(){
		if(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)){
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE(SoundTable.eSE.OptionTouch);
		}
		WindowBase window = _object_prefab[(int)OBJECT.WINDOW].GetComponent<WindowBase>(); 
		window.ACTIVE = true;
		_object_prefab[(int)OBJECT.LOADING].gameObject.SetActive(true);
		// Reset reactivates the indicator and restarts its timeout, and StopLoadingMessage halts
		// that timeout when OpenSuccess delivers a result.
		_object_prefab[(int)OBJECT.LOADING].GetComponent<LoadingMessage>().Reset();
		_object_prefab[(int)OBJECT.LOADING].GetComponent<LoadingMessage>().ALPHA_ACTIVE = true;
		StartCoroutine(window.Scaling(false));
		StartCoroutine(SettingShow());
		m_State = STATE.VIDEO;
		SingletonBase<GameManager>.instance.GetTapJoy().ShowPlacement(TapjoyManager.TJ_PLACEMENT.RECOVERY_VITAL);
	}

	private IEnumerator SettingShow(){

		yield return new WaitForSeconds(_interval);
		for(int i = (int)OBJECT.WINDOW; i < (int)OBJECT.LOADING; i++){
			_object_prefab[i].gameObject.SetActive(false);
		}
	}

	public void CloseShow(){
		_object_prefab[(int)OBJECT.LOADING].GetComponent<LoadingMessage>().ALPHA_ACTIVE = true;
		WindowBase window = _object_prefab[(int)OBJECT.WINDOW].GetComponent<WindowBase>(); 
		StartCoroutine(window.Scaling(false));
	}

	public void OpenSuccess(bool flag){
		StartCoroutine(OpenSuccessWait(flag));
	}

	/// <summary>
	/// Stops the loading timeout at once, then waits window.INTERVAL plus _interval before
	/// rebuilding the window with the outcome title and scaling it in. When the call comes from the
	/// video page, a failure shows m_failed_text as the title, and SettingResult hides the body
	/// text.
	/// </summary>
	private IEnumerator OpenSuccessWait(bool flag){
		StopLoadingMessage();
		WindowBase window = _object_prefab[(int)OBJECT.WINDOW].GetComponent<WindowBase>(); 
		yield return new WaitForSeconds(window.INTERVAL + _interval);
		_object_prefab[(int)OBJECT.WINDOW].gameObject.SetActive(true);
		_object_prefab[(int)OBJECT.TITLE_TEXT].gameObject.SetActive(true);
		_object_prefab[(int)OBJECT.TITLE_TEXT].transform.localPosition = m_default_title_text_pos;		
		UnityEngine.UI.Text title_text = _object_prefab[(int)OBJECT.TITLE_TEXT].GetComponent<UnityEngine.UI.Text>();
		if(flag){
			title_text.text = m_success_title;
		}else{
			title_text.text = m_failed_text;
		}
		SettingResult(flag);
		StartCoroutine(window.Scaling(true));

	}

	public void StopLoadingMessage(){
		_object_prefab[(int)OBJECT.LOADING].GetComponent<LoadingMessage>().Stop();
	}

	/// <summary>
	/// Hides the balance, video button, frame, point button and loading indicator, and puts the
	/// close button back in its default place. A failure either brings back the relabelled point
	/// button (point path) or hides the body text and centres the title (video path). Both failure
	/// paths leave m_State at FAILED.
	/// </summary>
	private void SettingResult(bool flag){
		_object_prefab[(int)OBJECT.TEXT].gameObject.SetActive(true);
		_object_prefab[(int)OBJECT.CLOSE_BUTTON].gameObject.SetActive(true);
		_object_prefab[(int)OBJECT.SHOW_POINT].gameObject.SetActive(false);
		_object_prefab[(int)OBJECT.SHOW_BUTTON].gameObject.SetActive(false);
		_object_prefab[(int)OBJECT.FRAME].gameObject.SetActive(false);
		_object_prefab[(int)OBJECT.POINT_BUTTON].gameObject.SetActive(false);
		_object_prefab[(int)OBJECT.LOADING].gameObject.SetActive(false);
		UnityEngine.UI.Button close_button = _object_prefab[(int)OBJECT.CLOSE_BUTTON].GetComponent<UnityEngine.UI.Button>();
		close_button.transform.localPosition = m_default_close_pos;
		UnityEngine.UI.Text text = _object_prefab[(int)OBJECT.TEXT].GetComponent<UnityEngine.UI.Text>();
		text.fontSize = m_show_size;
		if(flag){
			text.text = m_success_text;
			// Example: VITAL 2 leads to SetVital(1), while VITAL 4 or more leads to SetVital(4).
			if(SingletonBase<GameManager>.instance.VITAL < 4){
				SingletonBase<GameManager>.instance.SetVital(1);
			}else{
				SingletonBase<GameManager>.instance.SetVital(4);
			}
		}else{
			if(m_State != STATE.VIDEO){
				text.text = m_failed_text;
				text.transform.localPosition = m_failed_text_pos;
				_object_prefab[(int)OBJECT.POINT_BUTTON].gameObject.SetActive(true);
				_object_prefab[(int)OBJECT.POINT_BUTTON].transform.localPosition = m_failed_button_pos;
				_point_button_text.text = m_failed_point_button_text;
				_point_button_text.fontSize = m_failed_font_size;
			}else{
				text.gameObject.SetActive(false);
				UnityEngine.UI.Text title_text = _object_prefab[(int)OBJECT.TITLE_TEXT].GetComponent<UnityEngine.UI.Text>();
				title_text.transform.localPosition = Vector3.zero;
			}
			m_State = STATE.FAILED;
		}
	}

	// Use this for initialization
	void Awake () {
		// The window is initialised and given _interval before every object, and this one too, is
		// deactivated. StartCoroutine needs an active GameObject, so the caller must activate this
		// object before calling OpenWindow.
		_object_prefab[(int)OBJECT.WINDOW].GetComponent<WindowBase>().WindowInitialze();
		_object_prefab[(int)OBJECT.WINDOW].GetComponent<WindowBase>().INTERVAL = _interval;
		for(int i = 0; i < (int)OBJECT.NUM; i++){
			_object_prefab[i].gameObject.SetActive(false);
		}
		m_Animation = false;
		m_ShowFlag = false;
		m_State = STATE.NONE;

		this.gameObject.SetActive(false);
	}
}
