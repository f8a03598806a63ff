using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// As a canvas raycast filter, this element only counts as hit while TOUCH is true; otherwise
/// raycasts ignore it.
/// </summary>
public class IgnoreTouch : MonoBehaviour , ICanvasRaycastFilter
{
	#region 操作ON
	/// <summary>操作ON・OFF</summary>
	protected bool m_TouchFlag;	
	/// <summary>操作ON・OFF</summary>
	public bool TOUCH	{ get{return m_TouchFlag;} set{ m_TouchFlag = value;} }
	#endregion

	#region 
	/// <summary>
	/// Is the raycast location valid.
	/// </summary>
	/// <returns><c>true</c>, if raycast location valid was ised, <c>false</c> otherwise.</returns>
	/// <param name="sp">Screen position</param>
	/// <param name="eventCamera">Event camera.</param>
	public bool IsRaycastLocationValid(Vector2 sp , Camera eventCamera)
	{
		return m_TouchFlag;
	}
	#endregion

	#region awake
	private void Awake()
	{	
		// Touch starts disabled, so the element ignores raycasts until TOUCH is set to true.
		m_TouchFlag = false;
	}
	#endregion
}
//EOF
