using Core.Sound;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// 04_Main, the table: the game canvas (named "Canvas", carrying GameUIManager, whose CANVAS_RECT is the
	/// canvas), with Field, ThrowCard, the rivals' status panels, the field badges, the command buttons, the
	/// effects, the result panel, the pause menu and the black cover; CardManager and EffectManager beside it.
	/// Everything GameUIManager and EffectManager use is awake before them, and what Wait_Action needs is
	/// outside UI/GameMain, which the scene hides until Wait_Action is done.
	/// </summary>
	internal static class MainSceneBuilder
	{
		internal static void Build()
		{
			MainScene main = LogoScene.Root<MainScene>("04_Main");
			Transform root = main.transform;

			GameObject canvas = Node("Canvas", root, 640, 1136);
			canvas.transform.SetSiblingIndex(0);	// before UI/Canvas, so that Find("Canvas") gives the table
			LogoScene.Canvas(canvas, 0);
			Transform c = canvas.transform;
			Image(Node("Table", c, 640, 1136), "Atlas/UI/main_bg");
			Node("Field", c, 640, 1136);
			// The seats are put in at sibling 2, between Field and ThrowCard; traded cards at sibling 6.
			Node("ThrowCard", c, 640, 1136);

			var cards = Node<CardManager>("CardManager", root);
			cards.DestroyFlag = true;
			cards._card_prefab = Card();
			GameObject rule = Node("Rule", null);
			Add<Rule>(rule);
			cards._rule = rule;
			cards._pos_space = 150;
			cards._add_space = 20;
			cards._card_scale = 1.1f;
			cards._sort_move_angle = 30;
			cards._throw_pos = new Vector3(0, 100, 0);
			cards._throw_space_x = 40;
			cards._throw_space_y = 40;
			cards._card_center_top_len = 200;
			cards._card_wait_demical = 20;	// a divisor of the deal's waits

			var ui = Add<GameUIManager>(canvas);
			ui.StartFlag = true;	// its Initialize reads the panels and buttons below, so it runs once they are awake
			ui.DestroyFlag = true;
			// The panels are 200 wide at x -220, 0 and 220, which leaves 20 pixels between
			// neighbours; the middle one sits higher, at 430.
			ui._status_prefab = new[] { Status("Status1", c, -220, 330), Status("Status2", c, 0, 430), Status("Status3", c, 220, 330) };
			// The 120-wide badges are 150 apart, leaving 30 pixels between them.
			ui._field_extra_prefab = new[] { Extra("ELEVEN_BACK", c, -150, "11バック"), Extra("FIXING", c, 0, "しばり"), Extra("REVOLUTION", c, 150, "革命") };
			GameObject trade = Node("TradeInfo", c, 400, 100, 0, 250);
			Image(trade, "trade_info");
			var info = Add<Tradenfomation>(trade);
			info._scaling_interval = 0.3f;
			info._text = Text(Node("Text", trade.transform, 380, 90));
			ui._trade_info = trade;

			// The command buttons sit on the bottom edge, the pause and offer buttons on the top edge.
			GameObject bottom = Node("Bottom", c, 640, 0, 0, -568);
			Transform b = bottom.transform;
			// THROW and CANCEL act on CardManager, PASS and SKIP on GameUIManager, TRADE on
			// MainScene. CANCEL and PASS share x -150, SKIP and TRADE share x 0.
			ui._button_prefab = new[] { Command(CommandButton.BUTTON_TYPE.THROW, b, 150, cards, "ThrowCard"), Command(CommandButton.BUTTON_TYPE.CANCEL, b, -150, cards, "ReturnHand"),
				Command(CommandButton.BUTTON_TYPE.PASS, b, -150, ui, "Pass"), Command(CommandButton.BUTTON_TYPE.SKIP, b, 0, ui, "StartSkip"),
				Command(CommandButton.BUTTON_TYPE.TRADE, b, 0, main, "PlayerTrade") };
			GameObject top = Node("Top", c, 640, 0, 0, 568);
			GameObject pauseButton = Node("PauseButton", top.transform, 80, 80, -240, 335);
			Button(Image(pauseButton, "pause_button").gameObject, ui, "OpenPause");
			ui._pause_button = Add<PauseButton>(pauseButton);
			GameObject offer = Node("OfferButton", top.transform, 80, 80, 240, -40);
			Button(Image(offer, "offer_button").gameObject, ui, "ShowOfferWall");
			ui._offer_button = Add<OfferButton>(offer);

			var effects = Node<EffectManager>("EffectManager", root);
			effects.DestroyFlag = true;
			effects._effect_object = new[] { MessageWindow(c), Taboo(c) };
			GameObject back = Node("EffectBackFade", c, 640, 1136);
			Image(back, "black").color = Color.black;
			effects._fade = Add<EffectBackFade>(back);
			// The loop compares each index with EffectManager.CUT_IN values, so this list must
			// keep that enum's order.
			string[] cutIns = { "START", "EIGHT_CUT", "ELEVEN_BACK", "REVOLUTION", "SPADE3", "RANK1", "RANK2", "RANK3", "RANK4" };
			effects._effect = new GameObject[cutIns.Length];
			// START plays GameStart, RANK1 and after RankTop, and the rest Action. Only REVOLUTION
			// gets the roses. If the enum follows this list, RANK1 to RANK4 are indices 5 to 8.
			for (int i = 0; i < cutIns.Length; i++)
				effects._effect[i] = CutIn(cutIns[i], c, i >= (int)EffectManager.CUT_IN.RANK1 ? SoundTable.eSE.RankTop : i == 0 ? SoundTable.eSE.GameStart : SoundTable.eSE.Action, i == (int)EffectManager.CUT_IN.REVOLUTION);
			GameObject petal = Node("RosePetal", c, 640, 1136);
			Add<ParticleSystem>(petal);
			effects._rose_petal = Add<RosePetal>(petal);

			main._result_prefab = Result(c, main);
			GameObject pause = Node("Pause", c, 400, 300);
			Image(pause, "pause_window");
			var menu = Add<Pause>(pause);
			menu._button_prefab = new[] { PauseCommand("RESUME", pause.transform, 40, ui, "CloasePause"), PauseCommand("QUIT", pause.transform, -60, main, "ExitGame") };
			ui._pause = menu;
			ui._non_vital_window = NonVitalWindowBuilder.Build(c);
			// This is the last child of the table canvas, so the cover draws over everything built
			// before it.
			GameObject cover = Node("Fade", c, 640, 1136);
			Image(cover, "black");
			main._fade_prefab = Add<Fade>(cover);

			// Player and CPU are built as roots, not under the scene. MainScene holds the player
			// as its prefab.
			GameObject player = Node("Player", null, 640, 300);
			GameObject cpu = Node("CPU", null, 10, 10);
			Add<CPU>(cpu);
			Add<Player>(player)._AI = cpu;
			main._player_prefab = player;
			main._wait_frame = 0.5f;
			main._card_shuffle_num = 300;
			main._id_shuffle_num = 20;

			Load(main.gameObject);
		}

		static GameObject Status(string name, Transform parent, float x, float y)
		{
			GameObject panel = Node(name, parent, 200, 110, x, y);
			Image(panel, "Atlas/Status/enemy_status_off");
			Transform p = panel.transform;
			GameObject face = Node("Face", p, 80, 80, -55, 0);
			Image(face, "face");
			GameObject pass = Node("Pass", p, 60, 40, 55, 50);
			Image(pass, "pass");
			Add<PassIcon>(pass);
			GameObject nameText = Node("Name", p, 110, 30, 40, 30);
			Text(nameText);
			GameObject level = Node("Level", p, 110, 30, 40, 0);
			Text(level);
			GameObject rank = Node("Rank", p, 110, 30, 40, -30);
			Text(rank);
			var status = Add<PlayerStatus>(panel);
			status._move_interval = 0.5f;
			status._UIObject = new[] { panel, face, pass, nameText, level, rank };
			return panel;
		}

		static GameObject Extra(string name, Transform parent, float x, string caption)
		{
			GameObject badge = Node(name, parent, 120, 40, x, -170);
			Image(badge, "Atlas/UI/01_field_off");
			Text(Node("Text", badge.transform, 110, 36), caption);
			Add<FieldExtra>(badge);
			return badge;
		}

		/// <summary>A command button, hidden below the bottom edge until GameUIManager slides it up.</summary>
		static GameObject Command(CommandButton.BUTTON_TYPE type, Transform parent, float x, Object target, string method)
		{
			// Under Bottom at -568, an offset of -275 puts this 80-high button's top at -803,
			// wholly below the bottom edge.
			GameObject button = Node(type.ToString(), parent, 200, 80, x, -275);
			Button(Image(button, type.ToString().ToLowerInvariant() + "_button").gameObject, target, method);
			Add<CommandButton>(button).m_Type = type;
			return button;
		}

		static GameObject MessageWindow(Transform parent)
		{
			// The window starts just off screen: it is 180 high at -660, so its top is at -570,
			// two pixels under the bottom edge.
			GameObject window = Node("MessageWindow", parent, 600, 180, 0, -660);
			Image(window, "message_window");
			Transform w = window.transform;
			GameObject face = Node("Face", w, 150, 150, -210, 0);
			Image(face, "face");
			GameObject secret = Node("SercretEffect", w, 600, 185);
			Add<ParticleSystem>(secret);
			var message = Add<MessageWindow>(window);
			message._character = face;
			message._sercret = Add<SercretEffect>(secret);
			// Index 0 holds the speaker's name and index 1 the line.
			message._text = new[] { Text(Node("Name", w, 400, 40, 80, 60)).gameObject, Text(Node("Line", w, 400, 110, 80, -25)).gameObject };
			return window;
		}

		static GameObject Taboo(Transform parent)
		{
			GameObject taboo = Node("TabooMessage", parent, 400, 80, 0, 0);
			Image(taboo, "taboo_message");
			var alpha = Add<TabooMessage>(taboo);
			alpha._fade_in_intertval = 0.3f;
			alpha._fade_out_interval = 0.3f;
			alpha._fade_wait_interval = 1f;
			return taboo;
		}

		/// <summary>A cut-in: its animation clip calls the SE events and, at its end, EndAnimation.</summary>
		static GameObject CutIn(string name, Transform parent, SoundTable.eSE se, bool revolution)
		{
			GameObject cut = Node(name, parent, 640, 320, 0, 100);
			Image(cut, "Atlas/Effect/" + name.ToLowerInvariant());
			EffectAnimation anim;
			if (revolution)
			{
				var effect = Add<RevolutionEffect>(cut);
				effect._rose_prefab = new GameObject[5];
				for (int i = 0; i < 5; i++)
				{
					// The five roses sit at x -240, -120, 0, 120 and 240; each is 80 wide, with 40
					// pixels between them.
					GameObject rose = Node("Rose" + i, cut.transform, 80, 80, -240 + 120 * i, -120);
					Image(rose, "rose");
					// The rose clip has no SE event; it only calls EndAnimation after one second.
					Clip(Add<Animator>(rose), "Rose", 1f, null);
					Add<EffectAnimation>(rose)._animation_name = "Rose";
					effect._rose_prefab[i] = rose;
				}
				anim = effect;
			}
			else anim = Add<EffectAnimation>(cut);
			anim._se = se;
			// The clip below is given this same length, so the clip and the effect agree on when
			// it ends: 1.5 s for START, 1.2 s for the rest.
			anim._anim_length = name == "START" ? 1.5f : 1.2f;
			anim._animation_name = name;
			// The RankTop cut-ins call StartSEType2; all the others call StartSEType1.
			Clip(Add<Animator>(cut), name, anim._anim_length, se == SoundTable.eSE.RankTop ? "StartSEType2" : "StartSEType1");
			return cut;
		}

		static void Clip(Animator animator, string trigger, float length, string se)
		{
			var clip = new Animator.Clip { trigger = trigger, length = length };
			// Times and function names pair by index, so both arrays keep the same length. With an
			// SE, a 1.2 s clip calls the SE at 0.1 s and EndAnimation at 1.2 s.
			clip.eventTimes = se != null ? new[] { 0.1f, length } : new[] { length };
			clip.eventFunctions = se != null ? new[] { se, "EndAnimation" } : new[] { "EndAnimation" };
			animator.m_Clips.Add(clip);
		}

		static GameObject Result(Transform parent, MainScene main)
		{
			GameObject panel = Node("Result", parent, 600, 1000);
			Image(panel, "result_window");
			Transform p = panel.transform;
			var result = Add<Result>(panel);
			// -1136 is one full screen height down, so the panel starts a screen below its place.
			result._start_position = new Vector3(0, -1136, 0);
			result._under_position = new Vector3(0, -230, 0);
			result._frame_space = 130;
			result._std_vital_position = new Vector3(-200, -330, 0);
			result._vital_space = 50;
			result._wait_frame = 0.5f;
			result._move_interval = 0.5f;
			result._fade_interval = 0.5f;

			GameObject frame = Node("ResultFrame", null, 560, 120);
			Image(frame, "result_frame");
			GameObject face = Node("Face", frame.transform, 100, 100, -210, 0);
			Image(face, "face");
			GameObject rank = Node("Rank", frame.transform, 160, 60, 170, 0);
			Image(rank, "rank");
			var row = Add<ResultFrame>(frame);
			row._image_prefab = new[] { face.GetComponent<Image>(), rank.GetComponent<Image>() };
			row._name_prefab = Text(Node("Name", frame.transform, 220, 40, -20, 0));
			GameObject points = Node("GetPointText", null, 200, 60);
			Text(points);
			Add<GetPointText>(points)._interval = 0.5f;
			row._get_point_text = points;

			GameObject vital = Node("Vital", null, 44, 44);
			Image(vital, "Atlas/UI/vital_off");
			GameObject on = Node("On", vital.transform, 44, 44);
			Image(on, "Atlas/UI/vital_on");
			var icon = Add<Vital>(vital);
			icon._vital_image = on;
			icon._max_scale = new[] { new Vector3(0.2f, 0.2f, 0), new Vector3(1.5f, 1.5f, 0) };
			icon._scale_frame = new[] { 0.15f, 0.3f };
			// Index 0 is the result row and index 1 the stamina icon.
			result._object_prefab = new[] { frame, vital };

			GameObject exit = Node("EXIT", p, 220, 80, -150, -430);
			Button(Image(exit, "exit_button").gameObject, main, "ResultExitGame");
			GameObject retry = Node("CONTINUE", p, 220, 80, 150, -430);
			Button(Image(retry, "continue_button").gameObject, result, "DecVital");
			GameObject logo = Node("LOGO", p, 400, 120, 0, 400);
			// The order is exit, continue, then the logo.
			result._button_prefab = new[] { exit.GetComponent<Image>(), retry.GetComponent<Image>(), Image(logo, "result_logo") };
			result._text_prefab = new[] { Text(Node("Message", p, 300, 40, -100, -290)), Text(Node("Time", p, 200, 40, 170, -330)) };
			return panel;
		}

		static PauseCommandButton PauseCommand(string name, Transform parent, float y, Object target, string method)
		{
			GameObject button = Node(name, parent, 240, 80, 0, y);
			Button(Image(button, name.ToLowerInvariant() + "_button").gameObject, target, method);
			return Add<PauseCommandButton>(button);
		}

		static GameObject Card()
		{
			GameObject card = Node("Card", null, 120, 184);
			GameObject backImage = Node("Back", null, 120, 184);
			Image(backImage, "Atlas/Card/card_back");
			GameObject front = Node("Front", null, 120, 184);
			Image(front, "Atlas/Card/card_front");
			var script = Add<Card>(card);
			script._image_object = new[] { backImage, front };
			script._non_select_color = new Color(0.5f, 0.5f, 0.5f, 1f);
			return card;
		}
	}
}
