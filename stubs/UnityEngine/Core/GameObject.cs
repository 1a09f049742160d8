// Stand-in for the Unity engine (UnityEngine): GameObject, a named holder of components in the
// transform hierarchy. Components are made only by AddComponent; T may be a base class or interface.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool dontDestroyOnLoad;
		bool active = true;
		Transform ownTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			EngineHost.objects.Add(this);
			ownTransform = (Transform)Create(typeof(Transform));
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = ownTransform.parent;
				return active && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public bool isStatic { get; set; }
		/// <summary>
		/// Any int is stored here, unlike Unity, which logs an error and keeps the old layer for a
		/// value outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored here, unlike Unity, which throws when the tag being set is not one
		/// defined in the project.
		/// </summary>
		public string tag { get; set; }

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		/// <summary>OnEnable/OnDisable on the components whose object changes its activeInHierarchy,
		/// Awake first for those never active before.</summary>
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			EngineHost.RefreshTree(this);
		}

		/// <summary>An active scene object by name, or by path "parent/child" ("/root/child" from a root).</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == parts[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0 && (!name.StartsWith("/") || t == null))
					return go;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Awake/OnEnable at once on an active object, deferred inside EngineHost.Build.</summary>
		public Component AddComponent(Type componentType)
		{
			Component c = Create(componentType);
			if (isAsset)
				return c;
			if (EngineHost.building > 0)
			{
				c.pending = true;
				EngineHost.deferred.Add(c);
			}
			else
				EngineHost.Refresh(c);
			return c;
		}

		Component Create(Type componentType)
		{
			GameObject previous = Component.adding;
			Component c;
			Component.adding = this;
			try
			{
				c = (Component)Activator.CreateInstance(componentType, true);
			}
			finally
			{
				Component.adding = previous;
			}
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T)
					found.Add((T)(object)c);
			return found.ToArray();
		}

		/// <summary>Self first, then the children depth first; active objects only.</summary>
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			T found = GetComponent<T>();
			if (found != null)
				return found;
			for (int i = 0; i < ownTransform.childCount; i++)
			{
				found = ownTransform.GetChild(i).gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange(GetComponents<T>());
			for (int i = 0; i < ownTransform.childCount; i++)
				ownTransform.GetChild(i).gameObject.CollectInChildren(found, includeInactive);
		}

		/// <summary>The object and its descendants, depth first.</summary>
		internal void CollectTree(List<GameObject> list)
		{
			list.Add(this);
			for (int i = 0; i < ownTransform.childCount; i++)
				ownTransform.GetChild(i).gameObject.CollectTree(list);
		}

		internal void CopySettings(GameObject source)
		{
			active = source.active;
			isStatic = source.isStatic;
			layer = source.layer;
			tag = source.tag;
		}
	}
}
