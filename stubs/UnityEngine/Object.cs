// Stand-in for the Unity engine's Object: identity, names, fake-null for destroyed objects, Destroy, Instantiate and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceID = 1;
		/// <summary>
		/// Each object here takes the next ID counting up from 1, whatever it is; in Unity the IDs
		/// are not handed out in order and can be negative.
		/// </summary>
		readonly int instanceID = nextInstanceID++;
		string objectName = "";
		internal bool isDestroyed;
		internal bool isAsset;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceID; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode() { return instanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) { found.Add(go); continue; }
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !IsNull(c)) found.Add(c);
			}
			// as Unity, the array is made of the type asked for, so a cast to e.g. GameObject[] holds
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}
}
