/*
 * Transition that wipes an Image by its fill amount: OutUpdate grows fillAmount from 0 to 1 over
 * about one second, and InUpdate shrinks it back to 0. Each returns true only on the frame it
 * finishes.
 */
namespace Core.Scene
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// シーンチェンジ演出
	/// 画像の塗りつぶし量で切り替える
	/// </summary>
	public class SceneChangeFillAmount : SceneChangeBase
	{

		public Image image;

		float fillAmountValue;

		public override void Init()
		{
			fillAmountValue = 0.0f;
	
		 	image.fillAmount = fillAmountValue;
			image.fillClockwise = true;
		}
		
		public override bool OutUpdate()
		{
			//デルタタイムの取得
			float deltaTime = Mathf.Clamp01(Time.deltaTime);
			{
				// At 60 frames per second this adds about 0.017 per frame.
				fillAmountValue += deltaTime * 1.0f;
				//完全に埋まったら強制
				if( fillAmountValue > 1.0f ){ 
					fillAmountValue = 1.0f;
				 	image.fillAmount = fillAmountValue;
					// Reverses the fill direction for the InUpdate phase; Init sets it back to
					// clockwise for the next use.
					image.fillClockwise = false;
					return true;
				}
			}
			
			image.fillAmount = fillAmountValue;
			return false;
		}
		
		public override bool InUpdate()
		{
			//デルタタイムの取得
			float deltaTime = Mathf.Clamp01(Time.deltaTime);
			{
				fillAmountValue -= deltaTime * 1.0f;
				//完全になくなったら強制
				if( fillAmountValue <= 0.0f ){ 
					fillAmountValue = 0.0f;
				 	image.fillAmount = fillAmountValue;
					return true;
				}
			}
			
			image.fillAmount = fillAmountValue;
			return false;
		}
		//ロード時のUpdate
		public override void LoadingUpdate()
		{
			
		}
	}
}
