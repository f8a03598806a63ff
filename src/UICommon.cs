/*
 * Makes its GameObject a working UI canvas: Start adds any missing RectTransform, Canvas,
 * CanvasScaler and GraphicRaycaster, sets the canvas to render through a camera (the main camera
 * if none is set) and makes the scaler scale with screen size from the reference resolution in
 * common.Value. It then removes this component so only the configured parts remain, and
 * ExecuteInEditMode lets Start run in the editor as well.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UICommon : MonoBehaviour {
	public RectTransform rectTransform{ get; private set; }
	public Canvas canvas{ get; private set; }
	public CanvasScaler canvasScaler{ get; private set; }
	public GraphicRaycaster graphicRaycaster{ get; private set; }

	void Start()
	{
		rectTransform = gameObject.GetComponent<RectTransform>();
		if(rectTransform == null)
		{
			rectTransform = gameObject.AddComponent<RectTransform>();
		}

		canvas = gameObject.GetComponent<Canvas>();
		if(canvas == null)
		{
			canvas = gameObject.AddComponent<Canvas>();
		}
		canvas.renderMode = RenderMode.ScreenSpaceCamera;
		if(canvas.worldCamera == null)
		{
			canvas.worldCamera = Camera.main;
		}

		canvasScaler = gameObject.GetComponent<CanvasScaler>();
		if(canvasScaler == null)
		{
			canvasScaler = gameObject.AddComponent<CanvasScaler>();
		}
		canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		canvasScaler.referenceResolution = common.Value.default_canvas_size;
		canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

		graphicRaycaster = gameObject.GetComponent<GraphicRaycaster>();
		if(graphicRaycaster == null)
		{
			graphicRaycaster = gameObject.AddComponent<GraphicRaycaster>();
		}

		/**
		 * 適応したらクラス削除する.
		 */
		Destroy(this);
	}
}
