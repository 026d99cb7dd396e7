// Stand-in for Unity's UnityEngine.Object (the engine is not available here): names and ids, destroyed objects compare equal to null, Destroy at the end of the frame, Instantiate, FindObjectOfType(s).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string _name = "";
		internal bool destroyed;

		public string name
		{
			get { var c = this as Component; return c == null ? _name : c.go == null ? "" : c.go._name; }
			set { var c = this as Component; if (c == null) _name = value; else if (c.go != null) c.go._name = value; }
		}

		public int GetInstanceID() { return id; }

		/// <summary>For an object made without its constructor: what the field initializers would have set.</summary>
		internal void InitUnconstructed()
		{
			id = ++lastId;
			_name = "";
		}

		/// <summary>Instantiate of a plain asset (material, clip, ...): a field-by-field copy.</summary>
		internal Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy.id = ++lastId;
			copy.destroyed = false;
			copy._name = _name + "(Clone)";
			return copy;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
			if (aNull && bNull) return true;
			if (bNull) return a.destroyed;
			if (aNull) return b.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public override bool Equals(object other)
		{
			var o = other as Object;
			return (other == null || !ReferenceEquals(o, null)) && this == o;
		}
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Destroys obj at the end of the frame, or once t more seconds of game time have passed.</summary>
		public static void Destroy(Object obj, float t) { Runtime.ScheduleDestroy(obj, t); }
		public static void Destroy(Object obj) { Runtime.ScheduleDestroy(obj, 0f); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Runtime.DestroyNow(obj, allowDestroyingAssets); }

		/// <summary>Keeps the object's root through Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component c ? c.go : null);
			if (go != null) go.transform.root.go.keepOnLoad = true;
		}

		/// <summary>A copy of original (for a GameObject or Component: of its whole GameObject tree), named "(Clone)".</summary>
		public static Object Instantiate(Object original) { return Runtime.Clone(original, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Runtime.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		/// <summary>The first object of that type on an active scene object, or null.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Runtime.FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Runtime.FindAll(type)).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in Runtime.FindAll(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
	}
}
