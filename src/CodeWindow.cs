using UnityEngine;

public class CodeWindow : WindowBase {

	void Awake()
	{
		WindowInitialze ();
		// Starts hidden; CodeButton.OpenWindow activates it before scaling it in.
		m_Interval = 0.2f;
		m_ActiveFlag = false;
		gameObject.SetActive( false );
	}
}
