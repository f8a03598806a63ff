/*
 * Builds the UIManager object and fills its two prefab lists with the parts UIPopupWindow is put
 * together from: mask, window, two text buttons, common text and scroll text. Build calls no Load;
 * it returns the root.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// The UIManager and the prefabs it hands UIPopupWindow: the mask, the window (ContentRoot, Button, Title/Text),
	/// the large and small text buttons, a common text and the scrolling text a message is shown in.
	/// </summary>
	internal static class UIManagerScene
	{
		internal static GameObject Build()
		{
			GameObject root = Node("UIManager", null);
			var manager = Add<UIManager>(root);
			manager.prefab = new UIManager.PrefabList {
				UIMask = Mask(),
				PopupWindow = Window(),
				UITextButtonL = TextButton("UITextButtonL", 220, "OK"),
				UITextButtonS = TextButton("UITextButtonS", 160, "キャンセル"),
				CommonText = Add<UICommonText>(Text(Node("CommonText", null, 480, 80)).gameObject),
			};
			manager.contentPrefab = new UIManager.ContentPrefab { ContentScrollText = ScrollText() };
			return root;
		}

		// Prefabs are made outside the scene: only their copies wake.
		static GameObject Mask()
		{
			GameObject mask = Node("UIMask", null, 640, 1136);
			Image(mask, "mask").color = new Color(0, 0, 0, 0.5f);
			return mask;
		}

		static UIPopupWindow Window()
		{
			GameObject window = Node("PopupWindow", null, 560, 480);
			Image(window, "popup_window");
			GameObject title = Node("Title", window.transform, 520, 64, 0, 190);
			Image(title, "popup_title");
			Text(Node("Text", title.transform, 480, 48));
			// ContentRoot has the same 480x240 as ScrollText, so the scrolling text fills it.
			Add<LayoutElement>(Node("ContentRoot", window.transform, 480, 240, 0, 20));
			// Both text buttons side by side take 220 + 40 + 160 = 420 of the row's 520 width, and
			// their height of 80 matches the row.
			Add<HorizontalLayoutGroup>(Node("Button", window.transform, 520, 80, 0, -180)).m_Spacing = 40;
			return Add<UIPopupWindow>(window);
		}

		static UICommonButton TextButton(string name, float width, string caption)
		{
			GameObject button = Node(name, null, width, 80);
			Image(button, "button");
			Add<Button>(button);
			// The caption is inset by 20, giving 200 on the large button and 140 on the small one.
			Text(Node("Text", button.transform, width - 20, 60), caption);
			return Add<UICommonButton>(button);
		}

		static ScrollText ScrollText()
		{
			GameObject content = Node("ScrollText", null, 480, 240);
			GameObject scroll = Node("Scroll", content.transform, 480, 240);
			GameObject inner = Node("Content", scroll.transform, 480, 240);
			Text(Node("Text", inner.transform, 460, 220));
			var rect = Add<ScrollRect>(scroll);
			rect.m_Content = (RectTransform)inner.transform;
			// The scrollbar's centre at x 232 plus half its 16 width reaches 240, the right edge
			// of the 480-wide content.
			rect.m_VerticalScrollbar = Add<Scrollbar>(Node("Scrollbar", content.transform, 16, 240, 232, 0));
			Image(rect.m_VerticalScrollbar.gameObject, "scrollbar");
			return Add<ScrollText>(content);
		}
	}
}
