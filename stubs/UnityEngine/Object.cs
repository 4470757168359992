// Stands in for UnityEngine.Object, GameObject, Component, Transform, Behaviour and MonoBehaviour (scene graph, messages, Instantiate).
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { Self }

	public class Object
	{
		static int _nextId;
		[NonSerialized] internal bool _destroyed;
		[NonSerialized] int _id = ++_nextId;
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }
		public static implicit operator bool(Object o) => o is not null && !o._destroyed;
		public static bool operator ==(Object a, Object b) { bool an = !a, bn = !b; return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
		public override int GetHashCode() => _id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object o) => Destroy(o, 0f);
		public static void Destroy(Object o, float t) { if (o) Host.QueueDestroy(o, t); }
		internal virtual void OnDestroyed() { }

		public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, null, true, position, rotation);
		internal virtual Object CloneAsset() { var o = (Object)MemberwiseClone(); o._id = ++_nextId; return o; }

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type t)
		{
			var r = new List<Object>();
			foreach (var go in Host.AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (t.IsInstanceOfType(go)) r.Add(go);
				foreach (var c in go._components) if (t.IsInstanceOfType(c) && c) r.Add(c);
			}
			return r.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> _components = new List<Component>();
		[NonSerialized] internal bool _template;
		[NonSerialized] Transform _transform;
		internal bool _active = true;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template)
		{
			base.name = name; _template = template;
			_transform = new Transform(); _transform._go = this; _components.Add(_transform);
			if (!template) Host.AddRoot(this);
		}
		internal GameObject(string name, bool template, Transform t)
		{
			base.name = name; _template = template; _transform = t; t._go = this; _components.Add(t);
			if (!template) Host.AddRoot(this);
		}
		public Transform transform => _transform;
		public GameObject gameObject => this;
		public bool activeSelf => _active;
		public bool activeInHierarchy { get { for (var t = _transform; t != null; t = t._parent) if (!t._go._active) return false; return true; } }
		internal bool inScene => !_destroyed && !_transform.root._go._template;
		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			Host.Reconcile(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			if (typeof(Transform).IsAssignableFrom(t))
			{
				if (t.IsInstanceOfType(_transform)) return _transform;
				var nt = (Transform)Activator.CreateInstance(t, true); var ot = _transform;
				nt._go = this; nt.CopyLocal(ot); nt._parent = ot._parent; nt._children = ot._children;
				foreach (var ch in nt._children) ch._parent = nt;
				if (ot._parent != null) ot._parent._children[ot._parent._children.IndexOf(ot)] = nt;
				_components[_components.IndexOf(ot)] = nt; _transform = nt; ot._destroyed = true;
				return nt;
			}
			var c = (Component)Activator.CreateInstance(t, true);
			c._go = this; _components.Add(c);
			foreach (RequireComponent rq in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rq.m_Type0) == null) AddComponent(rq.m_Type0);
			Host.ReconcileOne(c);
			return c;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t) { foreach (var c in _components) if (t.IsInstanceOfType(c) && c) return c; return null; }
		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
		public Component[] GetComponents(Type t) => _components.Where(c => t.IsInstanceOfType(c) && c).ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type t, bool includeInactive) => Collect(t, includeInactive, true).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect(typeof(T), includeInactive, false).Cast<T>().ToArray();
		IEnumerable<Component> Collect(Type t, bool inactive, bool first)
		{
			if (!inactive && !activeInHierarchy) yield break;
			foreach (var c in _components) if (t.IsInstanceOfType(c) && c) { yield return c; if (first) yield break; }
			foreach (var ch in _transform._children.ToArray())
				foreach (var c in ch._go.Collect(t, inactive, false)) yield return c;
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component GetComponentInParent(Type t, bool includeInactive = false)
		{
			for (var tr = _transform; tr != null; tr = tr._parent)
				if (includeInactive || tr._go.activeInHierarchy) { var c = tr._go.GetComponent(t); if (c) return c; }
			return null;
		}

		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var c in _components.ToArray()) if (c is MonoBehaviour mb && mb) any |= Host.CallMessage(mb, method, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			var parts = name.Trim('/').Split('/');
			foreach (var go in Host.AllSceneObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[^1]) continue;
				var t = go._transform; bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t._parent; ok = t != null && t.name == parts[i]; }
				if (ok && (!name.StartsWith("/") || t._parent == null)) return go;
			}
			return null;
		}
	}


	public class Component : Object
	{
		[NonSerialized] internal GameObject _go;
		[NonSerialized] internal bool _awoken;
		public GameObject gameObject => _go;
		public Transform transform => _go?.transform;
		public override string name { get => _go.name; set => _go.name = value; }
		public T GetComponent<T>() => _go.GetComponent<T>();
		public Component GetComponent(Type t) => _go.GetComponent(t);
		public T[] GetComponents<T>() => _go.GetComponents<T>();
		public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => _go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => _go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		[NonSerialized] internal bool _onEnabled;
		public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; Host.ReconcileOne(this); } }
		public bool isActiveAndEnabled => _onEnabled;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool _started;
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
		public void StopCoroutine(string method) => Host.StopCoroutines(this, c => c.Method == method);
		public void Invoke(string method, float time) => Host.AddInvoke(this, method, time, -1f);
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> _children = new List<Transform>();
		Vector3 _lp, _ls = Vector3.one;
		Quaternion _lr = Quaternion.identity;
		protected internal Transform() { }

		public Vector3 localPosition { get => _lp; set => _lp = value; }
		public Quaternion localRotation { get => _lr; set => _lr = value.normalized; }
		public Vector3 localScale { get => _ls; set => _ls = value; }
		public Vector3 localEulerAngles { get => _lr.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Matrix4x4 localToWorldMatrix { get { var m = Matrix4x4.TRS(_lp, _lr, _ls); return _parent == null ? m : _parent.localToWorldMatrix * m; } }
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
		public Vector3 position
		{
			get => _parent == null ? _lp : _parent.localToWorldMatrix.MultiplyPoint3x4(_lp);
			set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? _lr : _parent.rotation * _lr;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
		public Vector3 InverseTransformPoint(Vector3 p) => worldToLocalMatrix.MultiplyPoint3x4(p);
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public void Rotate(Vector3 euler) => localRotation = _lr * Quaternion.Euler(euler);
		public void Rotate(float x, float y, float z, Space s) => Rotate(new Vector3(x, y, z));

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount => _children.Count;
		public Transform GetChild(int i) => _children[i];
		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			for (var t = p; t != null; t = t._parent) if (t == this) return;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale; bool scene = _go.inScene;
			if (_parent != null) _parent._children.Remove(this); else Host.RemoveRoot(_go);
			_parent = p;
			if (p != null) p._children.Add(this); else if (scene) { _go._template = false; Host.AddRoot(_go); }
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				_ls = new Vector3(ps.x != 0 ? ws.x / ps.x : 0, ps.y != 0 ? ws.y / ps.y : 0, ps.z != 0 ? ws.z / ps.z : 0);
			}
			Host.Reconcile(_go);
		}
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				Transform n = null;
				foreach (var c in t._children) if (c.name == part && c) { n = c; break; }
				if (n == null) return null;
				t = n;
			}
			return t;
		}
		internal void CopyLocal(Transform o) { _lp = o._lp; _lr = o._lr; _ls = o._ls; }
	}

	static class Cloner
	{
		public static T Clone<T>(T original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot) where T : Object
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return (T)original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var kv in map) if (kv.Key is Component c) CopyFields(c, (Component)kv.Value, map);
			var t = copy.transform;
			if (parent != null) { t._parent = parent; parent._children.Add(t); }
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			else if (parent == null || worldStays) { var w = src.transform; t.position = w.position; t.rotation = w.rotation; }
			MarkScene(copy);
			if (parent == null) Host.AddRoot(copy);
			Host.Reconcile(copy);
			return (T)map[original];
		}
		static void MarkScene(GameObject g) { g._template = false; foreach (var c in g.transform._children) MarkScene(c._go); }
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var st = src.transform;
			var t = (Transform)Activator.CreateInstance(st.GetType(), true);
			var go = new GameObject(src.name, true, t) { tag = src.tag, layer = src.layer, _active = src._active, };
			map[src] = go; map[st] = t;
			foreach (var c in src._components)
			{
				if (c == st || !c) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n._go = go; go._components.Add(n); map[c] = n;
			}
			foreach (var ch in st._children) { if (!ch) continue; var cg = CopyTree(ch._go, map); cg.transform._parent = t; t._children.Add(cg.transform); }
			return go;
		}
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] Fields(Type type)
		{
			lock (_fields)
			{
				if (_fields.TryGetValue(type, out var f)) return f;
				var l = new List<FieldInfo>();
				// Private fields are gathered too unless marked NonSerialized, so Instantiate here
				// copies state that Unity, which copies only public or SerializeField fields,
				// leaves at its default.
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
					l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => (x.Attributes & FieldAttributes.NotSerialized) == 0 && !x.IsInitOnly && !typeof(Delegate).IsAssignableFrom(x.FieldType)));
				return _fields[type] = l.ToArray();
			}
		}
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(from.GetType()))
			{
				var v = f.GetValue(from);
				if (Copy(v, f.FieldType, map, out var nv)) f.SetValue(to, nv);
			}
			if (from is Transform ft) ((Transform)to).CopyLocal(ft);
		}
		static bool Copy(object v, Type declared, Dictionary<Object, Object> map, out object r)
		{
			r = v;
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
			var vt = v.GetType();
			if (vt.IsValueType) return true;
			if (v is Array a)
			{
				var na = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { Copy(a.GetValue(i), vt.GetElementType(), map, out var e); na.SetValue(e, i); }
				r = na; return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(vt);
				foreach (var x in (IList)v) { Copy(x, vt.GetGenericArguments()[0], map, out var e); l.Add(e); }
				r = l; return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(vt))
			{
				var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
				CopyFields(v, n, map); r = n; return true;
			}
			return false;
		}
	}
}
