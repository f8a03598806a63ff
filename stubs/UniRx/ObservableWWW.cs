// Stand-in for UniRx's ObservableWWW: a WWW request as an observable. The request starts on subscription;
// its progress, result and error are delivered on the engine's frame loop (the main thread).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class ObservableWWW
	{
		public static IObservable<WWW> PostWWW(string url, byte[] postData, Hashtable headers, IProgress<float> progress = null)
		{
			return Fetch(() => new WWW(url, postData, headers), progress, www => www);
		}

		public static IObservable<byte[]> GetAndGetBytes(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
		{
			return Fetch(() => new WWW(url, null, headers), progress, www => www.bytes);
		}

		static IObservable<T> Fetch<T>(Func<WWW> start, IProgress<float> progress, Func<WWW, T> result)
		{
			return new AnonymousObservable<T>(observer =>
			{
				WWW www = start();
				var sub = new Subscription();
				float reported = -1f;
				Action hook = null;
				hook = () =>
				{
					if (sub.IsDisposed) return;
					bool done = www.isDone;
					float p = www.progress;
					try
					{
						if (progress != null && p != reported) { reported = p; progress.Report(p); }
						if (!done) return;
						sub.Dispose();
						if (www.error != null) observer.OnError(new WWWErrorException(www));
						else { observer.OnNext(result(www)); observer.OnCompleted(); }
					}
					catch (Exception e) { sub.Dispose(); Debug.LogException(e); }
				};
				sub.Set(new ActionDisposable(() =>
				{
					Engine.frameHooks.Remove(hook);
					// Letting go before the answer came cancels the request.
					if (!www.isDone) www.Dispose();
				}));
				Engine.frameHooks.Add(hook);
				return sub;
			});
		}
	}

	/// <summary>The error of a request that failed (HTTP status 400 or more, or no answer); the message is WWW.error.</summary>
	internal sealed class WWWErrorException : Exception
	{
		internal readonly WWW WWW;
		internal WWWErrorException(WWW www) : base(www.error) { WWW = www; }
	}
}
