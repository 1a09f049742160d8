// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine holds.
// A destroyed Object compares equal to null; Destroy acts at the end of the frame; Instantiate copies
// a GameObject tree with its components' fields, re-pointing references inside the tree to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;

		int id = ++lastId;
		string objectName = "";
		/// <summary>Set when the engine has really destroyed the object (end of frame).</summary>
		internal bool destroyed;

		public string name
		{
			get
			{
				Component c = this as Component;
				return c != null && c.gameObject != null ? c.gameObject.name : objectName;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c.gameObject != null)
					c.gameObject.name = value;
				else
					objectName = value;
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object o)
		{
			if (o != null && !(o is Object))
				return false;
			return this == (Object)o;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed;
			bool yNull = (object)y == null || y.destroyed;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		/// <summary>Destroyed at the end of the frame: a GameObject with its children and components,
		/// a component alone.</summary>
		public static void Destroy(Object obj)
		{
			if (EngineHost.EditMode)
				Debug.LogError("Destroy may not be called from edit mode! Use DestroyImmediate instead.");
			else if (obj != null)
				EngineHost.MarkForDestroy(obj);
		}

		/// <summary>Keeps the root GameObject (or the component's) through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Copy(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Copy(original, true, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		/// <summary>Live objects (GameObjects and components) of active scene GameObjects, in creation
		/// order; the array's element type is the type asked for.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c))
						found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component)
				source = ((Component)original).gameObject;
			if (source == null)
			{
				Object clone = (Object)original.MemberwiseClone();
				clone.id = ++lastId;
				clone.objectName = original.name + "(Clone)";
				return clone;
			}

			EngineHost.building++;
			try
			{
				Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
				GameObject copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
				if (place)
				{
					copy.transform.position = position;
					copy.transform.rotation = rotation;
				}
				return map[original];
			}
			finally
			{
				EngineHost.building--;
				EngineHost.FlushDeferred();
			}
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.CopySettings(source);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.CopyLocal(source.transform, parent);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = go.AddComponent(c.GetType());
				map[c] = copy;
				if (c is Behaviour)
					((Behaviour)copy).enabledFlag = ((Behaviour)c).enabled;
			}
			for (int i = 0; i < source.transform.childCount; i++)
				CopyTree(source.transform.GetChild(i).gameObject, go.transform, map);
			return go;
		}

		/// <summary>Every instance field of the type and its bases below the engine's own classes.</summary>
		static void CopyFields(object from, object to, Type type, Dictionary<object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// Events and delegates point at the original's handlers: the copy starts without them.
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
				}
			}
		}

		/// <summary>References into the copied tree are re-pointed; arrays and lists are new ones with
		/// re-pointed elements; instances of the game's [Serializable] classes are copied too.</summary>
		static object CopyValue(object value, Dictionary<object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object obj = value as Object;
			if ((object)obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (value is Array)
			{
				Array array = (Array)value;
				if (array.Rank != 1)
					return value;
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			if (type.IsClass && depth < 8 && type.IsDefined(typeof(SerializableAttribute), false)
				&& type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Object).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, type, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
