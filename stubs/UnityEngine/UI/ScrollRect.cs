// Stand-in for Unity's UnityEngine.UI.ScrollRect, vertical scrolling only: a drag moves the content with the
// finger; on release it keeps the velocity of the last move and glides, slowing down, frame by frame (the
// engine's per-frame work, so that subclasses keep their own Update). No bounds: the content goes where it is
// dragged.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>The part of the velocity left after one second of gliding.</summary>
		const float DecelerationRate = 0.135f;

		internal RectTransform m_Content;
		internal Scrollbar m_VerticalScrollbar;
		internal Vector2 m_Velocity;

		[NonSerialized] bool m_Dragging, m_MovedThisFrame;
		[NonSerialized] Vector2 m_PointerStart, m_ContentStart;

		protected ScrollRect() { }

		public RectTransform content { get { return m_Content; } }
		public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } }
		/// <summary>Content units per second.</summary>
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; Watch(); } }

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (!ActiveAndEnabled || m_Content == null) return;
			m_Velocity = Vector2.zero;
			m_PointerStart = PointInContentSpace(eventData.position);
			m_ContentStart = m_Content.anchoredPosition;
			m_Dragging = true;
			m_MovedThisFrame = false;
			Watch();
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || !ActiveAndEnabled || m_Content == null) return;
			Vector2 was = m_Content.anchoredPosition;
			Vector2 moved = PointInContentSpace(eventData.position) - m_PointerStart;
			SetContentAnchoredPosition(new Vector2(was.x, m_ContentStart.y + moved.y));
			// Each drag event is taken as one frame's move.
			m_Velocity = new Vector2(0, (m_Content.anchoredPosition.y - was.y) / Engine.FrameStep);
			m_MovedThisFrame = true;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			m_Dragging = false;
		}

		protected void SetContentAnchoredPosition(Vector2 position)
		{
			if (m_Content != null) m_Content.anchoredPosition = position;
		}

		/// <summary>The screen point in the space the content moves in (its parent's).</summary>
		Vector2 PointInContentSpace(Vector2 screen)
		{
			Vector2 local;
			Transform space = m_Content.m_Parent != null ? m_Content.m_Parent : transform;
			return PointerInput.ScreenToLocal(space, screen, out local) ? local : screen;
		}

		void Watch()
		{
			if (!Engine.frameHooks.Contains(Glide)) Engine.frameHooks.Add(Glide);
		}

		/// <summary>The frame's scrolling: a held finger that does not move lets the velocity die out; after
		/// release the content glides on and slows down until it stops.</summary>
		void Glide()
		{
			if (m_Destroyed) { Engine.frameHooks.Remove(Glide); return; }
			if (!ActiveAndEnabled || m_Content == null) return;
			float dt = Engine.FrameStep;
			if (m_Dragging)
			{
				if (!m_MovedThisFrame) m_Velocity = m_Velocity * Math.Max(0f, 1f - dt * 10f);
				m_MovedThisFrame = false;
				return;
			}
			if (m_Velocity.x == 0 && m_Velocity.y == 0) { Engine.frameHooks.Remove(Glide); return; }
			m_Velocity = m_Velocity * (float)Math.Pow(DecelerationRate, dt);
			if (Math.Abs(m_Velocity.y) < 1f) m_Velocity = Vector2.zero;
			Vector2 p = m_Content.anchoredPosition;
			SetContentAnchoredPosition(new Vector2(p.x, p.y + m_Velocity.y * dt));
		}
	}
}
