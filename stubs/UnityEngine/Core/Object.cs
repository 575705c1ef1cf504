// Stand-in for Unity's Object: name, Unity's fake null for destroyed objects, Instantiate, Destroy, FindObject(s)OfType.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		internal bool dying;

		public string name
		{
			get { return this is Component c && c.owner != null ? c.owner.objectName : objectName; }
			set { if (this is Component c && c.owner != null) c.owner.objectName = value; else objectName = value; }
		}

		public override string ToString()
		{
			return destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			// This hashes by reference, while Unity returns the object's instance ID.
			return base.GetHashCode();
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Cloner.Clone(original, null, false, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Cloner.Clone(original, parent, false, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return Cloner.Clone(original, parent, worldPositionStays, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Cloner.Clone(original, null, true, new Pose(position, rotation));
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return Cloner.Clone(original, parent, true, new Pose(position, rotation));
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj) Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj) Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T o in Engine.FindObjects<T>()) return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return new List<T>(Engine.FindObjects<T>()).ToArray();
		}

		internal struct Pose
		{
			public Vector3 position;
			public Quaternion rotation;

			public Pose(Vector3 position, Quaternion rotation)
			{
				this.position = position;
				this.rotation = rotation;
			}
		}
	}
}
