/*
 * Holds scripted lines for five characters and turns a game situation into positions in them. Each
 * character has a private array of CharacetrText entries, each a line paired with a FACE_PATTERN,
 * in the same 19-slot order as that character's TEXT_* enum. GetTextStartNumber maps a
 * STATUS_PATTERN and a flag to one boundary of the block of slots for that situation. LoadText
 * then reads a line by slot, and GetFacePattern turns the face of the same slot into a resource
 * number. The tables are static readonly arrays built at type initialization and nothing here
 * writes to them, so calls need no setup or order.
 */
using UnityEngine;

namespace Message
{
    /// <summary>
    /// Callers use three public methods, which take the character either as an int or as
    /// common.Value.CHARACTER and cast between the two.
    /// </summary>
    public static class MessageText
    {
        //キャラクター毎にパターンを作成
        public enum STATUS_PATTERN
        {
            /// <summary>
            /// Each value selects one block of slots in every character's table through the Text*
            /// helpers, which return the start or end of that block.
            /// </summary>
            START_GAME,         //タイトルから始まったとき
            SELECT_HAND,        //最初の手札を選ぶとき
            EXTRA,              //レアポップ
            PASS,               //パスを押した時
            CLEAR,              //すべてのカードを使った時
            LEAVE,              //「抜ける」ボタンを押したとき
            ENTER,              //「入る」ボタンを押したとき
            /// <summary>
            /// Not a situation but the count of seven; passed to the Text* helpers it matches no
            /// case and yields 0.
            /// </summary>
            NUM
        }



        //表情の状態を管理
        public enum FACE_PATTERN
        {
            /// <summary>
            /// The numeric order here is used as an offset: GetFacePattern adds it to a
            /// per-character base, so reordering or inserting values shifts every face number it
            /// computes.
            /// </summary>
            STANDART,          //通常状態
            ADVANTAGE,         //優勢(情熱的)
            PROUD,             //優勢(自信満々)
            TROUBLE,           //劣勢(困惑)
            DISADVANTAGE,	   //劣勢(苦)
            /// <summary>
            /// Five faces, which equals the 5.0f stride per character in GetFacePattern; the two
            /// must agree or one character's faces run into the next character's range.
            /// </summary>
            NUM
        }


		/// <summary>
		/// Slot layout of a character table: the value of each name is the index of its line in the
		/// matching array, e.g. Pass00 is 10 and Clear01pecial00 is 14.
		/// </summary>
		public enum TEXT_IMASAKU
		{
			StartGame00,        //タイトルから始まったとき
			StartGame01,
			
			/// <summary>
			/// The special slots follow the normal pair inside the same block, so the START_GAME
			/// boundaries 0 and 4 span both pairs.
			/// </summary>
			StartGameSpecial00,
			StartGameSpecial01,
			
			SelectHand00,       //最初の手札を選ぶとき
			SelectHand01,
			
			SelectHandSpecial00, 
			SelectHandSpecial01, 
			
			Extra00,            //レアポップ
			
			Extra01,
			
			Pass00,             //パスを押した時
			Pass01,
			
			Clear00,            //すべてのカードを使った時
			Clear01,
			
			/// <summary>
			/// Clearing has a single special slot, which makes its block three long (12 to 14)
			/// while the others are two or four.
			/// </summary>
			Clear01pecial00, 
			
			Leave00,            //「抜ける」ボタンを押したとき
			Leave01,

			Enter00,            //「入る」ボタンを押したとき
			Enter01,
			
			
			
			/// <summary>
			/// Equals 19, the length of text_imasaku; LoadText returns an empty string for ids at
			/// or above it instead of indexing.
			/// </summary>
			NUM
		}

        /// <summary>
        /// Same 19-slot layout as TEXT_IMASAKU; the Text* helpers hard-code the same boundaries for
        /// every character, so all five enums and arrays have to keep this shared order.
        /// </summary>
        public enum TEXT_HARUSE
        {
            StartGame00,        //タイトルから始まったとき
            StartGame01,

            StartGameSpecial00,
            StartGameSpecial01,

            SelectHand00,       //最初の手札を選ぶとき
            SelectHand01,

            SelectHandSpecial00,
            SelectHandSpecial01,

            Extra00,            //レアポップ

            Extra01,

            Pass00,             //パスを押した時
            Pass01,

            Clear00,            //すべてのカードを使った時
            Clear01,

            Clear01pecial00,

            Leave00,            //「抜ける」ボタンを押したとき
            Leave01,

            Enter00,            //「入る」ボタンを押したとき
            Enter01,



            NUM
        }
	
