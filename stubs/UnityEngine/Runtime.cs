// Stand-in for the Unity engine's static services: Time (the virtual clock), Application (scene loading
// through the start, the persistent data folder, OpenURL recorded), Screen (640x1136 until SetResolution),
// Debug (kept in a log the start can show), Input (keys the start delivers), Resources (blank placeholders
// named by their path), SystemInfo.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get { return Engine.time; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public sealed class Application
	{
		internal static string m_PersistentDataPath = System.IO.Path.GetTempPath();
		internal static readonly List<string> openedURLs = new List<string>();
		internal static NetworkReachability m_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		internal static int m_TargetFrameRate = -1;

		public static string persistentDataPath { get { return m_PersistentDataPath; } }
		public static NetworkReachability internetReachability { get { return m_Reachability; } }
		public static int targetFrameRate { get { return m_TargetFrameRate; } set { m_TargetFrameRate = value; } }
		public static void OpenURL(string url) { openedURLs.Add(url); }

		public static void LoadLevel(int index) { Engine.LoadLevel(index); }

		/// <summary>Builds the named scene on the next frame; its objects wake when it is done.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			var op = new AsyncOperation();
			Engine.Delay(0f, () => { Engine.SceneBuilder?.Invoke(levelName); op.m_Done = true; });
			return op;
		}
	}

	public sealed class Screen
	{
		internal static int m_Width = 640, m_Height = 1136;
		internal static bool m_FullScreen;
		internal static int m_RefreshRate;
		public static int width { get { return m_Width; } }
		public static int height { get { return m_Height; } }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			m_Width = width; m_Height = height; m_FullScreen = fullscreen; m_RefreshRate = preferredRefreshRate;
		}
	}

	public class Debug
	{
		static void Write(string kind, object message)
		{
			string line = kind + message;
			lock (Engine.log)
			{
				Engine.log.Add(line);
				if (Engine.log.Count > 2000) Engine.log.RemoveRange(0, 1000);
				Engine.LogWriter?.WriteLine(line);
			}
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		internal static void LogException(Exception e) { Write("Exception: ", e); }
	}

	public enum KeyCode { None = 0, A = 97, S = 115 }

	public class Input
	{
		public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
	}

	public sealed class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public sealed class Resources
	{
		/// <summary>A blank placeholder of the asked type, named by its path (the game ships no art).</summary>
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		internal static Func<string, Type, Object> Provider;

		static Object Load(string path, Type type)
		{
			Object o = Provider?.Invoke(path, type);
			if (o != null) return o;
			if (type == typeof(GameObject))
			{
				return new GameObject(System.IO.Path.GetFileName(path), true, false);
			}
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path;
			return asset;
		}
	}
}
