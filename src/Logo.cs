/*
 * Logo scene that starts system initialization on the Unity thread, then fades to the title scene.
 * The change happens once a 2-second timer has run out and the initialization callback has
 * reported completion. The leave action and application quit both save GameManager's data.
 */
using UnityEngine;
using CielaSpike;

public class Logo : SceneBase
{
	private Timer GotoTimer = new Timer( 2.0f );
	private bool	SystemInit;
	private bool m_SceneEnd;

	public override string mSceneName { get { return "00_Logo"; } }

	/// <summary>
	/// 待機
	/// </summary>
	public override System.Collections.IEnumerator Wait_Action()
	{
		// Runs SceneInitialize on Unity's main thread, then returns to the background thread.
		yield return Ninja.JumpToUnity;

		SceneInitialize();
		yield return Ninja.JumpBack;

		yield return 0;
	}

	public override void UpdateStart_Action()
	{
		GameManager.instance.SetCanvasSize ();
	}

	/// <summary>
	/// シーン初期化
	/// </summary>
	void SceneInitialize()
	{
		m_SceneEnd = false;

		AppManager.instance.SystemInitialize( () =>
     	{
        	SystemInit = true;
    	});
	}

	public override void Update_Action()
	{
		GotoTimer.Update( Time.deltaTime );
		// Once both conditions hold, a coroutine is started every frame; m_SceneEnd lets only the
		// first one change scene.
		if( GotoTimer.IsEnd() && SystemInit ){

			//シーンを移行
			StartCoroutine (ChangeLogoScene ());
		}
	}

	System.Collections.IEnumerator ChangeLogoScene(){
		yield return null;

		if (!m_SceneEnd) {
			// Both branches make the same fade change to the title scene, so IsInit does not alter
			// the outcome.
			if( !DataStorage.instance.IsInit )
			{
				SceneManager.instance.ChangeScene( SceneList.eScene._Title, Core.Scene.ChangeSceneManager.eChangeType.Fade , true , false );
			}
			else
			{
				SceneManager.instance.ChangeScene( SceneList.eScene._Title, Core.Scene.ChangeSceneManager.eChangeType.Fade , true , false );
			}

			m_SceneEnd = true;
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override System.Collections.IEnumerator Removeing_Action()
	{
		yield return Ninja.JumpToUnity;
		GameManager.instance.SaveDataFile ();
		yield return Ninja.JumpBack;

		yield return 0;
	}

	public override float GameMainSize_W
	{
		get {
			return 0.01f;
		}
	}

	public override float GameMainSize_H
	{
		get {
			return 0.01f;
		}
	}

	void OnApplicationQuit ()
	{
		GameManager.instance.SaveDataFile ();
	}
}
