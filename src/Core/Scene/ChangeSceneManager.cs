using UnityEngine;

namespace Core.Scene
{
	/// <summary>
	/// Drives the scene-change effects (SceneChangeBase). ChangeScene covers the screen
	/// (OutUpdate each frame), then calls back; LoadingUpdate runs while the next scene loads;
	/// StartFadeIn uncovers it (InUpdate each frame) and ends the change.
	/// </summary>
	public class ChangeSceneManager : Core.Base.CachedMonoSingleton<ChangeSceneManager>
	{
		public enum eChangeType
		{
			Fade,
			AwakeFadeIn,
		}

		// 演出 (set in the inspector, hidden while unused). Fade: SceneChangeGuruGuru, the black
		// fade with the loading icon. An unset effect passes straight through.
		[SerializeField]
		private SceneChangeBase m_Fade = null;
		[SerializeField]
		private SceneChangeBase m_AwakeFadeIn = null;

		enum eState
		{
			None,
			Out,
			Loading,
			In,
		}
		private eState m_State = eState.None;
		private SceneChangeBase m_Effect;
		private System.Action m_Action;
		// StartFadeIn asked for before the screen was covered
		private bool m_FadeInRequest;

		/// <summary>
		/// 演出中
		/// </summary>
		public bool IsUse { get; private set; }

		protected override void OnInitialize()
		{
			Hide( m_Fade );
			Hide( m_AwakeFadeIn );
		}

		/// <summary>
		/// 画面を覆ってからactを呼ぶ
		/// </summary>
		public void ChangeScene( eChangeType type , System.Action act )
		{
			// A change asked for while covering keeps the callback still waiting.
			if( m_State == eState.Out ){
				act = m_Action + act;
			}
			SceneChangeBase effect = ( type == eChangeType.AwakeFadeIn ) ? m_AwakeFadeIn : m_Fade;
			if( effect == null ){
				Debug.LogWarning( "ChangeSceneManager: no effect for " + type );
			}
			if( m_Effect != effect ){
				Hide( m_Effect );
			}

			IsUse = true;
			m_Effect = effect;
			m_Action = act;
			m_FadeInRequest = false;
			m_State = eState.Out;
			if( m_Effect != null ){
				m_Effect.gameObject.SetActive( true );
				m_Effect.Setup();
				m_Effect.Init();
			}
		}

		/// <summary>
		/// 画面を戻す
		/// </summary>
		public void StartFadeIn()
		{
			if( !IsUse ){
				return;
			}
			if( m_State == eState.Out ){
				m_FadeInRequest = true;
				return;
			}
			m_State = eState.In;
		}

		void Update()
		{
			switch( m_State ){
			case eState.Out:
				if( m_Effect == null || m_Effect.OutUpdate() ){
					m_State = eState.Loading;
					System.Action act = m_Action;
					m_Action = null;
					if( act != null ){
						act();
					}
					// act may have started another change
					if( m_FadeInRequest && m_State == eState.Loading ){
						m_State = eState.In;
					}
				}
				break;
			case eState.Loading:
				if( m_Effect != null ){
					m_Effect.LoadingUpdate();
				}
				break;
			case eState.In:
				if( m_Effect == null || m_Effect.InUpdate() ){
					m_State = eState.None;
					IsUse = false;
					Hide( m_Effect );
					m_Effect = null;
				}
				break;
			}
		}

		static void Hide( SceneChangeBase effect )
		{
			if( effect != null ){
				effect.gameObject.SetActive( false );
			}
		}
	}
}
