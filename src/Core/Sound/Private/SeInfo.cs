/*
 * SeInfo and VoiceInfo record a sound effect or voice clip with a zero count. Their ID
 * constructors fetch the clip from the SoundManager singleton and log an error when it is null.
 */
using UnityEngine;

namespace Core.Sound.Private
{
	public class SeInfo
	{
		public SeInfo(SoundTable.eSE se, bool isUnload = true)
		{
			id = se;
			clip = Core.Base.MonoSingleton<SoundManager>.instance.GetSeClip(id);
			count = 0;
			this.isUnLoad = isUnload;

			if (clip == null)
				Debug.LogError("ID：" + id + "のSEが見つかりません");
		}

		/// <summary>
		/// A clip passed in directly gets the NoSound ID and isUnLoad false, while the ID
		/// constructor defaults isUnLoad to true.
		/// </summary>
		public SeInfo(AudioClip se)
		{
			id = SoundTable.eSE.NoSound;
			clip = se;
			count = 0;
			this.isUnLoad = false;
		}

		public SoundTable.eSE id;
		public AudioClip clip;
		public int count;
		public bool isUnLoad;

	}

	//===============================
	//再生中の音の管理用クラス
	//===============================
	public class VoiceInfo
	{
		public VoiceInfo(SoundTable.eVoice voice)
		{
			id = voice;
			clip = Core.Base.MonoSingleton<SoundManager>.instance.GetVoiceClip(id);
			count = 0;

            if (clip == null)
                Debug.LogError("ID：" + id + "のボイスが見つかりません");
        }

		public SoundTable.eVoice id;
		public AudioClip clip;
		public int count;
	}
}
