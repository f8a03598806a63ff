/*
 * Extends ScrollRect so the first Image under the vertical scrollbar starts hidden, fades to half
 * opacity over 0.25 s when a drag begins, and fades out over 0.25 s once the drag has ended and
 * speed is below 10.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// ScrollRectを改造してスクロールした時とタッチしている時はAlpha0.5、それ以外はフェードアウトする
/// </summary>
public class FadeScrollRect : ScrollRect
{
	private Image mScrollHandleImage;
	bool isScrollFlag = false;
	bool isDragFlag = false;

	protected override void Start()
	{
		base.Start();
		mScrollHandleImage = verticalScrollbar.gameObject.GetComponentInChildren<Image>();
		mScrollHandleImage.CrossFadeAlpha(0f, 0f, true);
	}

	void Update()
	{
		// スクロールしていない時
		if( Mathf.Abs(velocity.y) < 10f && !isDragFlag && isScrollFlag)
		{
			mScrollHandleImage.CrossFadeAlpha(0f, 0.25f, true);
			// Clearing the flag issues the fade-out only once per drag.
			isScrollFlag = false;
		}
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		isDragFlag = true;
		isScrollFlag = true;
		mScrollHandleImage.CrossFadeAlpha(0.5f, 0.25f, true);
	}
	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		isDragFlag = false;
	}
}
