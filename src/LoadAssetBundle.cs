/*
 * Loads asset bundles from files under the data root, downloading a missing file first, and passes
 * the loaded content to a callback. Each public loader builds the path "<root><name>.unity3d" and
 * runs LoadAb as a coroutine. In its callback it takes one asset, named as the bundle name with a
 * prefix removed, and then unloads the bundle with false so the objects already loaded stay alive.
 * On a load error or a non-bundle result, LoadAb stops without calling the callback.
 */
using UnityEngine;
using System.Collections;
using Core.Base;
using System.IO;
using System;
using System.Collections.Generic;

public class LoadAssetBundle :	CachedMonoSingleton<LoadAssetBundle>
{
    //    ここはファイルのルートを相対パスで指定
    private static string GetRootPath()
    {
		return UnityDir.dataPath.Replace ("\\", "/");
    }

	private IEnumerator LoadAb(string URL, Action<AssetBundle> action)
	{
		if (!File.Exists (URL)) {
			var dlm = new DownloadManager();
			var filename = Path.GetFileName(URL);
			// The remote URL is the image host for the current environment plus a bundle name
			// converted from the file's base name. For example, ".../BG_town.unity3d" gives the
			// base name "BG_town".
			var url = Utiles.getImageHostUrl(Utiles.env_id) + "/" + Utiles.ConvertToAssetBundleName(Path.GetFileNameWithoutExtension(URL));
			Debug.Log(string.Format("{0} {1}",filename,url));
			dlm.Add (new DownloadManager.DownloadData(filename,url));

			var dlLoop = true;
			dlm.Start (() => {
				dlLoop = false;
			});

			// Yields once per frame until Start's completion callback clears dlLoop. There is no
			// timeout, so a download that never reports completion keeps this coroutine waiting.
			while (dlLoop) {
				yield return 0;
			}
		}

        // アセットバンドルの読み込み
        Debug.Log("LoadAssetBundle:" + URL);
		WWW www = new WWW("file://" + URL);
        yield return www;
		if (www.error != null)
        {
			if (Utiles.debug) DebugCommon.ASSERT (false, www.error);
			www.Dispose ();
			yield break;
        }

		if (www.assetBundle != null) {
			action (www.assetBundle);
		} else {
			if (Utiles.debug) DebugCommon.ASSERT (false,"Not AssetBundle.");
			www.Dispose ();
			yield break;
		}
		www.Dispose ();

		yield return 0;
		yield break;
    }

	public void LoadCharacter(string name, Action<GameObject,List<Sprite>> action){
		StartCoroutine(
			LoadAb(string.Format("{0}{1}.unity3d", GetRootPath(),name), 
				(ab )=>{
					// With name "Character_A", the bundle Character_A.unity3d is loaded and the
					// asset "A" is instantiated. The instance must have a child named "face", or
					// the .gameObject access throws.
					var go = (GameObject)Instantiate(ab.Load(name.Replace("Character_", string.Empty)));
					var obj = go.transform.FindChild("face").gameObject;
					var sr = obj.GetComponent<SpriteRenderer>();
					object[] objs = ab.LoadAll();
					List<Sprite> list = new List<Sprite>();
					foreach (object obje in objs) {
						// Collects every Sprite in the bundle whose name contains "face_", in the
						// order LoadAll returns them.
						if (obje.GetType().Equals(typeof(Sprite)) && ((Sprite)obje).name.IndexOf("face_") != -1) {
							list.Add((Sprite)obje);
						}
					}
					action(go,list);
					ab.Unload(false);
                })
			);
	}

	public void LoadBGImage(string name, Action<Sprite> action){
		StartCoroutine(
			LoadAb(string.Format("{0}{1}.unity3d", GetRootPath(),name), 
				(ab )=>{
					var texture = ab.Load(name.Replace("BG_", string.Empty)) as Texture2D;
					// The sprite covers the whole texture and has its pivot at the center.
					var sp = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height), new Vector2(0.5f, 0.5f));
					action(sp);
					ab.Unload(false);
				})
			);
	}

	public void LoadSound(string name,string Pattern, Action<AudioClip> action){
		StartCoroutine(
			LoadAb(string.Format("{0}{1}.unity3d", GetRootPath(),name), 
				(ab )=>{
					// Pattern is the prefix removed from the bundle name to get the asset name.
					var clip = ab.Load(name.Replace(Pattern, string.Empty)) as AudioClip;
					action(clip);
					ab.Unload(false);
				})
			);
	}
}
