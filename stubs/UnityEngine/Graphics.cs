// Stands in for Unity's rendering and physics side: textures, materials, shaders, cameras, meshes, renderers, colliders, raycasts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox = 0, Flat = 3 }
}

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum TextureWrapMode { Repeat }
	public enum FilterMode { Point, Bilinear }

	public class Texture : Object
	{
		protected int _w, _h;
		public virtual int width { get => _w; set => _w = value; }
		public virtual int height { get => _h; set => _h = value; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		Color32[] _px;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { _w = width; _h = height; _px = new Color32[width * height]; }
		internal static Texture2D Blank(int w, int h, string name)
		{
			var t = new Texture2D(w, h) { name = name }; var c = new Color32(255, 255, 255, 255);
			for (int i = 0; i < t._px.Length; i++) t._px[i] = c;
			return t;
		}
		internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t._px = (Color32[])_px.Clone(); return t; }
		/// <summary>
		/// Out-of-range coordinates always wrap around here, whatever wrapMode says, unlike Unity,
		/// which clamps or repeats them according to the texture's wrap mode.
		/// </summary>
		int Index(int x, int y) => ((y % _h) + _h) % _h * _w + ((x % _w) + _w) % _w;
		public Color GetPixel(int x, int y) => _px.Length == 0 ? Color.clear : _px[Index(x, y)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < _w && y < _h) _px[y * _w + x] = c; }
		/// <summary>
		/// Does nothing, unlike Unity, which uploads changed pixels to the GPU; here GetPixel sees
		/// SetPixel writes at once.
		/// </summary>
		public void Apply() { }
		public bool Resize(int w, int h) { _w = w; _h = h; _px = new Color32[w * h]; return true; }
		/// <summary>
		/// Fills the destination area with opaque black instead of copying from the active render
		/// target as Unity does.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			var black = new Color32(0, 0, 0, 255);
			for (int j = 0; j < (int)source.height; j++) for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, black);
		}
		public bool LoadImage(byte[] data) => LoadImage(data, false);
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			try
			{
				var png = BigGustave.Png.Open(data);
				Resize(png.Width, png.Height);
				for (int y = 0; y < _h; y++) for (int x = 0; x < _w; x++)
				{
					var p = png.GetPixel(x, _h - 1 - y);
					_px[y * _w + x] = new Color32(p.R, p.G, p.B, p.A);
				}
				return true;
			}
			catch (Exception)
			{
				// JPEG data (first bytes FF D8) is not decoded here: it gives an 8x8 white texture
				// and true, unlike Unity, which decodes the JPEG image.
				if (data != null && data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8) { var b = Blank(8, 8, name); _w = 8; _h = 8; _px = b._px; return true; }
				_w = _h = 8; _px = Blank(8, 8, name)._px;
				return false;
			}
		}
		public byte[] EncodeToPNG()
		{
			var b = BigGustave.PngBuilder.Create(_w, _h, true);
			for (int y = 0; y < _h; y++) for (int x = 0; x < _w; x++) { var c = _px[(_h - 1 - y) * _w + x]; b.SetPixel(new BigGustave.Pixel(c.r, c.g, c.b, c.a, false), x, y); }
			return b.Save();
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { _w = width; _h = height; }
		public static RenderTexture active { get; set; }
		public void Release() { }
	}

	public class Shader : Object
	{
		static readonly string[] _paving = { "_MainTex", "_Color", "_RedTex", "_GreenTex", "_BlueTex", "_MaskTex", "_GapTex", "_GapColorTex",
			"_RedRotationMatrix", "_GreenRotationMatrix", "_BlueRotationMatrix", "_MaskRotationMatrix", "_GapRotationMatrix", "_GlobalRotation",
			"_GlobalScale", "_GlobalOffset", "_GapWidth", "_RepaintGap", "_UseDefaultLightIntensity", "_HighlightIntensity", "_HighlightColor",
			"_Exposure", "_Type", "_GapImageType", "_GapColor" };
		static readonly Dictionary<string, string[]> _known = new Dictionary<string, string[]>
		{
			["SYTELOR/Opaque/M"] = _paving, ["SYTELOR/Opaque/MRGB"] = _paving,
			["SYTELOR/BlendImage"] = new[] { "_MainTex", "_Lightmap", "_LightIntensity" },
			["SYTELOR/CullPicture"] = new[] { "_MainTex", "_Color", "_Vector" },
		};
		static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, object> _globals = new Dictionary<string, object>();
		internal readonly HashSet<string> Declared;
		Shader(string name, IEnumerable<string> props) { base.name = name; Declared = new HashSet<string>(props); }
		/// <summary>
		/// Any name outside the project's own shader prefix yields a shader that declares _MainTex
		/// and _Color, unlike Unity, which returns null for shaders it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (_shaders.TryGetValue(name, out var s)) return s;
			if (_known.TryGetValue(name, out var p)) s = new Shader(name, p);
			else if (!name.StartsWith("SYTELOR/")) s = new Shader(name, new[] { "_MainTex", "_Color" });
			return _shaders[name] = s;
		}
		internal static void ResetGlobals() => _globals.Clear();
		public static void SetGlobalFloat(string n, float v) => _globals[n] = v;
		public static float GetGlobalFloat(string n) => _globals.TryGetValue(n, out var v) && v is float f ? f : 0f;
	}

	public class Material : Object
	{
		Shader _shader;
		internal Dictionary<string, object> _p = new Dictionary<string, object>();
		public Material(Shader shader) { _shader = shader; name = shader?.name ?? ""; }
		public Material(Material source) { _shader = source._shader; name = source.name; _p = new Dictionary<string, object>(source._p); }
		internal override Object CloneAsset() => new Material(this);
		public Shader shader { get => _shader; set => _shader = value; }
		/// <summary>
		/// A property that has been set counts as present even if the shader does not declare it,
		/// unlike Unity, which answers from the shader alone.
		/// </summary>
		public bool HasProperty(string n) => _p.ContainsKey(n) || _p.ContainsKey(n + "_ST") || _shader != null && _shader.Declared.Contains(n);
		T Get<T>(string n, T def) => _p.TryGetValue(n, out var v) && v is T t ? t : def;
		public void SetFloat(string n, float v) => _p[n] = v;
		/// <summary>
		/// Unset properties read back fixed defaults (1 for these three names, 0 otherwise) rather
		/// than the defaults the shader declares, as Unity would give.
		/// </summary>
		public float GetFloat(string n) => Get(n, n == "_GlobalScale" || n == "_Type" || n == "_GapImageType" ? 1f : 0f);
		public void SetInt(string n, int v) => _p[n] = (float)v;
		public int GetInt(string n) => (int)GetFloat(n);
		public void SetColor(string n, Color v) => _p[n] = (Vector4)v;
		public Color GetColor(string n) => Get(n, (Vector4)Color.white);
		public void SetVector(string n, Vector4 v) => _p[n] = v;
		public Vector4 GetVector(string n) => Get(n, Vector4.zero);
		public void SetMatrix(string n, Matrix4x4 v) => _p[n] = v;
		public void SetTexture(string n, Texture v) => _p[n] = v ?? (object)NoTexture.Value;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		Vector4 ST(string n) => Get(n + "_ST", new Vector4(1, 1, 0, 0));
		public void SetTextureScale(string n, Vector2 s) { var v = ST(n); _p[n + "_ST"] = new Vector4(s.x, s.y, v.z, v.w); }
		public void SetTextureOffset(string n, Vector2 o) { var v = ST(n); _p[n + "_ST"] = new Vector4(v.x, v.y, o.x, o.y); }
		public Vector2 GetTextureScale(string n) { var v = ST(n); return new Vector2(v.x, v.y); }
		public Vector2 GetTextureOffset(string n) { var v = ST(n); return new Vector2(v.z, v.w); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		enum NoTexture { Value }
	}

	public static class Graphics
	{
		/// <summary>
		/// Both overloads copy nothing into dest, unlike Unity, which renders the source (through
		/// the material, if given) into the target.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
	}

	public static class RenderSettings
	{
		public static Rendering.AmbientMode ambientMode { get; set; } = Rendering.AmbientMode.Skybox;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}


	public class Camera : Behaviour
	{
		static readonly List<Camera> _all = new List<Camera>();
		float? _aspect;
		public Camera() { _all.Add(this); }
		internal override void OnDestroyed() => _all.Remove(this);
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		public static Camera main => _all.FirstOrDefault(c => c && c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");
		public static Camera[] allCameras => _all.Where(c => c && c.isActiveAndEnabled).ToArray();
		float TargetW => targetTexture != null ? targetTexture.width : Screen.width;
		float TargetH => targetTexture != null ? targetTexture.height : Screen.height;
		public Rect pixelRect { get => new Rect(rect.x * TargetW, rect.y * TargetH, rect.width * TargetW, rect.height * TargetH); set => rect = new Rect(value.x / TargetW, value.y / TargetH, value.width / TargetW, value.height / TargetH); }
		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;
		public float aspect { get => _aspect ?? (pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f); set => _aspect = value; }
		public void Render() { }
		RenderTexture _frame;
		internal void RenderImageEffects()
		{
			if (_frame == null || _frame.width != pixelWidth || _frame.height != pixelHeight) _frame = new RenderTexture(pixelWidth, pixelHeight, 24);
			foreach (var c in gameObject._components.ToArray())
				if (c is MonoBehaviour mb && mb._onEnabled && mb._started && mb && Host.FindMethod(mb.GetType(), "OnRenderImage", 2) is { } m) Host.CallWith(mb, m, _frame, targetTexture);
		}
		float HalfH(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfH(v.z), w = h * aspect;
			var local = new Vector3((v.x * 2f - 1f) * w, (v.y * 2f - 1f) * h, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfH(l.z), w = h * aspect;
			return new Vector3((l.x / w + 1f) * 0.5f, (l.y / h + 1f) * 0.5f, l.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(v.x * r.width + r.x, v.y * r.height + r.y, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Ray ViewportPointToRay(Vector3 v)
		{
			var o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		internal override Object CloneAsset() => new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), uv = (Vector2[])uv.Clone(), triangles = (int[])triangles.Clone() };
		/// <summary>
		/// Channels other than 0 are ignored here, unlike Unity, which stores them as the mesh's
		/// extra UV sets.
		/// </summary>
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); }
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				var f = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]);
				n[triangles[i]] += f; n[triangles[i + 1]] += f; n[triangles[i + 2]] += f;
			}
			normals = n.Select(x => x.normalized).ToArray();
		}
	}

	public class MeshFilter : Component
	{
		Mesh _mesh; [NonSerialized] bool _own;
		public Mesh sharedMesh { get => _mesh; set { _mesh = value; _own = false; } }
		public Mesh mesh { get { if (!_own && _mesh != null) { _mesh = (Mesh)_mesh.CloneAsset(); _own = true; } else if (_mesh == null) { _mesh = new Mesh(); _own = true; } return _mesh; } set { _mesh = value; _own = true; } }
	}

	public class Renderer : Component
	{
		Material[] _mats = new Material[0]; [NonSerialized] bool _own;
		public Material sharedMaterial { get => _mats.Length > 0 ? _mats[0] : null; set { if (_mats.Length == 0) _mats = new Material[1]; else _mats = (Material[])_mats.Clone(); _mats[0] = value; _own = false; } }
		public Material material { get { Own(); return sharedMaterial; } set { sharedMaterial = value; _own = true; } }
		void Own() { if (_own) return; _mats = _mats.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray(); _own = true; }
	}
	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Only BoxCollider overrides this, so any other collider type never reports a hit, unlike
		/// Unity's sphere, capsule and mesh colliders.
		/// </summary>
		internal virtual bool Hit(Ray ray, float max, out RaycastHit hit) { hit = default; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override bool Hit(Ray ray, float max, out RaycastHit hit)
		{
			hit = default;
			var m = transform.localToWorldMatrix; var inv = m.inverse;
			Vector3 o = inv.MultiplyPoint3x4(ray.origin), d = inv.MultiplyVector(ray.direction);
			Vector3 mn = center - size * 0.5f, mx = center + size * 0.5f;
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity; int axis = 0;
			for (int a = 0; a < 3; a++)
			{
				if (Mathf.Abs(d[a]) < 1e-9f) { if (o[a] < mn[a] || o[a] > mx[a]) return false; continue; }
				float ta = (mn[a] - o[a]) / d[a], tb = (mx[a] - o[a]) / d[a];
				if (ta > tb) (ta, tb) = (tb, ta);
				if (ta > t0) { t0 = ta; axis = a; }
				t1 = Mathf.Min(t1, tb);
				if (t0 > t1) return false;
			}
			if (t1 < 0) return false;
			float t = t0 >= 0 ? t0 : 0f;
			var wp = m.MultiplyPoint3x4(o + d * t);
			float dist = Vector3.Distance(ray.origin, wp);
			if (dist > max) return false;
			var n = Vector3.zero; n[axis] = d[axis] > 0 ? -1 : 1;
			hit = new RaycastHit { point = wp, distance = dist, collider = this, normal = transform.TransformDirection(n).normalized };
			return true;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var r = new List<RaycastHit>();
			foreach (var go in Host.AllSceneObjects().ToList())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (var c in go._components) if (c is Collider col && col.enabled && c && col.Hit(ray, maxDistance, out var h)) r.Add(h);
			}
			// Hits come back sorted nearest first here, whereas Unity's RaycastAll guarantees no
			// order.
			return r.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var all = RaycastAll(ray, maxDistance, layerMask);
			hit = all.Length > 0 ? all[0] : default;
			return all.Length > 0;
		}
	}

	public struct LayerMask
	{
		static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Light", "Mesh" };
		public int value { get; set; }
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		/// <summary>
		/// Only names in the fixed table resolve and all others give -1, unlike Unity, which takes
		/// layer names from the project's settings.
		/// </summary>
		public static int NameToLayer(string name) => Array.IndexOf(_names, name);
	}
}
