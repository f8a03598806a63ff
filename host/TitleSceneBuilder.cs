using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>01_Title.</summary>
	internal static class TitleSceneBuilder
	{
		internal static void Build()
		{
			Load(LogoScene.Root<TitleScene>("01_Title").gameObject);
		}
	}
}
