using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
	/// <summary>
	/// One run of the game: the first scene built, the frame loop, and the user's commands, one a line.
	/// </summary>
	public sealed class Session
	{
		internal const string Help =
@"Commands, one a line:
  wait SECONDS            let the game run (game time)
  frames N                run N frames
  screen [PATH]           print what is on the screen (the active objects, their texts and images)
  tap PATH                touch and release the object at PATH (a path from a scene root, or a name;
                          NAME#N is the Nth object of that name under its parent)
  tapat X Y               touch and release the screen point (pixels, origin bottom left)
  drag PATH DX DY         touch the object, move by (DX, DY) pixels, release
  dragto PATH PATH2       touch the first object, move onto the second, release
  type PATH TEXT          touch the input field at PATH and type TEXT into it
  key A|S                 press and release a key
  background / foreground send the app to the background and back
  video finish|fail       finish or break off the ad service's video
  earn N                  complete an offer in the ad service's wall, earning N
  offers close            close the ad service's offer wall
  log [N]                 the game's last N log lines
  quit                    quit the app
";

		public bool Quit { get; private set; }

		public Session(string dataPath)
		{
			// Reset comes first, so nothing from an earlier session is left in the engine.
			Engine.Reset();
			System.IO.Directory.CreateDirectory(dataPath);
			Application.m_PersistentDataPath = dataPath;
			Application.openedURLs.Clear();
			TapjoyUnity.Tapjoy.Launch();
			Screen.SetResolution(640, 1136, false, 0);
			// The names and the builder are set before the first build, so later scene loads go
			// through Scenes.Build.
			Engine.SceneNames = Scenes.Names;
			Engine.SceneBuilder = Scenes.Build;
			Scenes.Build(Scenes.Names[0]);
		}

		/// <summary>Runs one command and returns what it printed.</summary>
		public string Run(string line)
		{
			// Runs of spaces count as one. A blank line, or one starting with #, does nothing.
			string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#")) return "";
			try
			{
				switch (a[0].ToLowerInvariant())
				{
				case "help": return Help;
				case "wait": Engine.Run(F(a[1])); return "";
				// A count of zero or less runs no frame.
				case "frames": for (int i = int.Parse(a[1]); i > 0; i--) Engine.Step(); return "";
				case "screen": return ScreenText.Print(a.Length > 1 ? Find(a[1]) : null);
				case "tap": return Tap(Point(Find(a[1])));
				case "tapat": return Tap(new Vector2(F(a[1]), F(a[2])));
				case "drag":
					{
						Vector2 from = Point(Find(a[1]));
						return Drag(from, from + new Vector2(F(a[2]), F(a[3])));
					}
				case "dragto": return Drag(Point(Find(a[1])), Point(Find(a[2])));
				case "type":
					{
						GameObject go = Find(a[1]);
						var field = go.GetComponent<UnityEngine.UI.InputField>();
						// The keyboard opens only for a field a touch reaches.
						if (PointerInput.Raycast(Point(go)) != go) return "(the touch does not reach the input field)\n";
						// The third split part holds the rest of the line, so TEXT keeps its inner
						// spaces: "type Code/InputField ab cd" types "ab cd". With no TEXT, the
						// field is emptied.
						field.text = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries).Skip(2).FirstOrDefault() ?? "";
						Engine.Step();
						return "";
					}
				case "key":
					// The name is upper-cased before parsing, so "a" gives KeyCode.A. An unknown
					// name throws ArgumentException, which is reported as a message.
					Engine.keysUp.Add((KeyCode)Enum.Parse(typeof(KeyCode), a[1].ToUpperInvariant()));
					Engine.Step();
					return "";
				case "background": Broadcast("OnApplicationPause", true); Broadcast("OnApplicationFocus", false); Engine.Step(); return "";
				case "foreground": Broadcast("OnApplicationPause", false); Broadcast("OnApplicationFocus", true); Engine.Step(); return "";
				case "video": TapjoyUnity.Tapjoy.FinishVideo(a[1] == "finish"); Engine.Step(); return "";
				case "earn": TapjoyUnity.Tapjoy.EarnCurrency(int.Parse(a[1])); Engine.Step(); return "";
				case "offers": TapjoyUnity.Tapjoy.CloseOffers(); Engine.Step(); return "";
				case "log":
					{
						int n = a.Length > 1 ? int.Parse(a[1]) : 20;
						// This returns the last n lines, or all of them when there are fewer.
						lock (Engine.log) return string.Join("\n", Engine.log.Skip(Math.Max(0, Engine.log.Count - n))) + "\n";
					}
				case "quit":
					Broadcast("OnApplicationQuit");
					Quit = true;
					return "";
				default: return "unknown command: " + a[0] + " (help lists them)\n";
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
			{
				// Only the listed exceptions become a one-line message: a missing argument, a bad
				// number, or a failed lookup. Any other exception, such as OverflowException from
				// an over-large int, leaves Run.
				return a[0] + ": " + e.Message + "\n";
			}
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>An active object by its path from a scene root (or any part of it from the end), or by name.</summary>
		internal static GameObject Find(string path)
		{
			// Parts match from the end upwards, so a trailing piece of a path or a bare name is
			// enough. The first match in SceneObjects order wins.
			string[] parts = path.Split('/');
			foreach (GameObject go in Engine.SceneObjects(true))
			{
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
					if (t == null || !Named(t, parts[i])) { match = false; break; }
				if (match) return go;
			}
			throw new ArgumentException("nothing active at " + path);
		}

		/// <summary>Whether the object is called so; "NAME#N" is the Nth child of that name under its parent.</summary>
		static bool Named(Transform t, string part)
		{
			// N counts from 1 among same-named siblings, and a root matches only #1. If the text
			// after # is not a number, the whole part is a plain name.
			int hash = part.LastIndexOf('#'), n;
			if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out n)) return t.gameObject.name == part;
			string name = part.Substring(0, hash);
			if (t.gameObject.name != name) return false;
			if (t.parent == null) return n == 1;
			foreach (Transform s in t.parent.m_Children)
				if (s.gameObject.name == name && --n == 0) return s == t;
			return false;
		}

		static Vector2 Point(GameObject go)
		{
			Vector2? p = PointerInput.ScreenPointOf(go);
			if (p == null) throw new ArgumentException(go.name + " is not on a canvas");
			var rect = go.transform as RectTransform;
			if (Reaches(go, p.Value) || rect == null) return p.Value;
			// Covered at its centre (a card in a fanned hand): the nearest point of its rect that a touch reaches.
			float r = Math.Max(Math.Abs(rect.sizeDelta.x), Math.Abs(rect.sizeDelta.y));
			var points = new List<Vector2>();
			for (float x = -r; x <= r; x += 4)
				for (float y = -r; y <= r; y += 4) points.Add(new Vector2(x, y));
			foreach (Vector2 d in points.OrderBy(d => d.magnitude))
			{
				Vector2 local;
				if (PointerInput.ScreenToLocal(go.transform, p.Value + d, out local) && Math.Abs(local.x) <= Math.Abs(rect.sizeDelta.x) * 0.5f
					&& Math.Abs(local.y) <= Math.Abs(rect.sizeDelta.y) * 0.5f && Reaches(go, p.Value + d)) return p.Value + d;
			}
			// If no point is reachable, the centre is used, and the touch lands on whatever covers
			// it.
			return p.Value;
		}

		/// <summary>Whether a touch at the screen point lands on the object or on something inside it.</summary>
		static bool Reaches(GameObject go, Vector2 at)
		{
			GameObject hit = PointerInput.Raycast(at);
			for (Transform t = hit != null ? hit.transform : null; t != null; t = t.parent)
				if (t.gameObject == go) return true;
			return false;
		}

		static string Tap(Vector2 at)
		{
			// The raycast runs before the tap, so the message tells what was under the point when
			// it was touched.
			GameObject hit = PointerInput.Raycast(at);
			PointerInput.Tap(at);
			Engine.Step();
			return hit == null ? "(the touch hit nothing)\n" : "";
		}

		static string Drag(Vector2 from, Vector2 to)
		{
			PointerInput.Drag(from, to, 8);
			Engine.Step();
			return "";
		}

		/// <summary>Sends an application message to every active object, as the engine does.</summary>
		static void Broadcast(string message, params object[] args)
		{
			// The loop walks a copy of each component list, so a handler that adds or removes a
			// component does not break it. Disabled and destroyed components are skipped.
			foreach (GameObject go in Engine.SceneObjects(true))
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.m_Destroyed) Engine.Call(c, message, args);
		}
	}
}
