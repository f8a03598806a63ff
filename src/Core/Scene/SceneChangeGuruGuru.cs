/*
 * Transition that darkens the screen with a black overlay while a white loading icon fades in with
 * it and spins. OutUpdate raises the shared alpha by elapsed seconds up to 1, LoadingUpdate keeps
 * the icon opaque and turning while loading, and InUpdate lowers the alpha back to 0. Each update
 * returns true only on the frame its fade finishes.
 */
namespace Core.Scene
{
	using UnityEngine;

	using UnityEngine.UI;

	/// <summary>
	/// シーンチェンジ演出
	/// 暗転しながらローディングアイコンが回る
	/// </summary>
	public class SceneChangeGuruGuru : SceneChangeBase
	{

		public Image image;
		public Image loading;

		float alphaFadeValue;

		public override void Init()
		{
			alphaFadeValue = 0.0f;
			
			// Only the overlay is reset here; the icon keeps its last color until OutUpdate first
			// writes it.
			image.color	= new Color( 0.0f , 0.0f , 0.0f , alphaFadeValue );
		}
		
		public override bool OutUpdate()
		{
			//デルタタイムの取得
			float deltaTime = Mathf.Clamp01(Time.deltaTime);
			{
				alphaFadeValue += deltaTime * 1.0f;
				//完全に暗転したら強制
				if( alphaFadeValue > 1.0f ){ 
					alphaFadeValue = 1.0f;
					image.color	= new Color( 0.0f , 0.0f , 0.0f , alphaFadeValue );
					loading.color	= new Color( 1.0f , 1.0f , 1.0f , alphaFadeValue );
					//ぐるぐる
					loading.transform.eulerAngles += new Vector3( 0.0f , 0.0f , -1.0f );
				
					return true;
				}
			}
			
			image.color	= new Color( 0.0f , 0.0f , 0.0f , alphaFadeValue );
			loading.color	= new Color( 1.0f , 1.0f , 1.0f , alphaFadeValue );
			//ぐるぐる
			loading.transform.eulerAngles += new Vector3( 0.0f , 0.0f , -1.0f );
			
			return false;
		}
		
		public override bool InUpdate()
		{
			//デルタタイムの取得
			float deltaTime = Mathf.Clamp01(Time.deltaTime);
			{
				alphaFadeValue -= deltaTime * 1.0f;
				//完全になくなったら強制
				if( alphaFadeValue <= 0.0f ){ 
					alphaFadeValue = 0.0f;
					image.color	= new Color( 0.0f , 0.0f , 0.0f , alphaFadeValue );
					loading.color	= new Color( 1.0f , 1.0f , 1.0f , alphaFadeValue );
					//ぐるぐる
					loading.transform.eulerAngles += new Vector3( 0.0f , 0.0f , -1.0f );
				
					return true;
				}
			}
			
			image.color	= new Color( 0.0f , 0.0f , 0.0f , alphaFadeValue );
			loading.color	= new Color( 1.0f , 1.0f , 1.0f , alphaFadeValue );
			//ぐるぐる
			loading.transform.eulerAngles += new Vector3( 0.0f , 0.0f , -1.0f );
			
			return false;
		}
		//ロード時のUpdate
		public override void LoadingUpdate()
		{
			loading.color	= new Color( 1.0f , 1.0f , 1.0f , 1.0f );
			//ぐるぐる
			loading.transform.eulerAngles += new Vector3( 0.0f , 0.0f , -1.0f );
		}
	}
}
