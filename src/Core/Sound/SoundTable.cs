namespace Core.Sound
{
	/// <summary>
	/// Sound ids and their Resources paths. Each path table is positional with its enum; an empty
	/// path means no clip.
	/// </summary>
	public static class SoundTable
	{
		public enum eBGM
		{
			NoSound,
			Title,
			Main,
		}

		public enum eSE
		{
			NoSound,
			Action,
			Cancel,
			CardSort,
			GameStart,
			OptionTouch,
			RankTop,
			RecoveryVital,
			ThrowCard,
			TitleStart,
			Trade,
		}

		public enum eVoice
		{
		}

		public static string[] BgmPathTable =
		{
			"",
			"Sound/BGM/title",
			"Sound/BGM/main",
		};

		public static string[] SePathTable =
		{
			"",
			"Sound/SE/action",
			"Sound/SE/cancel",
			"Sound/SE/card_sort",
			"Sound/SE/game_start",
			"Sound/SE/option_touch",
			"Sound/SE/rank_top",
			"Sound/SE/recovery_vital",
			"Sound/SE/throw_card",
			"Sound/SE/title_start",
			"Sound/SE/trade",
		};

		public static string[] VoicePathTable =
		{
		};
	}
}
