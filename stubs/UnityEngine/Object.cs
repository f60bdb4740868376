// Stand-in for UnityEngine.Object (the engine's base of every asset and scene object): names,
// destruction, cloning and scene searches, run by the stand-in's Engine.
using System;

namespace UnityEngine
{
	public partial class Object
	{
		private static int s_nextInstanceId = 1;
		private readonly int m_instanceId = s_nextInstanceId++;
		private string m_name = "";

		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public int GetInstanceID() { return m_instanceId; }

		public override int GetHashCode() { return m_instanceId; }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return CompareObjects(this, (Object)other);
		}

		public override string ToString() { return m_name + " (" + GetType().FullName + ")"; }

		private static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

		private static bool CompareObjects(Object a, Object b)
		{
			bool aNull = !IsAlive(a), bNull = !IsAlive(b);
			if (aNull && bNull) return true;
			if (aNull || bNull) return false;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) { return CompareObjects(a, b); }
		public static bool operator !=(Object a, Object b) { return !CompareObjects(a, b); }
		public static implicit operator bool(Object o) { return IsAlive(o); }

		// ---- Destruction -------------------------------------------------------------------
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsAlive(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			// For an object that is not a root, this stub silently marks its root, unlike Unity,
			// which logs a warning that DontDestroyOnLoad only works for root GameObjects or
			// components on them.
			if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		// ---- Cloning -----------------------------------------------------------------------
		public static Object Instantiate(Object original) { return Engine.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		// ---- Searches in the loaded scenes -------------------------------------------------
		public static Object FindObjectOfType(Type type)
		{
			return Engine.FindFirst(type);
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}
}
