// Stand-in for Unity's serialization (the engine is not available here): which fields Unity saves, how Instantiate copies them into a clone, and the placeholders that fill references a built scene or prefab leaves empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serialization
	{
		const int MaxNesting = 7;
		static readonly Dictionary<Type, FieldInfo[]> serializedCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> allCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Unity's rule: instance fields, public or [SerializeField], not [NonSerialized], readonly or const, of a type Unity saves; base classes too.</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (serializedCache.TryGetValue(type, out fields)) return fields;
			var list = new List<FieldInfo>();
			foreach (FieldInfo f in OwnFields(type))
				if (!f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
					list.Add(f);
			return serializedCache[type] = list.ToArray();
		}

		/// <summary>Every instance field below the engine's own base classes (a built-in component's whole state).</summary>
		static FieldInfo[] AllFields(Type type)
		{
			FieldInfo[] fields;
			if (allCache.TryGetValue(type, out fields)) return fields;
			var list = new List<FieldInfo>();
			foreach (FieldInfo f in OwnFields(type))
				if (!f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
			return allCache[type] = list.ToArray();
		}

		static IEnumerable<FieldInfo> OwnFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					yield return f;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return IsSerializableClass(t);
		}

		static bool IsElement(Type t) { return !t.IsArray && !IsList(t) && IsSerializable(t); }

		/// <summary>A [Serializable] class of the game or of a stand-in (not the .NET library's, not abstract, generic or a delegate).</summary>
		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
		}

		/// <summary>A new instance by the parameterless constructor; a type without one is made unconstructed (its field initializers do not run).</summary>
		internal static object New(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			object o = RuntimeHelpers.GetUninitializedObject(t);
			var uo = o as Object;
			if (uo != null) uo.InitUnconstructed();
			var b = o as Behaviour;
			if (b != null) b.enabledFlag = true;
			return o;
		}

		// ---- Instantiate

		/// <summary>Copies from's saved state into its clone; references into the cloned tree point at the clones.</summary>
		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			foreach (FieldInfo f in script ? SerializedFields(from.GetType()) : AllFields(from.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), map, 0));
			var b = from as Behaviour;
			if (b != null) ((Behaviour)to).enabledFlag = b.enabledFlag;
		}

		static object Copy(object value, Dictionary<Object, Object> map, int nesting)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			var o = value as Object;
			if (!ReferenceEquals(o, null)) { Object clone; return map.TryGetValue(o, out clone) ? clone : o; }
			Type t = value.GetType();
			var array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1) return value;
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, nesting), i);
				return copy;
			}
			if (IsList(t))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(Copy(item, map, nesting));
				return copy;
			}
			if (IsSerializableClass(t) && nesting < MaxNesting)
			{
				object copy = New(t);
				foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, Copy(f.GetValue(value), map, nesting + 1));
				return copy;
			}
			return value;
		}

		// ---- placeholders

		/// <summary>Fills c's saved reference fields that are still null, as a scene with missing art would have them; placeholder components are filled too, to depth 2.</summary>
		internal static void FillPlaceholders(Component c, int depth)
		{
			if (c is Transform) return;
			Fill(c, c.GetType(), c.go, depth, 0);
		}

		static void Fill(object target, Type type, GameObject owner, int depth, int nesting)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				object value = f.GetValue(target);
				if (value == null)
				{
					try { value = Placeholder(f.FieldType, f.Name, owner, depth, nesting); }
					catch (Exception e) { Debug.LogException(e); }
					if (value != null) f.SetValue(target, value);
				}
				else if (nesting < MaxNesting && IsSerializableClass(value.GetType()))
					Fill(value, value.GetType(), owner, depth, nesting + 1);
			}
		}

		static object Placeholder(Type t, string name, GameObject owner, int depth, int nesting)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t)) return Activator.CreateInstance(t);
			if (t == typeof(GameObject)) return Child(owner, name);
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
				GameObject child = Child(owner, name);
				if (t == typeof(Transform)) return child.transform;
				Component c = Runtime.CreateComponent(child, t);
				if (c != null && depth + 1 < 2) FillPlaceholders(c, depth + 1);
				return c;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (t.IsAbstract || t == typeof(Object)) return null;
				var asset = (Object)New(t);
				asset.name = name;
				return asset;
			}
			if (IsSerializableClass(t) && nesting < MaxNesting)
			{
				object value = New(t);
				Fill(value, t, owner, depth, nesting + 1);
				return value;
			}
			return null;
		}

		static GameObject Child(GameObject owner, string name)
		{
			var child = new GameObject(name);
			child.layer = owner.layer;
			child.transform.SetParent(owner.transform, false);
			return child;
		}
	}
}
