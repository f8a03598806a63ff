/*
 * Drives a loading indicator Image that bobs up and down, fades in, waits, fades out and
 * deactivates itself, and also enforces a timeout. Each Update first moves the object by a cosine
 * offset around the height captured in Awake. It then advances the timer while it is active, and
 * runs AlphaUpdate on the Image color while alpha animation is enabled. Reset must be called to
 * show the indicator again, because the fade-out deactivates the GameObject. Once m_limit seconds
 * pass without Stop, CompleteVideoShow(false) is called on GameManager on every frame until Stop
 * clears m_TimerActive.
 */
using UnityEngine;

public class LoadingMessage : AlphaBase {
	private const float m_limit = 10.0f;
	public float _float_space;

	public float _speed;

	private float m_Timer;

	private float m_Height;

	private bool m_TimerActive;

	private bool m_AlphaActive;


	#region accesser
	public bool ALPHA_ACTIVE{
		set{
			m_AlphaActive = value;
		}
	}
	#endregion

	public void Reset(){
		m_Frame = 0.0f;
		m_Timer = 0.0f;
		m_AlphaFlag = true;
		m_AlphaActive = true;
		m_Color = common.Value.clear_color;
		GetComponent<UnityEngine.UI.Image>().color = m_Color;
		m_WaitFrame = 0.0f;
		this.transform.localPosition = new Vector3(0.0f,m_Height,0.0f);
		m_TimerActive = true;
		this.gameObject.SetActive(true);
	}

	public void Stop(){
		m_TimerActive = false;
	}
	// Use this for initialization
	void Awake () {
		m_Color = common.Value.clear_color;
		GetComponent<UnityEngine.UI.Image>().color = m_Color;
		m_AlphaActive = true;
		m_Height = this.transform.localPosition.y;
		AlphaInit();
	}

	void Update () {
		FloatUpdate();
		if(m_TimerActive){
			TimerUpdate();
		}
		if(!m_AlphaActive){
			return;
		}
		m_Color = GetComponent<UnityEngine.UI.Image>().color;
		AlphaUpdate();
		GetComponent<UnityEngine.UI.Image>().color = m_Color;
	}

	/// <summary>
	/// The fade-in raises alpha toward 1 over _fade_in_intertval. It then switches to fade-out and
	/// clears m_AlphaActive, so Update skips this method until ALPHA_ACTIVE or Reset sets it again.
	/// The fade-out first waits _fade_wait_interval, then lowers alpha toward 0 and deactivates the
	/// object, ready for the next fade-in.
	/// </summary>
	public override void AlphaUpdate(){
		UnityEngine.Color color = m_Color;
		float start = color.a;
		float interval = 0.0f;

		if(m_WaitFrame < _fade_wait_interval && !m_AlphaFlag){
			m_WaitFrame += Time.deltaTime;
			return;
		}
		if(m_AlphaFlag){
			interval = _fade_in_intertval;
			if(m_Frame < interval){
				m_Frame += Time.deltaTime;
				// start is re-read from the Image every frame while t keeps growing, so the curve
				// eases toward the target rather than moving linearly.
				color.a = Mathf.Lerp(start,1.0f,m_Frame/interval);
			}else{
				m_Frame = 0.0f;
				m_AlphaActive = false;
				m_AlphaFlag = false;
			}
		}else{
			interval = _fade_out_interval;
			if(m_Frame < interval){
				m_Frame += Time.deltaTime;
				color.a = Mathf.Lerp(start,0.0f,m_Frame/interval);
			}else{
				m_Frame = 0.0f;
				m_WaitFrame = 0.0f;
				m_AlphaFlag = true;
				this.gameObject.SetActive(false);
			}
		}
		m_Color = color;
	}

	private void FloatUpdate(){
		// The offset swings between plus and minus _float_space around m_Height. Cos takes
		// radians, so one full bob lasts 2π/_speed seconds; for example, _speed 3.14 gives a
		// 2-second bob.
		float space = m_Height + _float_space*Mathf.Cos(Time.time*_speed);
		this.transform.localPosition = new Vector3(0.0f,space,0.0f);
	}

	private void TimerUpdate(){
		if(m_Timer < m_limit){
			m_Timer += Time.deltaTime;
		}else{
			SingletonBase<GameManager>.instance.CompleteVideoShow(false);
		}
	}
}
