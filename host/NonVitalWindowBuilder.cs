using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// The out-of-stamina window, in the title and in the main scene: a backdrop, the window with its texts and
	/// buttons (the parts NonVitalWindow scales with it), and the loading badge shown while a video is asked for.
	/// </summary>
	internal static class NonVitalWindowBuilder
	{
		internal static NonVitalWindow Build(Transform parent)
		{
			GameObject root = Node("NonVitalWindow", parent, 640, 1136);
			root.tag = "NonVital";

			GameObject fade = Node("Fade", root.transform, 640, 1136);
			Image(fade, "black").color = Color.black;
			Add<OptionBackFade>(fade)._max_alpha = 180f;

			GameObject window = Node("Window", root.transform, 520, 340);
			Image(window, "window");
			Add<WindowBase>(window);
			Transform w = window.transform;
			GameObject title = Node("Title", w, 480, 50, 0, 90);
			Text(title);
			GameObject text = Node("Text", w, 300, 150, 40, 7);
			Text(text);
			GameObject close = Node("Close", w, 160, 60, 0, -100);
			GameObject point = Node("PointButton", w, 130, 60, 155, 50);
			GameObject show = Node("ShowButton", w, 130, 60, 155, -20);
			GameObject frame = Node("Frame", w, 320, 50, 0, 30);
			Image(frame, "point_frame");
			GameObject showPoint = Node("Point", w, 300, 40, 0, 30);
			Text(showPoint);
			var nonVital = Add<NonVitalWindow>(root);
			Button(Image(close, "close_button").gameObject, nonVital, "CloseAll");
			Button(Image(point, "point_button").gameObject, nonVital, "PushPointButton");
			Button(Image(show, "video_button").gameObject, nonVital, "PushShowButton");
			nonVital._point_button_text = Text(Node("Text", point.transform, 120, 50));

			GameObject loading = Node("Loading", root.transform, 240, 60, 0, -200);
			Image(loading, "loading_message");
			LoadingMessage badge = Add<LoadingMessage>(loading);
			badge._float_space = 5f;
			badge._speed = 3f;
			badge._fade_in_intertval = 0.3f;
			badge._fade_out_interval = 0.3f;
			badge._fade_wait_interval = 1f;

			nonVital._object_prefab = new[] { fade, window, title, text, close, point, show, showPoint, frame, loading };
			return nonVital;
		}
	}
}
