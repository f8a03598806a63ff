// Stand-in for UniRx (Reactive Extensions for Unity): Observable.EveryUpdate on the engine's frame loop, the
// Where/Take operators, Subscribe, CompositeDisposable with AddTo, and ScheduledNotifier (a progress
// reporter that is observable). Built on System.IObservable/IObserver/IProgress/IDisposable.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class Observable
	{
		/// <summary>Emits once per frame, from the frame after the subscription on, a count starting at 0.</summary>
		public static IObservable<long> EveryUpdate()
		{
			return new AnonymousObservable<long>(observer =>
			{
				long count = 0;
				int from = Engine.frameCount;
				Action hook = null;
				var sub = new Subscription();
				hook = () =>
				{
					if (sub.IsDisposed || Engine.frameCount <= from) return;
					try { observer.OnNext(count++); }
					catch (Exception e) { sub.Dispose(); Debug.LogException(e); }
				};
				sub.Set(new ActionDisposable(() => Engine.frameHooks.Remove(hook)));
				Engine.frameHooks.Add(hook);
				return sub;
			});
		}

		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return new AnonymousObservable<T>(observer =>
			{
				var sub = new Subscription();
				sub.Set(source.Subscribe(new AnonymousObserver<T>(x =>
				{
					bool pass;
					try { pass = predicate(x); }
					catch (Exception e) { sub.Dispose(); observer.OnError(e); return; }
					if (pass) observer.OnNext(x);
				}, e => { sub.Dispose(); observer.OnError(e); }, () => { sub.Dispose(); observer.OnCompleted(); })));
				return sub;
			});
		}

		/// <summary>Passes the first count values on, then completes and lets go of the source.</summary>
		public static IObservable<T> Take<T>(this IObservable<T> source, int count)
		{
			return new AnonymousObservable<T>(observer =>
			{
				int left = count;
				var sub = new Subscription();
				if (left <= 0) { observer.OnCompleted(); return sub; }
				sub.Set(source.Subscribe(new AnonymousObserver<T>(x =>
				{
					if (left <= 0) return;
					if (--left == 0) sub.Dispose();
					observer.OnNext(x);
					if (left == 0) observer.OnCompleted();
				}, e => { sub.Dispose(); observer.OnError(e); }, () => { sub.Dispose(); observer.OnCompleted(); })));
				return sub;
			});
		}
	}

	public static class ObservableExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			// An error nobody handles goes to the log, as the engine logs an exception thrown in a callback.
			return source.Subscribe(new AnonymousObserver<T>(onNext, Debug.LogException, () => { }));
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
		{
			return source.Subscribe(new AnonymousObserver<T>(onNext, onError, () => { }));
		}
	}

	public static class DisposableExtensions
	{
		public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
		{
			container.Add(disposable);
			return disposable;
		}
	}

	/// <summary>A group of disposables disposed together; one added after the group is disposed is disposed at once.</summary>
	public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
	{
		readonly List<IDisposable> m_Items = new List<IDisposable>();
		bool m_Disposed;

		public CompositeDisposable() { }

		public void Dispose()
		{
			IDisposable[] items;
			lock (m_Items)
			{
				if (m_Disposed) return;
				m_Disposed = true;
				items = m_Items.ToArray();
				m_Items.Clear();
			}
			foreach (IDisposable d in items) d.Dispose();
		}

		void ICollection<IDisposable>.Add(IDisposable item)
		{
			if (item == null) throw new ArgumentNullException("item");
			lock (m_Items) if (!m_Disposed) { m_Items.Add(item); return; }
			item.Dispose();
		}

		bool ICollection<IDisposable>.Remove(IDisposable item)
		{
			bool removed;
			lock (m_Items) removed = m_Items.Remove(item);
			if (removed) item.Dispose();
			return removed;
		}

		void ICollection<IDisposable>.Clear()
		{
			IDisposable[] items;
			lock (m_Items) { items = m_Items.ToArray(); m_Items.Clear(); }
			foreach (IDisposable d in items) d.Dispose();
		}

		bool ICollection<IDisposable>.Contains(IDisposable item) { lock (m_Items) return m_Items.Contains(item); }
		void ICollection<IDisposable>.CopyTo(IDisposable[] array, int arrayIndex) { lock (m_Items) m_Items.CopyTo(array, arrayIndex); }
		int ICollection<IDisposable>.Count { get { lock (m_Items) return m_Items.Count; } }
		bool ICollection<IDisposable>.IsReadOnly { get { return false; } }
		IEnumerator<IDisposable> IEnumerable<IDisposable>.GetEnumerator() { lock (m_Items) return new List<IDisposable>(m_Items).GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return ((IEnumerable<IDisposable>)this).GetEnumerator(); }
	}

	/// <summary>A progress reporter whose reports are passed straight to its subscribers.</summary>
	public class ScheduledNotifier<T> : IObservable<T>, IProgress<T>
	{
		readonly List<IObserver<T>> m_Observers = new List<IObserver<T>>();

		public ScheduledNotifier() { }

		void IProgress<T>.Report(T value)
		{
			IObserver<T>[] now;
			lock (m_Observers) now = m_Observers.ToArray();
			foreach (IObserver<T> o in now) o.OnNext(value);
		}

		IDisposable IObservable<T>.Subscribe(IObserver<T> observer)
		{
			lock (m_Observers) m_Observers.Add(observer);
			return new ActionDisposable(() => { lock (m_Observers) m_Observers.Remove(observer); });
		}
	}

	sealed class AnonymousObservable<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> m_Subscribe;
		internal AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { m_Subscribe = subscribe; }
		public IDisposable Subscribe(IObserver<T> observer) { return m_Subscribe(observer); }
	}

	/// <summary>Calls the given actions; after an error or the end it passes nothing more on.</summary>
	sealed class AnonymousObserver<T> : IObserver<T>
	{
		readonly Action<T> m_OnNext;
		readonly Action<Exception> m_OnError;
		readonly Action m_OnCompleted;
		bool m_Stopped;

		internal AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
		{
			m_OnNext = onNext; m_OnError = onError; m_OnCompleted = onCompleted;
		}
		public void OnNext(T value) { if (!m_Stopped) m_OnNext(value); }
		public void OnError(Exception error) { if (m_Stopped) return; m_Stopped = true; m_OnError(error); }
		public void OnCompleted() { if (m_Stopped) return; m_Stopped = true; m_OnCompleted(); }
	}

	sealed class ActionDisposable : IDisposable
	{
		Action m_Action;
		internal ActionDisposable(Action action) { m_Action = action; }
		public void Dispose() { System.Threading.Interlocked.Exchange(ref m_Action, null)?.Invoke(); }
	}

	/// <summary>A subscription whose inner disposable may be set after it is disposed (it is then disposed at once).</summary>
	sealed class Subscription : IDisposable
	{
		IDisposable m_Inner;
		volatile bool m_Disposed;
		internal bool IsDisposed { get { return m_Disposed; } }

		internal void Set(IDisposable inner)
		{
			lock (this) if (!m_Disposed) { m_Inner = inner; return; }
			inner?.Dispose();
		}

		public void Dispose()
		{
			IDisposable inner;
			lock (this)
			{
				if (m_Disposed) return;
				m_Disposed = true;
				inner = m_Inner;
				m_Inner = null;
			}
			inner?.Dispose();
		}
	}
}
