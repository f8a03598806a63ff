/*
 * Singleton holding prefab references set in the inspector; UIPopupWindow instantiates the mask,
 * window, large and small buttons and the ScrollText content from here when building popups.
 */
using UnityEngine;
using Core.Base;
using System;

public class UIManager : CachedMonoSingleton<UIManager> {
	
	[Serializable]
	public class PrefabList {
		public GameObject		UIMask;
		public UIPopupWindow	PopupWindow;
		public UICommonButton	UITextButtonL;
		public UICommonButton	UITextButtonS;
		public UICommonText		CommonText;
	}
	[Serializable]
	public class ContentPrefab {
		public ScrollText ContentScrollText;
	}


	[SerializeField]
	public PrefabList prefab;

	[SerializeField]
	public ContentPrefab contentPrefab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
	}
}
