/*
 * Base for a scene made of "UI" and "GameMain" children, which subclasses complete with the
 * abstract actions and sizes. Awake zeroes both children, hides them and registers the scene with
 * SceneManager. Update then drives m_SceneState, calling UpdateStart_Action once before advancing
 * and Update_Action every frame after that. StackOut_Action and StackIn_Action use iTween on the
 * Unity thread to slide both children in from the left or out to it, then wait on a background
 * thread until a timer clears their loop flag. ExecuteInEditMode makes Awake and Update run in the
 * editor as well.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public abstract class SceneBase : MonoBehaviour
{
    #region ####################################################################################### Default
    public enum eSceneState
    {
        Loading,
		Wait,
        UpdateStart,
        Update,
		Removeing,
        End
    }

    public const float _DEFAULT_UI_POS_X = 0.0f;
    public const float _DEFAULT_UI_POS_Y = 0.0f;
    public const float _DEFAULT_GAMEMAIN_POS_X = _DEFAULT_UI_POS_X;
    public const float _DEFAULT_GAMEMAIN_POS_Y = _DEFAULT_UI_POS_Y;
	public const float _DEFAULT_STACK_TIME_ = 0.1f;

    [HideInInspector]
    public State<eSceneState> m_SceneState = new State<eSceneState>();
	
	abstract public string mSceneName{ get; }

    public abstract float GameMainSize_W{ get; }
    public abstract float GameMainSize_H{ get; }


    Transform   m_UITransform = null;
    RectTransform m_UICanvasTransform = null;
    Transform   m_GameMainTransform = null;

	public bool isStack{get; set;}
    void Awake()
    {
        #region Size 설정//위치를 초기화 (위치를 좌표0으로 %완성
        UI.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        GameMain.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        #endregion

        SetActive(false);


        // SceneManager에 자신을 등록시킴
        SceneManager.instance.AwakeSetNowScene(this);

		isStack = false;
    }

    public void EndAwake()
    {
        #region Size 설정//위치를 초기화 ( % 사용시 w,h를 사용하기 위해선
        gameObject.transform.position = new Vector3(0, 0, 0); //카메라를 초기화
        #endregion
    }

    #endregion
    #region ####################################################################################### Update
    void Update()
    {
        // Update does work only in UpdateStart and Update; the other states pass through without
        // any action.
        switch (m_SceneState.NowState){
		case eSceneState.Loading :	 break;
		
        case eSceneState.UpdateStart:	
										UpdateStart_Action();
										m_SceneState.NextState();
										// isStack is cleared once the start action has run, as
										// Awake also does.
										isStack = false;
                                        break;

        case eSceneState.Update:        
										Update_Action();
                                        break;
									
        case eSceneState.End :
										break;
        }
    }

    public abstract IEnumerator Wait_Action();
    public abstract void UpdateStart_Action();
    public abstract void Update_Action();
    public abstract IEnumerator Removeing_Action();
    #endregion
    #region ####################################################################################### Stack

    public virtual IEnumerator StackOut_Action(){
		bool loop = true;

		// JumpToUnity moves the scene and tween setup that follows onto the Unity thread.
		yield return CielaSpike.Ninja.JumpToUnity;

		AppManager.instance.MainScalableCamera.SetMainCameraScale( GameMainSize_W , GameMainSize_H );
		// Example: a canvas 720 wide starts UI at x = -1440, and an orthographic size of 5 starts
		// GameMain at x = -20; both then tween to x = 0 over 0.1.
		UI.gameObject.transform.localPosition = new Vector3(-UICanvas.sizeDelta.x *2, 0, 0);
		GameMain.gameObject.transform.localPosition = new Vector3(-AppManager.instance.MainCamera.orthographicSize*4, 0, 0);
		
		yield return 0;
		EndAwake();
		yield return 0;

		SceneManager.instance.SceneBlack.SetActive(false);
		
		//혹시몰라서..
		float time = _DEFAULT_STACK_TIME_ *1;

			iTween.MoveTo(UI.gameObject , iTween.Hash(
			"x" , _DEFAULT_UI_POS_X
			, "islocal" , true 
			, "time"    , time
			, "EaseType"    , iTween.EaseType.easeInOutSine ) );

			iTween.MoveTo(GameMain.gameObject , iTween.Hash(
			"x" , _DEFAULT_GAMEMAIN_POS_X
			, "islocal" , true 
			, "time"    , time
			, "EaseType"    , iTween.EaseType.easeInOutSine ) );

			StartCoroutine(YieldFunction.WaitYieldFunction( time,() =>{
				loop = false;
			}));

		// After JumpBack the coroutine is on a background thread, so this wait spins there until
		// the callback set up above clears loop.
		yield return CielaSpike.Ninja.JumpBack;
		
		do {} while (loop);

		yield return 0;
	}

	public virtual IEnumerator StackIn_Action(){
		bool loop = true;

		yield return CielaSpike.Ninja.JumpToUnity;

		float time = _DEFAULT_STACK_TIME_ *1;
			// Mirror of StackOut_Action: tweens both children to the off-screen left offsets that
			// StackOut_Action starts from.
			iTween.MoveTo(UI.gameObject , iTween.Hash(
			"x"     , -UICanvas.sizeDelta.x *2
			, "islocal" , true 
			, "time"    , time
			, "EaseType"    , iTween.EaseType.easeInOutSine ) );

			iTween.MoveTo(GameMain.gameObject , iTween.Hash(
			"x"     ,-AppManager.instance.MainCamera.orthographicSize*4
			, "islocal" , true 
			, "time"    , time
			, "EaseType"    , iTween.EaseType.easeInOutSine ) );
		
		
			StartCoroutine(YieldFunction.WaitYieldFunction( time,() =>{
				loop = false;
			}));

		yield return CielaSpike.Ninja.JumpBack;

		do {} while (loop);

		yield return 0;
	}
    #endregion

    public Transform UI{
        get {
			// The lookup is cached only when found, so a missing "UI" child is searched for again
			// on each access.
			if(m_UITransform == null){
				m_UITransform = transform.FindChild("UI");
			}
			return m_UITransform;
		}
    }

    public Transform GameMain{
        get {
			if(m_GameMainTransform == null){
				m_GameMainTransform = transform.FindChild("GameMain");
			}
			return m_GameMainTransform;
		}
    }

    public RectTransform UICanvas{
        get {
			if(m_UICanvasTransform == null){
				// Needs a "Canvas" child with a RectTransform under UI.
				m_UICanvasTransform = UI.FindChild("Canvas").GetComponent<RectTransform>();
			}
			return m_UICanvasTransform;
		}
    }

    public void SetActive( bool active ){
        UI.gameObject.SetActive(active);
        GameMain.gameObject.SetActive(active);
    }
}
