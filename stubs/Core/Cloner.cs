// Part of the Unity engine stand-in: what Object.Instantiate does. A GameObject hierarchy is copied
// with its components; per component the serialized fields are copied (public ones and
// [SerializeField] ones: values, strings, object references, lists, arrays and [Serializable]
// classes), references into the copied hierarchy point at the copy, the rest keep their target.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly object Skip = new object();
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// An Object that is neither a GameObject nor a Component, such as a
				// ScriptableObject, gets only a shallow memberwise copy here, so its lists, arrays
				// and nested objects stay shared with the original, whereas Unity copies its
				// serialized fields.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			Host.suspend++;
			GameObject clone;
			try
			{
				clone = CopyTree(source, map, pairs);
				foreach (var (from, to) in pairs) CopyFields(from, to, map);
				clone.name = source.name + "(Clone)";
				clone.transform.position = position ?? source.transform.position;
				clone.transform.rotation = rotation ?? source.transform.rotation;
				clone.transform.localScale = source.transform.localScale;
			}
			finally { Host.suspend--; }
			if (Host.suspend == 0) Host.FlushPending();
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : null);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.tag = src.tag;
			dst.layer = src.layer;
			if (!src.activeSelf) dst.SetActive(false);
			Transform st = src.transform, dt = dst.transform;
			dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
			if (st is RectTransform sr) ((RectTransform)dt).sizeDelta = sr.sizeDelta;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(n);
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
				map[c] = n;
				pairs.Add((c, n));
				Host.Created(n);
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CopyTree(child.gameObject, map, pairs);
				Host.RemoveRoot(cc);
				cc.transform.parentT = dt;
				dt.children.Add(cc.transform);
			}
			return dst;
		}

		static FieldInfo[] Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out FieldInfo[] fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type k = t; k != null && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly) list.Add(f);
			return fieldCache[t] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object v = Value(f.GetValue(from), map);
				if (v != Skip) f.SetValue(to, v);
			}
		}

		static object Value(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (v is Object uo) return map.TryGetValue(uo, out object m) ? m : uo;
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Delegate) return Skip;
			if (v is Array arr)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Value(arr.GetValue(i), map) is var e && e == Skip ? null : e, i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object n = Value(e, map); copy.Add(n == Skip ? null : n); }
				return copy;
			}
			// Dictionary fields are copied here with their values mapped, while Unity does not
			// serialize dictionaries, so a Unity clone does not carry their contents over.
			if (v is IDictionary dict)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) copy[e.Key] = Value(e.Value, map);
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, copy, map);
				return copy;
			}
			return Skip;
		}
	}
}
