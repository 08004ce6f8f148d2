// A stand-in for the Unity engine: the host's side of it (not part of Unity's API). The frame loop,
// the scene and resource registries, prefabs, typed input and what OnGUI drew.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<string> drawing = new List<string>();
		internal static int frameCount;
		static int deferring;
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly object[] noArgs = new object[0];
		internal static string pendingLevel;

		/// <summary>Labels' texts and textures' names that OnGUI drew in the last frame.</summary>
		public static List<string> Drawn { get; private set; } = new List<string>();
		/// <summary>Set by Application.Quit: the host stops.</summary>
		public static bool Quitting { get; internal set; }

		public static void RegisterLevel(string name, Action builder) { levels[name] = builder; }
		public static void RegisterResource(string name, Object prefab) { resources[name] = prefab; }
		internal static Object Resource(string name) { Object found; resources.TryGetValue(name, out found); return found; }

		/// <summary>A prefab: an object outside the scene that Instantiate clones into it.</summary>
		public static GameObject Prefab(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name, true);
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			return go;
		}

		/// <summary>Builds objects as a scene holds them: Awake and OnEnable run once all are built.</summary>
		public static void Build(Action builder)
		{
			using (Deferred())
				builder();
			foreach (GameObject go in SceneObjects())
				Refresh(go);
		}

		internal static IDisposable Deferred() { deferring++; return new Undefer(); }
		sealed class Undefer : IDisposable { public void Dispose() { deferring--; } }

		/// <summary>Loads a level at once, as at the end of a frame.</summary>
		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null && !go.transform.root.gameObject.kept)
					DestroyNow(go);
			Application.loadedLevelName = name;
			Action builder;
			if (levels.TryGetValue(name, out builder))
				Build(builder);
			Debug.Log("Loaded level " + name);
		}

		public static void SetInput(string name, float value) { Input.axes[name] = value; }
		public static void SetKey(KeyCode key, bool down) { Input.keys[key] = down; }

		/// <summary>Forgets every object, input and timer, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			drawing.Clear();
			Drawn = new List<string>();
			Input.axes.Clear();
			Input.keys.Clear();
			Input.Advance();
			Time.time = 0;
			Time.deltaTime = 0;
			frameCount = 0;
			pendingLevel = null;
			Quitting = false;
			Application.loadedLevelName = string.Empty;
			Screen.width = 1280;
			Screen.height = 720;
			Physics.Reset();
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.inScene)
					yield return go;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb.live && !mb.destroyed)
							yield return mb;
		}

		/// <summary>One frame of deltaTime seconds, in the engine's order.</summary>
		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Physics.Simulate(deltaTime);
			foreach (MonoBehaviour mb in Live())
				if (!mb.started)
				{
					mb.started = true;
					Invoke(mb, "Start", null);
				}
			Send("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (c.Due && !c.owner.destroyed)
					c.Step();
			coroutines.RemoveAll(c => c.done);
			Send("LateUpdate");
			Renderer.CheckVisibility();
			drawing.Clear();
			// OnGUI is sent once per frame here, with no event; Unity calls it at least twice a
			// frame, for layout and for repaint, and again for each input event.
			Send("OnGUI");
			Drawn = new List<string>(drawing);
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			if (pendingLevel != null)
				LoadLevel(pendingLevel);
			Input.Advance();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && mb.live)
					Invoke(mb, message, null);
		}

		internal static void SendToAll(string message)
		{
			foreach (MonoBehaviour mb in Live())
				Invoke(mb, message, null);
		}

		// Calls a message by name, public or private; false when the script has none.
		internal static bool Invoke(MonoBehaviour target, string message, object arg)
		{
			Type type = target.GetType();
			(Type, string, bool) key = (type, message, arg != null);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == message && m.GetParameters().Length == (arg != null ? 1 : 0))
						{
							method = m;
							break;
						}
				methods[key] = method;
			}
			if (method == null)
				return false;
			try
			{
				method.Invoke(target, arg != null ? new object[] { arg } : noArgs);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		// Brings each behaviour of the object and its children in step with its activation:
		// Awake on the first activation, then OnEnable or OnDisable.
		internal static void Refresh(GameObject go)
		{
			if (deferring > 0 || !go.inScene)
				return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				if (active && !mb.awoken)
				{
					mb.awoken = true;
					Invoke(mb, "Awake", null);
				}
				bool live = go.activeInHierarchy && mb.enabled && mb.awoken && !mb.destroyed;
				if (live != mb.live)
				{
					mb.live = live;
					Invoke(mb, live ? "OnEnable" : "OnDisable", null);
				}
				if (!go.activeInHierarchy)
					mb.StopAllCoroutines();
			}
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		/// <summary>
		/// No OnDestroy message is sent when a script or object is destroyed here, unlike Unity,
		/// which calls OnDestroy on each destroyed script that was awoken.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.live)
				{
					mb.live = false;
					Invoke(mb, "OnDisable", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (go.activeSelf && go.inScene)
				go.SetActive(false);
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children)
				MarkDestroyed(child.gameObject);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb)
					mb.StopAllCoroutines();
			}
			go.destroyed = true;
			objects.Remove(go);
		}
	}
}
