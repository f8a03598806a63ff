using UnityEngine;

/// <summary>
/// Fits the orthographic camera on this object to the 640x1136 layout.
/// </summary>
public class ScalableCamera : MonoBehaviour
{
	const float delta_w = 640f;
	const float delta_h = 1136f;

	/// <summary>
	/// width/height: world units per layout pixel. The whole layout stays in view: its height
	/// fills the screen, or its width when the screen is narrower than the layout.
	/// </summary>
	public void SetMainCameraScale( float width , float height )
	{
		Camera cam = GetComponent<Camera>();
		float aspect = (float)Screen.width / Screen.height;
		cam.orthographicSize = Mathf.Max( delta_h * height / 2f , delta_w * width / 2f / aspect );
		// SceneManager switches the camera off while the next scene loads
		cam.enabled = true;
	}
}
