/*
 * Drives the secret-code entry window. OpenWindow shows the code window and backing image,
 * CheckCode validates the typed code through GameManager and shows a result message, and
 * CloseWindow scales both windows away. An accepted code sets GameManager's SERCRET flag, closes
 * automatically after a delay and saves. While SERCRET is set, each close fades this button out,
 * reports to the option window and destroys the button's parent object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Core.Base;
using Core.Sound;

public class CodeButton : IgnoreTouch {

	public OptionWindow _option_window;

	public CodeWindow _code_window;

	public ShowCodeWindow _show_window;

	public InputField _code_input;

	public Image _surface_image;

	public Text _button_text;

	/// <summary>
	/// Set by OpenWindow and cleared at the end of CloseWindow; it decides whether a close also
	/// resets OPEN.
	/// </summary>
	private bool m_OptionWindowFlag;

	/// <summary>
	/// ウィンドウを開いたかどうか
	/// </summary>
	private bool	m_OpenFlag;

	private Transform m_ParentsTransform;

	/// <summary>
	/// Used as seconds by WaitForSeconds, so the success window closes 3 seconds after it appears.
	/// </summary>
	private const float m_close_wait_frame	= 3;

	private const int	m_code_lenght		= 16;

	/// <summary>
	/// Length in seconds of the button fade in DestroyThisObject.
	/// </summary>
	private const float m_interval			= 0.4f;

	private bool	m_Touch;

	/// <summary>
	/// Elapsed fade time, reset only in Awake, so the fade runs its full length once per instance.
	/// </summary>
	private float m_Frame;

	private readonly string m_success_message = "入力成功!!\nシークレットセリフが\n解放されました";

	private readonly string m_failed_message = "入力失敗\n入力されたコードが\n正しくありません";

	public Transform PARENTS{
		set{ m_ParentsTransform = value; }
	}

	public bool OPEN{
		get{ return m_OpenFlag; }
	}

	public void OpenWindow()
	{
		_code_window.gameObject.SetActive (true);
		_surface_image.gameObject.SetActive (true);

		m_TouchFlag = false;

		if (SingletonBase<GameManager>.instance.GetRuleFlag (GameManager.eRULE.SE_PLAY)) {
			MonoSingleton<SoundManager>.instance.PlaySE (SoundTable.eSE.OptionTouch);
		}

		//タッチフラグを初期化
		m_Touch = true;

		//キーボードのタッチフラグを初期化
		_code_input.GetComponent<IgnoreTouch>().TOUCH = true;
		_code_input.text = string.Empty;

		StartCoroutine (_code_window.Scaling (true));

		m_OpenFlag = true;

		m_OptionWindowFlag = true;
	}

	public void CloseWindow()
	{
		//一度しか実行できないようにチェック
		if (!m_Touch) {
			return;
		}

		//キーボードのタッチを禁止
		_code_input.GetComponent<IgnoreTouch> ().TOUCH = true;

		//タッチフラグをたてる
		m_TouchFlag = true;

		if (m_OptionWindowFlag) {
			m_OpenFlag = false;
		}

		m_Touch = false;

		if (SingletonBase<GameManager>.instance.GetRuleFlag (GameManager.eRULE.SE_PLAY)) {
			MonoSingleton<SoundManager>.instance.PlaySE (SoundTable.eSE.Cancel);
		}

		StartCoroutine (_show_window.Scaling (false));
		StartCoroutine (_code_window.Scaling (false));

		_surface_image.gameObject.SetActive (false);

		// Once a code has been accepted, every later close removes the button.
		if (SingletonBase<GameManager>.instance.SERCRET) {
			StartCoroutine (DestroyThisObject ());
		}

		m_OptionWindowFlag = false;
	}

	public void CheckCode()
	{
		string str = _code_input.text;

		bool success = false;

		Debug.Log ("コードの長さチェック : " + str.Length);

		// Only inputs of exactly 16 characters reach GameManager.CheckCode; any other length fails
		// without the call.
		if (str.Length == m_code_lenght) {
			success = SingletonBase<GameManager>.instance.CheckCode (str);
		}

		if (success) {
			SuccessOpenWindow ();
		} else {
			_show_window.SetMessage (m_failed_message);
		}

		_code_input.GetComponent<IgnoreTouch>().TOUCH = false;
		StartCoroutine (_show_window.Scaling (true));
	}

	public void SuccessOpenWindow()
	{
		SingletonBase<GameManager>.instance.SERCRET = true;

		m_OpenFlag = true;

		// Arms the guard for the automatic close, so that a manual close during the wait leaves it
		// nothing to do.
		m_Touch = true;

		_show_window.SetMessage (m_success_message);

		if (SingletonBase<GameManager>.instance.GetRuleFlag (GameManager.eRULE.SE_PLAY)) {
			MonoSingleton<SoundManager>.instance.PlaySE (SoundTable.eSE.RankTop);
		}

		_code_input.GetComponent<IgnoreTouch>().TOUCH = false;
		StartCoroutine (_show_window.Scaling (true));

		StartCoroutine (CloseSuccessWindow ());
	}

	IEnumerator CloseSuccessWindow(){

		// CloseWindow and the save run even if the window was closed by hand during the wait,
		// though the close then does nothing.
		yield return new WaitForSeconds (m_close_wait_frame);

		CloseWindow ();

		SingletonBase<GameManager>.instance.SaveDataFile ();
	}

	IEnumerator DestroyThisObject()
	{
		Color color = GetComponent<Button>().colors.normalColor;
		float alpha = color.a;

		Button b = GetComponent<Button> ();

		while ( m_Frame < m_interval )
		{
			m_Frame += Time.deltaTime;

			// Lerps from the current, already reduced alpha, so the fade compounds. Starting at 1
			// with a frame time of 0.1, t is 0.25 and alpha becomes 0.75. At 0.2 elapsed, t is 0.5
			// and alpha becomes 0.375. It reaches 0 once t hits 1.
			alpha = Mathf.Lerp( alpha, 0, m_Frame / m_interval );

			color.a = alpha;

			_button_text.color = color;
			b.image.color = color;

			yield return null;
		}

		_option_window.SetSercretButton (m_OptionWindowFlag);

		// Destroying the parent also removes this button and its coroutines.
		Destroy (transform.parent.gameObject);
	}

	void Awake()
	{
		m_Frame = 0;

		m_TouchFlag = true;
		m_Touch = false;
		m_OpenFlag = false;

		_surface_image.gameObject.SetActive (false);
	}
}
