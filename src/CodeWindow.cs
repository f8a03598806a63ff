/*
 * Sets itself up with the shared window interval and starts hidden and inactive.
 */
using UnityEngine;

public class CodeWindow : WindowBase {

	void Awake()
	{
		WindowInitialze ();
		m_Interval = common.Value.window_interval;
		m_ActiveFlag = false;
		gameObject.SetActive( false );
	}
}
