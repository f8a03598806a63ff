/*
 * Places a sprite as a border strip just outside one edge of the current scene's main game area,
 * then removes itself. Start records how the 640×1136 reference size relates to the sprite's pixel
 * size. The first Update that finds a scene and canvas scales the sprite by that ratio, corrects
 * it for the canvas size and sets its local position. Destroy(this) then ends the work.
 */
using UnityEngine;

public class SpriteBoader : MonoBehaviour
{
	public enum eBoaderTyope
	{
		Top,
		bottom,
		Left,
		Right,
	}
	//defaultサイズ
	private const float delta_w = 640.0f;
	private const float delta_h = 1136.0f;

	//長さを決める際のタイプ
	public eBoaderTyope type;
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

		//+画像のサイズ
		Vector2 v = new Vector2(sprite.sprite.rect.width, sprite.sprite.rect.height);
		//先に画像サイズを計算
		SpriteSize = new Vector2();
		// Ratio of reference size to sprite pixels; for example, a 320-pixel-wide sprite gives x =
		// 2.
		SpriteSize.x = delta_w / v.x;
		SpriteSize.y = delta_h / v.y;
	}

	//============
	//更新処理
	//============
	void Update()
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

		//Topの画像の矩形を作る
		Rect Top_rect = new Rect();
		// Width holds the area's right edge and height its bottom edge, each half the scaled
		// reference size, so the area is centred on the origin.
		Top_rect.width = delta_w * scene.GameMainSize_W / 2f;
		Top_rect.height = -(delta_h * scene.GameMainSize_H / 2f);
		Top_rect.x = -(delta_w * scene.GameMainSize_W / 2f);
		Top_rect.y = delta_h * scene.GameMainSize_H / 2f;


		//キャンバスのスケーリング率を計算
		Vector2 Scaling = new Vector2();
		// For a 1280×1136 canvas, Scaling is (0.5, 1), so m is 0.5 and per is 2, doubling the
		// sprite's scale.
		Scaling.x = delta_w / CanvasRec.sizeDelta.x;
		Scaling.y = delta_h / CanvasRec.sizeDelta.y;

		//スケーリングの小さいは方を大きい方に
		float m = Mathf.Min(Scaling.x, Scaling.y);

		//実行時の割合を計算
		float per = (1 / m);

		//スケール値を格納
		Vector3 scale = new Vector3(per * SpriteSize.x, per * SpriteSize.y, 1.0f);
		this.gameObject.transform.localScale = scale;

		//ローカル座標
		Vector3 pos = this.gameObject.transform.localPosition;

		switch (type)
		{
			case eBoaderTyope.Top:
				pos.x = 0f;
				// Moves up from the top edge by half the sprite's scaled height so its inner side
				// meets that edge; the other three cases mirror this outward.
				pos.y = Top_rect.y + (scale.y * ((sprite.sprite.rect.height * scene.GameMainSize_H) / 2.0f));
				break;

			case eBoaderTyope.bottom:
				pos.x = 0f;
				pos.y = Top_rect.height - (scale.y * ((sprite.sprite.rect.height * scene.GameMainSize_H) / 2.0f));
				break;

			case eBoaderTyope.Left:
				pos.x = Top_rect.x - (scale.x * ((sprite.sprite.rect.width * scene.GameMainSize_W) / 2.0f));
				pos.y = 0f;
				break;

			case eBoaderTyope.Right:
				pos.x = Top_rect.width + (scale.x * ((sprite.sprite.rect.width * scene.GameMainSize_W) / 2.0f));
				pos.y = 0;
				break;
		}

		//代入
		this.gameObject.transform.localPosition = pos;

		//コンポーネントの消去
		Destroy(this);
	}
}
