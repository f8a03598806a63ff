/*
 * Draws a loading bar whose width and percentage label ease toward a target fraction. SetPar
 * records the start value and the distance to travel, then Update covers that distance in ten
 * equal steps, one per frame, redrawing after each.
 */
namespace Core.Scene
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// ローディングバーコンポーネント
	/// </summary>
	public class LoadingBar : MonoBehaviour {

		const float MAX_WIDTH  = 400.0f;
		const float MAX_HEIGHT = 10.0f;

		public RectTransform loadingImage;
		public Text loadingText;

		/// <summary>
		/// ローディング進捗の量
		/// </summary>
		private float LoadingPar;

		private float ToLoadingPar;
		private float ToCount;
		private float StartCount;


		/// <summary>
		/// ローディング進捗の量を設定する
		/// </summary>
		/// <param name="Parcent">ローディング進捗量</param>
		public void SetPar( float Parcent )
		{
			// Example: with the bar at 0.2, SetPar(0.7) stores a distance of 0.5 from a start of
			// 0.2; after five frames the bar shows 0.45, and after ten it shows 0.7.
			ToLoadingPar = Parcent - LoadingPar;
			StartCount = LoadingPar;
			ToCount = 0.0f;
		}


		void Awake () 
		{
			LoadingPar = 0.0f;

			ToLoadingPar = 0.0f;
			ToCount = 1.0f;

			//描写更新
			SetParCent();
		}

		void Update () 
		{
			//変更がある場合
			if( ToCount != 1.0f )
			{
				ToCount += 0.1f;
				// Clamping to exactly 1.0 lets the != 1.0 test in Update stop the animation even
				// though repeatedly adding 0.1 drifts.
				if( ToCount > 1.0f ){ ToCount = 1.0f; }

				//計算
				LoadingPar = ToLoadingPar * ToCount + StartCount;

				//描写更新
				SetParCent();
			}
		}
		

		//表示を更新
		private void SetParCent()
		{
			loadingImage.sizeDelta = new Vector2( MAX_WIDTH*LoadingPar , MAX_HEIGHT );
			loadingText.text = string.Format( "{0}%" , Mathf.RoundToInt( LoadingPar * 100.0f ) );
		}
	}
}
