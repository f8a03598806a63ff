/*
 * Each frame sizes this rect to a 640x1136 reference, scaled at its aspect ratio just enough to
 * cover the current scene's canvas in both directions. It waits for a scene and a sprite, and
 * caches the canvas once found.
 */
using UnityEngine;
using UnityEngine.UI;

public class FitUIBG : MonoBehaviour {
	const float delta_w = 640f;
	const float delta_h = 1136f;

	private Image img;
	private RectTransform recTR;
	private RectTransform CanvasRec;

	// Use this for initialization
	void Start () {
		recTR = gameObject.GetComponent<RectTransform>();
		img = gameObject.GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		if( SceneManager.instance.getNowScene() == null )
		{
			return;
		}
		if( img != null && img.sprite != null )
		{
			if( CanvasRec == null )
			{
				CanvasRec = SceneManager.instance.getNowScene().UI.FindChild("Canvas").GetComponent<RectTransform>();
			}
			if(CanvasRec == null)
			{
				return;
			}
			Vector2 rate = new Vector2();
			rate.x = delta_w/CanvasRec.sizeDelta.x;
			rate.y = delta_h/CanvasRec.sizeDelta.y;
			// E.g. canvas 800x1136: rates 0.8 and 1, min 0.8, so the size becomes 800x1420.
			float fitRate = Mathf.Min(rate.x,rate.y);
			float fitRate2 = 1f/fitRate;
			recTR.sizeDelta = new Vector2(delta_w*fitRate2,delta_h*fitRate2);
		}
	}
}
