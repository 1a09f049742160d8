// Stand-in for the Unity engine (UnityEngine): Component (a part of a GameObject), Behaviour (one that can
// be enabled) and MonoBehaviour (the game's scripts, whose messages the engine calls by name).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		/// <summary>The GameObject running AddComponent, read by the constructor.</summary>
		internal static GameObject adding;

		readonly GameObject owner;
		/// <summary>Awake was called.</summary>
		internal bool awoken;
		/// <summary>OnEnable was called and OnDisable not since: enabled on an active object.</summary>
		internal bool enabledOn;
		internal bool started;
		/// <summary>Created inside EngineHost.Build or Instantiate: Awake/OnEnable wait for its end.</summary>
		internal bool pending;

		public Component()
		{
			owner = adding;
		}

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return owner.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		/// <summary>On an active object, turning it on calls OnEnable and off OnDisable;
		/// Start waits until it is enabled.</summary>
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				EngineHost.Refresh(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
