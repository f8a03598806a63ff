/*
 * Maps eScene members by position to scene asset paths, so the enum and ScenePathTable must keep
 * the same order and length.
 */
namespace Core.Scene
{
	public static class SceneTable
	{
		public enum eScene
		{
			_PrefabPool,
			_Title,				

			_Game,

			Sample,
			ExampleScene,
		}

		public static string[] ScenePathTable =
		{
			"Scene/00_PrefabPool.unity",
			"Scene/01_Title.unity",
			"Scene/02_Game.unity",
			"Scene/Sample.unity",
			"StoreAsset/CielaSpike/Thread Ninja/Example/ExampleScene.unity"	
		};

		public static string GetSceneName(eScene scene)
		{
			// The returned paths include the .unity extension.
			return ScenePathTable[(int)scene];
		}
	}
}
