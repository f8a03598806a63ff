/*
 * Runs registered initialization coroutines one after another on a background task and exposes
 * combined progress. Init registers SaveData's task, starts SystemInit, and polls each frame until
 * that task is done, then pins progress at 1 and marks the storage initialized. SystemInit invokes
 * each delegate, waits for its task, adds one share of progress and unsubscribes it. A running
 * task reports its own fraction through SetInitParcent, which InitPar folds into the total.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Core.Base;
using CielaSpike;
using UniRx;

/// <summary>
/// データストレージのアクセサ.
/// </summary>
public class DataStorage : CachedMonoSingleton<DataStorage>
{
	// 初期化済みかどうかの確認
	private bool	isInit				= false;
	public	 bool	IsInit{
		get{ return isInit; }
		private set{ isInit = value; }
	}

	// データの読み込み・初期化を行うもの
	// 初期化タスクのデリゲートを登録して、管理する。

	public delegate IEnumerator SystemInitAction();
	public event SystemInitAction OnSystemInitAction;
	
	private float	mOnepar				= 0.0f;		// タスク1つの進捗
	private float	mMiriPar			= 0.0f;		// タスク1つ完了したときの目標進捗
	private float	mInitPar			= 0.0f;		// 初期化全体の進捗
	/// <summary>
	/// With two tasks mOnepar is 0.5; after the first finishes mInitPar is 0.5, and if the second
	/// reports 0.4 the result is 0.5 + 0.4 × 0.5 = 0.7.
	/// </summary>
	public	 float	InitPar{
		get{
			return mInitPar + ( mMiriPar * mOnepar );
		}
	}
	// ゲーム終了時に保存する
	public SaveInfo SaveData = new SaveInfo();
	
	/// <summary>
	/// A no-op by default; it runs once, after initialization completes.
	/// </summary>
	Action	SystemInitializeEndAction = () => { return; };

	// 初期化タスクを登録する処理
	void SetInitTask()
	{
		OnSystemInitAction += SaveData.OnDataStorageInit;
	}

	// 初期化処理
	// 初期化タスクを一つずつ走らせる
	public void Init()
	{
		// Stops a second call from subscribing SaveData again and starting a second run.
		if( IsSystemInit == true ){
			return;
		}
		IsSystemInit = true;

		SetInitTask();
		CielaSpike.Task task = null;
		this.StartCoroutineAsync( SystemInit(), out task );
		// Checked every frame; Take(1) ends the subscription on the first frame the task reports
		// Done.
		Observable.EveryUpdate()
			.Where( _ => task.State == CielaSpike.TaskState.Done)
			.Take(1)
			.Subscribe( __ => {
				mInitPar	 = 1.0f;
				mMiriPar	 = 0.0f;
				mOnepar		 = 0.0f;
				IsSystemInit = true;
				isInit       = true;
				SystemInitializeEndAction();
			});
		return;
	}
	private bool IsSystemInit = false;

	// 初期化処理
	IEnumerator SystemInit()
	{
		// メインスレッドに復帰
		yield return CielaSpike.Ninja.JumpToUnity;

		// The invocation list is copied here, so unsubscribing inside the loop does not disturb
		// iteration.
		var systemList	= this.OnSystemInitAction.GetInvocationList();
		var ListMax		= systemList.Length;

		Debug.Log("[DataStorageInit] Start");

		// ListMax is at least 1 because Init has just registered SaveData's task.
		mOnepar		= 1.0f / ListMax;
		for( int i = 0; i < ListMax; ++i )
		{
			var data = systemList[i];
			Debug.Log(string.Format("[DataStorageInit] {0}(  )", data.Method));

			CielaSpike.Task task = null;
			this.StartCoroutineAsync(
				(IEnumerator)data.DynamicInvoke(),
				out task );

			while ( task.State != CielaSpike.TaskState.Done ) {
				yield return 0;
			}
			// 処理が終わったら、値を増やす
			mInitPar	+= mOnepar;
			mMiriPar	 = 0.0f;	// 正規化用
			
			// Each finished delegate is removed, so the event should be null after the loop, which
			// the check below tests.
			OnSystemInitAction -= (SystemInitAction)data;     // リストから削除

			yield return 0;
		}

		// リストが空になるはず。
		if( OnSystemInitAction != null ) {
			DebugCommon.ASSERT( false, "DataStorage Init Error." );
		}else{
			Debug.Log("[DataStorageInit] End");
		}
		
		// もといたスレッドに復帰
		yield return CielaSpike.Ninja.JumpBack;
		yield return 0;
	}
	
	/// <summary>
	/// Expected as the running task's own fraction from 0 to 1.
	/// </summary>
	public void SetInitParcent( float par )
	{
		mMiriPar = par;
	}

	// セーブデータの破棄（開発中テスト用）
	public void Clear()
	{
		Destroy(this.gameObject);  // 自身を破棄する
		DebugCommon.ASSERT( false, "タイトルに戻る処理がありません。\nソースを編集して処理を追加して下さい。" );
	}

}


//ゲーム終了時や保存処理時に使用する構築体
public sealed class SaveInfo : iDatainit
{
	// 初期化完了時の処理
	public System.Collections.IEnumerator OnDataStorageInit()
	{
		// The code between this yield and JumpToUnity runs off the main thread; the loop then
		// reports 0 to 0.99 in steps of 0.01, one per frame, through DataStorage.instance.
		yield return 0;
		// 別タスク中の処理
		System.Threading.Thread.Sleep(1000);

		// メインスレッドに復帰
		yield return CielaSpike.Ninja.JumpToUnity;
		for( int i = 0 ; i < 100 ; ++i)
		{
		System.Threading.Thread.Sleep(10);
		DataStorage.instance.SetInitParcent( i * 0.01f );
			yield return 0;
		}

		// もといたスレッドに復帰
		yield return CielaSpike.Ninja.JumpBack;  
		yield return 0;
	}
}
