// Stand-in for the Unity engine (UnityEngine): the host's handle on the engine (the CORE part of
// EngineHost): scenes, prefabs, the frame loop, and the game's messages called by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>Live scene GameObjects in creation order (prefab assets are not here).</summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary>Components made inside Build/Instantiate, waiting for Awake/OnEnable.</summary>
		internal static readonly List<Component> deferred = new List<Component>();
		internal static int building;

		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> messages = new Dictionary<(Type, string, bool), MethodInfo>();
		static string pendingScene;
		static bool loading;
		static float fixedTimeLeft;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;
		/// <summary>The host runs the scene as the editor does in edit mode: Application.isEditor true,
		/// isPlaying false, platform WindowsEditor; Destroy is refused. Reset clears it.</summary>
		public static bool EditMode;

		static partial void MediaBeginFrame();
		static partial void MediaEndFrame();
		static partial void MediaReset();
		static partial void PhysicsReset();
		static partial void LibsReset();

		/// <summary>Destroys every object (DontDestroyOnLoad ones too, with OnDisable/OnDestroy), forgets
		/// scenes and prefabs, and puts Time, Application and the other parts back to their start.</summary>
		public static void Reset()
		{
			building = 0;
			deferred.Clear();
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			toDestroy.Clear();
			sceneNames.Clear();
			scenes.Clear();
			prefabs.Clear();
			pendingScene = null;
			loading = false;
			fixedTimeLeft = 0f;
			QuitRequested = false;
			EditMode = false;
			Application.loadedLevelName = "";
			Application.targetFrameRate = -1;
			Time.Reset();
			Random.Seed(0);
			MediaReset();
			PhysicsReset();
			LibsReset();
		}

		/// <summary>A scene Application.LoadLevel can load; its index is the registration order.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneNames.Add(name);
			scenes[name] = build;
		}

		/// <summary>Resources.Load(path) answers asset; a GameObject asset leaves the scene (no more
		/// messages, not found by Find/FindObjectsOfType).</summary>
		public static void RegisterPrefab(string path, Object asset)
		{
			prefabs[path] = asset;
			GameObject go = asset as GameObject;
			if (go == null)
				return;
			List<GameObject> tree = new List<GameObject>();
			go.CollectTree(tree);
			foreach (GameObject g in tree)
			{
				g.isAsset = true;
				objects.Remove(g);
				foreach (Component c in g.components)
				{
					c.pending = false;
					deferred.Remove(c);
				}
			}
		}

		/// <summary>Builds a GameObject asset named after the path's last part and registers it.</summary>
		public static GameObject Prefab(string path, Action<GameObject> build)
		{
			GameObject go = null;
			Build(() =>
			{
				go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				if (build != null)
					build(go);
				RegisterPrefab(path, go);
			});
			return go;
		}

		/// <summary>Objects made in build get Awake/OnEnable when it returns, in creation order (as in a
		/// scene: the fields set in build are there before Awake).</summary>
		public static void Build(Action build)
		{
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
				FlushDeferred();
			}
		}

		/// <summary>As Application.LoadLevel, done at once.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
				return;
			}
			Load(name);
		}

		/// <summary>One frame of dt seconds: Start for new components, FixedUpdate steps, Update,
		/// LateUpdate, OnGUI, end-of-frame destroys, then a pending scene load.</summary>
		public static void Frame(float dt = 1f / 60f)
		{
			Time.BeginFrame(dt);
			MediaBeginFrame();
			DestroyMarked(); // asked between frames (e.g. in Awake while a scene loads): gone before Start
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started && b.enabledOn && !b.destroyed)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			fixedTimeLeft += dt * Time.timeScale;
			for (int step = 0; Time.fixedDeltaTime > 0f && fixedTimeLeft >= Time.fixedDeltaTime; step++)
			{
				if (step == 10)
				{
					fixedTimeLeft = 0f;
					break;
				}
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					CallRunning("FixedUpdate");
				}
				finally
				{
					Time.inFixedStep = false;
				}
			}
			CallRunning("Update");
			CallRunning("LateUpdate");
			CallRunning("OnGUI");
			MediaEndFrame();
			DestroyMarked();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				Load(name);
			}
		}

		public static void Frames(int count, float dt = 1f / 60f)
		{
			for (int i = 0; i < count; i++)
				Frame(dt);
		}

		/// <summary>The message to every MonoBehaviour of an active target, enabled or not (as the engine
		/// does for trigger and collision messages).</summary>
		public static void Send(GameObject target, string message, object arg)
		{
			if (target == null || target.isAsset || !target.activeInHierarchy)
				return;
			foreach (Component c in target.components.ToArray())
				if (c.awoken && !c.destroyed)
					Call(c, message, arg);
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, "OnApplicationPause", paused);
		}

		public static void ApplicationQuit()
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, "OnApplicationQuit");
		}

		internal static bool HasScene(string name)
		{
			return name != null && scenes.ContainsKey(name);
		}

		internal static bool IsLoadingLevel
		{
			get { return loading || pendingScene != null; }
		}

		internal static void RequestLoad(string name)
		{
			if (!HasScene(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
				return;
			}
			pendingScene = name;
		}

		internal static Object FindPrefab(string path)
		{
			Object asset;
			return prefabs.TryGetValue(path, out asset) ? asset : null;
		}

		static void DestroyMarked()
		{
			for (int i = 0; i < toDestroy.Count; i++)
				DestroyNow(toDestroy[i]);
			toDestroy.Clear();
			objects.RemoveAll(go => go.destroyed);
		}

		internal static void MarkForDestroy(Object obj)
		{
			toDestroy.Add(obj);
		}

		/// <summary>Old scene objects (but DontDestroyOnLoad ones) destroyed, the new scene built,
		/// then OnLevelWasLoaded(index) to every live MonoBehaviour.</summary>
		static void Load(string name)
		{
			loading = true;
			try
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad)
						DestroyNow(go);
				objects.RemoveAll(go => go.destroyed);
				Application.loadedLevelName = name;
				Build(scenes[name]);
			}
			finally
			{
				loading = false;
			}
			int index = sceneNames.IndexOf(name);
			foreach (MonoBehaviour b in Behaviours())
				if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, "OnLevelWasLoaded", index);
		}

		/// <summary>Awake/OnEnable for the components made inside Build/Instantiate, once none is running.</summary>
		internal static void FlushDeferred()
		{
			if (building > 0 || deferred.Count == 0)
				return;
			Component[] list = deferred.ToArray();
			deferred.Clear();
			foreach (Component c in list)
				c.pending = false;
			foreach (Component c in list)
				Refresh(c);
		}

		/// <summary>Brings the component's messages in line with its state: Awake when its object is
		/// active for the first time, OnEnable when it becomes enabled and active, OnDisable when not.</summary>
		internal static void Refresh(Component c)
		{
			GameObject go = c.gameObject;
			if (c.pending || c.destroyed || go == null || go.isAsset)
				return;
			if (go.activeInHierarchy && !c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			bool on = c.awoken && !c.destroyed && go.activeInHierarchy && (b == null || b.enabled);
			if (on && !c.enabledOn)
			{
				c.enabledOn = true;
				Call(c, "OnEnable");
			}
			else if (!on && c.enabledOn)
			{
				c.enabledOn = false;
				Call(c, "OnDisable");
			}
		}

		internal static void RefreshTree(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			root.CollectTree(tree);
			List<Component> list = new List<Component>();
			foreach (GameObject go in tree)
				list.AddRange(go.components);
			foreach (Component c in list)
				Refresh(c);
		}

		/// <summary>OnDisable then OnDestroy (for the components that were awake), children too.</summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go == null && component == null)
			{
				obj.destroyed = true;
				return;
			}
			if (component is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + component.name + "'. Destroy the GameObject instead.");
				return;
			}
			List<Component> list = new List<Component>();
			List<GameObject> tree = new List<GameObject>();
			if (go != null)
			{
				go.CollectTree(tree);
				foreach (GameObject g in tree)
					list.AddRange(g.components);
			}
			else
				list.Add(component);
			foreach (Component c in list)
			{
				if (c.enabledOn && !c.destroyed)
				{
					c.enabledOn = false;
					Call(c, "OnDisable");
				}
			}
			foreach (Component c in list)
				if (c.awoken && !c.destroyed)
					Call(c, "OnDestroy");
			foreach (Component c in list)
			{
				c.destroyed = true;
				c.pending = false;
			}
			if (go != null)
			{
				foreach (GameObject g in tree)
					g.destroyed = true;
				go.transform.Link(null);
			}
			else
				component.gameObject.components.Remove(component);
		}

		/// <summary>The MonoBehaviours of the scene objects, in creation order (a copy: messages may add
		/// or destroy objects).</summary>
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (!go.destroyed)
					foreach (Component c in go.components)
						if (c is MonoBehaviour)
							list.Add((MonoBehaviour)c);
			return list;
		}

		/// <summary>The message to the started, enabled MonoBehaviours of active objects.</summary>
		static void CallRunning(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.enabledOn && !b.destroyed)
					Call(b, message);
		}

		static void Call(Component c, string message)
		{
			Invoke(c, message, false, null);
		}

		static void Call(Component c, string message, object arg)
		{
			Invoke(c, message, true, arg);
		}

		/// <summary>Calls the game's method of that name (most derived, private or public); an exception
		/// is logged and the engine carries on.</summary>
		static void Invoke(Component c, string message, bool hasArg, object arg)
		{
			if (!(c is MonoBehaviour))
				return;
			MethodInfo method = Message(c.GetType(), message, hasArg);
			if (method == null)
				return;
			try
			{
				object[] args = method.GetParameters().Length == 0 ? null : new object[] { arg };
				method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + c.GetType().Name + "." + message + "; " + where + ")");
			}
		}

		static MethodInfo Message(Type type, string message, bool hasArg)
		{
			var key = (type, message, hasArg);
			MethodInfo found;
			if (messages.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					int count = m.GetParameters().Length;
					if (m.Name == message && !m.IsAbstract && !m.IsGenericMethodDefinition && (count == 0 || (hasArg && count == 1)))
					{
						if (found == null || count == 1)
							found = m;
					}
				}
			}
			messages[key] = found;
			return found;
		}
	}
}
