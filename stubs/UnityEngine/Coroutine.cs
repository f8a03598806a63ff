// Stand-in for the Unity engine's coroutines: what a coroutine may yield (null or any value: the next frame;
// WaitForSeconds: scaled time; a Coroutine: its end; an AsyncOperation or WWW: until done; an enumerator:
// run nested).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>Something a coroutine waits on until it is done.</summary>
	internal interface IWaitable { bool IsDone { get; } }

	public class AsyncOperation : YieldInstruction, IWaitable
	{
		internal volatile bool m_Done;
		public bool isDone { get { return m_Done; } }
		bool IWaitable.IsDone { get { return m_Done; } }
	}

	public sealed class Coroutine : YieldInstruction, IWaitable
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string name;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		float resumeAt;
		IWaitable waitOn;
		int startFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			this.owner = owner; root = routine; this.name = name;
			stack.Push(routine);
		}

		bool IWaitable.IsDone { get { return done; } }

		internal void Stop() { done = true; stack.Clear(); }

		internal bool Ready()
		{
			if (Object.IsNull(owner)) { Stop(); return false; }
			if (waitOn != null) return waitOn.IsDone;
			if (Engine.frameCount <= startFrame) return false;
			return Engine.time >= resumeAt;
		}

		/// <summary>Runs the coroutine up to its next yield.</summary>
		internal void Advance()
		{
			waitOn = null;
			resumeAt = 0;
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				startFrame = Engine.frameCount;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) resumeAt = Engine.time + ((WaitForSeconds)y).m_Seconds;
				else if (y is IWaitable) waitOn = (IWaitable)y;
				return;
			}
			done = true;
		}
	}
}
