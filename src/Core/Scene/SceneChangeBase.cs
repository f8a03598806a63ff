using UnityEngine;

namespace Core.Scene
{
	public abstract class SceneChangeBase : MonoBehaviour
	{
		/// <summary>
		///   <para>書き出し用アップデート</para>
		/// </summary>
		public abstract bool OutUpdate();
		/// <summary>
		///   <para>取り込み用アップデート</para>
		/// </summary>
		public abstract bool InUpdate();
		/// <summary>
		///   <para>ロード中のアップデート</para>
		/// </summary>
		public abstract void LoadingUpdate();
		/// <summary>
		///   <para>自身のレクトトランスフォームを返す</para>
		/// </summary>
		public RectTransform rectTransform { get; private set; }

		/// <summary>
		///   <para>初期化</para>
		///   <br>1.自身のレクトトランスフォームの取得</br>
		/// </summary>
		public void Setup()
		{
			// After Setup runs, rectTransform is never null, because one is added when it is missing.
			rectTransform = gameObject.GetComponent<RectTransform>();
			if (rectTransform == null)
			{
				rectTransform = gameObject.AddComponent<RectTransform>();
			}
			rectTransform.localScale = Vector3.one;
		}

		/// <summary>
		/// This is empty by default. Subclasses override it for their own setup.
		/// </summary>
		public virtual void Init()
		{

		}
	}

}
