// Stand-in for Unity's event system, graphic raycaster and touch input module (UnityEngine.EventSystems.
// EventSystem, UnityEngine.UI.GraphicRaycaster, StandaloneInputModule): the start (host/) and the tests hand it
// the user's touches between frames, it finds the graphic under the finger and calls the pointer, drag and
// click handlers of the objects there, synchronously.
//
// Geometry: a graphic is on the screen when it is active and enabled, takes touches (raycastTarget) and sits
// under a Canvas. The outermost Canvas above it is its root; screen pixels (origin bottom left) are the root
// canvas's local units plus half its size, so the canvas's centre is the screen's centre. A graphic covers its
// RectTransform's rect (centred on its local origin, sizeDelta wide and high) carried into the root canvas
// through the transforms, so rotation and scale count.
// Order: a canvas with a higher sorting order is drawn (and touched) above the others; a nested canvas keeps
// the order of the canvas above it unless it has its own (not 0). Within one order, what comes later in the
// hierarchy is drawn on top: children over parents, later siblings over earlier ones.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using N = System.Numerics;

namespace UnityEngine.EventSystems
{
	internal static class PointerInput
	{
		/// <summary>How far, in screen pixels, a pressed touch moves before it becomes a drag.</summary>
		internal const float DragThreshold = 10f;

		// The touch in progress (null when the finger is up) and what it has found.
		static PointerEventData s_Touch;
		static GameObject s_Press, s_Drag;
		static readonly List<GameObject> s_Hovered = new List<GameObject>();

		/// <summary>Whether a touch is down.</summary>
		internal static bool pressed { get { return s_Touch != null; } }

		/// <summary>Forgets the touch in progress without sending anything (a new run).</summary>
		internal static void Reset()
		{
			s_Touch = null;
			s_Press = s_Drag = null;
			s_Hovered.Clear();
		}

		// ---- geometry ----

		/// <summary>The outermost Canvas on the object or above it, or null.</summary>
		internal static Canvas RootCanvas(Transform t)
		{
			Canvas root = null;
			for (; t != null; t = t.m_Parent)
			{
				var c = (Canvas)t.gameObject.GetComponent(typeof(Canvas));
				if (c != null) root = c;
			}
			return root;
		}

		static Vector2 CanvasSize(Canvas root)
		{
			var rt = root.transform as RectTransform;
			return rt != null ? rt.sizeDelta : new Vector2(Screen.width, Screen.height);
		}

		/// <summary>The matrix from the transform's local space to the root canvas's local space.</summary>
		static bool ToCanvas(Transform t, Canvas root, out N.Matrix4x4 m)
		{
			N.Matrix4x4 inv;
			if (!N.Matrix4x4.Invert(root.transform.WorldMatrix, out inv)) { m = N.Matrix4x4.Identity; return false; }
			m = t.WorldMatrix * inv;
			return true;
		}

		/// <summary>The point of the transform's local plane (z = 0) seen at the canvas point: the inverse of the
		/// matrix in the canvas's x/y plane. False when the plane is seen edge on (or scaled to nothing).</summary>
		static bool Solve(N.Matrix4x4 m, Vector2 p, out Vector2 local)
		{
			float det = m.M11 * m.M22 - m.M12 * m.M21;
			if (Math.Abs(det) < 1e-9f) { local = Vector2.zero; return false; }
			float dx = p.x - m.M41, dy = p.y - m.M42;
			local = new Vector2((dx * m.M22 - dy * m.M21) / det, (m.M11 * dy - m.M12 * dx) / det);
			return true;
		}

		/// <summary>The centre of the object's rect in screen pixels, or null when it is not under a canvas.</summary>
		internal static Vector2? ScreenPointOf(GameObject go)
		{
			if (go == null) return null;
			Canvas root = RootCanvas(go.transform);
			N.Matrix4x4 m;
			if (root == null || !ToCanvas(go.transform, root, out m)) return null;
			return new Vector2(m.M41, m.M42) + CanvasSize(root) * 0.5f;
		}

