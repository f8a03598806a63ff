/*
 * Rescales a sprite every frame so it covers the 640×1136 reference area, adjusted for the current
 * scene's canvas size, while keeping its aspect ratio. SetImageSize returns early while no scene,
 * canvas or sprite is available, and keeps the canvas RectTransform once it has been found.
 */
using UnityEngine;

public class SpriteSizeToCam : MonoBehaviour
{
	//defaultサイズ
	private const float delta_w = 640.0f;
	private const float delta_h = 1136.0f;

	//キャンバスのレクト
	private RectTransform CanvasRec;
	//スプライトレンダー
	private SpriteRenderer sprite;
	//担当内の定義
	private Vector2 SpriteSize;

	//============
	//初期化処理
	//============
	void Start()
	{
		//画像をひっぱってくる
		sprite = this.GetComponent<SpriteRenderer>();
	}

	//============
	//更新処理
	//============
	void Update()
	{
		//サイズを合わせる
		SetImageSize();
	}

	public void SetImageSize()
	{
		//シーンを引っ張ってきます
		SceneBase scene = Core.Base.CachedMonoSingleton<SceneManager>.instance.getNowScene();

		//nullだったら終わり
		if (scene == null)
		{
			return;
		}

		//もしnullだったら入手
		if (CanvasRec == null)
		{
			CanvasRec = Core.Base.CachedMonoSingleton<SceneManager>.instance.getNowScene().UI.FindChild("Canvas").GetComponent<RectTransform>();
			//もしnullだったら失敗
			if (CanvasRec == null)
			{
				return;
			}
		}

		if (sprite == null || sprite.sprite == null)
		{
			return;
		}

		//+画像のサイズ
		Vector2 v = new Vector2(sprite.sprite.rect.width, sprite.sprite.rect.height);
		//先に画像サイズを計算
		SpriteSize = new Vector2();
		SpriteSize.x = delta_w / v.x;
		SpriteSize.y = delta_h / v.y;

		//キャンバスのスケーリング率を計算
		Vector2 Scaling = new Vector2();
		Scaling.x = delta_w / CanvasRec.sizeDelta.x;
		Scaling.y = delta_h / CanvasRec.sizeDelta.y;

		//スケーリングの小さいは方を大きい方に
		float m = Mathf.Min(Scaling.x, Scaling.y);

		//実行時の割合を計算
		float per = (1 / m);

		// Taking the larger axis factor keeps the scale uniform and fills both axes; for example,
		// factors 2 and 1.5 give 2, so the width fits and the height overflows.
		float scal = Mathf.Max(per * SpriteSize.x, per * SpriteSize.y);

		//スケール値を格納
		Vector3 scale = new Vector3(scal, scal, 1.0f);
		this.gameObject.transform.localScale = scale;
	}
}
