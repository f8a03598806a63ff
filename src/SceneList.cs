/// <summary>
/// Maps eScene members by position to scene paths without extensions; GetScenePath indexes
/// ScenePathTable by the enum value, so both must keep the same order.
/// </summary>
public static class SceneList {
	public enum eScene{
		_Sample,
		_Title,
		_Main,
	}

	public static string[] ScenePathTable = {
		"Scene/00_Logo",
		"Scene/01_Title",
		"Scene/04_Main"
	};

	public static string GetScenePath(eScene scene)
	{
		return ScenePathTable[(int)scene];
	}
}
