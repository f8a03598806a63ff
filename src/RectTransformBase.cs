/*
 * Caches the object's RectTransform for subclasses; RECT stays null until Initialize is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RectTransformBase :MonoBehaviour
{	
	/// <summary>RectTransform</summary>
	protected RectTransform		m_Rect;	
	/// <summary>RectTransform</summary>
	public RectTransform 		RECT 	{ get{return m_Rect;} }

	/// <summary>初期化</summary>
	public void Initialize()
	{	
		m_Rect = GetComponent<RectTransform>();	
	}
}
//EOF