        /// <summary>
        /// Mirrors TEXT_HARUSE slot for slot; its NUM bounds the id for text_asami in LoadText.
        /// </summary>
        public enum TEXT_ASAMI
        {
            StartGame00,        //タイトルから始まったとき
            StartGame01,

            StartGameSpecial00,
            StartGameSpecial01,

            SelectHand00,       //最初の手札を選ぶとき
            SelectHand01,

            SelectHandSpecial00,
            SelectHandSpecial01,

            Extra00,            //レアポップ

            Extra01,

            Pass00,             //パスを押した時
            Pass01,

            Clear00,            //すべてのカードを使った時
            Clear01,

            Clear01pecial00,

            Leave00,            //「抜ける」ボタンを押したとき
            Leave01,

            Enter00,            //「入る」ボタンを押したとき
            Enter01,



            NUM
        }
	
        /// <summary>
        /// Mirrors TEXT_HARUSE slot for slot; its NUM bounds the id for text_kashii in LoadText.
        /// </summary>
        public enum TEXT_KASHII
        {
            StartGame00,        //タイトルから始まったとき
            StartGame01,

            StartGameSpecial00,
            StartGameSpecial01,

            SelectHand00,       //最初の手札を選ぶとき
            SelectHand01,

            SelectHandSpecial00,
            SelectHandSpecial01,

            Extra00,            //レアポップ

            Extra01,

            Pass00,             //パスを押した時
            Pass01,

            Clear00,            //すべてのカードを使った時
            Clear01,

            Clear01pecial00,

            Leave00,            //「抜ける」ボタンを押したとき
            Leave01,

            Enter00,            //「入る」ボタンを押したとき
            Enter01,



            NUM
        }
		
        /// <summary>
        /// Mirrors TEXT_HARUSE slot for slot; its NUM bounds the id for text_tsukishiro in
        /// LoadText.
        /// </summary>
        public enum TEXT_TSUKISHIRO
        {
            StartGame00,        //タイトルから始まったとき
            StartGame01,

            StartGameSpecial00,
            StartGameSpecial01,

            SelectHand00,       //最初の手札を選ぶとき
            SelectHand01,

            SelectHandSpecial00,
            SelectHandSpecial01,

            Extra00,            //レアポップ

            Extra01,

            Pass00,             //パスを押した時
            Pass01,

            Clear00,            //すべてのカードを使った時
            Clear01,

            Clear01pecial00,

            Leave00,            //「抜ける」ボタンを押したとき
            Leave01,

            Enter00,            //「入る」ボタンを押したとき
            Enter01,



            NUM
        }
		
		
		

        //メッセージのクラス
        public class CharacetrText
        {
            /// <summary>
            /// The displayed line; entries embed \n escapes where the text breaks.
            /// </summary>
            public string text;
            /// <summary>
            /// Read only by GetFacePattern, which adds its numeric value to the character's
            /// resource base.
            /// </summary>
            public MessageText.FACE_PATTERN face_id;

            //コンストラクタ
            public CharacetrText(string _text,  MessageText.FACE_PATTERN _face_id)
            {
                text = _text;
                face_id = _face_id;
            }

        };

        


