using System;
using System.IO;
using Host;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A run of the game through the start's scene building and frame loop, with its own save folder.</summary>
	internal sealed class Play
	{
		internal readonly string Data = Path.Combine(Path.GetTempPath(), "daifugo-test-" + Guid.NewGuid().ToString("N"));
		internal readonly Session Session;

		internal Play(Action<string> prepare = null)
		{
			Directory.CreateDirectory(Data);
			prepare?.Invoke(Data);
			Session = new Session(Data);
		}

		internal string Run(string commands)
		{
			string output = "";
			foreach (string line in commands.Split('\n')) output += Session.Run(line);
			return output;
		}

		internal string Screen() { return Session.Run("screen"); }

		internal static GameObject Find(string path) { return Session.Find(path); }
	}
}
