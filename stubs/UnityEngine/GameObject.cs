// Stand-in for the Unity engine's GameObject: components, activation (Awake on first activation in the scene,
// coroutines stopped on deactivation), lookup by name, path and tag, SendMessage. An object whose root is not
// registered in the scene is an asset (a prefab): it wakes only in its copies.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_DontDestroy;
		[NonSerialized] internal bool m_Registered;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, true) { }

		internal GameObject(string name, bool rect, bool inScene)
		{
			this.name = name;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene) Engine.Register(this);
		}

		/// <summary>
		/// Any string can be set as the tag in this stub, and the tag searches will then match it.
		/// Unity throws when the tag is not defined in its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		internal bool inScene { get { return transform.root.gameObject.m_Registered && !m_Destroyed; } }
		internal bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_Parent)
					if (!t.gameObject.m_ActiveSelf) return false;
				return inScene;
			}
		}

		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) OnHierarchyActivated();
			else if (was && !now) OnHierarchyDeactivated();
		}

		internal void SetTransform(Transform t) { m_Transform = t; }

		/// <summary>Wakes every component of this subtree that is now active and has not woken yet.</summary>
		internal void OnHierarchyActivated()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in m_Components.ToArray())
			{
				if (!activeInHierarchy) return;
				c.Wake();
			}
			foreach (Transform child in transform.m_Children.ToArray())
				if (!child.m_Destroyed) child.gameObject.OnHierarchyActivated();
		}

		internal void OnHierarchyDeactivated()
		{
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour) Engine.StopCoroutines((MonoBehaviour)c, null);
			foreach (Transform child in transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf) child.gameObject.OnHierarchyDeactivated();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (m_Transform is RectTransform) return m_Transform;
				m_Transform.BecomeRect();
				return m_Transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (activeInHierarchy) c.Wake();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)FindInChildren(this, typeof(T)); }

		static Component FindInChildren(GameObject go, Type type)
		{
			if (!go.activeInHierarchy && go.inScene) return null;
			Component c = go.GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in go.transform.m_Children)
			{
				c = FindInChildren(child.gameObject, type);
				if (c != null) return c;
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Engine.Roots())
				{
					if (root.name != parts[0] || !root.activeInHierarchy) continue;
					Transform t = root.transform.FindChild(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.SceneObjects(true))
				if (go.name == name) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects(true))
				if (go.tag == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects(true))
				if (go.tag == tag) list.Add(go);
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t.m_Parent)
				any |= Send(t.gameObject, methodName, value);
			if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static bool Send(GameObject go, string methodName, object value)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value);
				if (m == null) continue;
				any = true;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			return any;
		}
	}
}
