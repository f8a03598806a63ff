/*
 * Startup transition: Init puts up a fully opaque black overlay, OutUpdate reports done at once,
 * and InUpdate lowers the overlay alpha by elapsed seconds until it is clear.
 */
namespace Core.Scene
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// シーンチェンジ演出
	/// 起動時のフェードイン
	/// </summary>
	public class SceneChangeAwakeFadeIn : SceneChangeBase
	{
		public Image image;

		//フェードアニメーション値
		float			alphaFadeValue;


		//演出
		public override void Init()
		{
			alphaFadeValue = 0.0f;

			image.color	= new Color( 0.0f , 0.0f , 0.0f , 1.0f );
		}
		
		//演出const
		public override bool OutUpdate()
		{
			//ぱぱっと暗転させる
			alphaFadeValue = 1.0f;
			return true;
		}
		//演出end
		public override bool InUpdate()
		{
			{
				//デルタタイムの取得
				float deltaTime = Mathf.Clamp01(Time.deltaTime);
				{
					// Alpha drops by one per second, so the fade takes about a second; deltaTime
					// is clamped to 1, so a very long frame simply ends it.
					alphaFadeValue -= deltaTime * 1.0f;
					//完全になくなったら強制
					if( alphaFadeValue <= 0.0f ){ 
						alphaFadeValue = 0.0f;
						image.color	= new Color( 0.0f , 0.0f , 0.0f , alphaFadeValue );
						return true;
					}
				}
			}


			image.color	= new Color( 0.0f , 0.0f , 0.0f , alphaFadeValue );
			return false;
		}

		//ロード時のUpdate
		public override void LoadingUpdate()
		{

		}
	}
}
