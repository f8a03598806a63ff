// Stand-in for Unity's UnityEngine.EventSystems types the scripts name: UIBehaviour (the base of the UI
// components), the pointer and drag handler interfaces, and the event data handed to them. The events are
// raised by PointerInput (PointerInput.cs), which does the work of the engine's event system.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Start() { }

		/// <summary>Enabled, on an object active in the scene: what the UI components need to work.</summary>
		internal bool ActiveAndEnabled { get { return !m_Destroyed && m_Enabled && gameObject.activeInHierarchy; } }
	}

	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public class BaseEventData
	{
		internal BaseEventData() { }
	}

	/// <summary>One touch: the same object is handed to every handler from press to release.</summary>
	public class PointerEventData : BaseEventData
	{
		internal PointerEventData() { }

		public int pointerId { get; internal set; }
		/// <summary>Where the touch is now, in screen pixels (origin bottom left).</summary>
		public Vector2 position { get; internal set; }
		internal Vector2 pressPosition;
		/// <summary>The move since the previous event of this touch, in screen pixels.</summary>
		internal Vector2 delta;
		internal bool dragging;
		internal bool eligibleForClick;
	}
}
