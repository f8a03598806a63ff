// Stand-in for the iTween tweening plug-in (global class iTween): ValueTo, MoveTo, ShakePosition and Stop.
// Each call adds an iTween component to the target that tweens over the frames in its Update by
// Time.deltaTime and the easing curve, then removes itself. Argument keys are read case-insensitively.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutCubic, easeInOutQuad, easeInOutSine, easeOutCirc, easeOutCubic, easeOutExpo, easeOutQuad, easeOutQuart, easeOutSine }
	public enum LoopType { none, loop, pingPong }

	internal enum Kind { Value, Move, Shake }

	internal Kind m_Kind;
	internal float m_Time = 1f, m_Delay, m_Elapsed;
	internal EaseType m_Ease = EaseType.easeOutExpo;
	internal LoopType m_Loop = LoopType.none;
	internal bool m_IsLocal, m_Running, m_Stopped, m_Reverse;
	internal float m_From, m_To;
	internal Vector3 m_Start, m_End, m_Amount;
	internal float?[] m_Target = new float?[3];
	internal string m_OnUpdate, m_OnComplete;
	internal GameObject m_OnUpdateTarget, m_OnCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs pairs of key and value");
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Tweens a float from "from" to "to", sending each value to the "onupdate" method by name.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween t = Add(target, Kind.Value, args);
		if (t == null) return;
		t.m_From = Convert.ToSingle(Get(args, "from") ?? 0f);
		t.m_To = Convert.ToSingle(Get(args, "to") ?? 0f);
		t.m_OnUpdate = Get(args, "onupdate") as string;
		t.m_OnUpdateTarget = Get(args, "onupdatetarget") as GameObject ?? target;
	}

	/// <summary>Moves the position (localPosition with "islocal") to "x"/"y"/"z" or "position"; other axes stay.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (target == null) return;
		// A new move takes over from one still running on the object.
		foreach (Component c in target.m_Components.ToArray())
			if (c is iTween && ((iTween)c).m_Kind == Kind.Move) ((iTween)c).Halt();
		iTween t = Add(target, Kind.Move, args);
		object pos = Get(args, "position");
		if (pos is Vector3) { Vector3 p = (Vector3)pos; t.m_Target[0] = p.x; t.m_Target[1] = p.y; t.m_Target[2] = p.z; }
		string[] keys = { "x", "y", "z" };
		for (int i = 0; i < 3; i++)
			if (Get(args, keys[i]) != null) t.m_Target[i] = Convert.ToSingle(Get(args, keys[i]));
	}

	/// <summary>Shakes the local position around where it starts, less and less, and puts it back at the end.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween t = Add(target, Kind.Shake, Hash("time", time, "islocal", true));
		if (t != null) t.m_Amount = amount;
	}

	/// <summary>Stops every tween on the object where it is.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (Component c in target.m_Components.ToArray())
			if (c is iTween) ((iTween)c).Halt();
	}

	static iTween Add(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null) return null;
		var t = target.AddComponent<iTween>();
		t.m_Kind = kind;
		if (Get(args, "time") != null) t.m_Time = Convert.ToSingle(Get(args, "time"));
		if (Get(args, "delay") != null) t.m_Delay = Convert.ToSingle(Get(args, "delay"));
		if (Get(args, "islocal") != null) t.m_IsLocal = Convert.ToBoolean(Get(args, "islocal"));
		object ease = Get(args, "easetype");
		if (ease is EaseType) t.m_Ease = (EaseType)ease;
		else if (ease is string) t.m_Ease = (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true);
		object loop = Get(args, "looptype");
		if (loop is LoopType) t.m_Loop = (LoopType)loop;
		else if (loop is string) t.m_Loop = (LoopType)Enum.Parse(typeof(LoopType), (string)loop, true);
		t.m_OnComplete = Get(args, "oncomplete") as string;
		t.m_OnCompleteTarget = Get(args, "oncompletetarget") as GameObject ?? target;
		return t;
	}

	/// <summary>The value of a key, whatever its case.</summary>
	static object Get(Hashtable args, string key)
	{
		if (args == null) return null;
		foreach (DictionaryEntry e in args)
			if (string.Equals(e.Key as string, key, StringComparison.OrdinalIgnoreCase)) return e.Value;
		return null;
	}

	void Halt()
	{
		m_Stopped = true;
		Destroy(this);
	}

	Vector3 Position
	{
		get { return m_IsLocal ? transform.localPosition : transform.position; }
		set { if (m_IsLocal) transform.localPosition = value; else transform.position = value; }
	}

	void Update()
	{
		if (m_Stopped) return;
		if (!m_Running)
		{
			m_Delay -= Time.deltaTime;
			if (m_Delay > 0) return;
			m_Running = true;
			m_Start = Position;
			m_End = m_Start;
			if (m_Target[0].HasValue) m_End.x = m_Target[0].Value;
			if (m_Target[1].HasValue) m_End.y = m_Target[1].Value;
			if (m_Target[2].HasValue) m_End.z = m_Target[2].Value;
		}
		m_Elapsed += Time.deltaTime;
		float p = m_Time <= 0 ? 1f : Mathf.Clamp01(m_Elapsed / m_Time);
		Apply(m_Reverse ? 1f - p : p, p >= 1f);
		if (m_Stopped || p < 1f) return;
		if (m_Loop == LoopType.none)
		{
			if (m_OnComplete != null && m_OnCompleteTarget != null)
				m_OnCompleteTarget.SendMessage(m_OnComplete, null, SendMessageOptions.DontRequireReceiver);
			Halt();
			return;
		}
		m_Elapsed = 0;
		if (m_Loop == LoopType.pingPong) m_Reverse = !m_Reverse;
	}

	void Apply(float p, bool end)
	{
		float e = Ease(m_Ease, p);
		switch (m_Kind)
		{
		case Kind.Value:
			if (m_OnUpdate != null && m_OnUpdateTarget != null)
				m_OnUpdateTarget.SendMessage(m_OnUpdate, m_From + (m_To - m_From) * e, SendMessageOptions.DontRequireReceiver);
			break;
		case Kind.Move:
			Position = m_Start + (m_End - m_Start) * e;
			break;
		case Kind.Shake:
			if (end) { Position = m_Start; break; }
			float left = 1f - p;
			Position = m_Start + new Vector3(
				UnityEngine.Random.Range(-m_Amount.x, m_Amount.x) * left,
				UnityEngine.Random.Range(-m_Amount.y, m_Amount.y) * left,
				UnityEngine.Random.Range(-m_Amount.z, m_Amount.z) * left);
			break;
		}
	}

	/// <summary>The eased fraction at p (0 to 1).</summary>
	internal static float Ease(EaseType type, float p)
	{
		double t = p, u = 1 - t;
		switch (type)
		{
		case EaseType.easeInOutCubic: return (float)(t < 0.5 ? 4 * t * t * t : 1 - 4 * u * u * u);
		case EaseType.easeInOutQuad: return (float)(t < 0.5 ? 2 * t * t : 1 - 2 * u * u);
		case EaseType.easeInOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
		case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - u * u);
		case EaseType.easeOutCubic: return (float)(1 - u * u * u);
		case EaseType.easeOutExpo: return t >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * t));
		case EaseType.easeOutQuad: return (float)(1 - u * u);
		case EaseType.easeOutQuart: return (float)(1 - u * u * u * u);
		case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
		}
		return p;
	}
}