		/// <summary>A screen point in the local space of a transform under a canvas (its x/y plane).</summary>
		internal static bool ScreenToLocal(Transform t, Vector2 screen, out Vector2 local)
		{
			local = Vector2.zero;
			Canvas root = t != null ? RootCanvas(t) : null;
			N.Matrix4x4 m;
			if (root == null || !ToCanvas(t, root, out m)) return false;
			return Solve(m, screen - CanvasSize(root) * 0.5f, out local);
		}

		struct Drawn
		{
			public Graphic graphic;
			public Canvas root;
			public int order, seq;
		}

		/// <summary>Every graphic that is on the screen and takes touches, the topmost first.</summary>
		static List<Drawn> TouchableGraphics()
		{
			var list = new List<Drawn>();
			int seq = 0;
			foreach (GameObject go in Engine.SceneObjects(true))
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					var g = c as Graphic;
					if (g == null || g.m_Destroyed || !g.m_Enabled || !g.m_RaycastTarget || !(go.transform is RectTransform)) continue;
					Canvas root = null;
					int order = 0;
					bool orderSet = false, shown = true;
					for (Transform t = go.transform; t != null; t = t.m_Parent)
					{
						var cv = (Canvas)t.gameObject.GetComponent(typeof(Canvas));
						if (cv == null) continue;
						if (!cv.m_Enabled) shown = false;
						root = cv;
						if (!orderSet && cv.m_SortingOrder != 0) { order = cv.m_SortingOrder; orderSet = true; }
					}
					if (root == null || !shown) continue;
					list.Add(new Drawn { graphic = g, root = root, order = order, seq = seq++ });
				}
			}
			return list.OrderByDescending(d => d.order).ThenByDescending(d => d.seq).ToList();
		}

		static bool Covers(Drawn d, Vector2 screen)
		{
			N.Matrix4x4 m;
			Vector2 local;
			if (!ToCanvas(d.graphic.transform, d.root, out m)) return false;
			if (!Solve(m, screen - CanvasSize(d.root) * 0.5f, out local)) return false;
			Vector2 half = ((RectTransform)d.graphic.transform).sizeDelta * 0.5f;
			return Math.Abs(local.x) <= Math.Abs(half.x) && Math.Abs(local.y) <= Math.Abs(half.y);
		}

		/// <summary>Whether every enabled raycast filter on the graphic's object and above it, up to its root
		/// canvas, lets the touch through.</summary>
		static bool PassesFilters(Drawn d, Vector2 screen)
		{
			for (Transform t = d.graphic.transform; t != null; t = t.m_Parent)
			{
				foreach (Component c in t.gameObject.m_Components.ToArray())
				{
					var filter = c as ICanvasRaycastFilter;
					if (filter == null || c.m_Destroyed || (c is Behaviour && !((Behaviour)c).m_Enabled)) continue;
					bool valid;
					try { valid = filter.IsRaycastLocationValid(screen, null); }
					catch (Exception e) { Debug.LogException(e); valid = false; }
					if (!valid) return false;
				}
				if (t == d.root.transform) break;
			}
			return true;
		}

		/// <summary>The topmost graphic at the screen point that its raycast filters let through, or null.</summary>
		internal static Graphic RaycastGraphic(Vector2 screen)
		{
			foreach (Drawn d in TouchableGraphics())
				if (Covers(d, screen) && PassesFilters(d, screen)) return d.graphic;
			return null;
		}

		/// <summary>The object whose graphic a touch at the screen point hits, or null.</summary>
		internal static GameObject Raycast(Vector2 screen)
		{
			Graphic g = RaycastGraphic(screen);
			return g != null ? g.gameObject : null;
		}

		// ---- handlers ----

		/// <summary>Whether the component gets events: alive, on an active object, and enabled if it can be.</summary>
		static bool Receives(Component c)
		{
			if (c.m_Destroyed || !c.gameObject.activeInHierarchy) return false;
			return !(c is Behaviour) || ((Behaviour)c).m_Enabled;
		}

		/// <summary>The object, or its nearest ancestor, with a component that passes the test and gets events.</summary>
		static GameObject Handler(GameObject from, Func<Component, bool> test)
		{
			if (from == null) return null;
			for (Transform t = from.transform; t != null; t = t.m_Parent)
				foreach (Component c in t.gameObject.m_Components)
					if (test(c) && Receives(c)) return t.gameObject;
			return null;
		}

		/// <summary>Calls every component of the object that implements T and gets events; a handler's exception
		/// is logged and the others still run.</summary>
		static void Send<T>(GameObject go, Action<T> call) where T : class
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				var h = c as T;
				if (h == null || !Receives(c)) continue;
				try { call(h); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static bool IsDownHandler(Component c) { return c is IPointerDownHandler || c is Selectable; }
		static bool IsClickHandler(Component c) { return c is Button; }

		/// <summary>Sends OnPointerEnter to the objects under the touch that were not under it before.</summary>
		static void Hover(GameObject over, PointerEventData e)
		{
			var now = new List<GameObject>();
			if (over != null)
				for (Transform t = over.transform; t != null; t = t.m_Parent) now.Add(t.gameObject);
			var entered = now.Where(go => !s_Hovered.Any(h => ReferenceEquals(h, go))).ToList();
			s_Hovered.Clear();
			s_Hovered.AddRange(now);
			foreach (GameObject go in entered) Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(e));
		}

		// ---- the touch ----

		/// <summary>A finger touches the screen point.</summary>
		internal static void Down(Vector2 screen)
		{
			if (s_Touch != null) Up(s_Touch.position);
			var e = new PointerEventData { pointerId = 0, position = screen, pressPosition = screen, eligibleForClick = true };
			s_Touch = e;
			s_Press = s_Drag = null;
			s_Hovered.Clear();
			GameObject over = Raycast(screen);
			Hover(over, e);
			GameObject down = Handler(over, IsDownHandler);
			Send<IPointerDownHandler>(down, h => h.OnPointerDown(e));
			s_Press = down ?? Handler(over, IsClickHandler);
			s_Drag = Handler(over, c => c is IDragHandler);
		}

		/// <summary>The finger, still down, moves to the screen point.</summary>
		internal static void Move(Vector2 screen)
		{
			PointerEventData e = s_Touch;
			if (e == null) return;
			e.delta = screen - e.position;
			e.position = screen;
			Hover(Raycast(screen), e);
			if (e.delta.x == 0 && e.delta.y == 0) return;
			if (s_Drag == null) return;
			if (!e.dragging && (screen - e.pressPosition).magnitude >= DragThreshold)
			{
				Send<IBeginDragHandler>(s_Drag, h => h.OnBeginDrag(e));
				e.dragging = true;
				// A drag taken by another object ends the press: no click.
				if (s_Press != s_Drag)
				{
					Send<IPointerUpHandler>(s_Press, h => h.OnPointerUp(e));
					e.eligibleForClick = false;
					s_Press = null;
				}
			}
			if (e.dragging) Send<IDragHandler>(s_Drag, h => h.OnDrag(e));
		}

		/// <summary>The finger leaves the screen at the screen point.</summary>
		internal static void Up(Vector2 screen)
		{
			PointerEventData e = s_Touch;
			if (e == null) return;
			e.delta = screen - e.position;
			e.position = screen;
			GameObject over = Raycast(screen);
			GameObject press = s_Press, drag = s_Drag;
			Send<IPointerUpHandler>(press, h => h.OnPointerUp(e));
			GameObject click = Handler(over, IsClickHandler);
			if (e.eligibleForClick && press != null && click != null && ReferenceEquals(press, click))
				Send<Button>(click, b => b.Click());
			if (e.dragging) Send<IEndDragHandler>(drag, h => h.OnEndDrag(e));
			e.eligibleForClick = false;
			e.dragging = false;
			s_Touch = null;
			s_Press = s_Drag = null;
			s_Hovered.Clear();
		}

		/// <summary>Touches the screen point and lets go.</summary>
		internal static void Tap(Vector2 screen)
		{
			Down(screen);
			Up(screen);
		}

		/// <summary>Touches `from`, moves to `to` in equal steps, and lets go there.</summary>
		internal static void Drag(Vector2 from, Vector2 to, int steps)
		{
			if (steps < 1) steps = 1;
			Down(from);
			for (int i = 1; i <= steps; i++)
				Move(from + (to - from) * ((float)i / steps));
			Up(to);
		}
	}
}
