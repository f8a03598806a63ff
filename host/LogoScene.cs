using Core.Scene;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// 00_Logo, the first scene: the managers that live through the whole run, and the logo itself.
	/// </summary>
	internal static class LogoScene
	{
		internal static void Build()
		{
			// The five roots go to Load in one call, the app, scene and game managers ahead of the
			// logo scene root.
			Load(AppManagerObject(), Node<SceneManager>("SceneManager", null).gameObject, GameManagerObject(),
				UIManagerScene.Build(), Root<Logo>("00_Logo").gameObject);
		}

		/// <summary>A scene root as SceneManager finds it: tagged, with UI/Canvas and GameMain.</summary>
		internal static T Root<T>(string name) where T : SceneBase
		{
			// 640x1136 is the resolution Session sets, so a full-size node covers the whole
			// screen.
			GameObject root = Node(name, null, 640, 1136);
			root.tag = "SceneBase";
			GameObject ui = Node("UI", root.transform, 640, 1136);
			Canvas(Node("Canvas", ui.transform, 640, 1136), 0);
			Node("GameMain", root.transform, 640, 1136);
			// Only 00_Logo gets its art here. The other scenes fill their canvas in their own
			// builders.
			if (name == "00_Logo") Image(Node("Logo", ui.transform.FindChild("Canvas"), 400, 200), "logo");
			return Add<T>(root);
		}

		internal static Canvas Canvas(GameObject go, int order)
		{
			var c = Add<Canvas>(go);
			// The app's canvas takes 10 and every scene canvas 0, so the covers and fades under
			// AppManager draw above any scene.
			c.m_SortingOrder = order;
			Add<GraphicRaycaster>(go);
			return c;
		}

		static Image Cover(string name, Transform parent)
		{
			Image img = Image(Node(name, parent, 640, 1136), "black");
			img.color = Color.black;
			return img;
		}

		static GameObject AppManagerObject()
		{
			GameObject app = Node("AppManager", null, 640, 1136);
			GameObject cam = Node("Main Camera", app.transform);
			Add<Camera>(cam);
			Add<ScalableCamera>(cam);
			GameObject ui = Node("UI", app.transform, 640, 1136);
			Canvas(ui, 10);
			Node("App", ui.transform, 640, 1136);
			Node("System", ui.transform, 640, 1136);
			GameObject scene = Node("Scene", ui.transform, 640, 1136);
			// Black comes before ChangeScene, so the fade and awake covers inside ChangeScene draw
			// over it.
			Cover("Black", scene.transform);

			var change = Node<ChangeSceneManager>("ChangeScene", scene.transform, 640, 1136);
			Image fadeImage = Cover("Fade", change.transform);
			var fade = Add<SceneChangeGuruGuru>(fadeImage.gameObject);
			Set(fade, "image", fadeImage);
			// 96x96 at (240, -488) keeps the spinner inside the cover's bottom right: its edges
			// reach x 288 and y -536, within 320 and -568.
			Set(fade, "loading", Image(Node("Loading", fadeImage.transform, 96, 96, 240, -488), "loading"));
			Image awakeImage = Cover("AwakeFadeIn", change.transform);
			var awake = Add<SceneChangeAwakeFadeIn>(awakeImage.gameObject);
			Set(awake, "image", awakeImage);
			Set(change, "m_Fade", fade);
			Set(change, "m_AwakeFadeIn", awake);

			Add<AppManager>(app);
			return app;
		}

		static GameObject GameManagerObject()
		{
			GameObject gm = Node("GameManager", null);
			RealTimer timer = Node<RealTimer>("RealTimer", gm.transform);
			GameObject tapjoy = Node("TapjoyManager", gm.transform);
			Add<TapjoyManager>(tapjoy);

			// The window that tells what the ad service's offers earned: a backdrop and a small window.
			GameObject amount = Node("AmountWindow", gm.transform, 640, 1136);
			// The backdrop and the window both start inactive, so nothing of it shows until
			// something turns them on.
			amount.SetActive(false);
			var amountWindow = Add<AmountWindow>(amount);
			amountWindow._image = Image(amount, "black");
			GameObject window = Node("Window", amount.transform, 480, 240);
			window.SetActive(false);
			Image(window, "window");
			var code = Add<ShowCodeWindow>(window);
			code._message_text = Text(Node("Text", window.transform, 440, 120));
			amountWindow._window = code;

			var manager = Add<GameManager>(gm);
			manager._timer = timer;
			manager._amount_window = amountWindow;
			manager._tapjoy_manager = tapjoy;
			// A serialized [Serializable] field is never null in a loaded scene; loading a save fills it.
			Set(manager, "m_PlayerData", new GameManager.SaveData(common.Value.RANK.NONE, common.Value.CHARACTER.PLAYER, 0));
			return gm;
		}
	}
}
