using System;
using UnityEngine;

namespace Host
{
	/// <summary>The game's scenes, in build order, each built when the game loads it.</summary>
	internal static class Scenes
	{
		internal static readonly string[] Names = { "00_Logo", "01_Title", "04_Main" };

		internal static void Build(string name)
		{
			switch (name)
			{
			case "00_Logo": LogoScene.Build(); break;
			case "01_Title": TitleSceneBuilder.Build(); break;
			case "04_Main": MainSceneBuilder.Build(); break;
			default: throw new ArgumentException("no scene named " + name);
			}
		}
	}
}
