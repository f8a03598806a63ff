using UnityEngine;

namespace Core.Base
{
	/// <summary>
	/// The one T of the game, kept across loads. instance finds it, or makes it when nothing
	/// placed one (as CachedMonoSingleton does).
	/// </summary>
	public class MonoSingleton<T> : CachedMonoSingleton<T> where T : MonoSingleton<T>
	{
		/// <summary>
		/// 初期化 (overrides call this first)
		/// </summary>
		protected override void OnInitialize()
		{
			DontDestroyOnLoad( gameObject );
		}
	}
}
