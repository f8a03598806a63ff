/*
 * Maps each eResourcePath member to a resource path string by position: the enum value is the
 * index into ResourcePathTable. Both have 106 entries, so any member added or moved must be
 * matched at the same position in the array. The groups cover character stand and fade art, option
 * buttons, status frames, the card back, 52 card faces and a joker, small status faces, field
 * frames, five expressions per character, four rank effects and vital icons.
 */
namespace Core.ResourcesCore
{
	public static class ResourcesTable
	{
		/// <summary>
		/// Values run 0–105 in declaration order: the stand group is 0–4, the fade group 5–9, the
		/// card back 14, the joker 67 and the small faces 68–72.
		/// </summary>
		public enum eResourcePath
		{  
			/// <summary>
			/// Every per-character group keeps the same character order, so a character offset can
			/// be added to a group's first member. For example, 0 + 2 = 2 selects 02_stand_asami.
			/// </summary>
			CharacterStandHaruse,
			CharacterStandImasaku,
			CharacterStandAsami,
			CharacterStandKashii,
			CharacterStandTsukishiro,
			CharacterFadeHaruse,
			CharacterFadeImasaku,
			CharacterFadeAsami,
			CharacterFadeKashii,
			CharacterFadeTsukishiro,
			/// <summary>
			/// Off comes before On here but after On in the status pair; the array follows both
			/// orders.
			/// </summary>
			OptionButtonOff,
			OptionButtonOn,
			StatusOn,
			StatusOff,
			CardResourcesBack,
			/// <summary>
			/// Each suit lists ranks 3 to 13, then 1 and 2, so the suits start 13 apart at 15, 28,
			/// 41 and 54. CardResourcesDaia1 is 26, which selects daia_ace.
			/// </summary>
			CardResourcesDaia3,
			CardResourcesDaia4,
			CardResourcesDaia5,
			CardResourcesDaia6,
			CardResourcesDaia7,
			CardResourcesDaia8,
			CardResourcesDaia9,
			CardResourcesDaia10,
			CardResourcesDaia11,
			CardResourcesDaia12,
			CardResourcesDaia13,
			CardResourcesDaia1,
			CardResourcesDaia2,
			CardResourcesHeart3,
			CardResourcesHeart4,
			CardResourcesHeart5,
			CardResourcesHeart6,
			CardResourcesHeart7,
			CardResourcesHeart8,
			CardResourcesHeart9,
			CardResourcesHeart10,
			CardResourcesHeart11,
			CardResourcesHeart12,
			CardResourcesHeart13,
			CardResourcesHeart1,
			CardResourcesHeart2,
			CardResourcesSpade3,
			CardResourcesSpade4,
			CardResourcesSpade5,
			CardResourcesSpade6,
			CardResourcesSpade7,
			CardResourcesSpade8,
			CardResourcesSpade9,
			CardResourcesSpade10,
			CardResourcesSpade11,
			CardResourcesSpade12,
			CardResourcesSpade13,
			CardResourcesSpade1,
			CardResourcesSpade2,
			CardResourcesClub3,
			CardResourcesClub4,
			CardResourcesClub5,
			CardResourcesClub6,
			CardResourcesClub7,
			CardResourcesClub8,
			CardResourcesClub9,
			CardResourcesClub10,
			CardResourcesClub11,
			CardResourcesClub12,
			CardResourcesClub13,
			CardResourcesClub1,
			CardResourcesClub2,
			CardResourcesJoker,
			UIResourcesFaceHaruse,
			UIResourcesFaceImasaku,
			UIResourcesFaceAsami,
			UIResourcesFaceKashii,
			UIResourcesFaceTsukishiro,
			UIResourcesFieldOn,
			UIResourcesFieldOff,
			/// <summary>
			/// The expression block starts at 75 with five entries per character. Asami's trouble
			/// face is 75 + 5×2 + 3 = 88, which selects 02_asami_trouble.
			/// </summary>
			MsResourcesHaruseStanDart,
			MsResourcesHaruseAdvantage,
			MsResourcesHaruseProud,
			MsResourcesHaruseTrouble,
			MsResourcesHaruseDisadvantage,
			MsResourcesImasakuStanDart,
			MsResourcesImasakuAdvantage,
			MsResourcesImasakuProud,
			MsResourcesImasakuTrouble,
			MsResourcesImasakuDisadvantage,
			MsResourcesAsamiStanDart,
			MsResourcesAsamiAdvantage,
			MsResourcesAsamiProud,
			MsResourcesAsamiTrouble,
			MsResourcesAsamiDisadvantage,
			MsResourcesKashiiStanDart,
			MsResourcesKashiiAdvantage,
			MsResourcesKashiiProud,
			MsResourcesKashiiTrouble,
			MsResourcesKashiiDisadvantage,
			MsResourcesTsukishiroStanDart,
			MsResourcesTsukishiroAdvantage,
			MsResourcesTsukishiroProud,
			MsResourcesTsukishiroTrouble,
			MsResourcesTsukishiroDisadvantage,
			/// <summary>
			/// Values 100–103 map in order to rank_1 through rank_4.
			/// </summary>
			RankDihugou,
			RankHugou,
			RankHinnmin,
			RankDaihinnmin,
			VitalOn,
			VitalOff,
		}

