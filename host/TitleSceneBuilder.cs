/*
 * Builds the 01_Title scene from code. Build takes the TitleScene root from LogoScene.Root, finds
 * UI/Canvas and hangs each title part under it, filling component fields and naming the method
 * each button press calls on TitleScene, OptionManager or a window script. Each helper builds one
 * part and returns the component that Build stores. Nodes given a null parent go into prefab
 * fields. The OptionManager is made before OPTION and TUTORIAL are bound to it, and Load runs
 * last.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// 01_Title: the falling characters, the title fade, logo, effect and poster, the START/OPTION/TUTORIAL
	/// buttons and the store link, the stamina bar, and the option manager with its backdrop, the option and
	/// tutorial windows, the secret code object and the out-of-stamina window.
	/// </summary>
	internal static class TitleSceneBuilder
	{
		internal static void Build()
		{
			TitleScene title = LogoScene.Root<TitleScene>("01_Title");
			GameObject canvas = title.transform.FindChild("UI/Canvas").gameObject;
			Transform c = canvas.transform;

			GameObject poster = Node("POSTER", c, 420, 300, 0, -800);
			Image(poster, "title_poster");
			var rise = Add<TitlePoster>(poster);
			// The node starts at y -800, matching _start_height, so the rise to -60 begins where
			// the poster already sits.
			rise._start_height = -800;
			rise._end_height = -60;
			rise._interval = 0.6f;
			title._char_manager = Characters(c);
			GameObject logo = Node("LOGO", c, 520, 200, 0, 330);
			Image(logo, "title_logo");
			// It shares the logo's centre and is 40 larger each way, so the effect reaches 20 past
			// the logo on every side.
			GameObject effect = Node("EFFECT", c, 560, 240, 0, 330);
			Image(effect, "title_effect");
			title._title_prefab = new[] { logo, effect, poster };

			GameObject fadeObject = Node("TitleFade", c, 640, 640);
			Image(fadeObject, "title_fade");
			title._fade = Add<TitleFade>(fadeObject);
			// At twice its size the 640 square spans 1280, more than the 1136 height of the
			// full-screen nodes here.
			title._fade._max_scale = new Vector3(2, 2, 2);
			title._fade._scaling_interval = 0.5f;
			title._start_wait = 0.5f;

			GameObject start = MenuButton("START", c, 300, 100, 0, -330);
			GameObject option = MenuButton("OPTION", c, 200, 80, -150, -460);
			GameObject tutorial = MenuButton("TUTORIAL", c, 200, 80, 150, -460);
			// START calls StartGame on the TitleScene; OPTION and TUTORIAL are wired further down,
			// once the OptionManager exists.
			Button(start, title, "StartGame");
			var blink = Add<StartMessage>(start);
			// The message is a child of START, so y -70 is measured from the button and puts the
			// message just below its centre.
			blink._image = Image(Node("Message", start.transform, 280, 40, 0, -70), "start_message");
			blink._fade_in_intertval = 0.6f;
			blink._fade_out_interval = 0.6f;
			blink._fade_wait_interval = 0.4f;
			title._title_button = new[] { start, option, tutorial };
			Button(Image(Node("STORE", c, 120, 60, 250, -530), "store_button").gameObject, title, "OpenStore");

			TitleVitalManager vital = VitalBar(c);
			OptionManager options = Node<OptionManager>("OptionManager", c, 640, 1136);
			Button(option, options, "OpenMenu");
			Button(tutorial, options, "OpenTutorial");
			options._vital = vital;
			options._canvas = canvas;
			options._anim_interval = 0.2f;
			// This is the full-screen backdrop under the OptionManager, tinted black over its
			// black sprite; OptionBackFade is given a _max_alpha of 180.
			options._fade_prefab = Node("Fade", options.transform, 640, 1136);
			Image(options._fade_prefab, "black").color = Color.black;
			Add<OptionBackFade>(options._fade_prefab)._max_alpha = 180f;
			Windows(options);
			// The out-of-stamina window comes from NonVitalWindowBuilder and hangs on the canvas,
			// not under the OptionManager.
			options._non_vital_window = NonVitalWindowBuilder.Build(c);
			title._option_manager = options;

			Load(title.gameObject);
		}

		/// <summary>A title button: its art, the touch filter the title opens at the end of the intro, a Button.</summary>
		static GameObject MenuButton(string name, Transform parent, float w, float h, float x, float y)
		{
			GameObject go = Node(name, parent, w, h, x, y);
			// The sprite follows the name, so "TUTORIAL" uses "tutorial_button".
			Image(go, name.ToLowerInvariant() + "_button");
			Add<TitleButton>(go)._interval = 0.5f;
			return go;
		}

		static CharacterManager Characters(Transform parent)
		{
			// With a null parent, the character is a prefab kept off the canvas and handed to
			// CharacterManager.
			GameObject prefab = Node("TitleCharacter", null, 300, 560);
			Add<Image>(prefab);
			var character = Add<TitleCharacter>(prefab);
			// The Fade child has the character's full 300x560, so its Image lies over the whole
			// figure.
			character._fade_image = Add<Image>(Node("Fade", prefab.transform, 300, 560));
			character._fade_interval = 0.3f;
			var manager = Node<CharacterManager>("CharacterManager", parent, 640, 1136);
			manager._character_prefab = prefab;
			manager._move_interval = 0.5f;
			manager._wait_interval = 0.3f;
			return manager;
		}

		/// <summary>The stamina bar: five Vital icons made from the prefab, the label and the countdown.</summary>
		static TitleVitalManager VitalBar(Transform parent)
		{
			// With a null parent again, the Vital prefab shows "vital_off" under an "On" child of
			// equal 44x44 that shows "vital_on".
			GameObject prefab = Node("Vital", null, 44, 44);
			Image(prefab, "vital_off");
			var vital = Add<Vital>(prefab);
			vital._vital_image = Node("On", prefab.transform, 44, 44);
			Image(vital._vital_image, "vital_on");
			// The two arrays pair by index: scale 0.3 goes with 0.15, then 1.5 with 0.3.
			vital._max_scale = new[] { new Vector3(0.3f, 0.3f, 0), new Vector3(1.5f, 1.5f, 0) };
			vital._scale_frame = new[] { 0.15f, 0.3f };

			GameObject bar = Node("TitleVitalManager", parent, 600, 90, 0, 500);
			Image(bar, "vital_bar");
			var manager = Add<TitleVitalManager>(bar);
			manager._vital_prefab = prefab;
			// If icons step by _vital_space from _std_vital_position, the fifth sits at -250 + 4 ×
			// 52 = -42, in the left half of the 600-wide bar, while the texts sit at x 120.
			manager._std_vital_position = new Vector3(-250, 0, 0);
			manager._vital_space = 52;
			manager._design_image = Image(Node("Design", bar.transform, 600, 6, 0, -42), "vital_design");
			manager._vital_text = Text(Node("Label", bar.transform, 200, 30, 120, 15));
			manager._time_text = Text(Node("Time", bar.transform, 200, 30, 120, -15));
			return manager;
		}

		/// <summary>The window frame that scales open with the option and tutorial windows in it.</summary>
		static void Windows(OptionManager options)
		{
			GameObject frame = Node("TitleWindowManager", options.transform, 580, 960);
			Image(frame, "window_frame");
			var manager = Add<TitleWindowManager>(frame);
			manager._interval = 0.2f;
			// Index 0 is the option window and index 1 the tutorial window; both are children of
			// the frame.
			manager._window_prefab = new MenuBase[] { Options(options, frame.transform), Tutorial(options, frame.transform) };
			options._title_window_manager = manager;
		}

		static OptionWindow Options(OptionManager options, Transform parent)
		{
			GameObject go = Node("OptionWindow", parent, 580, 960);
			var window = Add<OptionWindow>(go);
			window._button_prefab = OptionButtonPrefab();
			// One label a rule, in GameManager.eRULE order (the script's default list names a chain rule
			// there is no flag for and shifts the last four).
			window._option_title = new[] { "BGM再生", "SE再生", "エフェクト再生", "キャラクターセリフ再生", "8切り", "11バック",
				"マーク縛り", "革命", "ジョーカー", "シークレットセリフ" };
			window._point_text = Text(Node("VIP", go.transform, 200, 40, 0, 420));
			// Close calls CloseMenu on the OptionManager, not on the window.
			Button(Image(Node("Close", go.transform, 70, 70, 240, 420), "close_button").gameObject, options, "CloseMenu");
			GameObject mail = Node("MAIL", go.transform, 200, 60, 130, -430);
			// InfomationMail sits on the MAIL button itself and is its press target; MAIL at x 130
			// mirrors the code button at x -130 on the same row.
			Button(Image(mail, "mail_button").gameObject, Add<InfomationMail>(mail), "StartUpMail");
			CodeObject(window, options);
			return window;
		}

		/// <summary>An option row as OptionWindow instantiates it: the label, the track with its ON/OFF text and the knob.</summary>
		static GameObject OptionButtonPrefab()
		{
			GameObject prefab = Node("OptionButton", null, 300, 60);
			Text(prefab);
			var button = Add<OptionButton>(prefab);
			GameObject track = Node("Frame", prefab.transform, 110, 44, 230, 0);
			button._back_frame = Image(track, "01_button_off");
			button._text = Text(Node("Text", track.transform, 50, 30));
			GameObject knob = Node("Toggle", track.transform, 44, 44);
			button._toggle = Image(knob, "toggle");
			var frame = Add<OptionFrame>(knob);
			// The track is 110 wide and the knob 44, so the knob's centre can move 55 - 22 = 33
			// either way; ±28 leaves 5 at each end.
			frame._move_pos = new[] { new Vector2(-28, 0), new Vector2(28, 0) };
			frame._image = button._back_frame;
			frame._interval = 0.2f;
			frame._button_text = button._text;
			button._option_frame = frame;
			return prefab;
		}

		/// <summary>The secret code object inside the option window: the code button, the touch blocker behind the
		/// code window, the code window with its input, OK and close, and the window showing the result.</summary>
		static void CodeObject(OptionWindow window, OptionManager options)
		{
			GameObject code = Node("Code", window.transform, 640, 1136);
			GameObject buttonObject = Node("CodeButton", code.transform, 200, 60, -130, -430);
			Image(buttonObject, "code_button");
			var button = Add<CodeButton>(buttonObject);
			Button(buttonObject, button, "OpenWindow");
			button._button_text = Text(Node("Text", buttonObject.transform, 180, 50), "コード入力");
			button._surface_image = Image(Node("Surface", code.transform, 640, 1136), "black");
			button._surface_image.color = new Color(0, 0, 0, 0.5f);

			GameObject codeWindow = Node("CodeWindow", code.transform, 480, 320, 0, 150);
			Image(codeWindow, "code_window");
			button._code_window = Add<CodeWindow>(codeWindow);
			GameObject input = Node("InputField", codeWindow.transform, 420, 60, 0, 40);
			Image(input, "input_field");
			button._code_input = Add<InputField>(input);
			Add<IgnoreTouch>(input);
			// OK and Close both call methods on the CodeButton, not on the code window.
			Button(Image(Node("OK", codeWindow.transform, 160, 60, -100, -90), "ok_button").gameObject, button, "CheckCode");
			Button(Image(Node("Close", codeWindow.transform, 160, 60, 100, -90), "close_button").gameObject, button, "CloseWindow");

			GameObject show = Node("ShowCodeWindow", code.transform, 440, 180, 0, -160);
			Image(show, "message_window");
			button._show_window = Add<ShowCodeWindow>(show);
			button._show_window._message_text = Text(Node("Text", show.transform, 400, 150));
			// These are cross-links: the button holds its option window, and both the window and
			// the OptionManager hold the Code object and its button.
			button._option_window = window;
			window._code_object = code;
			window._code_button = button;
			options._code_object = code;
			options._code_button = button;
		}

		static TutorialWindow Tutorial(OptionManager options, Transform parent)
		{
			GameObject go = Node("TutorialWindow", parent, 580, 960);
			// There are four pages, Page1 to Page4 with art tutorial_1 to tutorial_4, because i +
			// 1 makes the numbers start at 1.
			var pages = new TutorialPage[4];
			for (int i = 0; i < pages.Length; i++)
			{
				GameObject page = Node("Page" + (i + 1), go.transform, 540, 800, 0, 40);
				GameObject art = Node("Image", page.transform, 540, 800);
				Image(art, "tutorial_" + (i + 1));
				pages[i] = Add<TutorialPage>(page);
				pages[i]._page_object = new[] { Add<PageObjectBase>(art) };
			}
			var window = Add<TutorialWindow>(go);
			window._tutorial_page = pages;
			window._page_prefab = Text(Node("Page", go.transform, 120, 40, 0, -420));
			// Back and Front call the window's BackPage and FrontPage; Close calls CloseTutorial
			// on the OptionManager.
			window._button_prefab = new[]
			{
				Button(Image(Node("Back", go.transform, 100, 70, -200, -420), "back_button").gameObject, window, "BackPage"),
				Button(Image(Node("Front", go.transform, 100, 70, 200, -420), "front_button").gameObject, window, "FrontPage"),
				Button(Image(Node("Close", go.transform, 70, 70, 240, 430), "close_button").gameObject, options, "CloseTutorial"),
			};
			return window;
		}
	}
}
