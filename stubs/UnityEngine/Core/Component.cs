// Stand-in for Unity's Component and Behaviour: the owning GameObject/Transform, GetComponent forwarding, enabled.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool enabledState;
		internal bool started;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		internal virtual bool IsEnabled { get { return true; } }

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		/// <summary>
		/// When no component has the method, the message is simply dropped here, unlike Unity,
		/// whose default SendMessage logs an error for a missing receiver.
		/// </summary>
		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (owner != null) Engine.Sync(this);
			}
		}

		public bool isActiveAndEnabled { get { return enabledFlag && owner.activeInHierarchy; } }

		internal override bool IsEnabled { get { return enabledFlag; } }
	}
}
