/*
 * Exposes a public setter for the TOUCH flag inherited from IgnoreTouch, which Pause uses on its
 * command buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//----------------------------------------------
/// <summary>ポーズ中の選択肢用ボタン</summary>
//----------------------------------------------
public class PauseCommandButton : IgnoreTouch
{
	//===============================
	//主にボタンクラスに書きこむ処理
	//===============================
	public void SetTouch(bool flag)
	{
		TOUCH = flag;
	}
}
