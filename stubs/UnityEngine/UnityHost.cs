// The stand-in's own host class (not a Unity name): the engine's state and frame loop, through
// which a host (the example, the tests) runs frames, builds scenes as they load, sets the pointer,
// touches and keys, registers assets, and resets all engine state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal sealed class SceneData
	{
		internal string name;
		internal int handle;
	}

	public static class UnityHost
	{
		// Called with a scene's name when it loads; the objects it creates belong to that scene.
		public static Action<string> SceneBuilder;
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> LoadedScenes = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static readonly Dictionary<string, float> AnimationLengths = new Dictionary<string, float>();
		public static readonly List<Vector2> Touches = new List<Vector2>();
		public static float DefaultAnimationLength = 1f;
		public static bool QuitRequested;
		public static bool LogToConsole;
		public static string ProductName = "Restaurant Games";

		internal static event Action FrameUpdate;

		internal static int deferAwake;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> awaitingAwake = new List<Component>();
		static readonly List<SceneData> scenes = new List<SceneData>();
		static SceneData activeScene;
		static SceneData buildingScene;
		internal static SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", handle = -1 };
		static int nextSceneHandle;
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loadedFiles = new Dictionary<string, Object>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
		internal static Vector3 pointer;
		internal static bool pointerHeld;
		internal static bool pointerDownFrame;
		internal static bool pointerUpFrame;
		static bool pointerDownPending;
		static bool pointerUpPending;
		static Collider2D pressed;
		static Collider2D hovered;
		static float fixedAccumulator;
		internal static bool inFixedUpdate;

		sealed class PendingLoad
		{
			internal string name;
			internal LoadSceneMode mode;
			internal AsyncOperation operation;
		}

		sealed class InvokeEntry
		{
			internal MonoBehaviour behaviour;
			internal string method;
			internal float time;
			internal float repeat;
		}

		static UnityHost()
		{
			Reset();
		}

		// Clears all engine state; PlayerPrefs are read again from the file under the given folder.
		public static void Reset(string persistentDataPath = null)
		{
			// What the last run left is destroyed, as when the player quits: OnDisable and OnDestroy
			// run (so static events are left), and it compares equal to null.
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.destroyed && (object)gameObject.transformComponent.parentTransform == null)
				{
					DestroyNow(gameObject);
				}
			}
			objects.Clear();
			awaitingAwake.Clear();
			scenes.Clear();
			pendingDestroys.Clear();
			pendingLoads.Clear();
			coroutines.Clear();
			invokes.Clear();
			resources.Clear();
			loadedFiles.Clear();
			keysDown.Clear();
			keysPending.Clear();
			Touches.Clear();
			OpenedURLs.Clear();
			LoadedScenes.Clear();
			Errors.Clear();
			AnimationLengths.Clear();
			QuitRequested = false;
			deferAwake = 0;
			pointerHeld = pointerDownFrame = pointerUpFrame = pointerDownPending = pointerUpPending = false;
			pressed = hovered = null;
			fixedAccumulator = 0f;
			DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", handle = -1 };
			activeScene = new SceneData { name = "", handle = ++nextSceneHandle };
			scenes.Add(activeScene);
			buildingScene = null;
			Time.Reset();
			Random.Reset();
			Screen.Reset();
			Application.Reset(persistentDataPath);
			PlayerPrefs.Reload();
			SceneManager.ResetEvents();
			if (ResetHook != null)
			{
				ResetHook();
			}
		}

		internal static event Action ResetHook;

		// ---- objects ----

		internal static void Register(GameObject gameObject)
		{
			gameObject.scene = CurrentTargetScene();
			objects.Add(gameObject);
		}

		internal static SceneData CurrentTargetScene()
		{
			return buildingScene ?? activeScene;
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (gameObject.IsLive)
				{
					yield return gameObject;
				}
			}
		}

		// A GameObject that is an asset: in no scene, never updated, kept across scene loads.
		public static GameObject CreatePrefab(string name)
		{
			GameObject gameObject = new GameObject(name);
			gameObject.isAsset = true;
			return gameObject;
		}

		public static void AddResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject)
			{
				((GameObject)asset).isAsset = true;
			}
		}

		internal static void ComponentAdded(Component component)
		{
			// While a scene is being built, or while deferAwake is above zero, a new component's
			// Awake and OnEnable wait in awaitingAwake, whereas Unity's AddComponent runs them at
			// once on an active object; LoadNow wakes the waiting ones after SceneBuilder returns,
			// and AwakeCreated wakes those under a given root.
			if (deferAwake > 0 || (object)buildingScene != null)
			{
				awaitingAwake.Add(component);
				return;
			}
			Wake(component);
		}

		static void Wake(Component component)
		{
			GameObject gameObject = component.gameObject;
			if (!gameObject.IsLive || !gameObject.activeInHierarchy || component.destroyed)
			{
				return;
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour == null)
			{
				return;
			}
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			if (behaviour.enabled && gameObject.activeInHierarchy && !behaviour.destroyed)
			{
				Call(behaviour, "OnEnable");
			}
		}

		internal static void AwakeCreated(GameObject root)
		{
			List<Component> waiting = new List<Component>();
			foreach (Component component in awaitingAwake.ToArray())
			{
				if (component.transform.IsChildOf(root.transform))
				{
					waiting.Add(component);
					awaitingAwake.Remove(component);
				}
			}
			foreach (Component component in waiting)
			{
				Wake(component);
			}
		}

		internal static void Activate(GameObject gameObject)
		{
			if (!gameObject.IsLive)
			{
				return;
			}
			foreach (Component component in gameObject.components.ToArray())
			{
				Wake(component);
			}
		}

		internal static void Deactivate(GameObject gameObject)
		{
			if (!gameObject.IsLive)
			{
				return;
			}
			foreach (Component component in gameObject.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if ((object)behaviour != null && behaviour.awoken)
				{
					StopCoroutine(behaviour, null, null);
					if (behaviour.enabled)
					{
						Call(behaviour, "OnDisable");
					}
				}
			}
		}

		internal static void ParentChanged(GameObject gameObject, bool wasActive)
		{
			bool isActive = gameObject.activeInHierarchy;
			if (wasActive == isActive)
			{
				return;
			}
			List<GameObject> changed = new List<GameObject>();
			foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
			{
				if (t.gameObject.activeSelf && (t.gameObject == gameObject || t.parent.gameObject.activeInHierarchy == isActive))
				{
					changed.Add(t.gameObject);
				}
			}
			foreach (GameObject changedObject in changed)
			{
				if (isActive)
				{
					Activate(changedObject);
				}
				else
				{
					Deactivate(changedObject);
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour mono = behaviour as MonoBehaviour;
			if ((object)mono == null || !mono.awoken || !behaviour.gameObject.activeInHierarchy || !behaviour.gameObject.IsLive)
			{
				return;
			}
			Call(mono, behaviour.enabled ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj.destroyPending && delay > 0f)
			{
				return;
			}
			obj.destroyPending = true;
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			if ((object)gameObject != null)
			{
				foreach (Transform child in gameObject.transformComponent.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				bool live = gameObject.IsLive && gameObject.activeInHierarchy;
				foreach (Component component in gameObject.components.ToArray())
				{
					DestroyComponent(component, live);
				}
				if ((object)gameObject.transformComponent.parentTransform != null)
				{
					gameObject.transformComponent.parentTransform.children.Remove(gameObject.transformComponent);
				}
				gameObject.destroyed = true;
				objects.Remove(gameObject);
				return;
			}
			Component single = obj as Component;
			if ((object)single != null)
			{
				// Unity also refuses to destroy a Transform, but it logs an error; this stub
				// returns without any report.
				if (single is Transform)
				{
					return;
				}
				DestroyComponent(single, single.gameObject.IsLive && single.gameObject.activeInHierarchy);
				single.gameObject.components.Remove(single);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component component, bool live)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour != null && behaviour.awoken)
			{
				StopCoroutine(behaviour, null, null);
				CancelInvoke(behaviour, null);
				if (live && behaviour.enabled)
				{
					Call(behaviour, "OnDisable");
				}
				Call(behaviour, "OnDestroy");
			}
			component.destroyed = true;
		}

		// ---- messages ----

		internal static MethodInfo FindMessage(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!messageCache.TryGetValue(type, out cache))
			{
				cache = new Dictionary<string, MethodInfo>();
				messageCache[type] = cache;
			}
			MethodInfo method;
			if (!cache.TryGetValue(name, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethod)
						{
							if (method == null || candidate.GetParameters().Length == 0)
							{
								method = candidate;
							}
						}
					}
				}
				cache[name] = method;
			}
			return method;
		}

		internal static void Call(MonoBehaviour behaviour, string name, object argument = null)
		{
			MethodInfo method = FindMessage(behaviour.GetType(), name);
			if (method == null)
			{
				return;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
			try
			{
				object result = method.Invoke(behaviour, args);
				if (result is IEnumerator)
				{
					StartCoroutine(behaviour, (IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				Report(behaviour, name, e.InnerException);
			}
		}

		static void Report(MonoBehaviour behaviour, string what, Exception e)
		{
			// Exceptions from messages and coroutines are collected in Errors, and printed only
			// when LogToConsole is set, where Unity would write them to its console log; the frame
			// goes on either way.
			string message = behaviour.GetType().Name + "." + what + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(message);
			if (LogToConsole)
			{
				Console.Error.WriteLine(message);
			}
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner == (object)owner && (coroutine == null && routine == null || c == coroutine || c.Holds(routine)))
				{
					c.done = true;
					coroutines.Remove(c);
				}
			}
		}

		static void Advance(Coroutine coroutine)
		{
			try
			{
				coroutine.Run();
			}
			catch (Exception e)
			{
				coroutine.done = true;
				Report(coroutine.owner, "coroutine", e);
			}
			if (coroutine.done)
			{
				coroutines.Remove(coroutine);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.done && coroutine.Ready(endOfFrame))
				{
					Advance(coroutine);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour behaviour, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { behaviour = behaviour, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour behaviour, string method)
		{
			invokes.RemoveAll(i => i.behaviour == (object)behaviour && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour behaviour, string method)
		{
			return invokes.Exists(i => i.behaviour == (object)behaviour && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry entry in invokes.ToArray())
			{
				if (entry.time > Time.time || !invokes.Contains(entry))
				{
					continue;
				}
				if (entry.repeat > 0f)
				{
					entry.time += entry.repeat;
				}
				else
				{
					invokes.Remove(entry);
				}
				if (!entry.behaviour.destroyed)
				{
					Call(entry.behaviour, entry.method);
				}
			}
		}

		// ---- scenes ----

		internal static void RequestLoad(string name, LoadSceneMode mode, AsyncOperation operation)
		{
			pendingLoads.Add(new PendingLoad { name = name, mode = mode, operation = operation });
		}

		internal static Scene ActiveScene()
		{
			return new Scene(activeScene);
		}

		internal static Scene SceneByName(string name)
		{
			foreach (SceneData data in scenes)
			{
				if (data.name == name)
				{
					return new Scene(data);
				}
			}
			return new Scene(null);
		}

		internal static int SceneCount { get { return scenes.Count; } }

		static void ProcessLoads()
		{
			foreach (PendingLoad load in pendingLoads.ToArray())
			{
				// A load completes when ProcessLoads next runs, at the end of the current or next
				// Step, and its progress jumps straight to 1, while Unity's asynchronous loads
				// take several frames; as in Unity, allowSceneActivation set to false holds it at
				// 0.9.
				if (load.operation != null && !load.operation.allowSceneActivation)
				{
					load.operation.progress = 0.9f;
					continue;
				}
				pendingLoads.Remove(load);
				LoadNow(load.name, load.mode);
				if (load.operation != null)
				{
					load.operation.progress = 1f;
					load.operation.isDone = true;
				}
			}
		}

		static void LoadNow(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject gameObject in objects.ToArray())
				{
					if (!gameObject.isAsset && (object)gameObject.transformComponent.parentTransform == null && gameObject.scene != DontDestroyScene)
					{
						DestroyNow(gameObject);
					}
				}
				pendingDestroys.RemoveAll(p => p.Key.destroyed);
				scenes.Clear();
			}
			SceneData data = new SceneData { name = name, handle = ++nextSceneHandle };
			scenes.Add(data);
			if (mode == LoadSceneMode.Single)
			{
				activeScene = data;
			}
			LoadedScenes.Add(name);
			SceneData previous = buildingScene;
			buildingScene = data;
			try
			{
				if (SceneBuilder != null)
				{
					SceneBuilder(name);
				}
			}
			finally
			{
				buildingScene = previous;
			}
			List<Component> waiting = new List<Component>(awaitingAwake);
			awaitingAwake.Clear();
			foreach (Component component in waiting)
			{
				Wake(component);
			}
			SceneManager.RaiseSceneLoaded(new Scene(data), mode);
		}

		internal static bool UnloadNow(string name)
		{
			SceneData data = scenes.Find(s => s.name == name);
			if (data == null)
			{
				return false;
			}
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.isAsset && (object)gameObject.transformComponent.parentTransform == null && gameObject.scene == data)
				{
					DestroyNow(gameObject);
				}
			}
			scenes.Remove(data);
			if (activeScene == data && scenes.Count > 0)
			{
				activeScene = scenes[0];
			}
			return true;
		}

		// ---- input ----

		public static void PointerDown(Vector3 position)
		{
			pointer = position;
			pointerHeld = true;
			pointerDownPending = true;
		}

		public static void PointerMove(Vector3 position)
		{
			pointer = position;
		}

		public static void PointerUp()
		{
			pointerHeld = false;
			pointerUpPending = true;
		}

		// The application goes to the background (true) or comes back (false).
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour behaviour in Running())
			{
				Call(behaviour, "OnApplicationPause", paused);
			}
		}

		public static void PressKey(KeyCode key)
		{
			keysPending.Add(key);
		}

		static Collider2D HitTest()
		{
			Collider2D best = null;
			foreach (GameObject gameObject in LiveObjects())
			{
				if (!gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Component component in gameObject.components)
				{
					Collider2D collider = component as Collider2D;
					// No camera ray is cast here, as Unity does for its OnMouse messages: the
					// pointer is tested against each enabled collider's bounds, and among hits the
					// lowest transform z wins, the last one scanned on a tie.
					if ((object)collider != null && collider.enabled && collider.bounds.Contains2D(pointer))
					{
						if ((object)best == null || collider.transform.position.z <= best.transform.position.z)
						{
							best = collider;
						}
					}
				}
			}
			return best;
		}

		static void SendMouse(Collider2D target, string message)
		{
			if (Object.IsNull(target))
			{
				return;
			}
			foreach (Component component in target.gameObject.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if ((object)behaviour != null && behaviour.enabled && !behaviour.destroyed)
				{
					Call(behaviour, message);
				}
			}
		}

		static void ProcessMouse()
		{
			Collider2D hit = HitTest();
			if (pointerDownFrame)
			{
				pressed = hit;
				SendMouse(pressed, "OnMouseDown");
			}
			if (pointerHeld && !pointerDownFrame)
			{
				SendMouse(pressed, "OnMouseDrag");
			}
			if (pointerUpFrame)
			{
				Collider2D released = pressed;
				pressed = null;
				SendMouse(released, "OnMouseUp");
				if (released != null && released == hit)
				{
					SendMouse(released, "OnMouseUpAsButton");
				}
			}
			// as in Unity, the hover messages follow the button's
			if (hit != hovered)
			{
				SendMouse(hovered, "OnMouseExit");
				hovered = hit;
				SendMouse(hovered, "OnMouseEnter");
			}
			SendMouse(hovered, "OnMouseOver");
		}

		// ---- the loop ----

		static IEnumerable<MonoBehaviour> Running()
		{
			foreach (GameObject gameObject in LiveObjects())
			{
				if (!gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Component component in gameObject.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if ((object)behaviour != null && behaviour.awoken && behaviour.enabled && !behaviour.destroyed && gameObject.activeInHierarchy)
					{
						yield return behaviour;
					}
				}
			}
		}

		static void StartPass()
		{
			foreach (MonoBehaviour behaviour in Running())
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour behaviour in Running())
			{
				if (behaviour.started)
				{
					Call(behaviour, message);
				}
			}
		}

		static void AdvanceComponents()
		{
			foreach (GameObject gameObject in LiveObjects())
			{
				if (!gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Component component in gameObject.components.ToArray())
				{
					if (component is Animator && ((Animator)component).enabled)
					{
						((Animator)component).Advance(Time.deltaTime);
					}
					else if (component is ParticleSystem)
					{
						((ParticleSystem)component).Advance(Time.deltaTime);
					}
				}
			}
		}

		// Runs one frame.
		public static void Step(float deltaTime = 0.02f)
		{
			Time.BeginFrame(deltaTime);
			keysDown.Clear();
			keysDown.UnionWith(keysPending);
			keysPending.Clear();
			pointerDownFrame = pointerDownPending;
			pointerUpFrame = pointerUpPending;
			pointerDownPending = pointerUpPending = false;

			StartPass();
			fixedAccumulator += Time.deltaTime;
			// Unity caps a frame's fixed steps through Time.maximumDeltaTime; nothing caps them
			// here, so Step(1f) with a fixedDeltaTime of 0.02 runs FixedUpdate about 50 times in
			// that one frame.
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				inFixedUpdate = true;
				try
				{
					Broadcast("FixedUpdate");
				}
				finally
				{
					inFixedUpdate = false;
				}
			}
			ProcessMouse();
			StartPass();
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			AdvanceComponents();
			if (FrameUpdate != null)
			{
				FrameUpdate();
			}
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray())
			{
				if (pending.Value <= Time.time)
				{
					pendingDestroys.Remove(pending);
					DestroyNow(pending.Key);
				}
			}
			ProcessLoads();
		}

		public static void Run(float seconds, float deltaTime = 0.02f)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end - 1E-4f)
			{
				Step(deltaTime);
			}
		}

		public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 0.02f)
		{
			float end = Time.unscaledTime + maxSeconds;
			while (!condition())
			{
				if (Time.unscaledTime >= end)
				{
					return false;
				}
				Step(deltaTime);
			}
			return true;
		}

		// ---- resources ----

		internal static Object LoadResource(string path, Type type)
		{
			Object asset;
			if (resources.TryGetValue(path, out asset) && (type == null || type.IsInstanceOfType(asset)))
			{
				return asset;
			}
			if (type == null || type == typeof(Object) || type == typeof(TextAsset))
			{
				if (!loadedFiles.TryGetValue(path, out asset))
				{
					string file = FindResourceFile(path);
					asset = file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
					loadedFiles[path] = asset;
				}
				if (asset != null)
				{
					return asset;
				}
			}
			// Art that the project's Resources would hold: a blank placeholder.
			if (type == typeof(Sprite))
			{
				// Any path gets such a placeholder, even one with no asset behind it, where
				// Unity's Resources.Load returns null for a missing asset.
				return new Sprite { name = Path.GetFileName(path) };
			}
			if (type == typeof(Texture2D))
			{
				return new Texture2D(2, 2) { name = Path.GetFileName(path) };
			}
			if (type == typeof(AudioClip))
			{
				return AudioClip.Create(Path.GetFileName(path), 0, 1, 44100, false);
			}
			return null;
		}

		internal static List<Object> LoadAllResources(string folder, Type type)
		{
			List<Object> found = new List<Object>();
			string prefix = folder.TrimEnd('/');
			foreach (KeyValuePair<string, Object> pair in resources)
			{
				string key = pair.Key;
				bool inside = prefix.Length == 0 || key.StartsWith(prefix + "/", StringComparison.Ordinal);
				if (inside && type.IsInstanceOfType(pair.Value))
				{
					found.Add(pair.Value);
				}
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string directory = Path.Combine(ResourcesFolder, prefix);
				if (Directory.Exists(directory))
				{
					foreach (string file in Directory.GetFiles(directory))
					{
						found.Add(LoadResource((prefix.Length == 0 ? "" : prefix + "/") + Path.GetFileNameWithoutExtension(file), typeof(TextAsset)));
					}
				}
			}
			return found;
		}

		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

		static string FindResourceFile(string path)
		{
			string directory = Path.GetDirectoryName(Path.Combine(ResourcesFolder, path));
			if (!Directory.Exists(directory))
			{
				return null;
			}
			string name = Path.GetFileName(path);
			foreach (string file in Directory.GetFiles(directory))
			{
				if (Path.GetFileNameWithoutExtension(file) == name)
				{
					return file;
				}
			}
			return null;
		}
	}
}
