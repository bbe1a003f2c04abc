using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

// A start in the same process (the tests start the game many times) begins with the static state a new program has:
// the first start notes every static field of the game and of the stand-ins beside the engine; each later start puts
// them back, with collections that were empty emptied again.
public static class Statics
{
	static List<KeyValuePair<FieldInfo, object>> initial;
	static readonly HashSet<FieldInfo> emptyCollections = new HashSet<FieldInfo>();

	public static void Restore()
	{
		if (initial == null)
		{
			initial = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Assembly assembly in new[] { typeof(GameData).Assembly, typeof(FB).Assembly })
				foreach (Type type in assembly.GetTypes())
				{
					if (type.Namespace == "UnityEngine" || type.ContainsGenericParameters) continue;
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsLiteral) continue;
						object value = f.GetValue(null);
						initial.Add(new KeyValuePair<FieldInfo, object>(f, value));
						// a collection that starts empty is emptied again (the game may fill the same object)
						if (value is ICollection && !(value is Array) && ((ICollection)value).Count == 0) emptyCollections.Add(f);
					}
				}
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> v in initial)
		{
			if (emptyCollections.Contains(v.Key))
			{
				if (v.Key.IsInitOnly) ((dynamic)v.Value).Clear();
				else v.Key.SetValue(null, Activator.CreateInstance(v.Value.GetType()));
			}
			else if (!v.Key.IsInitOnly) v.Key.SetValue(null, v.Value);
		}
	}
}
