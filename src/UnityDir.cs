using UnityEngine;

/// <summary>
/// Folders of the app.
/// </summary>
public static class UnityDir
{
	/// <summary>
	/// 保存先 (persistentDataPath, ending with "/")
	/// </summary>
	public static string dataPath {
		get { return Application.persistentDataPath.TrimEnd( '/' , '\\' ) + "/"; }
	}
}
