// A stand-in for the Unity engine: the base Object, with Unity's null rules, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object reads as null, as in the engine.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a, bLive = b;
			if (!aLive || !bLive)
				return aLive == bLive;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj, float t = 0.0f) { Host.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			// An Object that is neither a GameObject nor a Component throws a
			// NullReferenceException here, unlike Unity, which accepts any Object, such as an
			// asset.
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.transform.root.gameObject.kept = true;
		}

		/// <summary>
		/// This stub only clones GameObjects and Components, and any other Object throws a
		/// NullReferenceException in Cloner.Clone. Unity's Instantiate also copies other Objects,
		/// such as a Material.
		/// </summary>
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
	}

	// Copies a hierarchy with its components' serialized fields, as the engine's Instantiate does.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component[]> pairs = new List<Component[]>();
			GameObject copy;
			using (Host.Deferred())
			{
				copy = CopyObject(source, null, map, pairs);
				copy.name = source.name + "(Clone)";
				if (position.HasValue)
				{
					copy.transform.localPosition = position.Value;
					copy.transform.localRotation = rotation.Value;
				}
				else
				{
					copy.transform.localPosition = source.transform.position;
					copy.transform.localRotation = source.transform.rotation;
				}
				foreach (Component[] pair in pairs)
					CopyFields(pair[0], pair[1], pair[0].GetType(), map);
			}
			Host.Refresh(copy);
			return map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			Transform t = copy.transform;
			t.parentTransform = parent;
			if (parent != null)
				parent.children.Add(t);
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Behaviour b = n as Behaviour;
				if (b != null)
					b.enabledFlag = ((Behaviour)c).enabledFlag;
				copy.Attach(n);
				map[c] = n;
				pairs.Add(new Component[] { c, n });
			}
			foreach (Transform child in source.transform.children)
				CopyObject(child.gameObject, t, map, pairs);
			return copy;
		}

		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				object value;
				if (Map(f.GetValue(from), f.FieldType, map, out value))
					f.SetValue(to, value);
			}
		}

		// Gives the copy of a serialized value; false where the engine would not serialize it.
		static bool Map(object value, Type type, Dictionary<Object, Object> map, out object result)
		{
			result = value;
			if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string))
				return true;
			Object unityObject = value as Object;
			if (unityObject != null || typeof(Object).IsAssignableFrom(type))
			{
				Object mapped;
				if (!ReferenceEquals(unityObject, null) && map.TryGetValue(unityObject, out mapped))
					result = mapped;
				return true;
			}
			if (type.IsArray)
			{
				Array array = (Array)value;
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					Map(array.GetValue(i), element, map, out item);
					copy.SetValue(item, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object entry in (IList)value)
				{
					object item;
					Map(entry, element, map, out item);
					copy.Add(item);
				}
				result = copy;
				return true;
			}
			if (type.IsValueType)
			{
				object boxed = value;
				CopyFields(value, boxed, type, map);
				result = boxed;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, type, map);
				result = copy;
				return true;
			}
			return false;
		}
	}
}
