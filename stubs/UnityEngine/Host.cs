// Stands in for Unity's player loop: frame stepping, messages, coroutines, Invoke, Destroy queue and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Each frame moves game time by this fixed step times timeScale, and realtimeSinceStartup
		/// counts frames times this step, unlike Unity, where both follow real elapsed time.
		/// </summary>
		public const float Step = 1f / 30f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Step;
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float _s; public WaitForSeconds(float seconds) { _s = seconds; } }
	public class AsyncOperation : YieldInstruction
	{
		internal bool _done;
		public bool isDone => _done;
		/// <summary>
		/// A handler added after Complete has run is never called here, unlike Unity, which calls a
		/// handler added to a finished operation straight away.
		/// </summary>
		public event Action<AsyncOperation> completed;
		internal void Complete() { if (_done) return; _done = true; completed?.Invoke(this); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner; internal string Method;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Wait; internal int WaitFrame; internal float ResumeAt; internal bool Done;
	}

	public static class Host
	{
		static readonly List<GameObject> _roots = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		class Inv { public MonoBehaviour Owner; public string Method; public float Due, Rate; }
		static readonly List<Inv> _invokes = new List<Inv>();
		static readonly List<(Object o, float due)> _destroyQueue = new List<(Object, float)>();
		static readonly Queue<(Vector3 pos, bool down)> _pointer = new Queue<(Vector3, bool)>();
		static bool _endOfFrame;

		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string DataPath = Path.Combine(AppContext.BaseDirectory, "data");
		public static bool QuitRequested { get; internal set; }
		public static NetworkReachability Network = NetworkReachability.ReachableViaLocalAreaNetwork;   // Application.internetReachability
		public static event Action<string> Output;
		internal static void Print(string s) { if (Output != null) Output(s); else Console.WriteLine(s); }
		public static IReadOnlyList<GameObject> Roots => _roots.Where(g => g).ToList();

		public static void SetPointer(Vector3 screenPos, bool down) => _pointer.Enqueue((screenPos, down));
		public static void SetScroll(float delta) => Input._nextScroll += delta;

		public static void Reset()
		{
			foreach (var g in _roots.ToArray()) if (g) { try { DestroyNow(g); } catch (Exception e) { Debug.LogException(e); } }
			_roots.Clear(); _behaviours.Clear(); _coroutines.Clear(); _invokes.Clear(); _destroyQueue.Clear(); _pointer.Clear();
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0; Time.frameCount = 0; Time.timeScale = 1f;
			Time.deltaTime = Time.Step;
			Input.ResetState(); Screen.ResetState(); Shader.ResetGlobals(); Resources.ClearCache(); Net.ResetState();
			QuitRequested = false; Network = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static void Run(float seconds) { int n = seconds <= 0 ? 0 : Math.Max(1, (int)Math.Ceiling(seconds * 30f - 1e-3f)); for (int i = 0; i < n; i++) Step(); }

		public static void Step()
		{
			Time.frameCount++;
			Time.deltaTime = Time.Step * Time.timeScale;
			Time.time += Time.deltaTime; Time.unscaledTime += Time.Step; Time.realtimeSinceStartup = Time.frameCount * Time.Step;
			if (_pointer.Count > 0) { var p = _pointer.Dequeue(); Input.BeginFrame(p.pos, p.down); } else Input.BeginFrame(Input.mousePosition, Input._down);
			Net.Pump();
			RunStarts();
			// FixedUpdate runs exactly once per frame, just before Update, unlike Unity, which
			// calls it zero or more times per frame on its own fixed timestep.
			foreach (var b in _behaviours.ToArray()) if (b._onEnabled && b._started && b) Call(b, "FixedUpdate");
			foreach (var b in _behaviours.ToArray()) if (b._onEnabled && b._started && b) Call(b, "Update");
			RunCoroutines();
			RunInvokes();
			foreach (var b in _behaviours.ToArray()) if (b._onEnabled && b._started && b) Call(b, "LateUpdate");
			foreach (var cam in Camera.allCameras) cam.RenderImageEffects();
			_endOfFrame = true;
			// End-of-frame coroutines resume here after LateUpdate and image effects;
			// Object.Destroy targets whose delay has passed go in the loop below, later in the
			// same frame.
			try { RunCoroutines(); } finally { _endOfFrame = false; }
			for (int i = 0; i < _destroyQueue.Count; i++)
				if (_destroyQueue[i].due <= Time.time + 1e-4f) { var o = _destroyQueue[i].o; _destroyQueue.RemoveAt(i--); if (o) DestroyNow(o); }
			_behaviours.RemoveAll(b => !b);
			_roots.RemoveAll(g => !g);
		}

		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (var b in _behaviours.ToArray())
					if (b._onEnabled && !b._started && b) { b._started = true; again = true; Call(b, "Start"); }
			}
		}

		// scene bookkeeping
		internal static void AddRoot(GameObject g) { if (!_roots.Contains(g)) _roots.Add(g); }
		internal static void RemoveRoot(GameObject g) => _roots.Remove(g);
		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			var st = new Stack<Transform>();
			for (int i = _roots.Count - 1; i >= 0; i--) if (_roots[i]) st.Push(_roots[i].transform);
			while (st.Count > 0)
			{
				var t = st.Pop(); yield return t._go;
				for (int i = t._children.Count - 1; i >= 0; i--) if (t._children[i]) st.Push(t._children[i]);
			}
		}

		internal static void Reconcile(GameObject go)
		{
			if (!go) return;
			foreach (var c in go._components.ToArray()) ReconcileOne(c);
			foreach (var ch in go.transform._children.ToArray()) Reconcile(ch._go);
		}
		internal static void ReconcileOne(Component c)
		{
			if (!c || c._go == null) return;
			var go = c._go;
			bool live = go.inScene && go.activeInHierarchy;
			if (c is MonoBehaviour mb)
			{
				if (live && !mb._awoken)
				{
					mb._awoken = true; _behaviours.Add(mb);
					Call(mb, "Awake");
					if (!mb) return;
					live = go.inScene && go.activeInHierarchy;
				}
				bool want = mb._awoken && live && mb.enabled;
				if (want != mb._onEnabled)
				{
					mb._onEnabled = want;
					Call(mb, want ? "OnEnable" : "OnDisable");
					if (!want && !(go.inScene && go.activeInHierarchy)) StopCoroutines(mb, x => true);
				}
			}
			else
			{
				c._awoken |= live;
				if (c is Behaviour b) b._onEnabled = live && b.enabled;
			}
		}

		internal static void QueueDestroy(Object o, float t) => _destroyQueue.Add((o, Time.time + t));
		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				var all = new List<GameObject>(); Gather(go, all);
				foreach (var g in all) foreach (var c in g._components.ToArray()) if (c is MonoBehaviour mb && mb._onEnabled && mb) { mb._onEnabled = false; Call(mb, "OnDisable"); }
				foreach (var g in all) foreach (var c in g._components.ToArray()) if (c is MonoBehaviour mb && mb._awoken && mb) { Call(mb, "OnDestroy"); }
				if (!go) return;
				var p = go.transform._parent;
				if (p != null) p._children.Remove(go.transform); else _roots.Remove(go);
				foreach (var g in all) { foreach (var c in g._components) Kill(c); g._destroyed = true; }
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				if (c is MonoBehaviour mb) { if (mb._onEnabled) { mb._onEnabled = false; Call(mb, "OnDisable"); } if (mb._awoken) Call(mb, "OnDestroy"); }
				c._go._components.Remove(c);
				Kill(c);
			}
			else { o._destroyed = true; o.OnDestroyed(); }
		}
		static void Kill(Component c)
		{
			c._destroyed = true;
			if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); _invokes.RemoveAll(i => i.Owner == mb); }
			c.OnDestroyed();
		}
		static void Gather(GameObject g, List<GameObject> all) { all.Add(g); foreach (var ch in g.transform._children) Gather(ch._go, all); }

		// messages
		static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (_methods.TryGetValue(key, out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argc);
			return _methods[key] = m;
		}
		static void Call(MonoBehaviour b, string name) => CallMessage(b, name, null, false);
		internal static void CallWith(MonoBehaviour b, MethodInfo m, params object[] args)
		{
			try { m.Invoke(b, args); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
		internal static bool CallMessage(MonoBehaviour b, string name, object arg, bool withArg)
		{
			var m = withArg && arg != null ? FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0) : FindMethod(b.GetType(), name, 0) ?? (withArg ? FindMethod(b.GetType(), name, 1) : null);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1) { var pt = m.GetParameters()[0].ParameterType; args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) }; }
			try
			{
				var r = m.Invoke(b, args);
				if (r is IEnumerator e && b) StartCoroutine(b, e, name);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		// coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e, string method)
		{
			var co = new Coroutine { Owner = b, Method = method ?? MethodName(e) };
			if (e == null) { co.Done = true; return co; }
			if (!b || !b.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + b?.name + "' is inactive!"); co.Done = true; return co; }
			co.Stack.Push(e); _coroutines.Add(co);
			Advance(co);
			return co;
		}
		static string MethodName(IEnumerator e)
		{
			var n = e?.GetType().Name ?? "";
			int a = n.IndexOf('<'), z = n.IndexOf('>');
			return a >= 0 && z > a ? n.Substring(a + 1, z - a - 1) : n;
		}
		internal static void StopCoroutines(MonoBehaviour b, Func<Coroutine, bool> which)
		{
			foreach (var c in _coroutines.ToArray()) if (c.Owner == b && which(c)) { c.Done = true; _coroutines.Remove(c); }
		}
		static void Advance(Coroutine co)
		{
			while (!co.Done)
			{
				if (co.Stack.Count == 0) { Finish(co); return; }
				var top = co.Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
				if (co.Done) return;
				if (!moved) { co.Stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator ie) { co.Stack.Push(ie); continue; }
				co.Wait = y; co.WaitFrame = Time.frameCount;
				if (y is WaitForSeconds ws) co.ResumeAt = Time.time + ws._s;
				else if (y is WaitForEndOfFrame) co.ResumeAt = _endOfFrame ? Time.frameCount + 1 : Time.frameCount;
				return;
			}
		}
		static void Finish(Coroutine co) { co.Done = true; _coroutines.Remove(co); }
		static bool Ready(Coroutine co)
		{
			var w = co.Wait;
			if (w is WaitForEndOfFrame) return _endOfFrame && Time.frameCount >= co.ResumeAt;
			if (_endOfFrame || Time.frameCount <= co.WaitFrame) return false;
			if (w is Coroutine c) return c.Done;
			if (w is WaitForSeconds) return Time.time >= co.ResumeAt - 1e-4f;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}
		static void RunCoroutines()
		{
			foreach (var co in _coroutines.ToArray())
			{
				if (co.Done) continue;
				if (!co.Owner) { Finish(co); continue; }
				if (Ready(co)) Advance(co);
			}
		}

		// Invoke
		internal static void AddInvoke(MonoBehaviour b, string m, float t, float rate) => _invokes.Add(new Inv { Owner = b, Method = m, Due = Time.time + t, Rate = rate });
		static void RunInvokes()
		{
			foreach (var i in _invokes.ToArray())
			{
				if (!_invokes.Contains(i) || i.Due > Time.time + 1e-4f) continue;
				if (!i.Owner) { _invokes.Remove(i); continue; }
				if (i.Rate > 0) i.Due += i.Rate; else _invokes.Remove(i);
				if (FindMethod(i.Owner.GetType(), i.Method, 0) == null) Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
				else Call(i.Owner, i.Method);
			}
		}
	}
}
