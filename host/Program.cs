using System;
using System.IO;

namespace Host
{
	/// <summary>
	/// The start: does the engine's part (scenes, frames, input) for the game's scripts. Commands come one a
	/// line on standard input; "help" lists them.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = "data";
			for (int i = 0; i + 1 < args.Length; i++)
				if (args[i] == "--data") data = args[i + 1];
			Console.OutputEncoding = System.Text.Encoding.UTF8;
			var session = new Session(Path.GetFullPath(data));
			Console.WriteLine("started; save data in " + Path.GetFullPath(data) + " (type help for the commands)");
			string line;
			while (!session.Quit && (line = Console.ReadLine()) != null)
				Console.Write(session.Run(line));
			return 0;
		}
	}
}
