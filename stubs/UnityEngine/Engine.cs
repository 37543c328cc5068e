// Stand-in for Unity's player loop: Awake/OnEnable/Start/Update/LateUpdate/OnGUI/OnDisable/OnDestroy by reflection,
// coroutines, Invoke, destruction, Instantiate's deep copy and scene loads, run in a fixed step of simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The host's scene set-up: called with the scene's name when the game loads a scene.</summary>
		public static Action<string> SceneLoader;
		/// <summary>Frames run per simulated second.</summary>
		public static float FrameStep = 1f / 30f;
		/// <summary>While true, new objects are assets (prefabs) outside the scene.</summary>
		public static bool creatingAssets;
		/// <summary>While true (scene set-up), new components are not woken until Activate.</summary>
		public static bool loadingScene;
		public static int FrameCount { get; private set; }
		public static string CurrentScene = "";
		public static string PendingScene;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<ScriptableObject> liveScriptables = new List<ScriptableObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Behaviour> pendingAwake = new List<Behaviour>();

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; }

		public static void Reset()
		{
			objects.Clear(); liveScriptables.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); pendingAwake.Clear();
			FrameCount = 0; Time.Reset(); creatingAssets = false; loadingScene = false; PendingScene = null; CurrentScene = "";
			Input.Reset(); Application.ResetQuit(); GUI.PressNext = null; GUI.Drawn = new List<string>();
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed && !o.isAsset).ToList(); }
		public static IEnumerable<GameObject> AllObjects() { return objects.Where(o => !o.destroyed).ToList(); }

		// ---------- messages ----------
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		public static MethodInfo FindMethod(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methodCache[key] = m;
			return m;
		}

		/// <summary>Calls a message method by name; an IEnumerator result is started as a coroutine.</summary>
		public static bool CallMessage(Object target, string name, object arg = null)
		{
			var m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object result;
			try { result = m.Invoke(target, ps.Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			var routine = result as IEnumerator;
			if (routine != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, routine);
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg, bool requireActive)
		{
			if (requireActive && !go.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
				if (!c.destroyed && CallMessage(c, name, arg)) any = true;
			return any;
		}

		// ---------- life cycle ----------
		internal static void ComponentAdded(Component c)
		{
			var b = c as Behaviour;
			if (b == null) return;
			if (loadingScene) { pendingAwake.Add(b); return; }
			if (c.gameObject.activeInHierarchy) Wake(b);
		}

		/// <summary>Ends a scene set-up: wakes every behaviour made since it began in the scene's order, each one's OnEnable just after its Awake, as Unity does after loading a scene.</summary>
		public static void Activate()
		{
			loadingScene = false;
			var list = pendingAwake.ToList(); pendingAwake.Clear();
			foreach (var b in list) if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy && !b.gameObject.isAsset) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (b.gameObject.isAsset || b.destroyed) return;
			if (!b.awoken) { b.awoken = true; CallMessage(b, "Awake"); }
			if (!b.destroyed && b.enabledValue && !b.enabledCalled && b.gameObject.activeInHierarchy) { b.enabledCalled = true; CallMessage(b, "OnEnable"); }
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (loadingScene || go.isAsset) return;
			var all = go.transform.GetComponentsInChildren<Behaviour>(true)
				.Where(b => b.gameObject.activeInHierarchy == nowActive).ToList();
			if (nowActive)
			{
				foreach (var b in all) Wake(b);
			}
			else
			{
				foreach (var b in all)
				{
					if (b.enabledCalled) { b.enabledCalled = false; CallMessage(b, "OnDisable"); }
					var mb = b as MonoBehaviour;
					if (mb != null) StopCoroutines(mb, c => true);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loadingScene || b.gameObject == null || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
			if (b.enabledValue) Wake(b);
			else if (b.enabledCalled) { b.enabledCalled = false; CallMessage(b, "OnDisable"); }
		}

		// ---------- destruction ----------
		internal static void QueueDestroy(Object o, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var go = o as GameObject;
			if (go != null)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList()) DestroyComponent(c);
				go.destroyed = true;
				if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			var comp = o as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); return; }
			if (o is ScriptableObject) { CallMessage(o, "OnDisable"); CallMessage(o, "OnDestroy"); liveScriptables.Remove((ScriptableObject)o); }
			o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			var b = c as Behaviour;
			if (b != null && !b.gameObject.isAsset)
			{
				if (b.enabledCalled) { b.enabledCalled = false; CallMessage(b, "OnDisable"); }
				if (b.awoken) CallMessage(b, "OnDestroy");
				var mb = b as MonoBehaviour;
				if (mb != null) { StopCoroutines(mb, x => true); invokes.RemoveAll(i => i.owner == mb); }
			}
			c.destroyed = true;
		}

		// ---------- coroutines and invokes ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine, methodName = methodName, startedFrame = FrameCount };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitingFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w == null) return co.startedFrame < FrameCount;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt - 1e-4f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WaitForFixedUpdate) return true;
			if (w is IEnumerator) return true;
			var p = w.GetType().GetProperty("isDone");
			if (p != null) return (bool)p.GetValue(w);
			return true;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.owner.destroyed) { co.done = true; break; }
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; break; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; break; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction)) { co.stack.Push((IEnumerator)y); continue; }
				if (y is CustomYieldInstruction)
				{
					if (!((CustomYieldInstruction)y).keepWaiting) continue;
					co.stack.Push(new WaitCustom((CustomYieldInstruction)y));
					co.waitingFor = null; co.startedFrame = FrameCount;
					break;
				}
				co.waitingFor = y;
				co.startedFrame = FrameCount;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				break;
			}
			if (co.done) coroutines.Remove(co);
		}

		class WaitCustom : IEnumerator
		{
			readonly CustomYieldInstruction y; public WaitCustom(CustomYieldInstruction y) { this.y = y; }
			public object Current { get { return null; } }
			public bool MoveNext() { return y.keepWaiting; }
			public void Reset() { }
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (Ready(co, endOfFrame)) Advance(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToList())
			{
				if (!invokes.Contains(i) || Time.time < i.at - 1e-4f) continue;
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				if (!i.owner.destroyed && i.owner.gameObject.activeInHierarchy) CallMessage(i.owner, i.method);
			}
		}

		// ---------- the frame ----------
		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects.ToList())
				if (!go.destroyed && !go.isAsset && go.activeInHierarchy)
					foreach (var c in go.components.ToList())
						if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).enabledValue && ((MonoBehaviour)c).awoken) list.Add((MonoBehaviour)c);
			return list;
		}

		/// <summary>Runs one frame: Start of new behaviours, Update, coroutines, invokes, LateUpdate, OnGUI, end-of-frame work.</summary>
		public static void Frame()
		{
			FrameCount++;
			// Time moves by FrameStep each frame whatever real time passes, unlike Unity's
			// measured deltaTime, and Frame sends no FixedUpdate.
			Time.Advance(FrameStep);
			foreach (var b in Live()) if (!b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; CallMessage(b, "Start"); }
			foreach (var b in Live()) if (b.started && !b.destroyed && b.isActiveAndEnabled) CallMessage(b, "Update");
			// Animations advance each frame, so that their clips' events are sent on time.
			foreach (var go in objects.ToList()) if (!go.destroyed && !go.isAsset && go.activeInHierarchy) foreach (var a in go.components.OfType<Animation>().ToList()) a.Sync();
			RunInvokes();
			RunCoroutines(false);
			foreach (var b in Live()) if (b.started && !b.destroyed && b.isActiveAndEnabled) CallMessage(b, "LateUpdate");
			GUI.BeginPass();
			foreach (var b in Live()) if (b.started && !b.destroyed && b.isActiveAndEnabled) CallMessage(b, "OnGUI");
			GUI.EndPass();
			RunCoroutines(true);
			foreach (var d in destroyQueue.ToList())
				if (Time.time >= d.Value - 1e-4f) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
			if (PendingScene != null) { string s = PendingScene; PendingScene = null; LoadSceneNow(s); }
		}

		/// <summary>Runs frames for the given simulated seconds.</summary>
		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / FrameStep));
			for (int i = 0; i < n; i++) Frame();
		}

		public static void LoadSceneNow(string scene)
		{
			foreach (var go in objects.Where(o => !o.destroyed && !o.isAsset && o.transform.parentValue == null && !o.dontDestroy).ToList()) DestroyNow(go);
			CurrentScene = scene;
			if (SceneLoader != null) SceneLoader(scene);
		}

		public static void Pause(bool paused)
		{
			foreach (var b in Live()) CallMessage(b, "OnApplicationPause", paused);
			foreach (var b in Live()) CallMessage(b, "OnApplicationFocus", !paused);
		}

		// ---------- Instantiate ----------
		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject)
			{
				var so = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, so, new Dictionary<object, object>());
				so.name = original.name + "(Clone)";
				return so;
			}
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			// Any other Object, such as a Material or Texture2D, comes back as the same instance,
			// whereas Unity's Instantiate returns a copy.
			if (srcGo == null) return original;
			bool wasAssets = creatingAssets; creatingAssets = false;
			bool wasLoading = loadingScene; loadingScene = true;
			var map = new Dictionary<object, object>();
			var copy = CloneTree(srcGo, map);
			creatingAssets = wasAssets;
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				else if (pair.Key is Transform) { var s = (Transform)pair.Key; var d = (Transform)pair.Value; d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale; }
			copy.name = srcGo.name + "(Clone)";
			if (parent != null) copy.transform.SetParent(parent, worldStays);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			loadingScene = wasLoading;
			if (!wasLoading)
			{
				var fresh = copy.transform.GetComponentsInChildren<Behaviour>(true).ToList();
				pendingAwake.RemoveAll(fresh.Contains);
				foreach (var b in fresh) if (b.gameObject.activeInHierarchy) Wake(b);
			}
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name);
			go.activeSelfValue = src.activeSelfValue; go.tag = src.tag; go.layer = src.layer;
			map[src] = go; map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObjectValue = go;
				if (c is Behaviour) ((Behaviour)nc).enabledValue = ((Behaviour)c).enabledValue;
				go.components.Add(nc);
				map[c] = nc;
				if (nc is Behaviour) pendingAwake.Add((Behaviour)nc);
			}
			foreach (var ch in src.transform.children.ToList())
			{
				if (ch.destroyed) continue;
				var cc = CloneTree(ch.gameObject, map);
				cc.transform.parentValue = go.transform; go.transform.children.Add(cc.transform);
			}
			return go;
		}

		/// <summary>True for the fields Unity serializes: public or [SerializeField], not static, const or [NonSerialized].</summary>
		public static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		public static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
			if (src is Behaviour) ((Behaviour)dst).enabledValue = ((Behaviour)src).enabledValue;
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			var t = v.GetType();
			if (v is Object) { object m; return map.TryGetValue(v, out m) ? m : v; }
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (t.IsArray)
			{
				var a = (Array)v; var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)v; var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in l) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(t))
			{
				var n = Activator.CreateInstance(t); CopyFields(v, n, map); return n;
			}
			// Other reference values, such as a Dictionary or a class without [Serializable], end
			// up shared by original and clone; Unity does not serialize them, so its clone would
			// not carry them over.
			return v;
		}
	}
}
