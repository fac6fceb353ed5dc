// Stand-in for the Unity host (UnityEngine, UnityEngine.SceneManagement), part of the Unity stand-in:
// the frame loop that sends the messages, coroutines, Time, Application and scene loading. `Host` is
// the part that a program playing the host's role drives: it registers scene builders, loads scenes
// and steps frames with a fixed deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public double time; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(Object target, double time)> destroys = new List<(Object, double)>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static int pendingScene = -1;
		static bool inFrame;

		/// <summary>The game time of one frame (Time.deltaTime).</summary>
		public static float frameTime = 0.02f;
		/// <summary>Exceptions thrown by the game's messages and coroutines: logged and kept, as Unity logs them.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }
		internal static int sceneCount { get { return scenes.Count == 0 ? 0 : scenes.Keys.Max() + 1; } }

		/// <summary>A fresh start: nothing in the scene, no saved prefs, time at zero, input released.</summary>
		public static void Reset()
		{
			DestroyAll();
			scenes.Clear();
			errors.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			Physics.Reset();
			PlayerPrefs.DeleteAll();
			Input.axes.Clear();
			Input.touchList.Clear();
			// Random is seeded with zero so that runs repeat, unlike Unity, which picks a
			// different seed at each start.
			Random.InitState(0);
			Time.Reset();
			frameTime = 0.02f;
			SceneManager.activeIndex = -1;
			pendingScene = -1;
		}

		/// <summary>Builds an object that stands for an asset (a prefab): it gets no messages, is not found in the
		/// scene and outlives scene loads.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			building++;
			try
			{
				var go = new GameObject(name);
				go.isPrefab = true;
				foreach (var type in components) go.AddComponent(type);
				return go;
			}
			finally { building--; }
		}

		/// <summary>Runs code with Awake held back, as a scene build does.</summary>
		public static void Hold(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			AwakeAll();
		}

		public static void Run(float seconds) { Step(Mathf.Max(1, Mathf.RoundToInt(seconds / frameTime))); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			inFrame = true;
			Time.BeginFrame(frameTime);
			RunStarts();
			while (Time.fixedTimeAsDouble + Time.fixedDeltaTime <= Time.timeAsDouble + 1e-6)
			{
				Time.BeginFixed();
				Call("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				ResumeCoroutines(true);
				Time.EndFixed();
			}
			Call("Update");
			ResumeCoroutines(false);
			Call("LateUpdate");
			foreach (var invoke in invokes.Where(i => i.time <= Time.timeAsDouble + 1e-6).ToArray())
			{
				invokes.Remove(invoke);
				if (invoke.owner) Send(invoke.owner, invoke.method, null);
			}
			foreach (var destroy in destroys.Where(d => d.time <= Time.timeAsDouble + 1e-6).ToArray())
			{
				destroys.Remove(destroy);
				DestroyNow(destroy.target);
			}
			inFrame = false;
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				BuildScene(index);
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var pending = behaviours.Where(b => !b.started && b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy).ToArray();
				if (pending.Length == 0) return;
				foreach (var behaviour in pending)
				{
					if (behaviour.started || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy) continue;
					behaviour.started = true;
					var result = Send(behaviour, "Start", null);
					if (result is IEnumerator routine) StartCoroutine(behaviour, routine);
				}
			}
		}

		static void Call(string message)
		{
			foreach (var behaviour in behaviours.ToArray())
				if (behaviour.started && !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.gameObject.InPrefab)
					Send(behaviour, message, null);
		}

		// Messages are found by name on the class and its bases, private ones included.
		static MethodInfo Message(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out var method)) return method;
			for (var t = type; t != null && method == null; t = t.BaseType)
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return messages[(type, name)] = method;
		}

		internal static object Send(MonoBehaviour behaviour, string name, object argument)
		{
			var method = Message(behaviour.GetType(), name);
			if (method == null) return null;
			try
			{
				return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
			}
			catch (TargetInvocationException e)
			{
				LogError(e.InnerException);
				return null;
			}
		}

		internal static void Send(GameObject target, string name, object argument)
		{
			foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToArray())
				if (!behaviour.destroyed) Send(behaviour, name, argument);
		}

		static void LogError(Exception e)
		{
			errors.Add(e);
			Debug.LogException(e);
		}

		// ---- activation ----

		/// <summary>Sends Awake, OnEnable and OnDisable to the hierarchy below the object after a change of its activity.</summary>
		internal static void Refresh(GameObject root)
		{
			foreach (var go in root.Hierarchy().ToArray())
				foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
					RefreshBehaviour(behaviour);
		}

		internal static void RefreshBehaviour(MonoBehaviour behaviour)
		{
			if (behaviour.destroyed) return;
			var go = behaviour.gameObject;
			bool active = go.activeInHierarchy;
			if (!active) coroutines.RemoveAll(c => c.owner == behaviour);
			if (!behaviour.awoken)
			{
				if (!active || building > 0 || go.InPrefab) return;
				behaviour.awoken = true;
				Send(behaviour, "Awake", null);
			}
			bool enable = behaviour.enabled && go.activeInHierarchy && !behaviour.destroyed;
			if (enable == behaviour.enableSent) return;
			behaviour.enableSent = enable;
			Send(behaviour, enable ? "OnEnable" : "OnDisable", null);
		}

		static void AwakeAll()
		{
			if (building > 0) return;
			foreach (var behaviour in behaviours.ToArray()) RefreshBehaviour(behaviour);
		}

		// ---- scenes ----

		internal static void LoadScene(int index)
		{
			if (inFrame) pendingScene = index;
			else BuildScene(index);
		}

		static void BuildScene(int index)
		{
			if (!scenes.TryGetValue(index, out var build)) throw new ArgumentException("No scene registered at build index " + index);
			DestroyAll(false);
			SceneManager.activeIndex = index;
			Time.LevelLoaded();
			Hold(build);
		}

		// A scene load keeps the prefabs (assets); a fresh start clears them too.
		static void DestroyAll(bool prefabs = true)
		{
			var roots = objects.Where(o => o.transform.parent == null && (prefabs || !o.isPrefab)).ToArray();
			foreach (var go in roots) go.destroying = true;
			foreach (var go in roots) DestroyNow(go);
		}

		// ---- destroying ----

		internal static void QueueDestroy(Object target, float delay)
		{
			destroys.Add((target, Time.timeAsDouble + Mathf.Max(0, delay)));
		}

		internal static void DestroyNow(Object target)
		{
			if (target.destroyed) return;
			if (target is GameObject go)
			{
				var all = go.Hierarchy().ToArray();
				foreach (var o in all) o.destroying = true;
				foreach (var o in all.Reverse())
					foreach (var c in o.components.ToArray()) DestroyComponent(c);
				go.transform.SetParent(null, false);
				foreach (var o in all)
				{
					o.destroyed = true;
					objects.Remove(o);
				}
			}
			else if (target is Component component)
			{
				// Destroying a Transform is ignored without a message, unlike Unity, which logs an
				// error for it.
				if (component is Transform) return;
				DestroyComponent(component);
				component.gameObject.components.Remove(component);
			}
			else target.destroyed = true;
		}

		static void DestroyComponent(Component component)
		{
			component.destroying = true;
			if (component is MonoBehaviour behaviour)
			{
				if (behaviour.enableSent)
				{
					behaviour.enableSent = false;
					Send(behaviour, "OnDisable", null);
				}
				if (behaviour.awoken) Send(behaviour, "OnDestroy", null);
				behaviours.Remove(behaviour);
				coroutines.RemoveAll(c => c.owner == behaviour);
				invokes.RemoveAll(i => i.owner == behaviour);
			}
			component.destroyed = true;
		}

		// ---- finding and cloning ----

		internal static IEnumerable<Object> Find(Type type)
		{
			return objects.Where(go => !go.destroying && go.activeInHierarchy && !go.InPrefab)
				.SelectMany(go => go.components.Where(c => type.IsInstanceOfType(c) && !c.destroying).ToArray());
		}

		internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
		{
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				Serialization.CopyFields(so, copy, new Dictionary<Object, Object>());
				copy.name = so.name + "(Clone)";
				return (T)(Object)copy;
			}
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = null;
			building++;
			try
			{
				clone = CloneObject(source, map);
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform))
					{
						Serialization.CopyFields(c, pair.Value, map);
						if (c is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
					}
				clone.name = source.name + "(Clone)";
				var t = clone.transform;
				if (position.HasValue)
				{
					t.SetParent(parent, false);
					t.position = position.Value;
					t.rotation = rotation.Value;
				}
				else if (parent == null || worldPositionStays)
				{
					t.position = source.transform.position;
					t.rotation = source.transform.rotation;
					t.SetParent(parent, true);
				}
				else t.SetParent(parent, false);
			}
			finally { building--; }
			Refresh(clone);
			return (T)map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name);
			map[source] = clone;
			clone.layer = source.layer;
			clone.tag = source.tag;
			clone.activeState = source.activeState;
			foreach (var component in source.components.ToArray())
			{
				if (component.destroyed) continue;
				map[component] = clone.AddComponent(component.GetType());
			}
			var t = clone.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (source.transform is RectTransform rect) ((RectTransform)t).sizeDelta = rect.sizeDelta;
			foreach (var child in source.transform.children.ToArray())
				CloneObject(child.gameObject, map).transform.SetParent(t, false);
			return clone;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine { owner = owner, root = routine };
			coroutine.stack.Push(routine);
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (var c in coroutines.Where(c => match(c))) c.done = true;
			coroutines.RemoveAll(match);
		}

		static void ResumeCoroutines(bool fixedStep)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done || !coroutines.Contains(c)) continue;
				bool due = fixedStep ? c.waitFixed
					: !c.waitFixed && (c.waitFor != null ? c.waitFor.done : c.resumeTime.HasValue ? c.resumeTime.Value <= Time.timeAsDouble + 1e-6 : c.resumeFrame <= Time.frameCount);
				if (due) Advance(c);
			}
		}

		static void Advance(Coroutine c)
		{
			c.waitFixed = false;
			c.waitFor = null;
			c.resumeTime = null;
			while (c.stack.Count > 0)
			{
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					LogError(e);
					moved = false;
					c.stack.Clear();
				}
				if (c.done) return;
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					continue;
				}
				switch (top.Current)
				{
					case WaitForSeconds wait: c.resumeTime = Time.timeAsDouble + wait.seconds; return;
					case WaitForFixedUpdate _: c.waitFixed = true; return;
					case Coroutine other: if (other.done) continue; c.waitFor = other; return;
					case IEnumerator nested: c.stack.Push(nested); continue;
					default: c.resumeFrame = Time.frameCount + 1; return;
				}
			}
			c.done = true;
			coroutines.Remove(c);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, waitFixed;
		internal double? resumeTime;
		internal int resumeFrame;
		internal Coroutine waitFor;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public static class Time
	{
		static double clock, fixedClock, levelLoadClock, frameStep;
		static float fixedStep = 0.02f;
		static bool inFixed;

		public static int frameCount { get; private set; }
		internal static double timeAsDouble { get { return inFixed ? fixedClock : clock; } }
		internal static double fixedTimeAsDouble { get { return fixedClock; } }
		public static float time { get { return (float)timeAsDouble; } }
		public static float deltaTime { get { return inFixed ? fixedStep : (float)frameStep; } }
		/// <summary>
		/// unscaledTime and realtimeSinceStartup both report the stepped game clock, unlike Unity,
		/// where realtimeSinceStartup follows the wall clock; with no timeScale here, unscaledTime
		/// equals time outside fixed steps.
		/// </summary>
		public static float unscaledTime { get { return (float)clock; } }
		public static float realtimeSinceStartup { get { return (float)clock; } }
		public static float timeSinceLevelLoad { get { return (float)(timeAsDouble - levelLoadClock); } }
		public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }

		internal static void Reset()
		{
			clock = fixedClock = levelLoadClock = frameStep = 0;
			frameCount = 0;
			fixedStep = 0.02f;
			inFixed = false;
		}

		internal static void BeginFrame(float step)
		{
			frameStep = step;
			clock += step;
			frameCount++;
		}

		internal static void BeginFixed() { fixedClock += fixedStep; inFixed = true; }
		internal static void EndFixed() { inFixed = false; }
		internal static void LevelLoaded() { levelLoadClock = clock; }
	}

	public static class Application
	{
		/// <summary>
		/// The value is only stored, because frames advance only when the host calls Step or Run;
		/// Unity uses it to cap the frame rate.
		/// </summary>
		public static int targetFrameRate = -1;
		public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		internal static int activeIndex = -1;

		public static int sceneCountInBuildSettings { get { return Host.sceneCount; } }
		public static Scene GetActiveScene() { return new Scene { buildIndex = activeIndex }; }

		/// <summary>Loads at the end of the current frame, or at once outside a frame.</summary>
		public static void LoadScene(int sceneBuildIndex) { Host.LoadScene(sceneBuildIndex); }
	}
}
