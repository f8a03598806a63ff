using System.Collections;
using UnityEngine;
using CielaSpike;

namespace Core.Base
{
	/// <summary>
	/// The one T of the scene. instance finds it (or makes it when none is there) and has run
	/// OnInitialize once before handing it out, so it can be reached before its own Awake.
	/// A second copy destroys its own GameObject in Awake.
	/// </summary>
	public class CachedMonoSingleton<T> : CachedMonoBehaviour where T : CachedMonoSingleton<T>
	{
		// Read without any engine call, so a worker thread gets the registered one.
		private static volatile T m_Instance;

		private bool m_IsInitialized = false;

		public static T instance {
			get {
				T ins = m_Instance;
				if( ins != null ){
					return ins;
				}
				// 未登録なら探す、無ければ作る
				ins = (T)FindObjectOfType( typeof(T) );
				if( ins == null ){
					ins = new GameObject( typeof(T).Name ).AddComponent<T>();
				}
				ins.Register();
				return m_Instance;
			}
		}

		/// <summary>
		/// 初期化 (once, from instance or Awake, whichever comes first)
		/// </summary>
		protected virtual void OnInitialize()
		{
		}

		/// <summary>
		/// 終了 (when the registered one is destroyed)
		/// </summary>
		protected virtual void OnFinalize()
		{
		}

		/// <summary>
		/// Thread Ninja's StartCoroutineAsync, callable without this.
		/// </summary>
		public Coroutine StartCoroutineAsync( IEnumerator routine , out Task task )
		{
			return ThreadNinjaMonoBehaviourExtensions.StartCoroutineAsync( this , routine , out task );
		}

		// Set before OnInitialize, so OnInitialize may use instance itself.
		private void Register()
		{
			if( m_Instance == null ){
				m_Instance = (T)this;
			}
			if( m_Instance != this || m_IsInitialized ){
				return;
			}
			m_IsInitialized = true;
			OnInitialize();
		}

		void Awake()
		{
			if( m_Instance != null && m_Instance != this ){
				Destroy( gameObject );
				return;
			}
			Register();
		}

		void OnDestroy()
		{
			if( m_Instance != this ){
				return;
			}
			OnFinalize();
			m_Instance = null;
		}
	}
}
