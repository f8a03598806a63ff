// Stand-in for Unity's UnityEngine.UI selectables: Selectable (interactable, colours, its image), Button (its
// onClick event, raised when a touch presses and releases on it: PointerInput), InputField (the text typed
// into it), Scrollbar, and ColorBlock.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		internal Color m_NormalColor;

		public Color normalColor { get { return m_NormalColor; } }

		internal static ColorBlock defaultColorBlock { get { return new ColorBlock { m_NormalColor = Color.white }; } }
	}

	/// <summary>A control a touch can press. Pressing one makes it the touch's press target even where it has
	/// no pointer handler of its own.</summary>
	public class Selectable : UIBehaviour
	{
		internal bool m_Interactable = true;
		internal ColorBlock m_Colors = ColorBlock.defaultColorBlock;

		protected Selectable() { }

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public ColorBlock colors { get { return m_Colors; } }
		/// <summary>The image the control tints: the one on its own object.</summary>
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		internal ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		protected Button() { }

		public ButtonClickedEvent onClick { get { return m_OnClick; } }

		/// <summary>A touch pressed and released on the button: its listeners run if it can be used.</summary>
		internal void Click()
		{
			if (!ActiveAndEnabled || !m_Interactable) return;
			m_OnClick.Invoke();
		}
	}

	public class InputField : Selectable
	{
		internal string m_Text = "";

		protected InputField() { }

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Scrollbar : Selectable
	{
		protected Scrollbar() { }
	}
}