		/// <summary>
		/// Its order must mirror eResourcePath exactly; the lookups below do no range or name
		/// checks.
		/// </summary>
		public static string[] ResourcePathTable =
		{
			"Atlas/Character/00_stand_haruse",
			"Atlas/Character/01_stand_imasaku",
			"Atlas/Character/02_stand_asami",
			"Atlas/Character/03_stand_kashii",
			"Atlas/Character/04_stand_tsukishiro",
			"Atlas/Character/00_fade_haruse",
			"Atlas/Character/01_fade_imasaku",
			"Atlas/Character/02_fade_asami",
			"Atlas/Character/03_fade_kashii",
			"Atlas/Character/04_fade_tsukishiro",
			"Atlas/UI/01_button_off",
			"Atlas/UI/00_button_on",
			"Atlas/Status/enemy_status_on",
			"Atlas/Status/enemy_status_off",
			"Atlas/Card/card_back",
			"Atlas/Card/daia/daia_three",
			"Atlas/Card/daia/daia_four",
			"Atlas/Card/daia/daia_five",
			"Atlas/Card/daia/daia_six",
			"Atlas/Card/daia/daia_seven",
			"Atlas/Card/daia/daia_eight",
			"Atlas/Card/daia/daia_nine",
			"Atlas/Card/daia/daia_ten",
			"Atlas/Card/daia/daia_jack",
			"Atlas/Card/daia/daia_queen",
			"Atlas/Card/daia/daia_king",
			"Atlas/Card/daia/daia_ace",
			"Atlas/Card/daia/daia_two",
			"Atlas/Card/heart/heart_three",
			"Atlas/Card/heart/heart_four",
			"Atlas/Card/heart/heart_five",
			"Atlas/Card/heart/heart_six",
			"Atlas/Card/heart/heart_seven",
			"Atlas/Card/heart/heart_eight",
			"Atlas/Card/heart/heart_nine",
			"Atlas/Card/heart/heart_ten",
			"Atlas/Card/heart/heart_jack",
			"Atlas/Card/heart/heart_queen",
			"Atlas/Card/heart/heart_king",
			"Atlas/Card/heart/heart_ace",
			"Atlas/Card/heart/heart_two",
			"Atlas/Card/spade/spade_three",
			"Atlas/Card/spade/spade_four",
			"Atlas/Card/spade/spade_five",
			"Atlas/Card/spade/spade_six",
			"Atlas/Card/spade/spade_seven",
			"Atlas/Card/spade/spade_eight",
			"Atlas/Card/spade/spade_nine",
			"Atlas/Card/spade/spade_ten",
			"Atlas/Card/spade/spade_jack",
			"Atlas/Card/spade/spade_queen",
			"Atlas/Card/spade/spade_king",
			"Atlas/Card/spade/spade_ace",
			"Atlas/Card/spade/spade_two",
			"Atlas/Card/club/club_three",
			"Atlas/Card/club/club_four",
			"Atlas/Card/club/club_five",
			"Atlas/Card/club/club_six",
			"Atlas/Card/club/club_seven",
			"Atlas/Card/club/club_eight",
			"Atlas/Card/club/club_nine",
			"Atlas/Card/club/club_ten",
			"Atlas/Card/club/club_jack",
			"Atlas/Card/club/club_queen",
			"Atlas/Card/club/club_king",
			"Atlas/Card/club/club_ace",
			"Atlas/Card/club/club_two",
			"Atlas/Card/joker",
			"Atlas/Status/00_chibi_haruse",
			"Atlas/Status/01_chibi_imasaku",
			"Atlas/Status/02_chibi_asami",
			"Atlas/Status/03_chibi_kashii",
			"Atlas/Status/04_chibi_tsukishiro",
			"Atlas/UI/00_field_on",
			"Atlas/UI/01_field_off",
			"Atlas/Character/face_pattern/00_haruse_standart",
			"Atlas/Character/face_pattern/00_haruse_advantage",
			"Atlas/Character/face_pattern/00_haruse_proud",
			"Atlas/Character/face_pattern/00_haruse_trouble",
			"Atlas/Character/face_pattern/00_haruse_disadvantage",
			"Atlas/Character/face_pattern/01_imasaku_standart",
			"Atlas/Character/face_pattern/01_imasaku_advantage",
			"Atlas/Character/face_pattern/01_imasaku_proud",
			"Atlas/Character/face_pattern/01_imasaku_trouble",
			"Atlas/Character/face_pattern/01_imasaku_disadvantage",
			"Atlas/Character/face_pattern/02_asami_standart",
			"Atlas/Character/face_pattern/02_asami_advantage",
			"Atlas/Character/face_pattern/02_asami_proud",
			"Atlas/Character/face_pattern/02_asami_trouble",
			"Atlas/Character/face_pattern/02_asami_disadvantage",
			"Atlas/Character/face_pattern/03_kashii_standart",
			"Atlas/Character/face_pattern/03_kashii_advantage",
			"Atlas/Character/face_pattern/03_kashii_proud",
			"Atlas/Character/face_pattern/03_kashii_trouble",
			"Atlas/Character/face_pattern/03_kashii_disadvantage",
			"Atlas/Character/face_pattern/04_tsukishiro_standart",
			"Atlas/Character/face_pattern/04_tsukishiro_advantage",
			"Atlas/Character/face_pattern/04_tsukishiro_proud",
			"Atlas/Character/face_pattern/04_tsukishiro_trouble",
			"Atlas/Character/face_pattern/04_tsukishiro_disadvantage",
			"Atlas/Effect/rank_1",
			"Atlas/Effect/rank_2",
			"Atlas/Effect/rank_3",
			"Atlas/Effect/rank_4",
			"Atlas/UI/vital_on",
			"Atlas/UI/vital_off"
		};


		public static string GetResourcesPath(eResourcePath resource)
		{
			// A value outside 0–105, such as one cast from an int, throws
			// IndexOutOfRangeException.
			return ResourcePathTable[(int)resource];
		}

		/// <summary>
		/// For indices computed arithmetically, for example a suit start plus a rank offset; it has
		/// the same 0–105 bound.
		/// </summary>
		public static string GetResourcesPath(int resource_number)
		{
			return ResourcePathTable[resource_number];
		}
	}
}
