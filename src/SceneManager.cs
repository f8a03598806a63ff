/*
 * Switches between scene roots, each a GameObject tagged SceneBase that holds a SceneBase
 * component, and keeps a back stack for returning to earlier screens. A change first runs a
 * transition through ChangeSceneManager. NowScene_Remove then takes the current scene through its
 * removal or stack-in action and either destroys it or pushes it onto m_SceneStack. Only after
 * that does changeScene find or additively load the next scene. Each scene action runs through
 * StartCoroutineAsync, and its task is polled every frame with UniRx until Done before the scene
 * state advances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using CielaSpike;

/// <summary>
/// シーンを管理するクラス
/// </summary>
public class SceneManager : Core.Base.CachedMonoSingleton<SceneManager>
{
	/// <summary>
	/// 画面スタック用シーンクラス
	/// </summary>
	class StackSceneClass
	{
		/// <summary>
		/// The transition type is stored with the scene so that ChangePrevScene replays the same
		/// effect when returning to it.
		/// </summary>
		public SceneBase					sceneBase;
		public Core.Scene.ChangeSceneManager.eChangeType	sceneEffect;

		public StackSceneClass( SceneBase scene , Core.Scene.ChangeSceneManager.eChangeType effect ){
			sceneBase = scene;
			sceneEffect = effect;
		}
	};

	//いまいるシーン
	private SceneBase NowScene = null;
	//起動したか
	private bool isAwake = false;
	//スタックしてるシーン（戻るキー用）
	private Stack<StackSceneClass> m_SceneStack = new Stack<StackSceneClass>();

	/// <summary>
	/// Whatever is assigned here is replaced in OnInitialize by the child named Black under the UI
	/// scene object.
	/// </summary>
	[SerializeField]
	private GameObject m_SceneBlack = null;
	public GameObject	SceneBlack { get{ return m_SceneBlack; } }

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void OnInitialize()
	{
		//シーン切り替え用ブラックシーン
		m_SceneBlack = AppManager.instance.UI.Scene.transform.FindChild( "Black" ).gameObject;
		m_SceneBlack.SetActive(false);
	}


	//シーン変更(string)
	public void ChangeScene( string sceneName , Core.Scene.ChangeSceneManager.eChangeType type , bool autoFade = true , bool Stack = false )
	{
		// Order matters: the transition runs first, its callback removes the current scene, and
		// the next scene loads only after removal completes. Stack true keeps the current scene
		// for ChangePrevScene; autoFade false leaves the closing fade to EndScreenEffect.
		Core.Scene.ChangeSceneManager.instance.ChangeScene( type , () =>
		{	
			NowScene_Remove( Stack , false , type , () => 
			{
				StartCoroutine( changeScene( sceneName , autoFade , Stack ) );           
			});
		});
	}
	//シーン変更(eScene)
	public void ChangeScene( SceneList.eScene eScene , Core.Scene.ChangeSceneManager.eChangeType type , bool autoFade = true , bool Stack = false )
	{
		Core.Scene.ChangeSceneManager.instance.ChangeScene( type , () =>
		{	
			NowScene_Remove( Stack , false ,  type , () => 
			{
				// The name is the file name without folder or extension, e.g.
				// Assets/Scenes/Title.unity gives Title, which must match the root GameObject
				// name.
				string sceneName = System.IO.Path.GetFileNameWithoutExtension( SceneList.GetScenePath( eScene ) );
				StartCoroutine( changeScene( sceneName , autoFade , Stack ) );           
			});
		});
	}

	/// <summary>
	/// シーン転送する
	/// </summary>
	/// <param name="name">シーン名</param>
	/// <returns></returns>
	IEnumerator changeScene( string name , bool autoFade , bool stack )
	{
		//カメラの描画やめる
		AppManager.instance.MainCamera.enabled = false;

		//シーンに該当するオブジェクトを検索
		GameObject sceneObj = null;
		// An already loaded root is reused when its GameObject name equals the requested name and
		// it is not the current scene.
		GameObject[] getScene = GameObject.FindGameObjectsWithTag( "SceneBase" );
		for( int i=0;i<getScene.Length;i++ ){
			//シーンベースを見つける
			SceneBase sb = getScene[i].GetComponent<SceneBase>(); 

			if( NowScene != sb && getScene[i].name == name ){
				sceneObj = getScene[i]; break;
			}
		}

		//シーンは見つからない
		if( sceneObj == null ){
			//シーン開く
			m_SceneBlack.SetActive(true);
			yield return 0;
			yield return Application.LoadLevelAdditiveAsync( name );

			//シーンに該当するオブジェクトを検索
			GameObject[] objects = GameObject.FindGameObjectsWithTag( "SceneBase" );
			for( int i=0;i<objects.Length;i++ ){
				//シーンベースを見つける
				SceneBase sb = objects[i].GetComponent<SceneBase>(); 

				if( NowScene != sb && objects[i].name == name ){
					sceneObj = objects[i]; break;
				}
			}
		}

		// Fails if no SceneBase-tagged root with the requested name exists, either among the
		// loaded objects or in the newly loaded scene.
		DebugCommon.ASSERT(sceneObj != null);

		//シーンベースから取得
		SceneBase scenebase = sceneObj.GetComponent<SceneBase>(); 
		NowScene = scenebase;
		// The scene stays inactive while Wait_Action runs and is shown only after its task reports
		// Done.
		NowScene.SetActive( false );
		yield return 0;

		//シーン初めの動作開始
		NowScene.m_SceneState.SetState( SceneBase.eSceneState.Wait );

		//処理が終わるまでスキップ
		Task task;
		StartCoroutineAsync( NowScene.Wait_Action() , out task );

		//処理が終わるまで待機
		Observable.EveryUpdate()
			.Where(_ => task.State == TaskState.Done )
			.Take(1)
			.Subscribe( 
			__ => 
		{
			NowScene.SetActive( true );
			// A stacked start runs UpdateStart_Action and StackOut_Action and sets the Update
			// state directly, while a normal start calls EndAwake and advances with NextState.
			if( stack ){
				//画面スタックで起動もできる
				NowScene.UpdateStart_Action();

				//スタックアウト演出
				StartCoroutineAsync( NowScene.StackOut_Action() , out task );
				//演出が終わるまで待機
				Observable.EveryUpdate()
				.Where(_ => task.State == TaskState.Done )
				.Take(1)
				.Subscribe( 
				_ => 
				{
					//カメラ調整
					AppManager.instance.MainScalableCamera.SetMainCameraScale( 
							NowScene.GameMainSize_W , NowScene.GameMainSize_H );

					//シーンブラック用カメラオフ
					m_SceneBlack.SetActive( false );

					//更新開始
					NowScene.m_SceneState.SetState( SceneBase.eSceneState.Update );
			
					if( autoFade ){
						Core.Scene.ChangeSceneManager.instance.StartFadeIn();
					}
				});

			}else{
				//カメラ調整
				AppManager.instance.MainScalableCamera.SetMainCameraScale( 
						NowScene.GameMainSize_W , NowScene.GameMainSize_H );

				//シーンブラック用カメラオフ
				m_SceneBlack.SetActive( false );

				//終了処理
				NowScene.EndAwake();

				//更新開始
				NowScene.m_SceneState.NextState();
		
				if( autoFade ){
					Core.Scene.ChangeSceneManager.instance.StartFadeIn();
				}
			}
		});

		
	}

	/// <summary>
	/// 前画面に戻る
	/// </summary>
	public void ChangePrevScene()
	{
		//該当シーンがない
		if( m_SceneStack.Count <= 0 || Core.Scene.ChangeSceneManager.instance.IsUse == true ){ return; }

		// Nothing happens while the stack is empty or a transition is in use; otherwise the
		// previous entry is popped before its transition starts.
		StackSceneClass oldScene = m_SceneStack.Pop();
		Core.Scene.ChangeSceneManager.instance.ChangeScene( oldScene.sceneEffect , () =>
		{	
			//現在シーンの消去
			NowScene_Remove( true , true , oldScene.sceneEffect , () => 
			{
				//シーン入れ替え
				NowScene = oldScene.sceneBase;

				//カメラ調整
				AppManager.instance.MainScalableCamera.SetMainCameraScale( 
						NowScene.GameMainSize_W , NowScene.GameMainSize_H );

				//シーン戻し
				NowScene.SetActive( true );
				// The restored scene is already loaded, so Wait_Action is skipped; the scene being
				// left is destroyed rather than stacked, because prev is true.
				NowScene.m_SceneState.SetState( SceneBase.eSceneState.Wait );

				//処理が終わるまで待つ
				Task task;

				//画面スタックで起動もできる
				NowScene.UpdateStart_Action();

				//スタックアウト演出
				StartCoroutineAsync( NowScene.StackOut_Action() , out task );
				//演出が終わるまで待機
				Observable.EveryUpdate()
				.Where(_ => task.State == TaskState.Done )
				.Take(1)
				.Subscribe( 
				__ => 
				{
					//カメラ調整
					AppManager.instance.MainScalableCamera.SetMainCameraScale( 
							NowScene.GameMainSize_W , NowScene.GameMainSize_H );

					//シーンブラック用カメラオフ
					m_SceneBlack.SetActive( false );

					//更新開始
					NowScene.m_SceneState.SetState( SceneBase.eSceneState.Update );
			
					//演出停止
					Core.Scene.ChangeSceneManager.instance.StartFadeIn();
				});
			});
		});
	}

	//今のシーンを削除
	private void NowScene_Remove( bool stack , bool prev , Core.Scene.ChangeSceneManager.eChangeType type , System.Action act )
	{
		//シーンが無かったら終了
		if( NowScene == null ){
			// With no current scene, the callback runs at once, within this call.
			act();
			return ;
		}
	
		//破棄するやつ
		CompositeDisposable eventResources = new CompositeDisposable();
		
		//過去のオブジェクトの処理を行う
		Observable.EveryUpdate()
			.Take(1)
			.Subscribe( x => 
				{
					NowScene.isStack = stack;
					NowScene.m_SceneState.SetState( SceneBase.eSceneState.Removeing );              
				}).AddTo(eventResources);
			
		Task task;
		if( stack ){
			StartCoroutineAsync( NowScene.StackIn_Action() , out task );
		}else{
			StartCoroutineAsync( NowScene.Removeing_Action() , out task );
		}

		//処理が終わるまで待機
		Observable.EveryUpdate()
			.Where(_ => task.State == TaskState.Done )
			.Take(1)
			.Subscribe( 
				__ => 
				{
					NowScene.m_SceneState.NextState();
				});
		
		// Waits for the End state. Then prev destroys the current scene, stack pushes it with the
		// transition type, and a plain change destroys every stacked scene other than the current
		// one, empties the stack and destroys the current scene.
		Observable.EveryUpdate()
			.Where(_ => NowScene.m_SceneState.NowState == SceneBase.eSceneState.End )
			.Take(1)
			.Subscribe( y => 
				{
					//古いシーンを非表示にする
					if( prev ){
						NowScene.SetActive( false );

						//終了時オブジェクト（元画面）削除
						DestroyImmediate( NowScene.gameObject );
						//古いNowScene削除
						NowScene = null;
					}else if( stack ){
						NowScene.SetActive( false );

						//終了時オブジェクトスタック
						m_SceneStack.Push( new StackSceneClass( NowScene , type ) );
						//古いNowScene削除
						NowScene = null;
					}else{
						//スタック破棄
						while( m_SceneStack.Count > 0 )
						{
							StackSceneClass stackObj = m_SceneStack.Pop();
							if( stackObj.sceneBase != null && stackObj.sceneBase != NowScene ){
								DestroyImmediate( stackObj.sceneBase.gameObject );
							}
						}
						m_SceneStack.Clear();

						NowScene.SetActive( false );
						//終了時オブジェクト削除
						DestroyImmediate( NowScene.gameObject );
						//古いNowScene削除
						NowScene = null;
					}

					// The callback runs after NowScene is null, and then the subscriptions held in
					// eventResources are disposed.
					act();
					//内包物破棄
					eventResources.Dispose();
				}).AddTo(eventResources);


	}

	//シーン準備完了
	public void AwakeSetNowScene( SceneBase scene )
	{
		// Returns once isAwake is set, and does nothing if a scene is current or the stack holds
		// one.
		if( isAwake ){ return ; }

		if( NowScene == null && m_SceneStack.Count == 0 ){
			// EndAwake runs before system initialization; the scene becomes current only inside
			// the callback given to SystemInitialize.
			scene.EndAwake();

			//各システムの起動
			AppManager.instance.SystemInitialize( () => 
			{					
					//システム初期化終わったら空気読んで画面を起動させる画面
					if( !Core.Scene.ChangeSceneManager.instance.IsUse ){
					// If no transition is in use, the startup fade-in wraps the scene start;
					// otherwise the same steps run directly below.
					Core.Scene.ChangeSceneManager.instance.ChangeScene( Core.Scene.ChangeSceneManager.eChangeType.AwakeFadeIn , () => 
						{
							isAwake = true;

							//シーン初めの動作開始
							NowScene = scene;
							//カメラ調整
							AppManager.instance.MainScalableCamera.SetMainCameraScale( 
									NowScene.GameMainSize_W , NowScene.GameMainSize_H );
							NowScene.m_SceneState.SetState( SceneBase.eSceneState.Wait );
						
							//処理が終わるまで待つ
							Task task;
							StartCoroutineAsync( NowScene.Wait_Action() , out task );

							// Unlike changeScene, the scene is activated right after Wait_Action
							// starts rather than after it finishes.
							scene.SetActive( true );

							Observable.EveryUpdate()
							.Where(_ => task.State == TaskState.Done )
							.Take(1)
							.Subscribe( 
							__ => 
							{
								NowScene.m_SceneState.NextState();
								Core.Scene.ChangeSceneManager.instance.StartFadeIn();
							});
					});
				
					}else{
						isAwake = true;

						//シーン初めの動作開始
						NowScene = scene;
						//カメラ調整
						AppManager.instance.MainScalableCamera.SetMainCameraScale( 
								NowScene.GameMainSize_W , NowScene.GameMainSize_H );
					NowScene.m_SceneState.SetState( SceneBase.eSceneState.Wait );
				
					//処理が終わるまで待つ
					Task task;
						StartCoroutineAsync( NowScene.Wait_Action() , out task );

					scene.SetActive( true );

					Observable.EveryUpdate()
					.Where(_ => task.State == TaskState.Done )
					.Take(1)
					.Subscribe( 
					__ => 
					{
						NowScene.m_SceneState.NextState();
						Core.Scene.ChangeSceneManager.instance.StartFadeIn();
					});
					}

			});
		}
	}


	//現在の画面シーンを返す
	public SceneBase getNowScene(){
		return NowScene;
	}

	//エフェクト終了
	public void EndScreenEffect(){
		// Starts the closing fade that ChangeScene skips when autoFade is false.
		Core.Scene.ChangeSceneManager.instance.StartFadeIn();
	}

	//NowSceneがIdで指定されたシーンのものかを判定
	public bool NowSceneExists( SceneList.eScene sceneId )
	{
		string nowScenePath = SceneList.GetScenePath( sceneId );

		int lastSlash = nowScenePath.LastIndexOf("/");
		string fileName = nowScenePath;
		if( lastSlash != -1 ){
		fileName = nowScenePath.Substring( lastSlash ).Replace( "/" , string.Empty );
		} 

	    // False when there is no current scene.
	    if( NowScene != null && NowScene.mSceneName == fileName )
	    {
		    return true;
	    }

	    return false;
	}

}
