// Stand-in for UnityEngine.Object (Unity engine, not available here): the base of every engine object, with Unity's null semantics for destroyed objects, Instantiate, Destroy and the object finds.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		/// <summary>
		/// Reading or setting the name of a destroyed object still works in this stub, whereas
		/// Unity throws.
		/// </summary>
		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
			if (aNull && bNull)
				return true;
			if (bNull)
				return !Alive(a);
			if (aNull)
				return !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate(original, null);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Instantiate(original, null, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Engine.DontDestroyOnLoad(target);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)First(typeof(T), false);
		}

		public static T FindObjectOfType<T>(bool includeInactive) where T : Object
		{
			return (T)First(typeof(T), includeInactive);
		}

		static Object First(Type type, bool includeInactive)
		{
			foreach (Object o in Engine.SceneObjects(type, includeInactive))
				return o;
			return null;
		}

	}
}
