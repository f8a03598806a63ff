// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Image, Text) and UnityEngine.ICanvasRaycastFilter.
// A graphic holds what it shows (sprite, text, colour, fill) and a render alpha of its own that CrossFadeAlpha
// fades over frames without touching `color`, as the engine's canvas renderer does. Graphics on a canvas take
// touches (PointerInput), unless a raycast filter on them or above them says no.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>A component that decides whether a touch at a screen point may hit the graphics of its object
	/// and of the objects under it.</summary>
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		internal Color m_Color = Color.white;
		/// <summary>Whether touches can hit this graphic.</summary>
		internal bool m_RaycastTarget = true;

		/// <summary>The alpha the renderer multiplies `color` by; CrossFadeAlpha fades it. Not serialized, so a
		/// copy starts fully shown.</summary>
		[NonSerialized] internal float m_RenderAlpha = 1f;
		[NonSerialized] bool m_Fading;
		[NonSerialized] float m_FadeFrom, m_FadeTo, m_FadeDuration, m_FadeElapsed;
		[NonSerialized] bool m_FadeUnscaled;

		public Color color { get { return m_Color; } set { m_Color = value; } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		/// <summary>The alpha the graphic is drawn with: its colour's alpha times the render alpha.</summary>
		internal float EffectiveAlpha { get { return Mathf.Clamp01(m_Color.a * m_RenderAlpha); } }

		/// <summary>Fades the render alpha from where it is to `alpha` over `duration` seconds, in real time
		/// when ignoreTimeScale, else in game time. A new fade replaces the running one; an object that is not
		/// active gets the end value at once, and deactivating it stops the fade where it is.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			m_Fading = false;
			if (duration <= 0f || !gameObject.activeInHierarchy)
			{
				m_RenderAlpha = alpha;
				return;
			}
			m_FadeFrom = m_RenderAlpha;
			m_FadeTo = alpha;
			m_FadeDuration = duration;
			m_FadeElapsed = 0f;
			m_FadeUnscaled = ignoreTimeScale;
			m_Fading = true;
			if (!Engine.frameHooks.Contains(FadeTick)) Engine.frameHooks.Add(FadeTick);
		}

		void FadeTick()
		{
			if (m_Destroyed || !m_Fading || !gameObject.activeInHierarchy)
			{
				m_Fading = false;
				Engine.frameHooks.Remove(FadeTick);
				return;
			}
			m_FadeElapsed += m_FadeUnscaled ? Engine.FrameStep : Time.deltaTime;
			float t = Mathf.Clamp01(m_FadeElapsed / m_FadeDuration);
			m_RenderAlpha = m_FadeFrom + (m_FadeTo - m_FadeFrom) * t;
			if (t >= 1f)
			{
				m_Fading = false;
				Engine.frameHooks.Remove(FadeTick);
			}
		}
	}

	public class Image : Graphic
	{
		internal Sprite m_Sprite;
		internal float m_FillAmount = 1f;
		internal bool m_FillClockwise = true;

		protected Image() { }

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		/// <summary>How much of the image is drawn, 0 to 1.</summary>
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }
	}

	public class Text : Graphic
	{
		internal string m_Text = "";
		internal int m_FontSize = 14;

		protected Text() { }

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
	}
}
