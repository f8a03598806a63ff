/*
 * Extends ScrollRect so a vertical dial comes to rest on one entry, with entries spaced 80 along
 * content y. While the content moves fast, Update keeps LastID on the entry nearest the current
 * position. Once speed falls below 10 with no drag active, it eases the content toward LastID *
 * 80. SetId, DecId and AddId pick an entry from code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// ScrollRectを改造してスクロールが止まった時に一番近い項目の位置へ吸着させる
/// </summary>
public class DialRect : ScrollRect
{
	private const float DIALSIZE = 80f;

	bool isScroll = false;
	bool isDrag = false;

	int LastID;

	protected override void Start()
	{
		base.Start();
	}

	void Update()
	{
		if(content == null)
		{
			return;
		}
		// スクロールしていない時
		if( Mathf.Abs(velocity.y) < 10f )
		{
			// 本当は if( Mathf.Abs(velocity.y) < 10f && !isDreagFlag && isScrollFlag ) という条件分岐にしたかったが
			// 何らかのバグにより、スクロールしていない時にスクロールしろと指示してくる

			if ( !isDrag && isScroll)
			{
				Vector2 mPos = content.anchoredPosition;
				mPos.y = LastID * DIALSIZE;
				Vector2 dist = mPos - content.anchoredPosition;

				if(dist.magnitude < 0.1f)
				{
					isScroll = false;
					velocity = new Vector2(0, 0);
					SetContentAnchoredPosition(mPos);
				}
				else
				{
					// Each frame closes 15% of the remaining gap, e.g. 100 → 85 → 72.25; within
					// 0.1 it snaps exactly and stops.
					dist = dist * 0.15f;
					SetContentAnchoredPosition(content.anchoredPosition + dist);
				}
			}
		}
		else
		{	// スクロール中
			// いま見えているインデックスを計算
			int id = Mathf.RoundToInt(content.anchoredPosition.y / DIALSIZE);
				// At y 250, round(3.125) gives index 3, whose rest position is 240; a new id marks
				// a snap as pending.
				SetId(id);
		}
	}

	public void SetId( int id, bool Move = false)
	{
		if(LastID == id)
		{
			return;
		}
		LastID = id;
		if(Move)
		{
			Vector2 mPos = content.anchoredPosition;
			mPos.y = LastID * DIALSIZE;
			isScroll = false;
			velocity = new Vector2(0, 0);
			SetContentAnchoredPosition(mPos);
		}
		else
		{
			isScroll = true;
		}
	}

	public void DecId()
	{
		int tmpId = LastID - 1;
		if(tmpId < 0)
		{
			tmpId = 0;
		}
		SetId(tmpId);
		velocity = Vector2.zero ;
	}

	public void AddId()
	{
		int tmpId = LastID + 1;
		if(tmpId > content.childCount - 1)
		{
			tmpId = content.childCount - 1;
		}
		SetId(tmpId);
		velocity = Vector2.zero ;
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		isDrag = true;
		isScroll = true;
	}
	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		isDrag = false;
	}
}
