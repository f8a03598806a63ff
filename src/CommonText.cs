/*
 * Holds fixed Japanese UI text: generic button labels, then a title and body pair for each
 * network-error popup, one pair per error action. Bodies containing {0} are composite format
 * strings that expect one argument.
 */
using UnityEngine;

public static class CommonText
{
        // ============================================================
        // 汎用

        //ボタン
        public const string COMMON_BUTTON_OK = "OK";
        public const string COMMON_BUTTON_DECIDE = "決定";
        public const string COMMON_BUTTON_CANCEL = "キャンセル";
        public const string COMMON_BUTTON_YES = "はい";
        public const string COMMON_BUTTON_NO = "いいえ";
        public const string COMMON_BUTTON_CLOSE = "閉じる";
        public const string COMMON_BUTTON_BACKTITLE = "タイトルに戻る";
        public const string COMMON_BUTTON_UPDATE = "更新する";
        public const string COMMON_BUTTON_SHOUTORIHIKI = "特定商取引法に基づく表示";
        public const string COMMON_BUTTON_SIKINKESSAI = "資金決済法に基づく表示";


        // ============================================================
        //通信ポップアップ

        public const string NETWORK_ERROR_RETRY_TITLE = "通信エラー";
        public const string NETWORK_ERROR_RETRY_TEXT = "通信エラーが発生しました。\nリトライしますか？";

        public const string NETWORK_ERROR_GOTITLE_TITLE = "通信エラー";
        public const string NETWORK_ERROR_GOTITLE_TEXT = "通信エラーが発生しました。\nタイトルに戻ります。";


        public const string NETWORK_ERROR_RETURN_TITLE = "通信エラー";
        /// <summary>
        /// Same wording as NETWORK_ERROR_RETRY_TEXT, although it belongs to the return action.
        /// </summary>
        public const string NETWORK_ERROR_RETURN_TEXT = "通信エラーが発生しました。\nリトライしますか？";

        public const string NETWORK_ERROR_DATACLEAR_TITLE = "引き継ぎ完了";
        /// <summary>
        /// The {0} takes extra text placed after the notice, so the string must go through a format
        /// call or the braces show literally.
        /// </summary>
        public const string NETWORK_ERROR_DATACLEAR_TEXT = "引き継ぎが正常終了に完了しました。\nこの端末のデータは初期化されます。引き継ぎに覚えがない場合は問い合わせをお願いします。\n{0}";

        public const string NETWORK_ERROR_NEEDPROC_TITLE = "通信エラー";
        public const string NETWORK_ERROR_NEEDPROC_TEXT = "通信エラーが発生しました。\n{0}";

        public const string NETWORK_ERROR_GOPLATFORMSHOP_TITLE = "新しいバージョンがあります";
        public const string NETWORK_ERROR_GOPLATFORMSHOP_TEXT = "{0}";

}
