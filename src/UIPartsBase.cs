using UnityEngine;
using UnityEngine.UI;
using Core.Base;

/// <summary>
/// UIパーツのベース
/// </summary>
public class UIPartsBase : CachedMonoBehaviour  {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
