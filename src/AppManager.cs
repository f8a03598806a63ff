/*
 * Keeps one persistent application object that owns the UI roots, the main camera and the system
 * save data. OnInitialize finds the UI roots, records the screen size and calls SystemInitialize.
 * That call runs SystemLoad as an async task, then fires every queued completion callback when the
 * task is done; callers arriving after that get their callback at once. SetResolution scales the
 * render size from the recorded screen size.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using CielaSpike;
using UniRx;

public class AppManager : Core.Base.CachedMonoSingleton<AppManager>
{
	public const bool debug = true;
	public AppUI UI = new AppUI();

	public const float _SCREEN_WIDTH = 640;
	public const float _SCREEN_HEIGHT = 1136;

	/// <summary>
	/// Overwritten with Screen.width/height in OnInitialize. SetResolution always scales from these
	/// recorded values, so repeated calls do not shrink the resolution again.
	/// </summary>
	private float DeviceWidth = _SCREEN_WIDTH;
	private float DeviceHeight = _SCREEN_HEIGHT;

	private Camera m_mainCamera;

	private bool IsSystemAwake;

	public SystemSaveDataCtrl systemCtrl = new SystemSaveDataCtrl();
	private ScalableCamera mScalableCamera;
	public ScalableCamera MainScalableCamera {
		get{ 
			if (mScalableCamera == null) {
				mScalableCamera = this.MainCamera.GetComponent<ScalableCamera> ();
			}
			return mScalableCamera;
		}
	}
	public Camera MainCamera{
		get{
			if (m_mainCamera == null) {
				m_mainCamera = cachedTransform.FindChild ("Main Camera").GetComponent<Camera> ();
			}
			DebugCommon.ASSERT (m_mainCamera != null, "Main Camera not found");
			return m_mainCamera;
		}
	}


	/// <summary>
	/// Starts as an empty lambda, so invoking it is never a null call even when nothing was queued.
	/// </summary>
	private System.Action SystemInitializeEndAction = (() => {});
	protected override void OnInitialize(){
		UI.App = cachedTransform.FindChild ("UI/App").GetComponent<RectTransform> ();
		UI.System = cachedTransform.FindChild ("UI/System").GetComponent<RectTransform> ();
		UI.Scene = cachedTransform.FindChild ("UI/Scene").GetComponent<RectTransform> ();

		DeviceWidth  = Screen.width;
		DeviceHeight = Screen.height;

		SystemInitialize (null);
		DontDestroyOnLoad (gameObject);
	}
	protected override void OnFinalize () {
	}

	private bool IsSystemInit = false;
	public void SystemInitialize(System.Action onCreateAction){

		if (IsSystemAwake == true) {
			if (onCreateAction != null) {
				onCreateAction.Invoke ();
			}
			return;
		}

		// Each queued action removes itself after running, so a callback fires once. Removing it
		// mid-invocation does not skip the other actions of that call, because delegate lists are
		// immutable.
		if (onCreateAction != null) {
			System.Action addAction = null;
			addAction = (() => {
				onCreateAction();
				this.SystemInitializeEndAction -= addAction;
			});
            this.SystemInitializeEndAction += addAction;
        }

        // システムの初期化開始
        if (IsSystemInit == false)
        {
            Debug.Log("[SystemInit] Start");
            // While a load runs, further calls only queue their callback, so SystemLoad starts
            // once.
            IsSystemInit = true;
            Task asyncTask = null;

            // システム用ロード
            this.StartCoroutineAsync(SystemLoad(), out asyncTask);

            // ロード完了判定
            Observable.EveryUpdate()
                .Where(_ => asyncTask.State == TaskState.Done)
                .Take(1)
                .Subscribe(__ =>
            {
                Debug.Log("[SystemInit] End");
                // The flags are updated before the callbacks are invoked, so a callback that calls
                // SystemInitialize again gets its action run immediately.
                IsSystemInit = false;
                IsSystemAwake = true;
                this.SystemInitializeEndAction();
            });
        }
        
	}

	/// <summary>
	/// ゲームアプリ初期化.
	/// </summary>
	private IEnumerator SystemLoad(){
		// Unity API calls must run on the main thread; JumpToUnity moves there, and JumpBack
		// returns to the background thread.
		yield return Ninja.JumpToUnity;
		systemCtrl.Load ();

		if (systemCtrl.systemData.HideNavigation) {
			HideAndroidButtons.instance.HideNavigationBar ();
		}

		SetResolution ();
		yield return Ninja.JumpBack;
	}
	public void ClearSystemUI(){
		// Walks backwards because DestroyImmediate removes each child at once, shifting later
		// indexes.
		for (int i = UI.System.childCount - 1; i >= 0; i--) {
			DestroyImmediate (UI.System.GetChild (i).gameObject);
		}
	}
	public void ClearAppUI(){
		for (int i = UI.App.childCount - 1; i >= 0; i--) {
			DestroyImmediate (UI.App.GetChild (i).gameObject);
		}
	}

	public void SetResolution(){
		systemCtrl.Load ();
		float targetHeight = systemCtrl.GetGraphicQuality ();
       	// Capped at 1, so resolution is only reduced. For example, a 1080x1920 screen with target
       	// 1280 gives 720x1280, while target 2400 keeps 1080x1920.
       	float scaleRatio = targetHeight/DeviceHeight;
		if (scaleRatio > 1.0f) {
			scaleRatio = 1.0f;
		}
		int width  = (int)(DeviceWidth  * scaleRatio);
		int height = (int)(DeviceHeight * scaleRatio);
		Screen.SetResolution (width, height, true, 15);
	}
	public void ResetApplication(){
		Application.LoadLevel (0);
	}
}


public class AppUI {
	/// <summary>
	/// アプリのSystemUIコンポーネント取得.
	/// </summary>
	/// <value>The system.</value>
	public RectTransform System { get; set; }
	/// <summary>
	/// アプリのGameUIコンポーネント取得.
	/// </summary>
	/// <value>The game.</value>
	public RectTransform App  { get; set; }
	/// <summary>
	/// シーンのUIコンポーネント取得.
	/// </summary>
	/// <value>The scene.</value>
	public RectTransform Scene  { get; set; }
}
