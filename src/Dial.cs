/*
 * Builds a date picker with two scrolling dials: on start it fills one dial with a label for every
 * year from 1900 through the current year and the other with the months 1 to 12, then asks the
 * year dial's DialRect to jump to the entry for 1990. Child objects are found lazily by path under
 * cachedTransform and cached in their backing fields. The popup window sizes its content from
 * ContentHeight, which adds the caption text's height to a fixed 200.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Dial : PopupContentBase {

	private const int YEAR_MIN = 1900;
	private const int MONTH_MIN = 1;
	private const int MONTH_MAX = 12;
	private const int DEFAULT_YEAR = 1990;

	[SerializeField]
	private prefab Prefabs;

	[Serializable]
	private class prefab
	{
		public GameObject DialYearText;
		public GameObject DialMonthText;
	}

	private RectTransform mTextRect;
	private RectTransform TextRect
	{
		get
		{
			if(mTextRect == null)
			{
				mTextRect = cachedTransform.FindChild("Text").GetComponent<RectTransform>();
			}
			return mTextRect;
		}
	}

	private Text mText;	
	private Text Text
	{
		get
		{
			if(mText == null)
			{
				mText = TextRect.GetComponent<Text>();
			}
			return mText;
		}
	}

	private RectTransform mDial_Year_Content;
	private RectTransform Dial_Year_Content
	{
		get
		{
			if(mDial_Year_Content == null)
			{
				mDial_Year_Content = cachedTransform.FindChild("Dial_Year/Dial/Content").GetComponent<RectTransform>();
			}
			return mDial_Year_Content;
		}
	}

	private RectTransform mDial_Month_Content;
	private RectTransform Dial_Month_Content
	{
		get
		{
			if(mDial_Month_Content == null)
			{
				mDial_Month_Content = cachedTransform.FindChild("Dial_Month/Dial/Content").GetComponent<RectTransform>();
			}
			return mDial_Month_Content;
		}
	}

	public override float ContentHeight{
		get{
			return 200f + TextRect.sizeDelta.y;
		}
	}

	// Use this for initialization
	void Start () {
		{	// 年を表示
			int now_year = DateTime.Now.Year;
			// The loop runs to length inclusive, so there are length + 1 year entries and entry i
			// shows 1900 + i.
			int length = now_year - Dial.YEAR_MIN;
			int default_year_index = 0;
			for(int i = 0; i <= length; ++i)
			{
				GameObject DiealObj = (GameObject)GameObject.Instantiate(Prefabs.DialYearText);
				DiealObj.GetComponentInChildren<Text>().text = (Dial.YEAR_MIN + i).ToString();
				RectTransform DiealObjRect = DiealObj.GetComponent<RectTransform>();
				DiealObjRect.SetParent(Dial_Year_Content); 
				DiealObjRect.localScale = Vector3.one;

				if(Dial.YEAR_MIN + i == DEFAULT_YEAR)
				{
					// For 1990 this gives index 90, and DialRect maps an index to content y by
					// multiplying by 80, so the year dial jumps to y 7200.
					default_year_index = i;
				}
			}
			// Passing true moves the content at once instead of waiting for the snap animation.
			Dial_Year_Content.GetComponentInParent<DialRect>().SetId(default_year_index, true);
		}
		{	// 月を表示
			int length = Dial.MONTH_MAX-1;
			for(int i = 0; i <= length; ++i)
			{
				GameObject DiealObj = (GameObject)GameObject.Instantiate(Prefabs.DialMonthText);
				DiealObj.GetComponentInChildren<Text>().text = (1 + i).ToString();
				RectTransform DiealObjRect = DiealObj.GetComponent<RectTransform>();
				DiealObjRect.SetParent(Dial_Month_Content); 
				DiealObjRect.localScale = Vector3.one;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void SetText(string text)
	{
		Text.text = text;
	}
}
