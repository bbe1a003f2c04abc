// Stands in for the Unity engine (UnityEngine): what Unity's serialisation does for the game: Instantiate copies the
// serialised fields (public or [SerializeField]) and points references inside the copied hierarchy at the copies;
// scene content gets its inspector references as blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> copyFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> inspectorFields = new Dictionary<Type, FieldInfo[]>();

		// The engine's own components (this assembly's UnityEngine namespace) keep all their state but [NonSerialized].
		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine"; }

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) return false;
			if (IsEngineType(f.DeclaringType)) return true;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType, true);
		}

		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && IsEngineType(t)) return true;
			if (!allowCollection) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], false);
			return false;
		}

		static FieldInfo[] Fields(Type type, Dictionary<Type, FieldInfo[]> cache, Func<FieldInfo, bool> keep)
		{
			FieldInfo[] found;
			if (cache.TryGetValue(type, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (IsSerialized(f) && keep(f)) list.Add(f);
			return cache[type] = list.ToArray();
		}

		internal static void Copy(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType(), copyFields, f => true))
				f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array a = value as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		internal static Object CloneAsset(Object original)
		{
			Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			copy.destroyed = false;
			return copy;
		}

		// Inspector references of scene content (a placeholder or an object a scene builder made), filled when the
		// component is added (for a scene builder's objects: when the builder returns, before any Awake): a GameObject, Transform or engine/plugin component field gets a blank placeholder child
		// named after the field; a field of one of the game's own scripts points at the scene's instance of that script
		// (a new one on a placeholder child where the scene has none); null arrays, lists and strings become empty, as
		// Unity deserialises them.
		internal static void FillInspectorFields(MonoBehaviour mb, int depth)
		{
			foreach (FieldInfo f in Fields(mb.GetType(), inspectorFields, f => !IsEngineType(f.DeclaringType)))
			{
				if (f.GetValue(mb) != null) continue;
				Type t = f.FieldType;
				object value = null;
				if (t == typeof(GameObject)) value = Scene.Placeholder(f.Name, mb.transform, depth);
				else if (t == typeof(Transform)) value = Scene.Placeholder(f.Name, mb.transform, depth).transform;
				else if (typeof(Component).IsAssignableFrom(t))
				{
					if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
					if (t.Assembly != typeof(Object).Assembly) value = Scene.FindAny(t);
					if (value == null) value = Scene.AddComponent(Scene.Placeholder(f.Name, mb.transform, depth), t);
				}
				else if (t == typeof(string)) value = "";
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType) value = Activator.CreateInstance(t);
				if (value != null) f.SetValue(mb, value);
			}
		}
	}
}
