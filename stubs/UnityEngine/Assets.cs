// Stand-in for the Unity engine's assets and device-facing components: Sprite, Texture2D, AudioClip (blank
// placeholders), Camera, Canvas, SpriteRenderer, AudioSource (keeps what it played), ParticleSystem (keeps
// its emission state), Animator (a trigger plays a clip of a set length whose events call methods by name).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width = 64, m_Height = 64;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public sealed class Texture2D : Texture { }

	public sealed class Sprite : Object
	{
		internal Rect m_Rect = new Rect(0, 0, 64, 64);
		public Rect rect { get { return m_Rect; } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot argument is ignored in this stub, unlike Unity, which stores it as the
			// sprite's pivot.
			return new Sprite { m_Rect = rect, name = texture != null ? texture.name : "" };
		}
	}

	public sealed class AudioClip : Object
	{
		internal float m_Length = 1f;
	}

	public sealed class Camera : Behaviour
	{
		internal float m_OrthographicSize = 5f;
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public static Camera main
		{
			get
			{
				// This stub returns the first enabled Camera on an active object, in hierarchy
				// order, whatever its tag; Unity returns only an enabled camera tagged MainCamera.
				foreach (GameObject go in Engine.SceneObjects(true))
				{
					var c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public sealed class Canvas : Behaviour
	{
		/// <summary>Canvases with a higher order draw, and take touches, above the others.</summary>
		internal int m_SortingOrder;
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
	}

	public sealed class SpriteRenderer : Component
	{
		internal Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	public sealed class AudioSource : Behaviour
	{
		internal AudioClip m_Clip;
		internal float m_Volume = 1f;
		internal bool m_Loop, m_Playing;
		/// <summary>Every clip this source has started, in order.</summary>
		[NonSerialized] internal List<string> m_Played = new List<string>();
		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = m_Clip != null; if (m_Clip != null) m_Played.Add(m_Clip.name); }
		public void Stop() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip) { if (clip != null) m_Played.Add(clip.name); }
	}

	public sealed class ParticleSystem : Component
	{
		internal bool m_Emission = true, m_Playing;
		internal int m_Count;
		public bool enableEmission { get { return m_Emission; } set { m_Emission = value; if (!value) m_Count = 0; } }
		public int particleCount { get { return m_Count; } }
		public void Play() { m_Playing = true; if (m_Emission) m_Count = 1; }
		public void Stop() { m_Playing = false; m_Count = 0; }
	}

	public sealed class Animator : Behaviour
	{
		/// <summary>An animation clip: its length, and the methods its events call at their times.</summary>
		[Serializable]
		internal class Clip
		{
			public string trigger;
			public float length;
			public float[] eventTimes = new float[0];
			public string[] eventFunctions = new string[0];
		}

		internal List<Clip> m_Clips = new List<Clip>();
		[NonSerialized] internal Clip m_Playing;
		[NonSerialized] internal float m_Time;
		[NonSerialized] internal string m_LastTrigger;
		float m_Speed = 1f;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }

		public void SetTrigger(string name)
		{
			m_LastTrigger = name;
			// Here a trigger that matches no clip is dropped, and a matching one restarts its clip
			// at once; Unity's trigger sets a parameter that the state machine reads through its
			// transitions.
			Clip clip = m_Clips.Find(c => c.trigger == name);
			if (clip == null) return;
			m_Playing = clip;
			m_Time = 0;
			if (!Engine.frameHooks.Contains(Tick)) Engine.frameHooks.Add(Tick);
		}

		void Tick()
		{
			if (m_Destroyed || m_Playing == null) { Engine.frameHooks.Remove(Tick); return; }
			if (!enabled || !gameObject.activeInHierarchy) return;
			float from = m_Time;
			m_Time += Time.deltaTime * m_Speed;
			Clip clip = m_Playing;
			for (int i = 0; i < clip.eventTimes.Length; i++)
				if ((clip.eventTimes[i] > from || (from == 0 && clip.eventTimes[i] <= 0)) && clip.eventTimes[i] <= m_Time)
					gameObject.SendMessage(clip.eventFunctions[i], null, SendMessageOptions.DontRequireReceiver);
			if (m_Time >= clip.length && m_Playing == clip) { m_Playing = null; Engine.frameHooks.Remove(Tick); }
		}
	}
}
