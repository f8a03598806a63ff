/*
 * Keeps a single StartCore alive across scene loads, destroys any later copy, and sets a 60 fps
 * target.
 */
using UnityEngine;

namespace Core
{
	public class StartCore : MonoBehaviour {

		public static StartCore main = null;

		void Start () {
			if( main != null ){
				Destroy( this.gameObject );
				return;
			}
			main = this;
			Debug.Log("Start Core");
			Application.targetFrameRate = 60;
			DontDestroyOnLoad( this.gameObject );
		}
	}
}
