/*
 * Builds single components on hand-made objects with the Build helpers, loads them, then steps
 * Engine frames and checks their effects on sizes, the screen text, the log and files. Until pumps
 * WWW requests and frames together, so answers from the loopback image host that Serve starts, or
 * from worker threads, are seen. Private fields are set by name through Set, with Inner building a
 * private nested [Serializable] class by reflection. Some tests load their own canvas; others run
 * the game's scenes first and read the managers those scenes left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Core.Prefab;
using Core.Scene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Host;
using static Host.Build;

namespace Tests
{
	/// <summary>The public parts nothing in the game calls, each called here on objects the test builds.</summary>
	public class PartsTests
	{
		/// <summary>Runs frames, letting real requests and worker threads answer, until done.</summary>
		static void Until(Func<bool> done, int frames = 3000)
		{
			// Waiting on WWW before each step lets an answer that came off the frame loop be
			// picked up on that frame; the final assert fails a test that ran out of frames.
			for (int i = 0; i < frames && !done(); i++) { WWW.WaitAll(2000); Engine.Step(); }
			Assert.True(done());
		}

		/// <summary>A local HTTP server as the image host: the named files, 404 for the rest; the names asked for are kept.</summary>
		static void Serve(Dictionary<string, byte[]> files, List<string> asked)
		{
			// Port 0 lets the OS pick a free port, which the HttpListener then takes once the
			// probe has let it go.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/res";
			probe.Stop();
			var http = new HttpListener();
			http.Prefixes.Add(url + "/");
			http.Start();
			// A background thread, so it doesn't hold the process open; it returns when GetContext
			// throws.
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext c;
					try { c = http.GetContext(); } catch (Exception) { return; }
					// Only the last path segment is matched, so any directory under /res serves
					// the same file.
					string name = Path.GetFileName(c.Request.Url.AbsolutePath);
					// The list is shared with the test thread, so it is written under a lock.
					lock (asked) asked.Add(name);
					byte[] body;
					// Names not in files get 404 with an empty body.
					if (!files.TryGetValue(name, out body)) { c.Response.StatusCode = 404; body = new byte[0]; }
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}) { IsBackground = true }.Start();
			// Points the image environment of the current env type at this server.
			Utiles.findImgEnv(Utiles.findEnv().type).url = url;
		}

		/// <summary>An instance of the component's private [Serializable] class, its fields set by name and value.</summary>
		static object Inner(Type owner, string name, params object[] fields)
		{
			// fields alternate name and value: e.g. "LoadingBar", prefab sets the LoadingBar field
			// to prefab.
			object o = Activator.CreateInstance(owner.GetNestedType(name, System.Reflection.BindingFlags.NonPublic));
			for (int i = 0; i < fields.Length; i += 2) Set(o, (string)fields[i], fields[i + 1]);
			return o;
		}

		/// <summary>A canvas root of the test's own, loaded later.</summary>
		static Transform Canvas()
		{
			// A 640 by 1136 root with a canvas set up as LogoScene sets one.
			GameObject root = Node("Parts", null, 640, 1136);
			LogoScene.Canvas(root, 20);
			return root.transform;
		}

		[Fact]
		public void AssetBundlesAreDownloadedWhenMissingThenLoaded()
		{
			// BG_Sea is written to the data folder before start, so only the character and voice
			// bundles are fetched, with an android_ prefix, and the character bundle is saved
			// without it.
			var play = new Play(data => new AssetBundle.Builder().Texture("Sea", 640, 1136).Write(Path.Combine(data, "BG_Sea.unity3d")));
			var asked = new List<string>();
			Serve(new Dictionary<string, byte[]> {
				{ "android_Character_Alice.unity3d", new AssetBundle.Builder().Prefab("Alice", "face", "body").Sprite("face_smile").Sprite("face_cry").Sprite("body").ToBytes() },
				{ "android_Voice_Alice.unity3d", new AssetBundle.Builder().Clip("Alice", 2f).ToBytes() } }, asked);
			GameObject character = null; List<Sprite> faces = null; Sprite bg = null; AudioClip clip = null;
			LoadAssetBundle.instance.LoadCharacter("Character_Alice", (go, list) => { character = go; faces = list; });
			LoadAssetBundle.instance.LoadBGImage("BG_Sea", sp => bg = sp);
			LoadAssetBundle.instance.LoadSound("Voice_Alice", "Voice_", c => clip = c);
			Until(() => character != null && bg != null && clip != null);

			// Sorted, since both downloads run at once and can arrive in either order.
			Assert.Equal(new[] { "android_Character_Alice.unity3d", "android_Voice_Alice.unity3d" }, asked.ToArray().OrderBy(s => s));
			Assert.True(File.Exists(Path.Combine(play.Data, "Character_Alice.unity3d")));
			Assert.Equal("Alice(Clone)", character.name);
			Assert.Equal("face_smile", character.transform.FindChild("face").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal(new[] { "face_smile", "face_cry" }, faces.ConvertAll(s => s.name));
			// 640 by 1136 is the texture size the builder wrote into the local bundle.
			Assert.Equal(new Rect(0, 0, 640, 1136), bg.rect);
			Assert.Equal("Alice", clip.name);
		}

		/// <summary>
		/// A 404 logs a download error naming the status, then the missing file fails to open; the
		/// callback never runs, so the wait ends on that log line instead.
		/// </summary>
		[Fact]
		public void AFailedDownloadStillEndsTheWait()
		{
			new Play();
			var asked = new List<string>();
			Serve(new Dictionary<string, byte[]>(), asked);
			bool called = false;
			LoadAssetBundle.instance.LoadBGImage("BG_None", sp => called = true);
			Until(() => Engine.log.Exists(l => l.Contains("Couldn't open file")));
			Assert.Contains(Engine.log, l => l.StartsWith("Error: Download failed") && l.Contains("404"));
			Assert.False(called);
			Assert.Equal("android_BG_None.unity3d", asked.Single());
		}

		/// <summary>
		/// Preloading two sparks caches two. A path prefab gets a pool named by its last segment,
		/// which CreatPoolObj hands back. A third spark grows the pool, and its particles start
		/// only once frames run.
		/// </summary>
		[Fact]
		public void PrefabPoolHandsOutAndTakesBack()
		{
			new Play();
			GameObject spark = Node("Spark", null);
			Add<ParticleSystem>(spark);
			var pools = Node<PrefabPoolManager>("PrefabPoolManager", null);
			pools.PreloadPrefab = new[] { new PrefabPoolManager.PreloadPrefabClass { prefab = spark, size = 2 } };
			Load(pools.gameObject);
			PrefabPool sparks = pools.GetPool(spark);
			Assert.Equal(2, sparks.CachedCount);

			GameObject hit = pools.GetPrefab("FX/Hit", new Vector3(5, 0, 0));
			PrefabPool hits = pools.CreatPoolObj("Other/Hit");
			Assert.Equal("Hit - Pool", hits.name);
			// E.g. 5 objects made and 1 handed out: 5 cached, 4 inactive.
			Assert.Equal(new[] { 5, 4 }, new[] { hits.CachedCount, hits.InactiveCount });
			Assert.True(hit.activeSelf);
			Assert.Equal(5f, hit.transform.position.x);
			hit.ReturnToPool();
			Assert.Equal(5, hits.InactiveCount);
			Assert.False(hit.activeSelf);

			GameObject s1 = pools.GetPrefab(spark), s2 = pools.GetPrefab(spark), s3 = pools.GetPrefab(spark);
			Assert.False(s3.particleSystem.m_Playing);
			Engine.Run(0.2f);
			Assert.True(s3.particleSystem.m_Playing);
			Assert.Equal(3, sparks.CachedCount);
			s1.ReturnToPool();
			// With three cached and one returned, Recache(1) leaves two cached, and the two still
			// out stay alive.
			sparks.Recache(1);
			Assert.Equal(2, sparks.CachedCount);
			Assert.True(s2 != null && s3 != null);

			// Pools are kept per prefab: after one from Spark (1), asking for Spark (2) gives a
			// Spark (2) object.
			GameObject first = Node("Spark (1)", null), second = Node("Spark (2)", null);
			pools.GetPrefab(first);
			Assert.StartsWith("Spark (2)", pools.GetPrefab(second).name);
		}

		[Fact]
		public void LoadingBarShowsFillsAndHides()
		{
			var play = new Play();
			GameObject prefab = Node("LoadingBar", null, 640, 1136);
			var bar = Add<LoadingBar>(prefab);
			Image(Node("Fill", prefab.transform, 0, 10), "loading_fill");
			bar.loadingImage = (RectTransform)prefab.transform.FindChild("Fill");
			bar.loadingText = Text(Node("Text", prefab.transform, 100, 30, 0, -30));
			var accessories = Node<SceneAccessoryManager>("SceneAccessoryManager", null, 640, 1136);
			LogoScene.Canvas(accessories.gameObject, 20);
			// The manager's private prefab field gets a PrefabList whose LoadingBar entry is the
			// built prefab.
			Set(accessories, "prefab", Inner(typeof(SceneAccessoryManager), "PrefabList", "LoadingBar", prefab));
			Load(accessories.gameObject);
			accessories.ShowLoadingBar();
			play.Run("frames 1");
			// The shown value moves toward the target over frames: 25% after five frames, 50%
			// after ten, with the fill then 200 by 10.
			accessories.SetLoadingBarPar(0.5f);
			play.Run("frames 5");
			Assert.Contains("Text  \"25%\"", play.Screen());
			play.Run("frames 5");
			Assert.Contains("Text  \"50%\"", play.Screen());
			Assert.Equal(new Vector2(200, 10), ((RectTransform)Play.Find("LoadingBar(Clone)/Fill").transform).sizeDelta);
			accessories.HideLoadingBar();
			play.Run("frames 1");
			Assert.DoesNotContain("loading_fill", play.Screen());

			// Showing, closing every accessory and showing again still lets a new 0.5 reach 50%.
			accessories.ShowLoadingBar();
			play.Run("frames 1");
			accessories.CloseAllAccessory();
			accessories.ShowLoadingBar();
			accessories.SetLoadingBarPar(0.5f);
			play.Run("frames 10");
			Assert.Contains("Text  \"50%\"", play.Screen());
		}

		[Fact]
		public void DataStorageInitRunsItsTasksWithRisingProgress()
		{
			new Play();
			DataStorage storage = DataStorage.instance;
			bool ended = false;
			// The end action is swapped in by reflection; ended takes IsInit as it stands when the
			// action runs.
			Set(storage, "SystemInitializeEndAction", (Action)(() => ended = storage.IsInit));
			var progress = new List<float>();
			storage.Init();
			// One progress sample per frame; they must never fall, must pass through a value
			// between 0.2 and 0.8, and end at 1.
			Until(() => { progress.Add(storage.InitPar); return ended; });
			Assert.Equal(1f, storage.InitPar);
			Assert.Contains(progress, p => p > 0.2f && p < 0.8f);
			Assert.Equal(progress.OrderBy(p => p), progress);
			Assert.Contains("[DataStorageInit] End", Engine.log);
		}

		[Fact]
		public void ComponentsFitAndSetUpTheirObjects()
		{
			var play = new Play();
			play.Run("wait 1");
			Transform c = Canvas();
			var fit = Node<FitUIBG>("BG", c);
			Image(fit.gameObject);
			var border = Node<SpriteBoader>("Border", c);
			var cover = Node<SpriteSizeToCam>("Cover", c);
			// Both renderers share one 320 by 40 sprite.
			Add<SpriteRenderer>(border.gameObject).sprite = Add<SpriteRenderer>(cover.gameObject).sprite = new Sprite { m_Rect = new Rect(0, 0, 320, 40) };
			var common = Node<UICommon>("UICommon", c);
			var cores = new[] { Node<Core.StartCore>("Core1", null), Node<Core.StartCore>("Core2", null) };
			var noBackup = Node<Core.Utility.iPhoneNoBackup>("NoBackup", c);
			var net = Node<NetworkReachabilityChecker>("Net", c);
			Image(net.gameObject);
			Set(net, "prefabs", Inner(typeof(NetworkReachabilityChecker), "Prefab", "CarrierDataNetwork", Sprite("net_4g"), "LocalAreaNetwork", Sprite("net_wifi"), "NotReachable", Sprite("net_none")));
			Load(c.gameObject, cores[0].gameObject, cores[1].gameObject);
			int parts = AppManager.instance.UI.Scene.childCount;
			foreach (UIPartsList.eUIParts p in Enum.GetValues(typeof(UIPartsList.eUIParts))) UIPartsManager.instance.LoadUIParts(p);
			play.Run("frames 2");

			Assert.Equal(new Vector2(640, 1136), ((RectTransform)fit.transform).sizeDelta);
			// The border's scale matches 640 / 320 = 2 across and 1136 / 40 = 28.4 up, and the
			// component is gone after placing it.
			Assert.Equal(new Vector3(2, 28.4f, 1), border.transform.localScale);
			Assert.Equal(11.36f, border.transform.localPosition.y, 3);
			Assert.True(border == null);
			// The cover takes the larger factor, 28.4, on both axes.
			Assert.Equal(new Vector3(28.4f, 28.4f, 1), cover.transform.localScale);
			var canvas = common.gameObject.GetComponent<Canvas>();
			Assert.Equal(RenderMode.ScreenSpaceCamera, canvas.renderMode);
			Assert.Equal(AppManager.instance.MainCamera, canvas.worldCamera);
			Assert.Equal(CanvasScaler.ScreenMatchMode.Expand, canvas.GetComponent<CanvasScaler>().screenMatchMode);
			Assert.NotNull(canvas.GetComponent<GraphicRaycaster>());
			// UICommon sets up the canvas, camera, scaler and raycaster, then is destroyed; the
			// second StartCore is destroyed while the first stays main.
			Assert.True(common == null && noBackup == null);
			Assert.Equal(cores[0], Core.StartCore.main);
			Assert.True(cores[1] == null);
			Assert.Equal(60, Application.targetFrameRate);
			// Loading every UI part leaves the scene UI's child count as it was.
			Assert.Equal(parts, AppManager.instance.UI.Scene.childCount);

			Assert.Contains("Net  <net_wifi>", play.Screen());
			Application.m_Reachability = NetworkReachability.NotReachable;
			// Over a second of frames at NotReachable lets the checker see the change;
			// reachability is set back before the screen is read, so net_none comes from the check
			// made during the wait.
			play.Run("wait 1.1");
			Application.m_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Assert.Contains("Net  <net_none>", play.Screen());

			HideAndroidButtons.instance.PinThisApp();
			Assert.True(AndroidDevice.pinned);
			HideAndroidButtons.instance.UnPinThisApp();
			Assert.False(AndroidDevice.pinned);
		}

		/// <summary>
		/// The canvas holding the shaken object is destroyed mid-shake, and after the shake's
		/// second is over the frame hooks must be back to their earlier count.
		/// </summary>
		[Fact]
		public void AShakeLetsGoOfTheFrameLoopWhenItsObjectsAreDestroyed()
		{
			var play = new Play();
			play.Run("wait 1");
			Transform c = Canvas();
			var score = (RectTransform)Node("Score", c, 40, 40, 10, 20).transform;
			Load(c.gameObject);
			int hooks = Engine.frameHooks.Count;
			iTweenCommon.ShakePosition(score, new Vector2(5, 5), 1f);
			play.Run("frames 5");
			UnityEngine.Object.Destroy(c.gameObject);
			play.Run("wait 2");
			Assert.Equal(hooks, Engine.frameHooks.Count);
		}

		static RectTransform Scroller<T>(string name, Transform parent, float x, float y) where T : ScrollRect
		{
			// A 200 by 300 scroller with an image for raycasts; the content it returns is a child
			// named Content.
			T scroll = Node<T>(name, parent, 200, 300, x, y);
			Image(scroll.gameObject);
			scroll.m_Content = (RectTransform)Node("Content", scroll.transform).transform;
			return scroll.m_Content;
		}

		/// <summary>
		/// The year dial holds one entry per year from 1900, DateTime.Now.Year - 1899 of them, and
		/// starts 90 rows of 80 down. The scroll text shows its bar and scrolls at a content height
		/// of 700 and turns both off at 500. A fade scroller's handle goes to alpha 0.5 while
		/// dragged and back to 0 two seconds after release.
		/// </summary>
		[Fact]
		public void DialsSnapAndScrollersShowTheirBars()
		{
			var play = new Play();
			Transform c = Canvas();
			var dial = Node<Dial>("Dial", c, 400, 400, 0, 300);
			Text(Node("Text", dial.transform, 400, 60));
			RectTransform years = Scroller<DialRect>("Dial", Node("Dial_Year", dial.transform, 200, 300, -100).transform, 0, 0);
			RectTransform months = Scroller<DialRect>("Dial", Node("Dial_Month", dial.transform, 200, 300, 100).transform, 0, 0);
			GameObject entry = Node("Entry", null, 200, 80);
			Text(entry);
			Set(dial, "Prefabs", Inner(typeof(Dial), "prefab", "DialYearText", entry, "DialMonthText", entry));

			RectTransform list = Scroller<FadeScrollRect>("List", c, 0, -420);
			var fade = list.parent.GetComponent<FadeScrollRect>();
			fade.m_VerticalScrollbar = Node<Scrollbar>("Bar", fade.transform, 10, 300, 95);
			Image handle = Image(Node("Handle", fade.transform.FindChild("Bar"), 10, 60));

			var text = Node<ScrollText>("ScrollText", c, 300, 300, 0, -100);
			Node<Scrollbar>("Scrollbar", text.transform);
			RectTransform content = Scroller<ScrollRect>("Scroll", text.transform, 0, 0);
			Text(Node("Text", content));
			Load(c.gameObject);
			play.Run("frames 1");

			Assert.Equal(DateTime.Now.Year - 1899, years.childCount);
			Assert.Equal(90 * 80f, years.anchoredPosition.y);
			Assert.Equal("12", months.GetChild(11).GetComponent<Text>().text);
			Assert.Equal(260f, dial.ContentHeight);
			Assert.Equal(0f, handle.m_RenderAlpha);
			content.sizeDelta = new Vector2(300, 700);
			text.SetText("long");
			play.Run("frames 1");
			Assert.True(text.Scrollbar.gameObject.activeSelf && text.Scroll.enabled);
			content.sizeDelta = new Vector2(300, 500);
			play.Run("frames 1");
			Assert.False(text.Scrollbar.gameObject.activeSelf || text.Scroll.enabled);

			Vector2 at = PointerInput.ScreenPointOf(months.parent.gameObject).Value;
			PointerInput.Drag(at, at + new Vector2(0, 130), 8);
			play.Run("wait 5");
			// A 130 drag isn't a multiple of 80, so the dial has settled on a row edge further on,
			// such as 160.
			Assert.True(months.anchoredPosition.y > 130 && months.anchoredPosition.y % 80 == 0);

			at = PointerInput.ScreenPointOf(list.parent.gameObject).Value;
			PointerInput.Down(at);
			PointerInput.Move(at + new Vector2(0, 50));
			play.Run("wait 0.3");
			Assert.Equal(0.5f, handle.m_RenderAlpha);
			PointerInput.Up(at + new Vector2(0, 50));
			play.Run("wait 2");
			Assert.Equal(0f, handle.m_RenderAlpha);
		}

		/// <summary>Runs the frames, giving the x the scene's UI had after each.</summary>
		static List<float> Slide(Play play, SceneBase scene, int frames)
		{
			var xs = new List<float>();
			// One frame per step, recording the scene UI's x after each.
			for (int i = 0; i < frames; i++) { play.Run("frames 1"); xs.Add(scene.UI.localPosition.x); }
			return xs;
		}

		/// <summary>
		/// ChangeScene slides the title's UI from 0 to -1280 over frames, then hides it, leaving
		/// 04_Main at 0. ChangePrevScene slides the title back to 0, destroys the main scene and
		/// makes the title current again with its START button.
		/// </summary>
		[Fact]
		public void AStackedSceneSlidesOutAndComesBack()
		{
			var play = new Play();
			Assert.False(SceneManager.instance.NowSceneExists(SceneList.eScene._Sample));
			play.Run("wait 8");
			Assert.True(SceneManager.instance.NowSceneExists(SceneList.eScene._Title));
			var title = (TitleScene)SceneManager.instance.getNowScene();
			SceneManager.instance.ChangeScene(SceneList.eScene._Main, ChangeSceneManager.eChangeType.Fade, true, true);
			List<float> xs = Slide(play, title, 300);
			Assert.Contains(xs, x => x < 0 && x > -1280);
			Assert.Equal(-1280f, xs.Last());
			Assert.False(title.UI.gameObject.activeSelf);
			SceneBase main = SceneManager.instance.getNowScene();
			Assert.Equal("04_Main", main.name);
			Assert.Equal(0f, main.UI.localPosition.x);

			SceneManager.instance.ChangePrevScene();
			xs = Slide(play, title, 300);
			Assert.Contains(xs, x => x < 0 && x > -1280);
			Assert.Equal(0f, xs.Last());
			Assert.True(main == null);
			Assert.Equal(title, SceneManager.instance.getNowScene());
			Assert.Contains("START  <start_button> [button]", play.Screen());
		}
	}
}
