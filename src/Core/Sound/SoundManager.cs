using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.Sound.Private;

namespace Core.Sound
{
	/// <summary>
	/// BGM (fade in, loop, fade out) and SE, each at its own volume. Clips are loaded from
	/// Resources by the paths in SoundTable. It makes its own AudioSources: two for BGM, so a
	/// stopping tune can fade out while the next starts, and one for SE.
	/// </summary>
	public class SoundManager : Core.Base.MonoSingleton<SoundManager>
	{
		const int BGM_SOURCE_NUM = 2;

		private Bgmsource[] m_Bgm;
		// フェードアウト中
		private bool[] m_BgmStopping;
		// 今のBGMのソース
		private int m_BgmIndex = 0;
		private AudioSource m_SeSource;

		private float m_BgmVolume = 1.0f;
		private float m_SeVolume = 1.0f;

		// 読み込んだ音. A BGM is let go when no source plays it (isUnLoad).
		private Dictionary<SoundTable.eBGM, BgmInfo> m_BgmList = new Dictionary<SoundTable.eBGM, BgmInfo>();
		private Dictionary<SoundTable.eSE, SeInfo> m_SeList = new Dictionary<SoundTable.eSE, SeInfo>();

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_Bgm = new Bgmsource[BGM_SOURCE_NUM];
			m_BgmStopping = new bool[BGM_SOURCE_NUM];
			for( int i = 0; i < BGM_SOURCE_NUM; i++ ){
				m_Bgm[i] = new Bgmsource();
				m_Bgm[i].source = gameObject.AddComponent<AudioSource>();
			}
			m_SeSource = gameObject.AddComponent<AudioSource>();
			m_SeSource.volume = m_SeVolume;
		}

		/// <summary>
		/// BGM再生. Fades in over fade seconds (0: at once) up to the BGM volume; the tune playing
		/// before fades out over the same time.
		/// </summary>
		public void PlayBGM( SoundTable.eBGM id , float fade , bool loop )
		{
			StopBGM( fade );

			m_BgmIndex = ( m_BgmIndex + 1 ) % BGM_SOURCE_NUM;
			// a source still fading out from before is cut
			StopSource( m_BgmIndex );

			Bgmsource bgm = m_Bgm[m_BgmIndex];
			bgm.info = LoadBgm( id );
			bgm.info.Count++;
			bgm.source.loop = loop;
			bgm.source.volume = ( fade > 0.0f ) ? 0.0f : m_BgmVolume;
			bgm.Play();
			if( fade > 0.0f ){
				bgm.fade = FadeIn( bgm , fade );
				StartCoroutine( bgm.fade );
			}
		}

		/// <summary>
		/// BGM停止. Fades out over fade seconds (0: at once).
		/// </summary>
		public void StopBGM( float fade )
		{
			Bgmsource bgm = m_Bgm[m_BgmIndex];
			if( bgm.info == null || m_BgmStopping[m_BgmIndex] ){
				return;
			}
			if( fade <= 0.0f ){
				StopSource( m_BgmIndex );
				return;
			}
			if( bgm.fade != null ){
				StopCoroutine( bgm.fade );
			}
			m_BgmStopping[m_BgmIndex] = true;
			bgm.fade = FadeOut( m_BgmIndex , fade );
			StartCoroutine( bgm.fade );
		}

		/// <summary>
		/// BGM音量 (0-1). The playing tune follows at once.
		/// </summary>
		public void SetBgmVolume( float volume )
		{
			m_BgmVolume = volume;
			Bgmsource bgm = m_Bgm[m_BgmIndex];
			// a fade-in reads the volume each frame
			if( bgm.info != null && bgm.fade == null ){
				bgm.source.volume = m_BgmVolume;
			}
		}

		/// <summary>
		/// SE音量 (0-1)
		/// </summary>
		public void SetSeVolume( float volume )
		{
			m_SeVolume = volume;
			m_SeSource.volume = m_SeVolume;
		}

		/// <summary>
		/// SE再生 at the SE volume
		/// </summary>
		public void PlaySE( SoundTable.eSE id )
		{
			SeInfo se;
			if( !m_SeList.TryGetValue( id , out se ) ){
				se = new SeInfo( id );
				m_SeList.Add( id , se );
			}
			se.count++;
			m_SeSource.PlayOneShot( se.clip );
		}

		public AudioClip GetBgmClip( SoundTable.eBGM id )
		{
			return LoadClip( SoundTable.BgmPathTable , (int)id );
		}

		public AudioClip GetSeClip( SoundTable.eSE id )
		{
			return LoadClip( SoundTable.SePathTable , (int)id );
		}

		public AudioClip GetVoiceClip( SoundTable.eVoice id )
		{
			return LoadClip( SoundTable.VoicePathTable , (int)id );
		}

		// null when the id has no clip
		static AudioClip LoadClip( string[] table , int index )
		{
			if( index < 0 || index >= table.Length || string.IsNullOrEmpty( table[index] ) ){
				return null;
			}
			return Resources.Load<AudioClip>( table[index] );
		}

		BgmInfo LoadBgm( SoundTable.eBGM id )
		{
			BgmInfo info;
			if( !m_BgmList.TryGetValue( id , out info ) ){
				info = new BgmInfo( id );
				m_BgmList.Add( id , info );
			}
			return info;
		}

		// 止めて曲を手放す
		void StopSource( int index )
		{
			Bgmsource bgm = m_Bgm[index];
			if( bgm.fade != null ){
				StopCoroutine( bgm.fade );
				bgm.fade = null;
			}
			m_BgmStopping[index] = false;
			if( bgm.info == null ){
				return;
			}
			bgm.source.Stop();
			bgm.info.Count--;
			if( bgm.info.Count <= 0 && bgm.info.isUnLoad ){
				m_BgmList.Remove( bgm.info.Id );
			}
			bgm.info = null;
		}

		IEnumerator FadeIn( Bgmsource bgm , float time )
		{
			float t = 0.0f;
			while( t < time ){
				yield return null;
				t += Time.deltaTime;
				bgm.source.volume = m_BgmVolume * Mathf.Clamp01( t / time );
			}
			bgm.fade = null;
		}

		IEnumerator FadeOut( int index , float time )
		{
			Bgmsource bgm = m_Bgm[index];
			float start = bgm.source.volume;
			float t = 0.0f;
			while( t < time ){
				yield return null;
				t += Time.deltaTime;
				bgm.source.volume = start * ( 1.0f - Mathf.Clamp01( t / time ) );
			}
			bgm.fade = null;
			StopSource( index );
		}
	}
}
