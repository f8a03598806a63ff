/*
 * Holds game-wide constants in the common namespace. Text gathers the version, user-facing
 * strings, the contact form template, notification texts and name tables. Value gathers numeric
 * settings and the enums used as indexes. Only static members are shown, and they are read without
 * an instance, as TapjoyManager does with Text.version.
 */
using UnityEngine;

namespace common
{
    public class Text : MonoBehaviour
    {
        /// <summary>
        /// Sent to the ad SDK as the app data version when the connection succeeds.
        /// </summary>
        public static readonly string version = "1.0.0";

        public static readonly string vital_text = "行動力回復まであと";

        public static readonly string hp_url = "https://apps.rakuten.co.jp/detail/?appId=170";

        public static readonly string android_hp_url = "https://play.google.com/store/apps/details?id=jp.co.visualize.DatingSimulation";

        public static readonly string banner_url = "http://www.studio.example/destiny/";

        /// <summary>
        /// Unlike the readonly fields around them, email, subject and body are mutable statics that
        /// can be changed at runtime.
        /// </summary>
        public static string email = "celebrity_cs@studio.example";
        public static string subject = "お問い合わせフォーム";
        /// <summary>
        /// The body is a blank form with four headed sections separated by blank lines.
        /// </summary>
        public static string body = "【メールアドレス】\n\n\n【ご利用の端末名】\n\n\n【ご利用のOSバージョン】\n\n\n【お問い合わせ内容】\n";

        public static readonly string push_title = "体力回復のお知らせ";
        public static readonly string push_title_android = "セレブリティ : 体力回復のお知らせ";
        public static readonly string push_message_full = "体力が最大まで回復しました";
        public static readonly string push_message = "体力が回復しました";
        public static readonly string package = "jp.co.visualize.celebrity";
        public static readonly string push_icon = "ic_app";
        public static readonly string app_icon = "app_icon";
        public static readonly string push_id = "celebrity_push_";

        /// <summary>
        /// Five entries, the same count as the values before NUM in Value.CHARACTER.
        /// </summary>
        public static readonly string[] character_name =
        {
        "悠瀬 利都",
        "今咲 翔太",
        "阿佐美 慶",
        "香椎 葉月",
        "月城 碧人",
    };

        /// <summary>
        /// Four entries, the same count as RANK.NUM.
        /// </summary>
        public static readonly string[] rank_name =
        {
        "大富豪",
        "富豪",
        "貧民",
        "大貧民",
    };

    }
    // <summary>
    // 定数
    // </summary>
    public static class Value
    {
        public const float default_frame = 1.0f;
        public const float second = 60f;
        public const float nano = 10000000f;
        public const float window_interval = 0.2f;
        public const float quick_frame = 10f;
        public const float harf = 0.5F;
        public const float max_value = 255f;
        public const float max_angle = 360f;
        public const float harf_angle = 180f;
        public const float right_angle = 90f;
        public const float towice = 2f;

        /// <summary>
        /// recovery_second equals recovery_interval times 60: 15 × 60 = 900.
        /// </summary>
        public const int recovery_interval = 15;
        public const int recovery_second = 900;

        public const float bgm_volume = 0.4f;
        public const float bgm_fade_frame = 0.5f;

        /// <summary>
        /// 52 equals max_number times the four MARK values before NUM: 13 × 4 = 52.
        /// </summary>
        public const int max_card_num = 52;
        public const int max_player_num = 4;
        public const int max_number = 13;
        public const int max_vital = 5;
        public const int max_cpu_level = 10;
        public const int error_number = 99;
        public const int max_percent = 100;
        public const int taboo_number_num = 3;
        public const int face_card_number = 10;
        public const int stamina_cost = 5000;
        public const int max_point = 100000;
        public readonly static Vector2 default_canvas_size = new Vector2(640f, 1136f);

        /// <summary>
        /// Both tables have four entries, matching max_player_num and RANK.NUM.
        /// </summary>
        public readonly static int[] ranking_score = new int[4] { 500, 200, 50, 0 };
        public readonly static int[] trade_num = new int[4] { 2, 1, 1, 2 };

        public const int sercret_game_num = 30;

        /// <summary>
        /// White with zero alpha.
        /// </summary>
        public static Color clear_color = new Color(1f, 1f, 1f, 0);


        public const int taboo_eight = 5;
        public const int taboo_max = 12;
        public const int taboo_joker = 13;

        /// <summary>
        /// Values placed after NUM, such as PLAYER here and NONE in MARK and RANK, lie outside the
        /// range 0 to NUM-1 and so are not counted in NUM.
        /// </summary>
        public enum CHARACTER
        {
            HARUSE = 0,
            IMASAKU,
            ASAMI,
            KASHII,
            TSUKISHIRO,
            NUM,
            PLAYER,
        };

        public enum SCENE
        {
            LOGO = 0,
            TITLE,
            MAIN,
            NUM,
        };

        public enum VALUE
        {
            MIN = 0,
            MAX,
            NUM,
        };

        public enum MARK
        {
            DAIA = 0,
            HEART,
            SPADE,
            CLUB,
            NUM,
            NONE,

        };

        public enum RANK
        {
            DAIHUCOU = 0,
            HUGOU,
            HINMIN,
            DAIHINMIN,
            NUM,
            NONE,
        }

    };
}
