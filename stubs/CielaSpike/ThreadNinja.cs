// Stand-in for Thread Ninja (CielaSpike): a coroutine that runs in part on a worker thread. It starts on the
// worker; yielding Ninja.JumpToUnity moves it onto the engine's frame loop, Ninja.JumpBack back onto a
// worker. On the worker other yielded values are skipped; on the frame loop they go to the engine as any
// coroutine's do. The task's State (CielaSpike.TaskState, declared in src) tells how it stands.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

// Code written for Thread Ninja busy-waits on the worker for a plain (not volatile) flag that the frame loop
// clears (SceneBase.StackIn_Action: do {} while (loop);). Unity's runtime reads the flag afresh on every
// turn; an optimizing JIT reads it once and spins for ever. The scripts are therefore compiled without
// JIT optimization, in every build configuration.
[assembly: System.Diagnostics.Debuggable(System.Diagnostics.DebuggableAttribute.DebuggingModes.Default | System.Diagnostics.DebuggableAttribute.DebuggingModes.DisableOptimizations)]

namespace CielaSpike
{
	public static class Ninja
	{
		public static readonly object JumpBack = new object();
		public static readonly object JumpToUnity = new object();
	}

	public class Task : IEnumerator
	{
		enum Mode { Init, Background, Foreground, Finished }

		/// <summary>How long, in real time, a frame waits for a worker stretch to reach its next jump or its end:
		/// the first frame after the stretch began waits up to GraceMilliseconds, so that a short stretch ends by
		/// the next frame however the threads are scheduled; each later frame waits up to FrameMilliseconds (a
		/// real frame's time), so that game time passes about as fast as real time while a worker runs.</summary>
		internal static int GraceMilliseconds = 100, FrameMilliseconds = 17;

		readonly IEnumerator m_Routine;
		readonly object m_Lock = new object();
		volatile TaskState m_State = TaskState.Init;
		Mode m_Mode = Mode.Init;
		bool m_Waited;
		object m_Current;

		internal Task(IEnumerator routine) { m_Routine = routine; }

		public TaskState State { get { return m_State; } }

		object IEnumerator.Current { get { return m_Current; } }
		void IEnumerator.Reset() { throw new NotSupportedException(); }

		/// <summary>Called by the engine's coroutine on the frame loop.</summary>
		bool IEnumerator.MoveNext()
		{
			m_Current = null;
			lock (m_Lock)
			{
				if (m_Mode == Mode.Init)
				{
					m_State = TaskState.Running;
					StartWorker();
					return true;
				}
				if (m_Mode == Mode.Background)
				{
					Monitor.Wait(m_Lock, Math.Max(0, m_Waited ? FrameMilliseconds : GraceMilliseconds));
					m_Waited = true;
					if (m_Mode == Mode.Background) return true;
				}
				if (m_Mode == Mode.Finished) return false;
			}
			while (true)
			{
				bool more;
				try { more = m_Routine.MoveNext(); }
				catch (Exception e) { Fail(e); return false; }
				if (!more) { Finish(TaskState.Done); return false; }
				object y = m_Routine.Current;
				if (y == Ninja.JumpToUnity) continue;
				if (y == Ninja.JumpBack) { lock (m_Lock) StartWorker(); return true; }
				m_Current = y;
				return true;
			}
		}

		void StartWorker()
		{
			m_Mode = Mode.Background;
			m_Waited = false;
			new Thread(RunWorker) { IsBackground = true, Name = "Thread Ninja" }.Start();
		}

		void RunWorker()
		{
			while (true)
			{
				bool more;
				try { more = m_Routine.MoveNext(); }
				catch (Exception e) { Fail(e); return; }
				if (!more) { Finish(TaskState.Done); return; }
				if (m_Routine.Current == Ninja.JumpToUnity)
				{
					lock (m_Lock) { m_Mode = Mode.Foreground; Monitor.PulseAll(m_Lock); }
					return;
				}
			}
		}

		void Fail(Exception e)
		{
			Debug.LogError(e);
			Finish(TaskState.Error);
		}

		void Finish(TaskState state)
		{
			lock (m_Lock)
			{
				m_State = state;
				m_Mode = Mode.Finished;
				Monitor.PulseAll(m_Lock);
			}
		}
	}

	public static class ThreadNinjaMonoBehaviourExtensions
	{
		/// <summary>Starts the routine as a task; the engine's coroutine that drives it is returned.</summary>
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine, out Task task)
		{
			task = new Task(routine);
			return behaviour.StartCoroutine(task);
		}

		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
		{
			Task task;
			return behaviour.StartCoroutineAsync(routine, out task);
		}
	}
}
