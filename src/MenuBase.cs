/*
 * Component base that offers an empty virtual Reset for subclasses to override.
 */
using UnityEngine;

public class MenuBase : MonoBehaviour {

	public virtual void Reset()
	{
	}
		
}
