using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The screen as text: every active object that shows something (a text, an image, a button), under
	/// the objects that hold it, then what the device and its services are doing.
	/// </summary>
	internal static class ScreenText
	{
		internal static string Print(GameObject from)
		{
			var sb = new StringBuilder();
			// Given an object, only its subtree prints and the device lines are left out.
			IEnumerable<GameObject> roots = from != null ? new[] { from } : Engine.Roots().Where(r => r.m_ActiveSelf);
			foreach (GameObject r in roots) Node(r.transform, 0, sb);
			if (from == null) Device(sb);
			return sb.ToString();
		}

		/// <summary>Prints the subtree; returns false when nothing in it shows.</summary>
		static bool Node(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.m_ActiveSelf || t.m_Destroyed) return false;
			// Scaled to nothing (a window closed or not yet grown): not on the screen.
			if (t.m_LocalScale.x == 0 || t.m_LocalScale.y == 0) return false;
			// An off-screen object still has its children walked, since a child can lie on screen.
			string what = OffScreen(t) ? null : Describe(t.gameObject);
			var inner = new StringBuilder();
			foreach (Transform c in t.m_Children.ToArray()) Node(c, depth + 1, inner);
			// A node prints only when it or something under it shows, so empty containers drop
			// out.
			if (what == null && inner.Length == 0) return false;
			sb.Append(' ', depth * 2).Append(t.gameObject.name);
			if (what != null) sb.Append("  ").Append(what);
			sb.Append('\n').Append(inner);
			return true;
		}

		/// <summary>Whether the object's rect lies wholly beyond an edge of the screen (a button slid away).</summary>
		static bool OffScreen(Transform t)
		{
			var rt = t as RectTransform;
			Vector2? p = UnityEngine.EventSystems.PointerInput.ScreenPointOf(t.gameObject);
			if (rt == null || p == null) return false;
			float scale = 1, a = t.eulerAngles.z * Mathf.Deg2Rad;
			for (Transform s = t; s != null; s = s.parent) scale *= System.Math.Abs(s.m_LocalScale.x);
			float x = rt.sizeDelta.x * scale * 0.5f, y = rt.sizeDelta.y * scale * 0.5f;
			// These are the half-extents of the rotated rect's bounding box. At 0° w = x and h =
			// y; a 200x80 rect at 45° gives w = h ≈ 99.
			float w = System.Math.Abs(x * Mathf.Cos(a)) + System.Math.Abs(y * Mathf.Sin(a)), h = System.Math.Abs(x * Mathf.Sin(a)) + System.Math.Abs(y * Mathf.Cos(a));
			// Only a rect wholly past an edge counts; one partly on screen is kept.
			return p.Value.x + w < 0 || p.Value.x - w > Screen.width || p.Value.y + h < 0 || p.Value.y - h > Screen.height;
		}

		static string Describe(GameObject go)
		{
			var parts = new List<string>();
			var text = go.GetComponent<UnityEngine.UI.Text>();
			// An alpha of 0.01 or less counts as not shown.
			if (text != null && !string.IsNullOrEmpty(text.text) && Alpha(text) > 0.01f) parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
			var field = go.GetComponent<InputField>();
			if (field != null) parts.Add("[input \"" + field.text + "\"]");
			var img = go.GetComponent<Image>();
			if (img != null && img.enabled && Alpha(img) > 0.01f)
			{
				string s = "<" + (img.sprite != null ? img.sprite.name : "blank") + ">";
				// Alpha and fill are printed only when they fall short of full.
				if (Alpha(img) < 0.99f) s += " alpha " + Alpha(img).ToString("0.00", CultureInfo.InvariantCulture);
				if (img.fillAmount < 0.999f) s += " fill " + img.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
				parts.Add(s);
			}
			var button = go.GetComponent<Button>();
			if (button != null && button.enabled) parts.Add(button.interactable ? "[button]" : "[button, off]");
			return parts.Count == 0 ? null : string.Join(" ", parts);
		}

		/// <summary>
		/// This is the colour's alpha times the alpha the graphic renders with.
		/// </summary>
		static float Alpha(Graphic g) { return g.color.a * g.m_RenderAlpha; }

		static void Device(StringBuilder sb)
		{
			foreach (GameObject go in Engine.SceneObjects(true))
				foreach (AudioSource src in go.m_Components.OfType<AudioSource>())
					if (src.isPlaying && src.clip != null)
						sb.Append("sound: ").Append(src.clip.name).Append(src.loop ? " (loop)" : "").Append(" volume ")
							.Append(src.volume.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
			foreach (string url in Application.openedURLs) sb.Append("opened URL: ").Append(url).Append('\n');
			foreach (AndroidDevice.Notice n in AndroidDevice.notices)
				sb.Append("notice scheduled in ").Append(n.seconds).Append(" s: ").Append(n.title).Append(" / ").Append(n.text).Append('\n');
			if (AndroidDevice.immersive) sb.Append("navigation bar hidden\n");
			sb.Append(TapjoyUnity.Tapjoy.Describe()).Append('\n');
			sb.Append("screen: ").Append(Screen.width).Append('x').Append(Screen.height).Append('\n');
		}
	}
}
