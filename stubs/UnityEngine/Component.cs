// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the engine's messages (Awake once
// when first active, Start before the first Update, Update, OnDestroy) called by name as the engine does,
// and coroutines started by enumerator or by method name.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_Started;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_GameObject.SendMessage(methodName, value, options);
		}

		internal void Wake()
		{
			if (m_Awoken || m_Destroyed) return;
			m_Awoken = true;
			Engine.Call(this, "Awake");
			if (!m_Destroyed) Engine.QueueStart(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
	}
}
