// Stand-in for Unity's UnityEngine.UI canvas and layout components: CanvasScaler and LayoutElement hold the
// settings the scripts give them (nothing is laid out or scaled: screen pixels are canvas units, see
// PointerInput), GraphicRaycaster marks a canvas that takes touches, HorizontalLayoutGroup (placed by the start
// only) sets its children side by side each frame.
namespace UnityEngine.UI
{
	public class CanvasScaler : EventSystems.UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand }

		internal ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
		internal Vector2 m_ReferenceResolution = new Vector2(800, 600);
		internal ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;

		protected CanvasScaler() { }

		public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
		public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }
	}

	public class GraphicRaycaster : EventSystems.UIBehaviour
	{
		protected GraphicRaycaster() { }
	}

	public class LayoutElement : EventSystems.UIBehaviour
	{
		/// <summary>The least height the layout gives the object; -1 when not set.</summary>
		internal float m_MinHeight = -1f;

		protected LayoutElement() { }

		public float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
	}

	/// <summary>Puts its active children in a row centred on itself, spacing apart, each as wide as its rect.</summary>
	internal sealed class HorizontalLayoutGroup : EventSystems.UIBehaviour
	{
		internal float m_Spacing;

		void Update()
		{
			var row = new System.Collections.Generic.List<RectTransform>();
			foreach (Transform t in transform.m_Children)
				if (t.gameObject.m_ActiveSelf && t is RectTransform) row.Add((RectTransform)t);
			float x = -m_Spacing * (row.Count - 1) / 2;
			foreach (RectTransform r in row) x -= r.sizeDelta.x / 2;
			foreach (RectTransform r in row)
			{
				r.anchoredPosition = new Vector2(x + r.sizeDelta.x / 2, 0);
				x += r.sizeDelta.x + m_Spacing;
			}
		}
	}
}
