/*
 * Declares atlas and sprite enums with a single zero member each, next to one-entry path and index
 * arrays; no lookup is done here.
 */
namespace Core.SpriteCore
{
	public static class SpriteTable
	{
		public enum eAtlas
		{
			NoAtlas = 0,
		}

		public enum eSprite
		{
			NoSprite = 0,
		}

		public static readonly string[]	ATLAS_PATH		=
		{
			"dummy",
		};

		public static readonly int[]	SPRITE_INDEX	=
		{
			1,
		};
	}
}
