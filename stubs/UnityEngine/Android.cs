// Stand-in for the Unity engine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable)
// and the device behind it: every call is kept in a log; the current activity, the UnityPlayer class, the
// navigation-bar plug-in (immersive mode, app pinning, the SDK level) and the local-notification plug-in
// (scheduled notices by id) answer as the device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string m_ClassName;

		internal AndroidJavaObject(string className) { m_ClassName = className; }

		public void Call(string methodName, params object[] args) { AndroidDevice.Invoke(m_ClassName, methodName, args); }
		public void CallStatic(string methodName, params object[] args) { AndroidDevice.Invoke(m_ClassName, methodName, args); }

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			object r = AndroidDevice.Invoke(m_ClassName, methodName, args);
			// A method giving an object gives a new object of this class (a factory such as "instance").
			if (r == null && typeof(ReturnType) == typeof(AndroidJavaObject)) r = new AndroidJavaObject(m_ClassName);
			return r is ReturnType ? (ReturnType)r : default(ReturnType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			object r = AndroidDevice.Invoke(m_ClassName, fieldName, new object[0]);
			return r is FieldType ? (FieldType)r : default(FieldType);
		}

		public void Dispose() { }
		public override string ToString() { return m_ClassName; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>The device: what was called, the scheduled notices, the screen modes.</summary>
	internal static class AndroidDevice
	{
		internal sealed class CallRecord
		{
			internal string className, method;
			internal object[] args;
			public override string ToString() { return className + "." + method + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")"; }
		}

		internal sealed class Notice
		{
			internal string id, ticker, title, text, icon, largeIcon, package;
			internal int seconds;
			/// <summary>When it was scheduled, in game time.</summary>
			internal float scheduledAt;
		}

		internal static readonly List<CallRecord> calls = new List<CallRecord>();
		internal static readonly List<Notice> notices = new List<Notice>();
		internal static bool immersive, pinned;
		internal static int sdkLevel = 23;
		internal static readonly AndroidJavaObject activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");

		internal static void Reset()
		{
			lock (calls) { calls.Clear(); notices.Clear(); immersive = pinned = false; sdkLevel = 23; }
		}

		internal static object Invoke(string className, string method, object[] args)
		{
			args = args ?? new object[0];
			lock (calls) calls.Add(new CallRecord { className = className, method = method, args = args });
			switch (method)
			{
			case "currentActivity": return activity;
			case "GetBuildVersion": return sdkLevel;
			case "EnableImmersiveMode": immersive = true; return null;
			case "DisableImmersiveMode": immersive = false; return null;
			case "EnableAppPin": pinned = true; return null;
			case "DisableAppPin": pinned = false; return null;
			case "SetLocalNotification":
				lock (calls)
				{
					var n = new Notice
					{
						seconds = Convert.ToInt32(args[1]), id = (string)args[2], ticker = (string)args[3], title = (string)args[4],
						text = (string)args[5], icon = (string)args[6], largeIcon = (string)args[7], package = (string)args[8],
						scheduledAt = Engine.time,
					};
					notices.RemoveAll(x => x.id == n.id);
					notices.Add(n);
				}
				return null;
			case "CancelLocalNotification":
				lock (calls) notices.RemoveAll(x => x.id == (string)args[1]);
				return null;
			}
			// runOnUiThread and the like: a runnable passed in is run.
			foreach (object a in args)
				if (a is AndroidJavaRunnable) ((AndroidJavaRunnable)a)();
			return null;
		}
	}
}
