// Stand-in for the Unity engine's object model (UnityEngine.Object): the engine's null semantics for destroyed
// objects, Instantiate (a clone of the hierarchy whose serialized fields are copied, references into the
// original pointing into the copy), Destroy at the end of the frame, DestroyImmediate, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public string name
		{
			get { return this is Component ? ((Component)this).gameObject.m_Name : m_Name; }
			set { if (this is Component) ((Component)this).gameObject.m_Name = value; else m_Name = value; }
		}

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Unity writes the type with its namespace, as in "Cube (UnityEngine.GameObject)". This
		/// stub writes only the short type name.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t <= 0f) Engine.QueueDestroy(obj);
			else Engine.Delay(t, () => { if (!IsNull(obj)) Engine.QueueDestroy(obj); });
		}
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Given an object that is not a root, Unity only logs a warning and keeps nothing.
			// This stub instead marks the root of that object's hierarchy.
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.SceneObjects(true))
			{
				if (type == typeof(GameObject)) return go;
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
	}

	/// <summary>Copies a hierarchy as the engine's Instantiate does.</summary>
	static class Cloner
	{
		internal static Object Clone(Object original)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				// A plain asset (sprite, clip): the copy shares nothing with the original but its name.
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject cloneRoot = CreateShell(srcRoot, null, map);
			cloneRoot.name = srcRoot.name + "(Clone)";
			foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
				else if (pair.Key is RectTransform)
					((RectTransform)pair.Value).sizeDelta = ((RectTransform)pair.Key).sizeDelta;
			Engine.Register(cloneRoot);
			// The copy wakes as the engine wakes a new object: once it is active in the hierarchy.
			cloneRoot.OnHierarchyActivated();
			return original is GameObject ? cloneRoot : map[original];
		}

		static GameObject CreateShell(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform, false);
			go.tag = src.tag;
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent != null) t.AttachTo(parent);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = go;
				go.m_Components.Add(nc);
				map[c] = nc;
				if (c is Behaviour) ((Behaviour)nc).m_Enabled = ((Behaviour)c).m_Enabled;
			}
			foreach (Transform child in st.m_Children) CreateShell(child.gameObject, t, map);
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) return Serializable(f.FieldType);
			return false;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			return (t.IsSerializable || t.IsDefined(typeof(SerializableAttribute), false)) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// The engine's own components keep all their state; the scripts' keep what the engine serializes.
					bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
					if (engineType ? (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) : !Serialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			// A null value stays null in the copy. When Unity copies a script, it gives a null
			// array, list or serializable class field a fresh empty value instead.
			if (v == null) return null;
			if (v is Object)
			{
				Object o = (Object)v, mapped;
				if (map != null && map.TryGetValue(o, out mapped)) return mapped;
				return o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (t.IsArray)
			{
				var a = (Array)v;
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (v is Delegate || v is IEnumerator) return null;
			// For a nested plain class, this copies every instance field that is not readonly,
			// including private and [NonSerialized] ones. Unity copies only the fields it
			// serializes and leaves the rest at their defaults.
			object copy = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(v), map));
			return copy;
		}
	}
}
