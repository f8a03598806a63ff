// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent. An event holds the listeners added at run
// time (not copied by Instantiate) and the persistent ones the inspector would wire: a target object and the
// name of a method without arguments, kept in serialized data so that a copy calls the copy of its target.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		/// <summary>A listener set in the inspector: a method without arguments, called by name on the target.</summary>
		[Serializable]
		internal sealed class PersistentCall
		{
			public Object target;
			public string methodName;
		}

		// Not private: Instantiate copies the fields a derived event type (Button.ButtonClickedEvent) can see.
		internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		// Readonly, so a copy made by Instantiate starts with none, as the engine's copies do.
		[NonSerialized] internal readonly List<UnityAction> m_Calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			if (call != null) m_Calls.Add(call);
		}

		/// <summary>Wires a method of the target as the inspector does: it survives Instantiate.</summary>
		internal void AddPersistentListener(Object target, string methodName)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		internal int listenerCount { get { return m_PersistentCalls.Count + m_Calls.Count; } }

		/// <summary>Calls the persistent listeners, then the run-time ones, in the order they were added.</summary>
		internal void Invoke()
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (Object.IsNull(call.target) || string.IsNullOrEmpty(call.methodName)) continue;
				MethodInfo m = Engine.FindMethod(call.target.GetType(), call.methodName, null);
				if (m == null || m.GetParameters().Length != 0)
				{
					Debug.LogError("UnityEvent: " + call.target.GetType().Name + " has no method " + call.methodName + "()");
					continue;
				}
				try { m.Invoke(call.target, null); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			foreach (UnityAction call in m_Calls.ToArray()) call();
		}
	}
}
