using UnityEngine;

namespace Core.Base
{
	/// <summary>
	/// The one T of the game, kept across loads. instance finds it, or makes it when nothing
	/// placed one. OnInitialize runs once before it is handed out.
	/// </summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
	{
		private static volatile T m_Instance;

		private bool m_IsInitialized = false;

		public static T instance {
			get {
				T ins = m_Instance;
				if( ins != null ){
					return ins;
				}
				// 無ければ作る
				ins = (T)FindObjectOfType( typeof(T) );
				if( ins == null ){
					ins = new GameObject( typeof(T).Name ).AddComponent<T>();
				}
				ins.Register();
				return m_Instance;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected virtual void OnInitialize()
		{
		}

		private void Register()
		{
			if( m_Instance == null ){
				m_Instance = (T)this;
			}
			if( m_Instance != this || m_IsInitialized ){
				return;
			}
			m_IsInitialized = true;
			DontDestroyOnLoad( gameObject );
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
			if( m_Instance == this ){
				m_Instance = null;
			}
		}
	}
}