        //テキストの配列
        private static readonly CharacetrText[] text_haruse =
        {
        
         //スタートゲーム状態
        new CharacetrText("よし、始めるか。\n当たり前だが、勝ちは譲らないからな。", FACE_PATTERN.PROUD),
        new CharacetrText("悪いが勝たせてもらうぞ。\nこの手のゲームは得意なんだ。", FACE_PATTERN.PROUD),
		
		//スタートゲーム特殊状態
        new CharacetrText("ん？困った顔をしてるな。\n大丈夫だ、俺が認めているんだから自分を信じろよ。", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("楽しそうだって？当たり前だろ。\n普段はこんなことできないからな。\nそれに…今はお前がいるしな。", FACE_PATTERN.STANDART),
			
	
         //ターン開始時
        new CharacetrText("俺の番か。\nさてどうしてやろうか。", FACE_PATTERN.PROUD),
        new CharacetrText("ここはどう出ようかな？\n最良の選択をしないとな。", FACE_PATTERN.PROUD),
		
	    //ターン開始時の特殊なセリフ
        new CharacetrText("こうして遊ぶのも中々楽しいな。\nお前がいるからだろうな、本当に退屈しないやつだなお前は。", FACE_PATTERN.STANDART),
        new CharacetrText("まだまだだな\nいいか、俺のやり方を見てろよ。", FACE_PATTERN.PROUD),

        //エキストラポップするときのセリフ
        new CharacetrText("こう手際よく計画どおりにいくと気分がいいな。悪くない。", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("こうくるのは予想してなかっただろ？\nまだまだだな。", FACE_PATTERN.ADVANTAGE),

        //パスする時のセリフ
        new CharacetrText("この手札だとパスだな。", FACE_PATTERN.STANDART),
        new CharacetrText("経営と同じだな。\n勝つためには耐える必要もある。", FACE_PATTERN.TROUBLE),

        //ゲームをクリアしたときのセリフ
        new CharacetrText("まあ、当然の結果だな。\nゲームとはいえ勝ちは譲りたくない。", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("俺の勝ちだな。\n迅速果断といったところか。何事も思い切りよくだろ。", FACE_PATTERN.PROUD),
		
		//ゲームをクリアし特殊状態に入るとき
		new CharacetrText("あがりだ。そうだ、また一緒にランチに\n行かないか？…なんだよ、俺があそこの\n味が好きなだけだからな。",FACE_PATTERN.DISADVANTAGE),

        //ゲームをクリアし、位置が一番最後になった時
        new CharacetrText("俺の負けか…。\n次は負けないからな。", FACE_PATTERN.DISADVANTAGE),
        new CharacetrText("くっ…。悔しいが負けは負けだな。",FACE_PATTERN.DISADVANTAGE),

       //ゲーム参戦するときのセリフ
        new CharacetrText("お前らだけで楽しむなよ。\n俺も参加させてもらうぞ。",FACE_PATTERN.ADVANTAGE),
        new CharacetrText("気分転換にはちょうどいいしな。",FACE_PATTERN.STANDART)
        };

		
        /// <summary>
        /// Entries have to stay in TEXT_IMASAKU order and number exactly its NUM of 19; with fewer,
        /// the last ids would pass the check in LoadText yet fall outside the array.
        /// </summary>
        private static readonly CharacetrText[] text_imasaku =
        {
		
        /*イマサク*/
        
         //スタートゲーム状態
        new CharacetrText("ゲームの始まりだね♪\nリラックスして気軽に楽しく。\nね？", FACE_PATTERN.STANDART),
        new CharacetrText("さて、ゲームを始めようか。\nもし、オレが負けたらフレンチご馳走してあげるよ♪", FACE_PATTERN.ADVANTAGE),
			
		//スタートゲーム特殊状態
        new CharacetrText("なんだかドキドキするよ。\n君がいるからかな？な～んて♪\nあっ！今…少しドキってしなかった？", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("たまには真面目なところを見せないと。\nだって今は気になる人がいるからね。", FACE_PATTERN.STANDART),
			
	
         //ターン開始時
        new CharacetrText("オレのターンだね。\n楽しんでいこう♪", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("ここでオレのターン。どうしようかな、いじわるしちゃおうかな。", FACE_PATTERN.STANDART),
		
	    //ターン開始時の特殊なセリフ
        new CharacetrText("君といると本当に楽しいね。\n君が初めてかな、ここまでそう思えた人\nに出会えたのは。", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("え、また意地悪しそうだって？\nしないって。だって今の君にそんなこと\nする必要なんてないでしょ。", FACE_PATTERN.PROUD),

        //エキストラポップするときのセリフ
        new CharacetrText("ラッキー！！\nここまで来たからには一人勝ちさせてもらうよ。", FACE_PATTERN.PROUD),
        new CharacetrText("ははっ！これって良い手なんじゃないかな。", FACE_PATTERN.PROUD),

        //パスする時のセリフ
        new CharacetrText("この場合は…パスに限るよね。", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("今回はパスでいくよ。", FACE_PATTERN.TROUBLE),

        //ゲームをクリアしたときのセリフ
        new CharacetrText("オレの勝ち！！あ～楽勝だったよ…\nなんてね♪", FACE_PATTERN.PROUD),
        new CharacetrText("オレの勝ちだね。オレに勝てたらご褒美あったんだけどなー♪", FACE_PATTERN.ADVANTAGE),
		
		//ゲームをクリアし特殊状態に入るとき
		new CharacetrText("オレの勝ち♪じゃあ約束通り今度デートだね。\nえっ…約束してないって？\n当然だよ。今したんだから♪" ,FACE_PATTERN.PROUD),

        //ゲームをクリアし、位置が一番最後になった時
        new CharacetrText("なんだ…負けちゃった。残念。\nはい、バトンタッチね", FACE_PATTERN.DISADVANTAGE),
        new CharacetrText("あーあ…負けちゃった。\n次はこんな簡単にはいかないからね。",FACE_PATTERN.DISADVANTAGE),

       //ゲーム参戦するときのセリフ
        new CharacetrText("あ～退屈だった。\nさあ次のゲーム始めようよ♪",FACE_PATTERN.DISADVANTAGE),
        new CharacetrText("オレも参加させてよ。よろしくね♪",FACE_PATTERN.STANDART)
		
        };
        /*アサミ*/
        
         //スタートゲーム状態
        
		private static readonly CharacetrText[] text_asami =
        {
		
        
        new CharacetrText("ゲームしよか！\nみんなでゲームとか俺らほんまに仲ええ感じやん。", FACE_PATTERN.STANDART),
        new CharacetrText("勝ったら夕飯ご馳走したるわ。\nさあてゲーム開始や！！", FACE_PATTERN.ADVANTAGE),
			
		//スタートゲーム特殊状態
        new CharacetrText("ええか。お前は俺だけを見ててや。\n俺はそれだけで嬉しいんやで。", FACE_PATTERN.STANDART),
        new CharacetrText("楽しくなってきたな。\nそうや、お前もはしゃいでや。大丈夫。俺も一緒にはしゃぐから。", FACE_PATTERN.PROUD),
				
	
         //ターン開始時
        new CharacetrText("俺のターンやな。\nなんか意外と真剣になるわ。", FACE_PATTERN.TROUBLE),
        new CharacetrText("ターン開始やな。\nほな、始めるで！", FACE_PATTERN.STANDART),
		
	    //ターン開始時の特殊なセリフ
        new CharacetrText("お前のその一生懸命考えてる姿。\n俺は好きや。", FACE_PATTERN.STANDART),
        new CharacetrText("勝負事はええな。いつもと違うお前の素\n顔を見れるかもしれへんしな。\n俺だけに見せてや。", FACE_PATTERN.ADVANTAGE),

        //エキストラポップするときのセリフ
        new CharacetrText("いくで！勝ちはもらいや！\n浪速の根性みせたる！！", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("本気だしてもええ？", FACE_PATTERN.PROUD),

        //パスする時のセリフ
        new CharacetrText("どないしよ…。\nあかん！パスや。", FACE_PATTERN.TROUBLE),
        new CharacetrText("今回はパスでいかせてもらいます。", FACE_PATTERN.TROUBLE),

        //ゲームをクリアしたときのセリフ
        new CharacetrText("勝ちもらったわ、ありがとさん。\nいや～久々にゲームで本気だしたわ。", FACE_PATTERN.PROUD),
        new CharacetrText("俺の大勝利や！！そうや！\nせっかくやし、りっちゃん達夕飯食ってくか？", FACE_PATTERN.PROUD),
		
		//ゲームをクリアし特殊状態に入るとき
		new CharacetrText("俺のあがりやで！！\nお前もはよあがって、あがったもん同士\nで話しようや。" ,FACE_PATTERN.PROUD),

        //ゲームをクリアし、位置が一番最後になった時
        new CharacetrText("負けてもうた…。交代頼んだわ。", FACE_PATTERN.DISADVANTAGE),
        new CharacetrText("惨敗やな。\nせやけど、楽しかったわ。",FACE_PATTERN.TROUBLE),

       //ゲーム参戦するときのセリフ
        new CharacetrText("ほな、参戦させてもらうで。",FACE_PATTERN.PROUD),
        new CharacetrText("俺もゲーム入れてや。",FACE_PATTERN.STANDART)
		
        };
        /*カシイ*/
		private static readonly CharacetrText[] text_kashii =
        {
		
        
         //スタートゲーム状態
        new CharacetrText("さて始めようか。\n勝っても負けても恨みっこなしね。", FACE_PATTERN.PROUD),
        new CharacetrText("はい開始。\n楽しいゲームの始まりだね。", FACE_PATTERN.ADVANTAGE),
			
		//スタートゲーム特殊状態
        new CharacetrText("そんな真剣にならないでほしいな。\n真面目な顔もいいけど、やっぱり君には\n笑っていてほしいから。", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("そんな顔をしてどうしたの？僕が気にな\nる？もしそうだったらうれしいな。\n僕も君のことは気になってるからね。", FACE_PATTERN.PROUD),
			
	
         //ターン開始時
        new CharacetrText("僕のターンだね。\nここは少し本気出しちゃおうかな。", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("よし、ターン開始。\nここは慎重にいかせてもらうよ。", FACE_PATTERN.ADVANTAGE),
		
	    //ターン開始時の特殊なセリフ
        new CharacetrText("君の困るしぐさも見てみたいな。\n…なんてね♪でも君の色々な表情を見て\nみたいってのは本当だよ。", FACE_PATTERN.PROUD),
        new CharacetrText("ふふっ。なんだか不思議だね。僕たちの\n輪の中に君がいるなんて。それに、全然\n違和感も感じさせないんだから。", FACE_PATTERN.PROUD),

        //エキストラポップするときのセリフ
        new CharacetrText("ふふっ、どうかな？\nこれって結構決めてでしょ？", FACE_PATTERN.STANDART),
        new CharacetrText("これはどうかな？\nたまには困らせてみようかな。", FACE_PATTERN.PROUD),

        //パスする時のセリフ
        new CharacetrText("う～ん…。これだとパスしておくほうが賢いよね。", FACE_PATTERN.TROUBLE),
        new CharacetrText("そうだね、ここはパスさせてもらおうか\nな。", FACE_PATTERN.DISADVANTAGE),

        //ゲームをクリアしたときのセリフ
        new CharacetrText("僕の勝ちだね。\nみんなと久々にゲームが出来て楽しいよ。", FACE_PATTERN.PROUD),
        new CharacetrText("上がりだよ。\n手順よく勝ちに進めて良かったよ。", FACE_PATTERN.PROUD),
		
		//ゲームをクリアし特殊状態に入るとき
		new CharacetrText("よしあがり。よかったらこの後、僕の店に\n寄ってかない？\nいつものカクテルも用意するよ。" ,FACE_PATTERN.ADVANTAGE),

        //ゲームをクリアし、位置が一番最後になった時
        new CharacetrText("ああ…負けちゃった。はい選手交代♪", FACE_PATTERN.DISADVANTAGE),
        new CharacetrText("今日は運に見放されてるのかな。\nついてないね…。",FACE_PATTERN.DISADVANTAGE),

       //ゲーム参戦するときのセリフ
        new CharacetrText("もちろん参加するよ。\n手加減なんてしないから。",FACE_PATTERN.PROUD),
        new CharacetrText("じゃ、参戦させてもらうね。",FACE_PATTERN.STANDART)
		
        };
        /*ツキシロ*/
        
		private static readonly CharacetrText[] text_tsukishiro =
        {
		
        
         //スタートゲーム状態
        new CharacetrText("ゲームとはいえ、やるからには勝たせてもらうぞ。", FACE_PATTERN.PROUD),
        new CharacetrText("この手のゲームはあまりやったことないが、まあ何とかなるだろ。", FACE_PATTERN.PROUD),
			
		//スタートゲーム特殊状態
        new CharacetrText("ちょっと熱くなりすぎてないか？\nもっと気楽にやれ。お前ならそれでうまくいける。", FACE_PATTERN.STANDART),
        new CharacetrText("いい手札でも来たのか？お前はそうやってすぐ顔に出るからな。\nただ…わかりやすい奴は嫌いじゃない。", FACE_PATTERN.PROUD),
			
	
         //ターン開始時
        new CharacetrText("オレの番だな。さてどうしてやるかな。", FACE_PATTERN.STANDART),
        new CharacetrText("こういうのは先の事を考えておかないとな。", FACE_PATTERN.TROUBLE),
		
	    //ターン開始時の特殊なセリフ
        new CharacetrText("真剣な顔をしているお前も悪くないな。\nいや…なんでもない、気にするな。", FACE_PATTERN.STANDART),
        new CharacetrText("オレが切り間違えないかだって？\n自分の心配でもしてろ。こっちはいつもハラハラさせられているからな。", FACE_PATTERN.ADVANTAGE),

        //エキストラポップするときのセリフ
        new CharacetrText("これはどうだ！案外困るだろ？", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("悪いな。\nそう思い通りにはいかせないぞ。", FACE_PATTERN.PROUD),

        //パスする時のセリフ
        new CharacetrText("この状況はパスしておいた方がいいか。", FACE_PATTERN.TROUBLE),
        new CharacetrText("ここは大事を取っておくか…。パスだ。", FACE_PATTERN.TROUBLE),

        //ゲームをクリアしたときのセリフ
        new CharacetrText("ははっ、オレの勝ち。\nまあ、当然の結果だな。", FACE_PATTERN.ADVANTAGE),
        new CharacetrText("ゲームとはいえやっぱり勝つのは気持ちいいな。", FACE_PATTERN.ADVANTAGE),
		
		//ゲームをクリアし特殊状態に入るとき
		new CharacetrText("あがりだ。少しはオレを見直したか？\nお前にそうおもってもらえなかったら意味がないからな。" ,FACE_PATTERN.PROUD),

        //ゲームをクリアし、位置が一番最後になった時
        new CharacetrText("…っ！負けたか。\nゲームとはいえ負けるのは悔しいな。", FACE_PATTERN.DISADVANTAGE),
        new CharacetrText("…負けたか。これは完敗だ。",FACE_PATTERN.DISADVANTAGE),

       //ゲーム参戦するときのセリフ
        new CharacetrText("オレがやる。\nこういう遊びもたまにはいいな。",FACE_PATTERN.STANDART),
        new CharacetrText("オレの出番だな。負けても恨むなよ。",FACE_PATTERN.PROUD)
		
        };

		
				
		//表情の取得
		public static int GetFacePattern(int text_number,int character_id)
		{
			int number = 0;
		
			// Starts from the numeric value of the resource table entry MsResourcesHaruseStanDart;
			// the per-character stride and the face offset are added to it.
			number = (int)Core.ResourcesCore.ResourcesTable.eResourcePath.MsResourcesHaruseStanDart;
			// Each character gets five consecutive numbers, one per FACE_PATTERN value;
			// character_id 2 adds 10. The float multiply gives the exact integer for small ids.
			number += (int)(character_id * 5.0f);
			
			//キャラクター別に分けて表情を取得
			switch ((common.Value.CHARACTER)character_id)
			{
				// text_number indexes the character's array directly and is not range-checked
				// here, so it has to be below 19. Example: character 2 with a PROUD (2) line gives
				// base + 10 + 2 = base + 12. A character_id with no case keeps the stride but gets
				// no face offset.
				case common.Value.CHARACTER.HARUSE:		 number += (int)text_haruse[text_number].face_id;		break;
				case common.Value.CHARACTER.IMASAKU:	 number += (int)text_imasaku[text_number].face_id;		break;
				case common.Value.CHARACTER.ASAMI:		 number += (int)text_asami[text_number].face_id;		break;
				case common.Value.CHARACTER.KASHII:		 number += (int)text_kashii[text_number].face_id;		break;
				case common.Value.CHARACTER.TSUKISHIRO:	 number += (int)text_tsukishiro[text_number].face_id;	break;
			}
			
			return number;
		}

		

		//メッセージ開始番号を取得
        public static int GetTextStartNumber(STATUS_PATTERN pattern, int character_id,bool flag)
        {
            // The flag picks which end of the situation's block comes back: true gives its first
            // slot, false the slot just past its last, e.g. CLEAR gives 12 or 15.
            return GetTextNumber(pattern, character_id, flag);
        }
		
		
		
        //テキストが何番か
        private static int GetTextNumber(STATUS_PATTERN pattern,int character_id,bool flag)
        {
            // An unmatched character_id leaves 0, which is the first slot of every table.
            int number = 0;

			//「キャラクターごと」「ステートだけ」「又はステート＋特殊ステート」で分別する
			switch ((common.Value.CHARACTER)character_id)
			{
				// The five helpers return the same values for the same inputs, because all five
				// tables share one slot layout.
				case common.Value.CHARACTER.HARUSE:		 number = TextHaruse     (pattern, flag);		break;
				case common.Value.CHARACTER.IMASAKU:	 number = TextImasaku    (pattern, flag);		break;
				case common.Value.CHARACTER.ASAMI:		 number = TextAsami      (pattern, flag);		break;
				case common.Value.CHARACTER.KASHII:		 number = TextKashii     (pattern, flag);		break;
				case common.Value.CHARACTER.TSUKISHIRO:	 number = TextTsukishiro (pattern, flag);		break;
			}
            
            return number;
        }
		
		//キャラクターごとに更に細かい条件にして値を返します------------------------------------------------------//
		
		//春瀬君のメッセージ開始番号
		private static int TextHaruse(STATUS_PATTERN pattern,bool flag)
		{
			// Stays 0 for STATUS_PATTERN.NUM or any value with no case below.
			int number = 0;
			//ステート
			switch ( pattern )
			{
				// START_GAME covers slots 0 to 3, normal pair then special pair, so true gives 0
				// and false gives 4.
				case STATUS_PATTERN.START_GAME :		//タイトルから始まったとき
				    if( flag ) { number = 0; }
					else { number = 4; }
					break;
					
				// Slots 4 to 7: SelectHand00 and 01, then the two special lines.
				case STATUS_PATTERN.SELECT_HAND:		//最初の手札を選ぶとき
				    if( flag ) { number = 4; }
					else { number = 8; }
					break;
					
				// Extra has no special lines, so its block is just slots 8 and 9.
				case STATUS_PATTERN.EXTRA:				//レアポップ		
				    if( flag ) { number = 8; }
					else { number = 10; }
					break;
					
				// Pass block is slots 10 and 11.
				case STATUS_PATTERN.PASS:				//パスを押した時
				    if( flag ) { number = 10; }
					else { number = 12; }
					break;
					
				// Clear block is slots 12 to 14, two normal lines plus Clear01pecial00, so its end
				// is 15, three past its start.
				case STATUS_PATTERN.CLEAR:				//すべてのカードを使った時		
				    if( flag ) { number = 12; }
					else { number = 15; }
					break;
					
				// Leave block is slots 15 and 16.
				case STATUS_PATTERN.LEAVE:		
				    if( flag ) { number = 15; }    		//「抜ける」ボタンを押したとき
					else { number = 17; }
					break;
					
				// Enter is the last block; false gives 19, the table length, which is an end bound
				// and not an id LoadText would accept.
				case STATUS_PATTERN.ENTER:				//「入る」ボタンを押したとき
				    if( flag ) { number = 17; }
					else { number = 19; }
					break;
			}
			
			return number;
		}
		//イマサクのメッセージ開始番号
		private static int TextImasaku(STATUS_PATTERN pattern,bool flag)
		{
			// Same boundaries as TextHaruse because text_imasaku follows the same TEXT_* layout; a
			// change to that array's block sizes has to be reflected here.
			int number = 0;
			//ステート
			switch ( pattern )
			{
				case STATUS_PATTERN.START_GAME :		//タイトルから始まったとき
				    if( flag ) { number = 0; }
					else { number = 4; }
					break;
					
				case STATUS_PATTERN.SELECT_HAND:		//最初の手札を選ぶとき
				    if( flag ) { number = 4; }
					else { number = 8; }
					break;
					
				case STATUS_PATTERN.EXTRA:				//レアポップ		
				    if( flag ) { number = 8; }
					else { number = 10; }
					break;
					
				case STATUS_PATTERN.PASS:				//パスを押した時
				    if( flag ) { number = 10; }
					else { number = 12; }
					break;
					
				case STATUS_PATTERN.CLEAR:				//すべてのカードを使った時		
				    // Three-slot block 12 to 14, like every table, since each holds exactly one
				    // clear special line.
				    if( flag ) { number = 12; }
					else { number = 15; }
					break;
					
				case STATUS_PATTERN.LEAVE:		
				    if( flag ) { number = 15; }    		//「抜ける」ボタンを押したとき
					else { number = 17; }
					break;
					
				case STATUS_PATTERN.ENTER:				//「入る」ボタンを押したとき
				    if( flag ) { number = 17; }
					else { number = 19; }
					break;
			}
			
			return number;
		}
		//アサミのメッセージ開始番号
		private static int TextAsami(STATUS_PATTERN pattern,bool flag)
		{
			// Same boundaries as TextHaruse; text_asami follows the shared layout.
			int number = 0;
			//ステート
			switch ( pattern )
			{
				case STATUS_PATTERN.START_GAME :		//タイトルから始まったとき
				    if( flag ) { number = 0; }
					else { number = 4; }
					break;
					
				case STATUS_PATTERN.SELECT_HAND:		//最初の手札を選ぶとき
				    if( flag ) { number = 4; }
					else { number = 8; }
					break;
					
				case STATUS_PATTERN.EXTRA:				//レアポップ		
				    if( flag ) { number = 8; }
					else { number = 10; }
					break;
					
				case STATUS_PATTERN.PASS:				//パスを押した時
				    if( flag ) { number = 10; }
					else { number = 12; }
					break;
					
				case STATUS_PATTERN.CLEAR:				//すべてのカードを使った時		
				    // Three-slot block 12 to 14 in text_asami as well.
				    if( flag ) { number = 12; }
					else { number = 15; }
					break;
					
				case STATUS_PATTERN.LEAVE:		
				    if( flag ) { number = 15; }    		//「抜ける」ボタンを押したとき
					else { number = 17; }
					break;
					
				case STATUS_PATTERN.ENTER:				//「入る」ボタンを押したとき
				    if( flag ) { number = 17; }
					else { number = 19; }
					break;
			}
			
			return number;
		}
		//カシイのメッセージ開始番号
		private static int TextKashii(STATUS_PATTERN pattern,bool flag)
		{
			// Same boundaries as TextHaruse; text_kashii follows the shared layout.
			int number = 0;
			//ステート
			switch ( pattern )
			{
				case STATUS_PATTERN.START_GAME :		//タイトルから始まったとき
				    if( flag ) { number = 0; }
					else { number = 4; }
					break;
					
				case STATUS_PATTERN.SELECT_HAND:		//最初の手札を選ぶとき
				    if( flag ) { number = 4; }
					else { number = 8; }
					break;
					
				case STATUS_PATTERN.EXTRA:				//レアポップ		
				    if( flag ) { number = 8; }
					else { number = 10; }
					break;
					
				case STATUS_PATTERN.PASS:				//パスを押した時
				    if( flag ) { number = 10; }
					else { number = 12; }
					break;
					
				case STATUS_PATTERN.CLEAR:				//すべてのカードを使った時		
				    if( flag ) { number = 12; }
					else { number = 15; }
					break;
					
				case STATUS_PATTERN.LEAVE:		
				    if( flag ) { number = 15; }    		//「抜ける」ボタンを押したとき
					else { number = 17; }
					break;
					
				case STATUS_PATTERN.ENTER:				//「入る」ボタンを押したとき
				    if( flag ) { number = 17; }
					else { number = 19; }
					break;
			}
			
			return number;
		}
		//ツキシロのメッセージ開始番号
		private static int TextTsukishiro(STATUS_PATTERN pattern,bool flag)
		{
			// Same boundaries as TextHaruse; text_tsukishiro follows the shared layout.
			int number = 0;
			//ステート
			switch ( pattern )
			{
				case STATUS_PATTERN.START_GAME :		//タイトルから始まったとき
				    if( flag ) { number = 0; }
					else { number = 4; }
					break;
					
				case STATUS_PATTERN.SELECT_HAND:		//最初の手札を選ぶとき
				    if( flag ) { number = 4; }
					else { number = 8; }
					break;
					
				case STATUS_PATTERN.EXTRA:				//レアポップ		
				    if( flag ) { number = 8; }
					else { number = 10; }
					break;
					
				case STATUS_PATTERN.PASS:				//パスを押した時
				    if( flag ) { number = 10; }
					else { number = 12; }
					break;
					
				case STATUS_PATTERN.CLEAR:				//すべてのカードを使った時		
				    if( flag ) { number = 12; }
					else { number = 15; }
					break;
					
				case STATUS_PATTERN.LEAVE:		
				    if( flag ) { number = 15; }    		//「抜ける」ボタンを押したとき
					else { number = 17; }
					break;
					
				case STATUS_PATTERN.ENTER:				//「入る」ボタンを押したとき
				    // As in the other helpers, false gives 19, one past the last slot of
				    // text_tsukishiro.
				    if( flag ) { number = 17; }
					else { number = 19; }
					break;
			}
			
			return number;
		}
		
		
        //テキストの取得
        public static string LoadText( common.Value.CHARACTER character_id,int id)
        {
			// Compares the id with the NUM of the character's own TEXT_* enum; ids of 19 or more
			// return an empty string before any array is read.
			switch ( character_id )
			{
				case common.Value.CHARACTER.HARUSE:		 if( id >= (int)TEXT_HARUSE.NUM)		    { return string.Empty; };	break;
				case common.Value.CHARACTER.IMASAKU:	 if( id >= (int)TEXT_IMASAKU.NUM)		{ return string.Empty; };	break;
				case common.Value.CHARACTER.ASAMI:		 if( id >= (int)TEXT_ASAMI.NUM)		    { return string.Empty; };	break;
				case common.Value.CHARACTER.KASHII:		 if( id >= (int)TEXT_KASHII.NUM)		{ return string.Empty; };	break;
				case common.Value.CHARACTER.TSUKISHIRO:	 if( id >= (int)TEXT_TSUKISHIRO.NUM)	{ return string.Empty; };	break;
			}	
			
			// A character with no case above gets here without an id check; CharacterText screens
			// the character value itself.
			return CharacterText((int)character_id,id);
				
        }
		
		//テキスト取得
		private static string CharacterText( int character,int id )
		{
			// Characters at or above CHARACTER.NUM get an empty string before any array is
			// touched.
			if( character >= (int)common.Value.CHARACTER.NUM ) { return string.Empty; };
		
			// Stays empty when the character passes the NUM check but matches none of the cases
			// below.
			string text = string.Empty;
			
			switch( (common.Value.CHARACTER)character )
			{
				// Relies on LoadText having bounded the id; only the text is read here, and the
				// face of the same slot is fetched separately through GetFacePattern.
				case common.Value.CHARACTER.HARUSE:		    text = MessageText.text_haruse[id].text ;			break;
				case common.Value.CHARACTER.IMASAKU:	    text = MessageText.text_imasaku[id].text ;			break;
				case common.Value.CHARACTER.ASAMI:		    text = MessageText.text_asami[id].text ;			break;
				case common.Value.CHARACTER.KASHII:		    text = MessageText.text_kashii[id].text ;			break;
				case common.Value.CHARACTER.TSUKISHIRO:	    text = MessageText.text_tsukishiro[id].text ;		break;
			}
			
			return text;
		}
    }
}
