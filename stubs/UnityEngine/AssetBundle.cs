// Stand-in for the Unity engine's AssetBundle (the Unity 4 API: Load, LoadAll, Unload). A bundle file here
// is UTF-8 text: the line "AssetBundle stand-in 1", then one asset a line, its fields separated by tabs:
//   GameObject <name> <child name>...   a prefab; a child named "face" gets a SpriteRenderer
//   Sprite <name> [<width> <height>]
//   Texture2D <name> <width> <height>
//   AudioClip <name> [<length in seconds>]
// AssetBundle.Builder writes such files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		internal const string Header = "AssetBundle stand-in 1";
		readonly List<Object> m_Assets = new List<Object>();
		bool m_Unloaded;

		AssetBundle() { }

		/// <summary>The asset of that name (case is not significant when no name matches exactly), or null.</summary>
		public Object Load(string name)
		{
			if (m_Unloaded) { Debug.LogError("AssetBundle " + this.name + " was unloaded; cannot load " + name); return null; }
			foreach (Object o in m_Assets) if (o.name == name) return o;
			foreach (Object o in m_Assets) if (string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase)) return o;
			return null;
		}

		public Object[] LoadAll() { return m_Unloaded ? new Object[0] : m_Assets.ToArray(); }

		/// <summary>Releases the bundle; with true the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (m_Unloaded) return;
			m_Unloaded = true;
			if (unloadAllLoadedObjects)
				foreach (Object o in m_Assets)
					if (o is GameObject) DestroyImmediate(o);
					else o.m_Destroyed = true;
			m_Destroyed = true;
		}

		/// <summary>Reads a bundle file; null when the bytes are not one.</summary>
		internal static AssetBundle Read(byte[] bytes, string name)
		{
			string[] lines = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF').Replace("\r", "").Split('\n');
			if (lines[0] != Header) return null;
			var bundle = new AssetBundle();
			bundle.name = name;
			var prefabs = new List<string[]>();
			try
			{
				for (int i = 1; i < lines.Length; i++)
				{
					if (lines[i].Trim().Length == 0) continue;
					string[] f = lines[i].Split('\t');
					Object asset;
					switch (f[0])
					{
					case "GameObject": asset = new GameObject(f[1], false, false); prefabs.Add(f); break;
					case "Sprite":
						asset = new Sprite { m_Rect = new Rect(0, 0, f.Length > 3 ? Num(f[2]) : 64, f.Length > 3 ? Num(f[3]) : 64) };
						break;
					case "Texture2D": asset = new Texture2D { m_Width = (int)Num(f[2]), m_Height = (int)Num(f[3]) }; break;
					case "AudioClip": asset = new AudioClip { m_Length = f.Length > 2 ? Num(f[2]) : 1f }; break;
					default: throw new FormatException("unknown asset kind " + f[0]);
					}
					asset.name = f[1];
					bundle.m_Assets.Add(asset);
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Debug.LogError("AssetBundle " + name + ": " + e.Message);
				return null;
			}
			Sprite face = (Sprite)bundle.m_Assets.Find(o => o is Sprite);
			foreach (string[] f in prefabs)
			{
				var root = (GameObject)bundle.Load(f[1]);
				for (int c = 2; c < f.Length; c++)
				{
					var child = new GameObject(f[c], false, false);
					child.transform.AttachTo(root.transform);
					if (f[c] == "face") child.AddComponent<SpriteRenderer>().sprite = face;
				}
			}
			return bundle;
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Writes bundle files: new AssetBundle.Builder().Prefab("Alice", "face").Sprite("face_smile").Write(path).</summary>
		internal sealed class Builder
		{
			readonly StringBuilder m_Text = new StringBuilder(Header + "\n");

			internal Builder Prefab(string name, params string[] children) { return Line("GameObject", name, string.Join("\t", children)); }
			internal Builder Sprite(string name, int width = 64, int height = 64) { return Line("Sprite", name, width + "\t" + height); }
			internal Builder Texture(string name, int width, int height) { return Line("Texture2D", name, width + "\t" + height); }
			internal Builder Clip(string name, float length = 1f) { return Line("AudioClip", name, length.ToString(CultureInfo.InvariantCulture)); }

			Builder Line(string kind, string name, string rest)
			{
				m_Text.Append(kind).Append('\t').Append(name);
				if (rest.Length > 0) m_Text.Append('\t').Append(rest);
				m_Text.Append('\n');
				return this;
			}

			internal byte[] ToBytes() { return Encoding.UTF8.GetBytes(m_Text.ToString()); }

			internal void Write(string path)
			{
				string dir = Path.GetDirectoryName(Path.GetFullPath(path));
				Directory.CreateDirectory(dir);
				File.WriteAllBytes(path, ToBytes());
			}
		}
	}
}
