/*
 * Base for popup content; the window reads ContentHeight to size its content area.
 */
using UnityEngine;
using Core.Base;

public abstract class PopupContentBase : CachedMonoBehaviour
{
	public abstract float ContentHeight
	{
		get;
	}
}
