// Part of the Unity engine stand-in: the frame (Awake, OnEnable, Start, Update, coroutines,
// Invoke, LateUpdate, end of frame, Destroy), scenes, Instantiate and the 2D trigger overlap.
// Members marked "host" are the entry points the host program (example/) and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class SceneData
		{
			public string name;
			public bool isLoaded;
			public readonly List<GameObject> roots = new List<GameObject>();
		}

		static readonly List<SceneData> scenes = new List<SceneData>();
		static readonly List<SceneData> pendingLoads = new List<SceneData>();
		static SceneData activeScene, buildingScene, dontDestroyScene;
		static int deferDepth;
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Object>> pendingDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<Tuple<float, Object, Action>> invokes = new List<Tuple<float, Object, Action>>();
		static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		/// <summary>host: builds a scene's objects by name when the game loads it.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>host: every exception a script threw (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>host: the names of the loaded scenes, in load order.</summary>
		public static IEnumerable<string> LoadedScenes { get { return scenes.Where(s => s.isLoaded && s != dontDestroyScene).Select(s => s.name); } }

		/// <summary>host: forgets every object and scene, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (var go in AllObjects().ToList())
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			scenes.Clear(); pendingLoads.Clear(); deferred.Clear(); coroutines.Clear();
			pendingDestroy.Clear(); invokes.Clear(); touching.Clear(); Errors.Clear();
			activeScene = buildingScene = dontDestroyScene = null;
			deferDepth = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			JsonAssets.Clear();
		}

		/// <summary>host: builds a scene's objects now; Awake and OnEnable run once the whole scene is there.</summary>
		public static void BuildScene(string sceneName, Action build)
		{
			var scene = FindScene(sceneName) ?? AddScene(sceneName);
			var previous = buildingScene;
			buildingScene = scene;
			deferDepth++;
			try { build(); }
			finally
			{
				buildingScene = previous;
				scene.isLoaded = true;
				EndDefer();
			}
		}

		/// <summary>host: makes an object a prefab, an asset that is never awake and only copied by Instantiate.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			if (go.scene != null) go.scene.roots.Remove(go);
			SetScene(go, null);
			return go;
		}

		/// <summary>host: runs frames for that much game time.</summary>
		public static void Run(float seconds, float frameTime = 1f / 30f)
		{
			for (float t = 0f; t < seconds; t += frameTime)
				Step(frameTime);
		}

		/// <summary>host: runs one frame.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			foreach (var scene in pendingLoads.ToList())
			{
				pendingLoads.Remove(scene);
				try { BuildScene(scene.name, () => { if (SceneBuilder != null) SceneBuilder(scene.name); }); }
				catch (Exception e) { ReportError(e); }
			}

			foreach (var mb in Behaviours().Where(b => b.isActiveAndEnabled && b.awoken && !b.started).ToList())
			{
				if (!mb.isActiveAndEnabled || mb.started) continue;
				mb.started = true;
				var result = CallMessage(mb, "Start", null);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}

			CheckTriggers();
			// No FixedUpdate is ever called in this stub, unlike Unity, which calls it on each
			// fixed physics step; each frame here runs only Start, Update and LateUpdate on the
			// behaviours.
			foreach (var mb in Behaviours().ToList())
				if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "Update", null);

			foreach (var call in invokes.Where(i => i.Item1 <= Time.time).ToList())
			{
				invokes.Remove(call);
				if (call.Item2) call.Item3();
			}

			StepCoroutines(false);
			foreach (var mb in Behaviours().ToList())
				if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "LateUpdate", null);
			StepCoroutines(true);

			foreach (var d in pendingDestroy.Where(p => p.Key <= Time.time).ToList())
			{
				pendingDestroy.Remove(d);
				DestroyNow(d.Value);
			}
			Input.EndFrame();
		}

		/// <summary>host: sends a message to every active script, as Unity does with OnApplicationPause and OnApplicationQuit.</summary>
		public static void SendToAll(string methodName, object value)
		{
			foreach (var mb in Behaviours().Where(b => b.isActiveAndEnabled).ToList())
				CallMessage(mb, methodName, value);
		}

		// ---- objects ----

		internal static SceneData SceneForNewObject()
		{
			if (buildingScene != null) return buildingScene;
			if (activeScene == null) activeScene = AddScene("Untitled");
			return activeScene;
		}

		static SceneData FindScene(string sceneName) { return scenes.FirstOrDefault(s => s.name == sceneName); }

		static SceneData AddScene(string sceneName)
		{
			var scene = new SceneData { name = sceneName };
			scenes.Add(scene);
			if (activeScene == null) activeScene = scene;
			return scene;
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return scenes.SelectMany(s => s.roots).ToList();
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (var child in go.transform.children.ToList())
				foreach (var g in Tree(child.gameObject))
					yield return g;
		}

		/// <summary>host: every object in the loaded scenes.</summary>
		public static IEnumerable<GameObject> AllObjects() { return LiveObjects().SelectMany(Tree); }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>());
		}

		internal static void MoveToScene(GameObject go, SceneData scene)
		{
			if (go.scene == scene) return;
			SetScene(go, scene);
			if (scene != null) Awaken(go);
		}

		static void SetScene(GameObject go, SceneData scene)
		{
			foreach (var g in Tree(go)) g.scene = scene;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object is left where it is, with nothing logged, in this stub, while Unity
			// logs a warning that DontDestroyOnLoad works only on root objects.
			if (go == null || go.transform.parent != null || go.scene == null) return;
			if (dontDestroyScene == null)
			{
				dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
				scenes.Insert(0, dontDestroyScene);
			}
			go.scene.roots.Remove(go);
			SetScene(go, dontDestroyScene);
			dontDestroyScene.roots.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.scene == null) return;
			if (deferDepth > 0) deferred.Add(mb);
			else Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.gameObject.scene == null || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				CallMessage(mb, "Awake", null);
			}
			if (mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy && !mb.destroyed)
			{
				mb.enabledCalled = true;
				CallMessage(mb, "OnEnable", null);
			}
		}

		static void Awaken(GameObject go)
		{
			if (deferDepth > 0)
			{
				deferred.AddRange(Tree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()));
				return;
			}
			foreach (var mb in Tree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				Wake(mb);
		}

		static void EndDefer()
		{
			if (--deferDepth > 0) return;
			while (deferred.Count > 0)
			{
				var list = deferred.ToList();
				deferred.Clear();
				foreach (var mb in list) Wake(mb);
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.scene == null || go.activeInHierarchy == wasActive) return;
			if (go.activeInHierarchy) { Awaken(go); return; }
			foreach (var mb in Tree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				Disable(mb);
		}

		static void Disable(MonoBehaviour mb)
		{
			StopAllCoroutines(mb);
			if (!mb.enabledCalled) return;
			mb.enabledCalled = false;
			CallMessage(mb, "OnDisable", null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || mb.gameObject == null || mb.gameObject.scene == null || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Wake(mb);
			else if (mb.enabledCalled)
			{
				mb.enabledCalled = false;
				CallMessage(mb, "OnDisable", null);
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) pendingDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (var g in Tree(go).Reverse().ToList())
					foreach (var c in g.components.ToList()) DestroyComponent(c);
				foreach (var g in Tree(go).ToList()) g.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				else if (go.scene != null) go.scene.roots.Remove(go);
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null && !mb.destroyed)
			{
				Disable(mb);
				if (mb.awoken) CallMessage(mb, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		// ---- messages ----

		/// <summary>calls a message method found by name on the most derived type, public or not.</summary>
		public static object CallMessage(object target, string methodName, object value)
		{
			var method = FindMethod(target.GetType(), methodName, value != null);
			if (method == null) return null;
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				ReportError(e.InnerException);
				return null;
			}
		}

		static MethodInfo FindMethod(Type type, string methodName, bool withValue)
		{
			var key = type.FullName + ":" + methodName + ":" + withValue;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
			{
				var methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == methodName && !m.IsGenericMethod).ToList();
				found = methods.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0))
					?? methods.FirstOrDefault(m => m.GetParameters().Length <= 1 && m.GetParameters().All(p => p.IsOptional || withValue));
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>host: records an exception a script threw.</summary>
		public static void ReportError(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		internal static void Invoke(MonoBehaviour mb, string methodName, float time)
		{
			Schedule(mb, time, () => CallMessage(mb, methodName, null));
		}

		/// <summary>runs the action after that time while its owner lives.</summary>
		internal static void Schedule(Object owner, float time, Action action)
		{
			invokes.Add(Tuple.Create(Time.time + time, owner, action));
		}

		internal static void CancelInvoke(MonoBehaviour mb) { invokes.RemoveAll(i => i.Item2 == mb); }

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.Stop();
				return co;
			}
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var co in coroutines.Where(c => c.owner == owner && c.Routine == routine).ToList()) co.Stop();
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (var co in coroutines.Where(c => c.owner == owner).ToList()) co.Stop();
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.Stop(); continue; }
				if (co.Ready(endOfFrame)) co.Advance();
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original, Transform parent)
		{
			var root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null)
			{
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var previous = buildingScene;
			buildingScene = parent != null ? parent.gameObject.scene : SceneForNewObject();
			deferDepth++;
			try
			{
				var clone = CloneTree(root, map);
				clone.name = root.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Value is Component && !(pair.Value is Transform))
						RemapFields(pair.Value, pair.Value.GetType(), map, 0);
				if (parent != null) clone.transform.SetParent(parent, false);
				Awaken(clone);
			}
			finally
			{
				buildingScene = previous;
				EndDefer();
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.activeSelf_ = source.activeSelf_;
			map[source] = go;
			var st = (RectTransform)source.transform;
			var t = (RectTransform)go.transform;
			t.localPosition = st.localPosition; t.localScale = st.localScale;
			t.sizeDelta = st.sizeDelta; t.pivot = st.pivot; t.anchorMin = st.anchorMin; t.anchorMax = st.anchorMax;
			map[st] = t;
			foreach (var c in source.components.Skip(1))
			{
				var copy = (Component)c.ShallowCopy();
				copy.gameObject = go;
				var mb = copy as MonoBehaviour;
				if (mb != null) mb.awoken = mb.started = mb.enabledCalled = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static void RemapFields(object target, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (var t = type; t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsPrimitive && f.FieldType != typeof(string))
						f.SetValue(target, Remap(f.GetValue(target), map, depth));
		}

		static object Remap(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || depth > 8) return value;
			var o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : value;
			}
			var d = value as Delegate;
			if (d != null)
			{
				var target = d.Target as Object;
				Object mapped;
				return target != null && map.TryGetValue(target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d;
			}
			var array = value as Array;
			if (array != null)
			{
				var copy = (Array)array.Clone();
				if (!array.GetType().GetElementType().IsPrimitive)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
				return copy;
			}
			var type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) list.Add(Remap(item, map, depth + 1));
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsPrimitive && !type.IsEnum
				|| type.Namespace != null && type.Namespace.StartsWith("UnityEngine") && type.IsClass)
			{
				if (type.IsValueType || type.Namespace == "System") return value;
				var copy = memberwiseClone.Invoke(value, null);
				RemapFields(copy, type, map, depth + 1);
				return copy;
			}
			return value;
		}

		/// <summary>Unity's serializer leaves no serialized field null: events, serializable classes, arrays, lists and strings get a blank value.</summary>
		internal static void InitSerializedFields(object target, Type type, int depth)
		{
			if (depth > 4) return;
			for (var t = type; t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(target) != null || f.IsDefined(typeof(NonSerializedAttribute), false) || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					var ft = f.FieldType;
					object value = null;
					if (ft == typeof(string)) value = "";
					else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
					else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
						&& ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						value = Activator.CreateInstance(ft);
						InitSerializedFields(value, ft, depth + 1);
					}
					if (value != null) f.SetValue(target, value);
				}
		}

		// ---- 2D triggers ----

		static void CheckTriggers()
		{
			// Any two enabled colliders on different active objects whose boxes overlap count as
			// touching in this stub, while Unity sends trigger messages only when one collider is
			// marked as a trigger and a Rigidbody2D is involved.
			var colliders = AllObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			var now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].bounds.Overlaps(colliders[j].bounds))
						now.Add(Tuple.Create(colliders[i], colliders[j]));
			// Only OnTriggerEnter2D is sent, once for each newly overlapping pair; this stub never
			// sends OnTriggerStay2D or OnTriggerExit2D, which Unity sends while a pair keeps
			// touching and when it separates.
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
			{
				pair.Item1.gameObject.SendMessage("OnTriggerEnter2D", pair.Item2);
				pair.Item2.gameObject.SendMessage("OnTriggerEnter2D", pair.Item1);
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		// ---- scenes ----

		internal static void LoadScene(string sceneName, bool additive)
		{
			if (!additive)
				foreach (var s in scenes.Where(s => s != dontDestroyScene).ToList()) UnloadScene(s.name);
			var scene = AddScene(sceneName);
			pendingLoads.Add(scene);
		}

		internal static bool UnloadScene(string sceneName)
		{
			var scene = FindScene(sceneName);
			if (scene == null) return false;
			foreach (var go in scene.roots.ToList()) DestroyNow(go);
			scenes.Remove(scene);
			pendingLoads.Remove(scene);
			if (activeScene == scene) activeScene = scenes.FirstOrDefault(s => s != dontDestroyScene);
			return true;
		}

		internal static SceneManagement.Scene GetScene(string sceneName)
		{
			return new SceneManagement.Scene(FindScene(sceneName), sceneName);
		}

		internal static void SetActive(SceneData scene)
		{
			if (scene != null && scenes.Contains(scene)) activeScene = scene;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitingOn;
		float resumeAt;
		int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal IEnumerator Routine { get { return stack.Count > 0 ? stack.ToArray().Last() : null; } }
		internal void Stop() { done = true; stack.Clear(); }

		internal bool Ready(bool endOfFrame)
		{
			if (waitingOn is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || frame == Time.frameCount) return false;
			if (waitingOn is WaitForSeconds) return Time.time >= resumeAt;
			if (waitingOn is Coroutine) return ((Coroutine)waitingOn).done;
			if (waitingOn is CustomYieldInstruction) return !((CustomYieldInstruction)waitingOn).keepWaiting;
			if (waitingOn is AsyncOperation) return ((AsyncOperation)waitingOn).isDone;
			return true;
		}

		internal void Advance()
		{
			frame = Time.frameCount;
			waitingOn = null;
			while (!done && stack.Count > 0)
			{
				bool more;
				try { more = stack.Peek().MoveNext(); }
				catch (Exception e)
				{
					Engine.ReportError(e);
					Stop();
					return;
				}
				if (done) return;
				if (!more)
				{
					stack.Pop();
					continue;
				}
				var current = stack.Peek().Current;
				var nested = current as IEnumerator;
				if (nested != null && !(current is CustomYieldInstruction))
				{
					stack.Push(nested);
					continue;
				}
				waitingOn = current;
				var wait = current as WaitForSeconds;
				if (wait != null) resumeAt = Time.time + wait.seconds;
				return;
			}
			done = true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone is always true in this stub, so a yielded AsyncOperation resumes its coroutine on
		/// the next frame and progress reads 1, while Unity's operations report their real state
		/// and can take several frames.
		/// </summary>
		public virtual bool isDone { get { return true; } }
		public virtual float progress { get { return isDone ? 1f : 0f; } }
	}
}
