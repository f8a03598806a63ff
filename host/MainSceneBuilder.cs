using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>04_Main.</summary>
	internal static class MainSceneBuilder
	{
		internal static void Build()
		{
			Load(LogoScene.Root<MainScene>("04_Main").gameObject);
		}
	}
}
