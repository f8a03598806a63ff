// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy, local and world position,
// rotation (degrees, the engine's Z-X-Y Euler order) and scale, SetParent keeping the world placement.
// A RectTransform's anchoredPosition is its local x/y (anchors and pivot at the centre); a root Canvas's size is
// its own (driven), not a script's.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = new Quaternion(0, 0, 0, 1);
		internal Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

		internal N.Matrix4x4 LocalMatrix
		{
			get
			{
				return N.Matrix4x4.CreateScale(m_LocalScale.N) * N.Matrix4x4.CreateFromQuaternion(m_LocalRotation.N)
					* N.Matrix4x4.CreateTranslation(m_LocalPosition.N);
			}
		}
		internal N.Matrix4x4 WorldMatrix { get { return m_Parent == null ? LocalMatrix : LocalMatrix * m_Parent.WorldMatrix; } }
		N.Matrix4x4 ParentWorld { get { return m_Parent == null ? N.Matrix4x4.Identity : m_Parent.WorldMatrix; } }
		internal N.Quaternion WorldRotation { get { return m_Parent == null ? m_LocalRotation.N : m_Parent.WorldRotation * m_LocalRotation.N; } }

		public Vector3 position
		{
			get { return Vector3.From(WorldMatrix.Translation); }
			set
			{
				N.Matrix4x4 inv;
				N.Matrix4x4.Invert(ParentWorld, out inv);
				m_LocalPosition = Vector3.From(N.Vector3.Transform(value.N, inv));
			}
		}

		public Quaternion rotation
		{
			set { m_LocalRotation = Quaternion.From(N.Quaternion.Normalize(N.Quaternion.Inverse(ParentRotation) * value.N)); }
		}
		N.Quaternion ParentRotation { get { return m_Parent == null ? N.Quaternion.Identity : m_Parent.WorldRotation; } }

		public Vector3 eulerAngles
		{
			get { return Quaternion.ToEuler(WorldRotation); }
			set { m_LocalRotation = Quaternion.From(N.Quaternion.Normalize(N.Quaternion.Inverse(ParentRotation) * Quaternion.FromEuler(value))); }
		}

		public void Rotate(Vector3 eulers)
		{
			m_LocalRotation = Quaternion.From(N.Quaternion.Normalize(m_LocalRotation.N * Quaternion.FromEuler(eulers)));
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null) return;
			List<Transform> list = m_Parent.m_Children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		/// <summary>Finds a child by name, or by a path of names separated by '/', inactive children included.</summary>
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_Children)
					if (c.gameObject.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		/// <summary>Moves this transform under another, keeping its place, rotation and scale in the world.</summary>
		public void SetParent(Transform parent)
		{
			if (parent == m_Parent) return;
			N.Matrix4x4 world = WorldMatrix;
			N.Quaternion worldRotation = WorldRotation;
			bool wasActive = gameObject.activeInHierarchy;
			AttachTo(parent);
			N.Matrix4x4 inv, local;
			bool invertible = N.Matrix4x4.Invert(ParentWorld, out inv);
			local = world * inv;
			N.Vector3 s, t;
			N.Quaternion r;
			if (!invertible)
			{
				// Under a parent scaled to nothing the engine keeps the rotation, and its safe division by the
				// zero scale gives zero for the place and the scale.
				m_LocalRotation = Quaternion.From(N.Quaternion.Normalize(N.Quaternion.Inverse(ParentRotation) * worldRotation));
				m_LocalPosition = Vector3.zero;
				m_LocalScale = Vector3.zero;
			}
			else if (N.Matrix4x4.Decompose(local, out s, out r, out t))
			{
				m_LocalScale = Vector3.From(s);
				m_LocalRotation = Quaternion.From(r);
				m_LocalPosition = Vector3.From(t);
			}
			else m_LocalPosition = Vector3.From(local.Translation);
			bool nowActive = gameObject.activeInHierarchy;
			if (!wasActive && nowActive) gameObject.OnHierarchyActivated();
			else if (wasActive && !nowActive) gameObject.OnHierarchyDeactivated();
		}

		internal void AttachTo(Transform parent)
		{
			GameObject go = gameObject;
			bool scene = go.inScene || (parent != null && parent.gameObject.inScene);
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			else Engine.Unregister(go);
			m_Parent = parent;
			if (parent != null) parent.m_Children.Add(this);
			else if (scene) Engine.Register(go);
		}

		internal void BecomeRect()
		{
			var r = new RectTransform();
			r.m_GameObject = m_GameObject;
			r.m_LocalPosition = m_LocalPosition;
			r.m_LocalRotation = m_LocalRotation;
			r.m_LocalScale = m_LocalScale;
			r.m_Parent = m_Parent;
			r.m_Children = m_Children;
			foreach (Transform c in m_Children) c.m_Parent = r;
			if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = r;
			m_GameObject.m_Components[m_GameObject.m_Components.IndexOf(this)] = r;
			m_GameObject.SetTransform(r);
			m_Destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_SizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { if (!DrivenByCanvas) m_SizeDelta = value; } }

		/// <summary>A root Canvas in the running scene sets its own rect (the screen), as the engine does: a
		/// script's write to its size is lost.</summary>
		bool DrivenByCanvas
		{
			get
			{
				if (!gameObject.inScene || gameObject.GetComponent(typeof(Canvas)) == null) return false;
				for (Transform t = m_Parent; t != null; t = t.m_Parent)
					if (t.gameObject.GetComponent(typeof(Canvas)) != null) return false;
				return true;
			}
		}
	}
}
