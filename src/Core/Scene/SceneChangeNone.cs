/*
 * Transition with no visuals: both phases report completion on their first call, so a scene change
 * goes ahead without waiting.
 */
namespace Core.Scene
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// シーンチェンジ演出
	/// 何もしない
	/// </summary>
	public class SceneChangeNone : SceneChangeBase
	{
		public override void Init()
		{
			
		}
		
		public override bool OutUpdate()
		{
			return true;
		}
		
		public override bool InUpdate()
		{
			return true;
		}
		//ロード時のUpdate
		public override void LoadingUpdate()
		{
	
		}
	}
}
