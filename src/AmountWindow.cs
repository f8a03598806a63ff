/*
 * Shows a dimmed pop-up made of a ShowCodeWindow and a backdrop Image. OpenWindow activates the
 * window and runs its scale coroutine alongside a fade of the backdrop alpha up to 0.6, and
 * CloseWindow runs both back toward zero, each over the window's INTERVAL seconds. Start makes the
 * backdrop transparent black, so the first opening fades in from 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using common;

public class AmountWindow : MonoBehaviour {
	public ShowCodeWindow _window = null;
	public Image _image = null;
	private const float _max_alpha = 0.6f;

	public float INTERVAL{get{return _window.INTERVAL;}}
	public bool ACTIVE{set{_window.ACTIVE = value;}}
	public void SetMessage(string s){
		_window.SetMessage (s);
	}
	public void OpenWindow(){
		_window.gameObject.SetActive (true);
		StartCoroutine (_window.Scaling (true));
		StartCoroutine (Alpha (_window.INTERVAL, true));
	}
	public void CloseWindow(){
		StartCoroutine (_window.Scaling (false));
		StartCoroutine (Alpha (_window.INTERVAL, false));
	}
	/// <summary>
	/// Lerps from whatever alpha the image has now, so a fade started mid-way carries on from
	/// there; elapsed time is clamped so the last step lands exactly on the target, and a frame of
	/// 0 changes nothing.
	/// </summary>
	private IEnumerator Alpha(float frame, bool flag){
		float alpha_frame = 0.0f;
		Color color = _image.color;
		float start = color.a;
		if (flag) {
			while (alpha_frame < frame) {
				alpha_frame += Time.deltaTime;
				if (alpha_frame > frame) {
					alpha_frame = frame;
				}
				color.a = Mathf.Lerp (start, _max_alpha, alpha_frame / frame);
				_image.color = color;
				yield return null;
			}
		}else{
			while(alpha_frame < frame){
				alpha_frame += Time.deltaTime;
				if (alpha_frame > frame) {
					alpha_frame = frame;
				}
				color.a = Mathf.Lerp (start, 0.0f, alpha_frame / frame);
				_image.color = color;
				yield return null;
			}
		}
	}
	// Use this for initialization
	void Start () {
		_window.Initialize ();
		_window.ACTIVE = true;
		Color c = Color.black;
		c.a = 0.0f;
		_image.color = c;
	}
}
