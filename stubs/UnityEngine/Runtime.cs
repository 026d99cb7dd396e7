// Stand-in for Unity's player loop (the engine is not available here): the driver that the host and tests call, scene builders and prefabs, the lifecycle messages, coroutines, Invoke, SendMessage and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Component> live = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<Component> built = new List<Component>();
		static readonly List<PendingLoad> loads = new List<PendingLoad>();
		static int buildDepth, assetDepth;
		static bool inFrame, inEndOfFrame, quitPending, anyDestroyed;

		/// <summary>The folder Resources.Load reads (Unity's Resources folder).</summary>
		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Raised by Reset, for other stand-ins to drop their state (input, resources, GUI, physics).</summary>
		internal static event Action Resetting;

		/// <summary>The live scene objects (children too, inactive ones too) in creation order.</summary>
		public static List<GameObject> SceneObjects { get { return new List<GameObject>(LiveScene()); } }

		/// <summary>Application.LoadLevel/LoadLevelAdditive(Async)(name) run build.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>An asset GameObject (outside the scene, no messages) that build fills; placeholders are then filled and it is registered for Resources.Load(name).</summary>
		public static GameObject CreatePrefab(string name, Action<GameObject> build)
		{
			GameObject root;
			assetDepth++;
			try
			{
				root = new GameObject(name);
				try { build(root); }
				catch (Exception e) { Debug.LogException(e); }
				foreach (Component c in root.GetComponentsInChildren<Component>(true)) Serialization.FillPlaceholders(c, 0);
			}
			finally { assetDepth--; }
			Resources.Register(name, root);
			return root;
		}

		/// <summary>Runs that scene now, as the player does at launch: the scene objects but DontDestroyOnLoad ones go first.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' is not registered."); return; }
			Unload();
			Application.loadedLevelName = name;
			Build(build);
		}

		/// <summary>One frame: scene loads, Start, FixedUpdate steps with physics, Update, coroutines, Invokes, LateUpdate, OnGUI, end of frame, destroys.</summary>
		public static void Frame(float dt = 1f / 60)
		{
			if (inFrame) throw new InvalidOperationException("Runtime.Frame called from inside a frame.");
			inFrame = true;
			try
			{
				Guard(Input.BeginFrame);
				Time.frameCount++;
				Time.unscaledDelta = dt;
				// The scaled delta is never capped here, so a long dt passes straight into game
				// time, whereas Unity clamps Time.deltaTime to Time.maximumDeltaTime.
				Time.frameDelta = dt * Time.timeScale;
				Time.frameTime += Time.frameDelta;
				Time.realtime += dt;
				ProcessLoads();
				RunMessages(null, true);
				for (int steps = 0; Time.fixedTimeNow + Time.fixedDeltaTime <= Time.frameTime + 1e-6; steps++)
				{
					// Catching up stops after 16 fixed steps in one frame, and fixed time then
					// jumps to frame time, so later steps are dropped rather than run in the next
					// frame. Unity bounds the catch-up by Time.maximumDeltaTime instead of by a
					// count of steps.
					if (steps == 16) { Time.fixedTimeNow = Time.frameTime; break; }
					Time.fixedTimeNow += Time.fixedDeltaTime;
					Time.inFixedStep = true;
					try
					{
						RunMessages(i => i.FixedUpdate, false);
						Guard(() => Physics2D.Step(Time.fixedDeltaTime));
						ResumeCoroutines(Wait.Fixed);
					}
					finally { Time.inFixedStep = false; }
				}
				RunMessages(i => i.Update, true);
				ResumeCoroutines(Wait.Frame);
				RunInvokes();
				RunMessages(i => i.LateUpdate, false);
				Guard(GUI.BeginPass);
				RunMessages(i => i.OnGUI, false);
				Guard(GUI.EndPass);
				inEndOfFrame = true;
				ResumeCoroutines(Wait.EndOfFrame);
				inEndOfFrame = false;
				if (quitPending) { quitPending = false; SendQuit(); }
				ProcessDestroys();
				Compact();
			}
			finally { inFrame = inEndOfFrame = false; }
		}

		/// <summary>Runs another stand-in's part of the frame; an exception is logged and the frame goes on.</summary>
		static void Guard(Action part)
		{
			try { part(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>Frames of dt until that much unscaled time has passed.</summary>
		public static void Run(float seconds, float dt = 1f / 60)
		{
			int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < frames; i++) Frame(dt);
		}

		/// <summary>Drops every object (without messages), scene, coroutine, Invoke and pending load, and resets time; for tests.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			scene.Clear(); live.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); built.Clear(); loads.Clear(); scenes.Clear();
			buildDepth = assetDepth = 0;
			inFrame = inEndOfFrame = quitPending = anyDestroyed = false;
			Time.Reset();
			Application.Reset();
			if (Resetting != null) Resetting();
		}

		// ---- objects and components

		internal static IEnumerable<GameObject> LiveScene()
		{
			for (int i = 0; i < scene.Count; i++)
				if (!scene[i].destroyed) yield return scene[i];
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			bool wantObject = typeof(GameObject).IsAssignableFrom(type);
			foreach (GameObject go in LiveScene())
			{
				if (!go.activeInHierarchy) continue;
				if (wantObject) { yield return go; continue; }
				for (int i = 0; i < go.components.Count; i++)
					if (!go.components[i].destroyed && type.IsInstanceOfType(go.components[i])) yield return go.components[i];
			}
		}

		internal static int RootIndex(Transform t)
		{
			int index = 0;
			foreach (GameObject go in LiveScene())
			{
				if (go.transform == t) return index;
				if (go.transform._parent == null) index++;
			}
			return 0;
		}

		internal static void AttachNew(GameObject go, Transform t)
		{
			t.go = go;
			t.info = TypeInfo.Get(typeof(Transform));
			go.components.Add(t);
			go.isAsset = assetDepth > 0;
			if (!go.isAsset) scene.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = CreateComponent(go, type);
			if (c != null && !go.isAsset && buildDepth == 0 && go.activeInHierarchy) Wake(c);
			return c;
		}

		/// <summary>A new component on go; its messages wait for the caller (or for the build's end).</summary>
		internal static Component CreateComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: '" + type + "' can't be added to '" + go.name + "'.");
				return null;
			}
			Component c;
			try { c = (Component)Serialization.New(type); }
			catch (Exception e) { Debug.LogException(e); return null; }
			c.go = go;
			c.info = TypeInfo.Get(type);
			go.components.Add(c);
			if (!go.isAsset)
			{
				if (c.info.HasMessages) live.Add(c);
				if (buildDepth > 0) { c.pendingBuild = true; built.Add(c); }
			}
			return c;
		}

		static bool IsEnabled(Component c) { var b = c as Behaviour; return b == null || b.enabledFlag; }

		/// <summary>Awake once, then OnEnable if enabled, for a component whose object is active.</summary>
		static void Wake(Component c)
		{
			if (c.destroyed || c.pendingBuild) return;
			if (!c.awoken) { c.awoken = true; Message(c, c.info.Awake, null); }
			Enable(c);
		}

		/// <summary>OnEnable for an awoken component, not yet enabled, that is enabled on an active object.</summary>
		static void Enable(Component c)
		{
			if (c.destroyed || !c.awoken || c.onEnabled || !IsEnabled(c) || !c.go.activeInHierarchy) return;
			c.onEnabled = true;
			Message(c, c.info.OnEnable, null);
		}

		static void Sleep(Component c)
		{
			if (!c.onEnabled) return;
			c.onEnabled = false;
			Message(c, c.info.OnDisable, null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.go == null || b.go.isAsset || b.pendingBuild || !b.awoken) return;
			if (b.enabledFlag) Wake(b); else Sleep(b);
		}

		/// <summary>After go's active state or parent changed: Awake/OnEnable for what became active, OnDisable and stopped coroutines for what became inactive.</summary>
		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || go.isAsset) return;
			var tree = new List<GameObject>();
			Collect(go, tree, !now);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
				{
					if (now) { if (g.activeInHierarchy) Wake(c); continue; }
					Sleep(c);
					var mb = c as MonoBehaviour;
					if (mb != null) StopCoroutines(mb, null, null);
				}
		}

		/// <summary>go and its descendants in depth-first order; without inactive, children that are off themselves are left out.</summary>
		static void Collect(GameObject go, List<GameObject> list, bool inactive)
		{
			list.Add(go);
			foreach (Transform t in go.transform.children)
				if (inactive || t.go.activeSelfFlag) Collect(t.go, list, inactive);
		}

		// ---- destroying

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			destroys.Add(new KeyValuePair<Object, double>(obj, Time.frameTime + t));
		}

		internal static void DestroyNow(Object obj, bool allowDestroyingAssets)
		{
			if (obj == null) return;
			var go = obj as GameObject ?? (obj as Component)?.go;
			if (go != null && go.isAsset && !allowDestroyingAssets) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			anyDestroyed = true;
			if (obj is GameObject) { DestroyTree(go); return; }
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead."); return; }
			var c = obj as Component;
			if (c == null) { obj.destroyed = true; return; }
			Sleep(c);
			Teardown(c);
			c.destroyed = true;
			go.components.Remove(c);
		}

		static void Teardown(Component c)
		{
			if (c.awoken) { c.awoken = false; Message(c, c.info.OnDestroy, null); }
			var mb = c as MonoBehaviour;
			if (mb != null) StopCoroutines(mb, null, null);
		}

		/// <summary>OnDisable for the whole tree, then OnDestroy; then it is gone.</summary>
		static void DestroyTree(GameObject root)
		{
			var tree = new List<GameObject>();
			Collect(root, tree, true);
			foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Sleep(c);
			foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Teardown(c);
			Transform t = root.transform;
			if (t._parent != null) { t._parent.children.Remove(t); t._parent = null; }
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
		}

		static void ProcessDestroys()
		{
			for (int round = 0; round < 8 && destroys.Count > 0; round++)
			{
				var due = new List<Object>();
				destroys.RemoveAll(d => { if (d.Value > Time.frameTime + 1e-6) return false; due.Add(d.Key); return true; });
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o, false);
			}
		}

		static void Compact()
		{
			if (anyDestroyed)
			{
				anyDestroyed = false;
				scene.RemoveAll(g => g.destroyed);
				live.RemoveAll(c => c.destroyed);
			}
			coroutines.RemoveAll(c => c.done);
			invokes.RemoveAll(i => i.cancelled);
		}

		// ---- scenes

		internal static bool QueueLoad(string name, bool additive, AsyncOperation op)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			loads.Add(new PendingLoad { name = name, additive = additive, op = op });
			return true;
		}

		static void ProcessLoads()
		{
			var pending = loads.ToArray();
			loads.Clear();
			foreach (PendingLoad p in pending)
			{
				if (p.op != null && p.op.progress < 0.9f)
				{
					// Progress grows by a fixed 0.45 per frame. The first ProcessLoads after
					// queueing gives 0.45, the second gives 0.9, and the third builds the scene
					// and sets 1 and isDone. An async load therefore always finishes on the third
					// frame, whereas in Unity the progress follows the actual loading work.
					p.op.progress = Math.Min(0.9f, p.op.progress + 0.45f);
					loads.Add(p);
					continue;
				}
				if (!p.additive) { Unload(); Application.loadedLevelName = p.name; }
				Build(scenes[p.name]);
				if (p.op != null) { p.op.progress = 1f; p.op.isDone = true; }
			}
		}

		static void Unload()
		{
			foreach (GameObject go in SceneObjects)
				if (!go.destroyed && go.transform._parent == null && !go.keepOnLoad) { anyDestroyed = true; DestroyTree(go); }
		}

		/// <summary>Runs a builder with messages held back; then placeholders, then Awake and OnEnable in creation order.</summary>
		static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally
			{
				foreach (Component c in built.ToArray()) if (!c.destroyed) Serialization.FillPlaceholders(c, 0);
				buildDepth--;
			}
			if (buildDepth > 0) return;
			var all = built.ToArray();
			built.Clear();
			foreach (Component c in all) c.pendingBuild = false;
			foreach (Component c in all)
				if (!c.destroyed && !c.awoken && c.go.activeInHierarchy) { c.awoken = true; Message(c, c.info.Awake, null); }
			foreach (Component c in all) Enable(c);
		}

		// ---- Instantiate

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			GameObject dst = CloneTree(src, null, map);
			dst.name = src.name + "(Clone)";
			dst.transform.localPosition = placed ? position : src.transform.position;
			dst.transform.localRotation = placed ? rotation : src.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				var from = pair.Key as Component;
				if (from != null && !(from is Transform)) Serialization.CopyFields(from, (Component)pair.Value, map);
			}
			if (!dst.isAsset && buildDepth == 0 && dst.activeSelfFlag) ActiveChanged(dst, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name);
			dst.activeSelfFlag = src.activeSelfFlag;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			Transform t = dst.transform;
			if (parent != null) { t._parent = parent; parent.children.Add(t); }
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = CreateComponent(dst, c.GetType());
				if (copy != null) map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.go, t, map);
			return dst;
		}

		// ---- messages

		/// <summary>The messages the loop sends, found once per type on any access level.</summary>
		internal sealed class TypeInfo
		{
			internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit;
			internal bool HasMessages;
			static readonly Dictionary<Type, TypeInfo> cache = new Dictionary<Type, TypeInfo>();

			internal static TypeInfo Get(Type t)
			{
				TypeInfo i;
				if (cache.TryGetValue(t, out i)) return i;
				i = new TypeInfo
				{
					Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"),
					FixedUpdate = Find(t, "FixedUpdate"), Update = Find(t, "Update"), LateUpdate = Find(t, "LateUpdate"),
					OnGUI = Find(t, "OnGUI"), OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy"),
					OnApplicationQuit = Find(t, "OnApplicationQuit"),
				};
				i.HasMessages = i.Awake != null || i.OnEnable != null || i.Start != null || i.FixedUpdate != null || i.Update != null
					|| i.LateUpdate != null || i.OnGUI != null || i.OnDisable != null || i.OnDestroy != null || i.OnApplicationQuit != null;
				cache[t] = i;
				return i;
			}

			static MethodInfo Find(Type t, string name)
			{
				foreach (MethodInfo m in Methods(t, name)) if (m.GetParameters().Length == 0) return m;
				return null;
			}
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
		static readonly object NoValueMarker = new object();
		/// <summary>Stands for "no argument" in the SendMessage overloads without a value.</summary>
		internal static object NoValue { get { return NoValueMarker; } }

		/// <summary>Instance methods of that name with at most one parameter, most derived first, private ones of base classes too.</summary>
		static MethodInfo[] Methods(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return methodCache[key] = list.ToArray();
		}

		/// <summary>The method that takes value (or, failing that, no argument), as SendMessage picks it.</summary>
		static MethodInfo Pick(Type type, string name, object value, out object[] args)
		{
			MethodInfo[] ms = Methods(type, name);
			args = null;
			if (value != NoValueMarker)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length != 1) continue;
					Type p = ps[0].ParameterType;
					if (value == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(value))
					{
						args = new[] { value };
						return m;
					}
				}
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		/// <summary>Calls a message; an exception is logged and the loop goes on; a returned IEnumerator runs as a coroutine.</summary>
		static void Message(Component c, MethodInfo m, object[] args)
		{
			if (m == null) return;
			object result;
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
			catch (Exception e) { Debug.LogException(e); return; }
			var routine = result as IEnumerator;
			var mb = c as MonoBehaviour;
			if (routine != null && mb != null) StartCoroutine(mb, routine, null);
		}

		/// <summary>The picked message for enabled components on active objects; components added during the pass wait. Start comes first, once, in the
		/// start and Update passes; the other passes skip components not started yet.</summary>
		static void RunMessages(Func<TypeInfo, MethodInfo> pick, bool start)
		{
			for (int i = 0, n = live.Count; i < n; i++)
			{
				Component c = live[i];
				if (c.destroyed || !c.onEnabled || !c.started && !start) continue;
				if (!c.started)
				{
					c.started = true;
					Message(c, c.info.Start, null);
					if (c.destroyed || !c.onEnabled) continue;
				}
				if (pick != null) Message(c, pick(c.info), null);
			}
		}

		/// <summary>To go only, or with broadcast to go and its active children (BroadcastMessage).</summary>
		internal static void Send(GameObject go, string methodName, object value, SendMessageOptions options, bool broadcast)
		{
			if (go == null) return;
			var targets = new List<GameObject>();
			if (broadcast) Collect(go, targets, false);
			else targets.Add(go);
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					object[] args;
					MethodInfo m = Pick(c.GetType(), methodName, value, out args);
					if (m == null) continue;
					received = true;
					Message(c, m, args);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal static void RequestQuit()
		{
			if (inFrame) quitPending = true; else SendQuit();
		}

		static void SendQuit()
		{
			foreach (Component c in live.ToArray())
				if (!c.destroyed && c.awoken && c.go.activeInHierarchy) Message(c, c.info.OnApplicationQuit, null);
		}

		// ---- coroutines

		internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Async, Routine }

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: the routine is null."); return null; }
			if (mb.go == null || mb.go.isAsset || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(mb, routine, methodName);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value, bool hasValue)
		{
			object[] args;
			MethodInfo m = Pick(mb.GetType(), methodName, hasValue ? value : NoValueMarker, out args);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			return StartCoroutine(mb, routine, methodName);
		}

		/// <summary>Stops mb's coroutines: those started by methodName, or the one running routine, or (both null) all.</summary>
		internal static void StopCoroutines(MonoBehaviour mb, string methodName, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == mb && (methodName == null ? routine == null || co.routine == routine : co.methodName == methodName))
					co.done = true;
		}

		/// <summary>Runs the coroutine until it yields something to wait for; nested IEnumerators run inside it.</summary>
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; return; }
				IEnumerator top = co.stack[co.stack.Count - 1];
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!moved)
				{
					co.stack.RemoveAt(co.stack.Count - 1);
					if (co.stack.Count > 0) continue;
					co.done = true;
					ResumeWaiters(co);
					return;
				}
				object y = top.Current;
				co.resumeFrame = Time.frameCount + 1;
				co.waitOn = null;
				var other = y as Coroutine;
				if (other != null) { if (other.done) continue; co.wait = Wait.Routine; co.waitOn = other; return; }
				var nested = y as IEnumerator;
				if (nested != null) { co.stack.Add(nested); continue; }
				if (y is WaitForSeconds) { co.wait = Wait.Seconds; co.resumeTime = Time.time + ((WaitForSeconds)y).seconds; }
				else if (y is WaitForFixedUpdate) co.wait = Wait.Fixed;
				else if (y is WaitForEndOfFrame) { co.wait = Wait.EndOfFrame; if (!inEndOfFrame) co.resumeFrame = Time.frameCount; }
				else if (y is AsyncOperation) { co.wait = Wait.Async; co.waitOn = y; }
				else co.wait = Wait.Frame;
				return;
			}
		}

		static void ResumeWaiters(Coroutine finished)
		{
			for (int i = 0; i < coroutines.Count; i++)
			{
				Coroutine co = coroutines[i];
				if (!co.done && co.wait == Wait.Routine && co.waitOn == finished) { co.wait = Wait.Frame; Step(co); }
			}
		}

		/// <summary>Wait.Frame stands for the pass after Update (null, seconds, async operations, other coroutines).</summary>
		static void ResumeCoroutines(Wait phase)
		{
			for (int i = 0, n = coroutines.Count; i < n; i++)
			{
				Coroutine co = coroutines[i];
				if (co.done) continue;
				bool ready;
				switch (co.wait)
				{
					case Wait.Frame: ready = phase == Wait.Frame && Time.frameCount >= co.resumeFrame; break;
					case Wait.Seconds: ready = phase == Wait.Frame && Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime; break;
					case Wait.Async: ready = phase == Wait.Frame && Time.frameCount >= co.resumeFrame && ((AsyncOperation)co.waitOn).isDone; break;
					case Wait.Routine: ready = phase == Wait.Frame && ((Coroutine)co.waitOn).done; break;
					case Wait.Fixed: ready = phase == Wait.Fixed; break;
					default: ready = phase == Wait.EndOfFrame && Time.frameCount >= co.resumeFrame; break;
				}
				if (ready) Step(co);
			}
		}

		// ---- Invoke

		sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal double due;
			internal bool cancelled;
		}

		internal static void AddInvoke(MonoBehaviour mb, string methodName, float time)
		{
			invokes.Add(new Invocation { owner = mb, methodName = methodName, due = Time.frameTime + time });
		}

		/// <summary>Due Invokes, once each, on disabled and inactive behaviours too (as Unity); none on a destroyed one.</summary>
		static void RunInvokes()
		{
			for (int i = 0, n = invokes.Count; i < n; i++)
			{
				Invocation inv = invokes[i];
				if (inv.cancelled || inv.due > Time.frameTime + 1e-6) continue;
				inv.cancelled = true;
				if (inv.owner.destroyed) continue;
				object[] args;
				MethodInfo m = Pick(inv.owner.GetType(), inv.methodName, NoValueMarker, out args);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
					continue;
				}
				Message(inv.owner, m, null);
			}
		}

		sealed class PendingLoad
		{
			internal string name;
			internal bool additive;
			internal AsyncOperation op;
		}
	}
}
