/*
 * Controls one stamina icon, made of a background Image on this object and a child Image that is
 * shown while the slot is full. StartAnimation empties the slot with a shrink, a pop and a
 * fade-out, then sets MainScene.m_GameState to RESET. RecoveryAnimation fills the slot with a pop
 * and a fade-in, then settles the scale back to 1. The two coroutines share m_Frame and wait on
 * each other's flags, m_DecAnimationFlag and m_RecoveryAnimationFlag, before they start scaling.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Vital : RectTransformBase  {

	/// <summary>
	/// _max_scale[0] is subtracted from one during the shrink, so (0.2,0.2,0) ends at scale
	/// (0.8,0.8,1). Only the x of _max_scale[1] is used, as the peak scale of the child during the
	/// pop.
	/// </summary>
	public Vector3[] _max_scale = new Vector3[2] {new Vector3(0.0f, 0.0f, 0.0f),new Vector3(0.0f, 0.0f, 0.0f)};

	/// <summary>
	/// Durations in seconds: [0] for the shrink or settle step, and [1] for the pop-and-fade step.
	/// </summary>
	public float[] _scale_frame = new float[2];

	public GameObject _vital_image;

	private float m_Frame;

	private Image m_Image;

	private bool m_RecoveryAnimationFlag;

	private bool m_DecAnimationFlag;

	private bool m_AnimationFlag;

	private bool m_Active;

	#region accesser

	public bool ACTIVE{
		get{
			return m_Active;
		}
	}

	public bool ANIMATION{
		get{
			return m_AnimationFlag;
		}
		set{
			m_AnimationFlag = value;
		}
	}
	public bool RECOVERY_ANIMATION{
		set{
			m_RecoveryAnimationFlag = value;
		}
	}
	#endregion
	public void SetColor(Color color){
		GetComponent<Image>().color = color;
		if(m_Active){
			m_Image.color = color;
		}
	}

	public void Reset(Color color){
		GetComponent<Image>().color = color;
		m_AnimationFlag = false;
		if(m_Active){
			m_Image.color = color;
		}else{
			m_Image.color = common.Value.clear_color;
		}
		m_RecoveryAnimationFlag = false;
		m_Image.gameObject.SetActive(m_Active);

	}

	public void SetVital(bool flag){
		if(flag){
			m_Image.gameObject.SetActive(flag);
			// Recovery plays only when ANIMATION is enabled and no emptying animation is running.
			// Otherwise the child is simply switched on. The two-argument overload below also
			// requires effect_play.
			if(m_AnimationFlag && !m_DecAnimationFlag){
				StartCoroutine("RecoveryAnimation");
			}
		}else{
			// Emptying without animation only clears the child's color and leaves its GameObject
			// active.
			m_Image.color = common.Value.clear_color;
		}
		m_Active = flag;
	}

	public void SetVital(bool flag,bool effect_play){
		if(flag){
			m_Image.gameObject.SetActive(flag);
			if(m_AnimationFlag && !m_DecAnimationFlag && effect_play){
				StartCoroutine("RecoveryAnimation");
			}
		}else{
			m_Image.color = common.Value.clear_color;
		}
		m_Active = flag;
	}

	public bool StartAnimation(){
		bool flag = false; 
		m_Active = false;
		StartCoroutine(Animation());
		flag = true;
		return flag;
	}

	private IEnumerator Animation(){
		m_DecAnimationFlag = true;
		// Waits for any running recovery, so the two coroutines do not write localScale and
		// m_Frame at the same time.
		while(m_RecoveryAnimationFlag){
			yield return null;
		}
		m_Frame = 0.0f;
		while(m_Frame < _scale_frame[0]){
			m_Frame += Time.deltaTime;
			m_Image.rectTransform.localScale = Vector3.one - _max_scale[0]*Mathf.Lerp(0.0f,1.0f,m_Frame/_scale_frame[0]);
			m_Rect.localScale = Vector3.one - _max_scale[0]*Mathf.Lerp(0.0f,1.0f,m_Frame/_scale_frame[0]);
			yield return null;
		}
		m_Frame = 0.0f;
		UnityEngine.Color color = GetComponent<Image>().color;
		float factor = 0.0f;
		while(m_Frame < _scale_frame[1]){
			m_Frame += Time.deltaTime;
			// The child pops up to _max_scale[1].x while this icon grows from 0 back to 1 and the
			// child's alpha falls from 1 to 0. Both z scales are set to 0 during this step.
			factor = Mathf.Lerp(0.0f, _max_scale[1].x, m_Frame/_scale_frame[1]);
			m_Image.rectTransform.localScale = new Vector3(factor, factor, 0.0f);
			factor = Mathf.Lerp(0.0f, 1.0f, m_Frame/_scale_frame[1]);
			m_Rect.localScale = new Vector3(factor, factor, 0.0f);
			color.a = Mathf.Lerp(1.0f, 0.0f, m_Frame/_scale_frame[1]);
			m_Image.color = color;
			yield return null;
		}
		m_Rect.localScale = Vector3.one;
		m_Image.rectTransform.localScale = Vector3.one;
		m_Active = false;
		m_DecAnimationFlag = false;
		MainScene.m_GameState = MainScene.GAME_STATE.RESET;
		m_Image.gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays the sound and raises m_RecoveryAnimationFlag before waiting out any emptying
	/// animation, so an Animation started in the meantime waits for this one to finish.
	/// </summary>
	public IEnumerator RecoveryAnimation(){
		if(SingletonBase<GameManager>.instance.GetRuleFlag(GameManager.eRULE.SE_PLAY)){
			Core.Base.MonoSingleton<Core.Sound.SoundManager>.instance.PlaySE(Core.Sound.SoundTable.eSE.RecoveryVital);
		}
		m_RecoveryAnimationFlag = true;
		m_Frame = 0.0f;
		UnityEngine.Color color = GetComponent<Image>().color;
		float factor = 0.0f;
		while(m_DecAnimationFlag){
			yield return null;
		}
		while(m_Frame < _scale_frame[1]){
			m_Frame += Time.deltaTime;
			factor = Mathf.Lerp(0.0f, _max_scale[1].x, m_Frame/_scale_frame[1]);
			m_Image.rectTransform.localScale = new Vector3(factor, factor, 0.0f);
			factor = Mathf.Lerp(0.0f, 1.0f, m_Frame/_scale_frame[1]);
			m_Rect.localScale = new Vector3(factor, factor, 0.0f);
			color.a = Mathf.Lerp(0.0f, 1.0f, m_Frame/_scale_frame[1]);
			m_Image.color = color;
			yield return null;
		}
		m_Frame = 0.0f;
		// Settles from the scale the pop reached, close to _max_scale[1].x, back to 1 over
		// _scale_frame[0]; for example, from 1.3 down to 1.
		float size = m_Image.rectTransform.localScale.x;
		float start = size;
		while(m_Frame < _scale_frame[0]){
			m_Frame += Time.deltaTime;
			size = Mathf.Lerp(start,1.0f,m_Frame/_scale_frame[0]);
			m_Image.rectTransform.localScale = new Vector3(size,size,size);
			m_Rect.localScale = new Vector3(size,size,size);
			yield return null;
		}
		m_RecoveryAnimationFlag = false;
	}

	private void Awake() {
		Initialize();
		m_Frame = 0.0f;
		m_RecoveryAnimationFlag = false;
		m_DecAnimationFlag = false;
		m_Active = true;
		m_AnimationFlag = false;
		// m_Active starts true, so a Reset before any SetVital shows the child in the given color.
		m_Image = _vital_image.GetComponent<Image>();
	}
}
