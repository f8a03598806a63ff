/*
 * Shows a sprite for the current internet reachability on this object's Image, checking at start,
 * once per Timer interval and on resume from pause.
 */
using UnityEngine;
using System.Collections;using UnityEngine.UI;

public class NetworkReachabilityChecker : MonoBehaviour {
	[System.Serializable]
	class Prefab {
		[SerializeField] public Sprite CarrierDataNetwork;
		[SerializeField] public Sprite LocalAreaNetwork;
		[SerializeField] public Sprite NotReachable;
	}

	[SerializeField] private Prefab prefabs;
	private Image image;
	private Timer timer = new Timer(1.0f);

	void Start(){
		image = GetComponent<Image> ();
		image.sprite = null;
		Check();
	}
	void Update (){
		timer.Update (Time.deltaTime);
		if (timer.IsEnd ()) {
			timer.Reset();
			Check();
		}
	}

	void Check(){
		NetworkReachability reachability = Application.internetReachability;

		// Any value other than the two reachable ones shows the NotReachable sprite.
		switch (reachability) {
		case NetworkReachability.NotReachable:
		default:
			image.sprite = prefabs.NotReachable;
			break;
		case NetworkReachability.ReachableViaCarrierDataNetwork :
			image.sprite = prefabs.CarrierDataNetwork;
			break;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			image.sprite = prefabs.LocalAreaNetwork;
			break;
		}

		// Resetting here also restarts the interval after a check triggered by OnApplicationPause.
		timer.Reset ();
	}

	void OnApplicationPause(bool status){
		if (status == false) {
			Check ();
		}
	}
}
