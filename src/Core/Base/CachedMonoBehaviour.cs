using UnityEngine;

namespace Core.Base
{
	/// <summary>
	/// MonoBehaviour that keeps its Transform and RectTransform once asked for.
	/// Filled on first use, so subclasses may declare their own Awake.
	/// </summary>
	public class CachedMonoBehaviour : MonoBehaviour
	{
		private Transform m_CachedTransform;
		private RectTransform m_CachedRectTransform;

		public Transform cachedTransform {
			get {
				if( m_CachedTransform == null ){
					m_CachedTransform = transform;
				}
				return m_CachedTransform;
			}
		}

		// null when the object has no RectTransform
		public RectTransform cachedRectTransform {
			get {
				if( m_CachedRectTransform == null ){
					m_CachedRectTransform = transform as RectTransform;
				}
				return m_CachedRectTransform;
			}
		}
	}
}
