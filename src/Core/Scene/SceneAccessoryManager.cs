using UnityEngine;
using System.Collections.Generic;

namespace Core.Scene
{
	/// <summary>
	/// Every accessory made here is kept in loadedAccessoryList so that all of them can be
	/// destroyed together. Only one loading bar is held at a time.
	/// </summary>
	public class SceneAccessoryManager : Core.Base.CachedMonoSingleton<SceneAccessoryManager>
	{
		// 管理対象ファイル
		[System.Serializable]
		private class PrefabList
		{
			public GameObject LoadingBar;
		};
		[SerializeField]
		private PrefabList prefab;

		//ロードしたオブジェクト
		private List<GameObject> loadedAccessoryList;

		//ロードバー
		LoadingBar mUiLoadingBar;

		// Use this for initialization
		protected override void OnInitialize()
		{
			//リストの初期化
			loadedAccessoryList = new List<GameObject>();

		}

		// Update is called once per frame
		void Update()
		{
		}

		/// すべて表示している物を消す
		public void CloseAllAccessory()
		{
			//逆順で消さないと色々ヤバイので逆順で回します

			//全部破壊して配列はクリア
			for (int i = loadedAccessoryList.Count - 1; i >= 0; i--)
			{
				Destroy(loadedAccessoryList[i]);
			}
			// Destroy takes effect at the end of the frame, so the objects stay alive until then,
			// but the list and the loading bar's reference are emptied at once.
			loadedAccessoryList.Clear();
			mUiLoadingBar = null;
		}

		/// オブジェクトを表示する
		GameObject ShowObject(GameObject obj)
		{
			//生成して返す
			GameObject return_object = Instantiate(obj) as GameObject;

			//とりあえず親
			return_object.transform.SetParent(transform);

			//親サブクラス
			RectTransform rtran = return_object.gameObject.GetComponent<RectTransform>();

			//SRT良し
			rtran.anchoredPosition = Vector3.zero;
			// A zero sizeDelta makes the rect follow its anchors, so a stretch-anchored prefab
			// fills this object.
			rtran.sizeDelta = new Vector2(0, 0);
			rtran.localScale = Vector3.one;

			//ロードそのものの管理配列にも突っ込む
			loadedAccessoryList.Add(return_object);

			//返す
			return return_object;
		}

		/// オブジェクトを隠す
		void HideObject(GameObject obj)
		{
			//ロードそのものの管理配列から外す
			loadedAccessoryList.Remove(obj);

			//破壊します
			Destroy(obj);
		}

		/// ロードバーを出す
		public void ShowLoadingBar()
		{
			//既にロードバーが出ている場合は早期リターン
			if (mUiLoadingBar != null)
			{
				// Repeated calls keep the bar that is already shown instead of adding another.
				return;
			}

			//出す
			GameObject temp = ShowObject(prefab.LoadingBar);

			//コンポーネントを手に入れておきます
			mUiLoadingBar = temp.GetComponent<LoadingBar>();
		}

		/// ロードバーを隠す
		public void HideLoadingBar()
		{
			//ロードバーが見つからない場合は早期リターン
			if (mUiLoadingBar == null)
			{
				return;
			}

			//消す
			HideObject(mUiLoadingBar.gameObject);

			//参照を破棄
			mUiLoadingBar = null;
		}

		/// ロードバーの％をセットする
		public void SetLoadingBarPar(float per)
		{
			//ロードバーがなかったら関数終了
			if (mUiLoadingBar == null)
			{
				// Calls made while no bar is shown are ignored.
				return;
			}

			//セットして終わり
			mUiLoadingBar.SetPar(per);
		}

	}

}
