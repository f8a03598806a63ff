using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI共通ヘッダー.
/// </summary>
public class UIHeader : UIPartsBase
{
	// Use this for initialization
	void Start () {
	}
}
