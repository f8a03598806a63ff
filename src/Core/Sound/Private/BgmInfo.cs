/*
 * Holds one background track's data. The ID constructor looks up the clip through the SoundManager
 * singleton and logs an error when none comes back. The clip constructor uses NoSound and clears
 * isUnLoad. Bgmsource pairs an AudioSource with that info and a fade routine.
 */
using UnityEngine;
using System.Collections;

namespace Core.Sound.Private
{
	//===============================
	//再生中の音の管理用クラス
	//===============================
	public class BgmInfo
	{
		public BgmInfo(SoundTable.eBGM id, bool un_load = true)
		{
			this.Id = id;
			Clip = Core.Base.MonoSingleton<SoundManager>.instance.GetBgmClip(id);
			Count = 0;
			this.isUnLoad = un_load;


			if (Clip == null)
				Debug.LogError("ID：" + id + "のBGMが見つかりません");
		}

		public BgmInfo(AudioClip clip)
		{
			Id = SoundTable.eBGM.NoSound;
			Clip = clip;
			Count = 0;
			this.isUnLoad = false;
		}
		public SoundTable.eBGM Id;
		public AudioClip Clip;
		public int Count;
		public bool isUnLoad;
	}

	//===============================
	//再生中の音の管理用クラス
	//===============================
	public class Bgmsource
	{
		public AudioSource source;
		public BgmInfo info;
		public IEnumerator fade;

		//プレイをする
		public void Play()
		{
			// With no info attached, Play leaves the source untouched.
			if (info == null)
				return;

			this.source.clip = this.info.Clip;
			this.source.Play();
		}

	}
}
