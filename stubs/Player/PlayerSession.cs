// Stands in for the Unity player: creates the start objects, runs the frame loop, feeds input and prints the screen.
using System;
using System.Globalization;
using System.IO.Enumeration;
using System.Reflection;
using System.Text;
using UnityEngine;

public class PlayerSession
{
	/// <summary>Game time run after each command so the UI settles (15 frames).</summary>
	public const float SettleSeconds = 0.5f;

	/// <summary>A drag is spread over this many frames.</summary>
	public const int DragFrames = 5;

	private readonly Transform _uiRoot;

	public bool Quit { get; private set; }

	public PlayerSession(string server = null, string dataDir = null)
	{
		Host.Reset();
		if (dataDir != null) Host.DataPath = dataDir;
		com.sytelor.ModelManager.ServerUrl = server; // null: read from Resources/settings again
		// The start objects are built in code here (a UI root with an orthographic UI camera, a
		// tagged main camera, an event system and InitApp), while a Unity player loads the objects
		// of its first scene.
		var root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		_uiRoot = root.transform;
		var uiCam = new GameObject("Camera");
		uiCam.transform.parent = _uiRoot;
		// Orthographic, one unit a pixel from the screen's middle, as the views lay out their widgets.
		var uiCamera = uiCam.AddComponent<Camera>();
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = UnityEngine.Screen.height / 2f;
		uiCam.AddComponent<UICamera>();
		var mainCam = new GameObject("Main Camera");
		mainCam.tag = "MainCamera";
		mainCam.AddComponent<Camera>();
		new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
		new GameObject("InitApp").AddComponent<InitApp>();
		Host.Run(SettleSeconds);
	}

	/// <summary>Runs one command line and returns what it prints ("" when nothing).</summary>
	public string Run(string commandLine)
	{
		var parts = commandLine.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0 || parts[0].StartsWith("#")) return "";
		string cmd = parts[0], arg = parts.Length > 1 ? parts[1] : null, rest = parts.Length > 2 ? parts[2] : null;
		try
		{
			switch (cmd)
			{
				case "screen": return Screen();
				case "quit": Quit = true; return "";
				case "wait": Host.Run(Num(arg)); return "";
				case "tap":
					var pos = new Vector3(Num(arg), Num(rest), 0);
					Host.SetPointer(pos, false);
					Host.Step();
					Host.SetPointer(pos, true);
					Host.Step();
					Host.SetPointer(pos, false);
					break;
				case "swipe":
					var xy = ((arg ?? "") + " " + rest).Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (xy.Length != 4) return "usage: swipe X Y DX DY";
					var from = new Vector3(Num(xy[0]), Num(xy[1]), 0);
					var by = new Vector3(Num(xy[2]), Num(xy[3]), 0);
					Host.SetPointer(from, false);
					for (int i = 0; i <= DragFrames; i++) Host.SetPointer(from + by * ((float)i / DragFrames), true);
					Host.SetPointer(from + by, false);
					break;
				case "wheel": Host.SetScroll(Num(arg)); break;
				case "inspect": return Inspect(arg + (rest == null ? "" : " " + rest));
				case "click": case "press": case "longpress": case "dblclick": case "drag": case "type":
					if (arg == null) return "usage: " + cmd + " PATH";
					var go = Find(arg);
					if (go == null) return "no object at " + arg;
					if (cmd != "type" && !UICamera.CanTouch(go)) return arg + " takes no touches";
					if (cmd == "click") UICamera.Click(go);
					else if (cmd == "press") { UICamera.Press(go, true); Host.Run(SettleSeconds); UICamera.Press(go, false); }
					else if (cmd == "longpress") UICamera.LongPress(go);
					else if (cmd == "dblclick") UICamera.DoubleClick(go);
					else if (cmd == "drag")
					{
						var d = (rest ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
						if (d.Length != 2 && d.Length != 4) return "usage: drag PATH DX DY [X Y]";
						var step = new Vector2(Num(d[0]), Num(d[1])) / DragFrames;
						// With X Y the pointer goes along and ends at screen X, Y (an item dropped on the 3D view).
						Vector3 at = d.Length == 4 ? new Vector3(Num(d[2]) - Num(d[0]), Num(d[3]) - Num(d[1]), 0) : Vector3.zero;
						UICamera.DragStart(go);
						for (int i = 0; i < DragFrames; i++) { UICamera.DragMove(go, step); if (d.Length == 4) Host.SetPointer(at += (Vector3)step, false); Host.Step(); }
						UICamera.DragEnd(go);
					}
					else
					{
						var input = go.GetComponent<UIInput>();
						if (input == null) return "no UIInput at " + arg;
						string text = rest ?? "";
						if (text.Length >= 2 && text[0] == '"' && text[^1] == '"') text = text[1..^1];
						input.value = text;
						input.Submit();
					}
					break;
				default: return "unknown command: " + cmd;
			}
			Host.Run(SettleSeconds);
			return "";
		}
		catch (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			return "error: " + e.GetType().Name + ": " + e.Message;
		}
		finally
		{
			if (Host.QuitRequested) Quit = true;
		}
	}

	/// <summary>The active objects under the UI root as an indented tree, with what their widgets show.</summary>
	public string Screen()
	{
		var sb = new StringBuilder();
		Print(_uiRoot, 0, sb);
		return sb.ToString().TrimEnd();
	}

	private static void Print(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf) return;
		sb.Append(' ', depth * 2).Append(t.name);
		foreach (var c in t.GetComponents<Component>())
		{
			if (c is UILabel l) sb.Append(" \"").Append(l.text).Append('"');
			else if (c is UISprite s) sb.Append(string.IsNullOrEmpty(s.spriteName) ? "" : " sprite=" + s.spriteName).Append(s.fillAmount < 1 ? " fill=" + s.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "");
			else if (c is UITexture x && x.mainTexture != null) sb.Append(" texture=").Append(string.IsNullOrEmpty(x.mainTexture.name) ? "?" : x.mainTexture.name);
			else if (c is UIProgressBar p) sb.Append(" value=").Append(p.value.ToString("0.##", CultureInfo.InvariantCulture));
			else if (c is UIInput i) sb.Append(" input=\"").Append(i.value).Append('"');
		}
		sb.AppendLine();
		for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, sb);
	}

	/// <summary>A scene object (PATH from a scene root, active or not): its components with their plain serialized
	/// values, and its renderer's material (shader name and set properties).</summary>
	private static string Inspect(string path)
	{
		var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
		Transform t = null;
		foreach (var root in Host.Roots)
			if (t == null && segments.Length > 0 && FileSystemName.MatchesSimpleExpression(segments[0], root.name, false)) t = FindAny(root.transform, segments, 1);
		if (t == null) return "no object at " + path;
		var sb = new StringBuilder(path).Append(t.gameObject.activeInHierarchy ? "" : " (inactive)");
		foreach (var c in t.GetComponents<Component>())
		{
			sb.Append("\n  ").Append(c.GetType().Name).Append(c is Behaviour b && !b.enabled ? " (disabled)" : "");
			if (c is Transform tr) sb.Append(" position=").Append(Fmt(tr.position)).Append(" rotation=").Append(Fmt(tr.eulerAngles)).Append(" scale=").Append(Fmt(tr.localScale));
			for (var type = c.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && Plain(f.FieldType)) sb.Append(' ').Append(f.Name).Append('=').Append(Fmt(f.GetValue(c)));
			if (c is Renderer r && r.sharedMaterial != null)
			{
				sb.Append("\n    material ").Append(r.sharedMaterial.shader?.name);
				foreach (var kv in r.sharedMaterial._p) sb.Append(' ').Append(kv.Key).Append('=').Append(Fmt(kv.Value));
			}
		}
		return sb.ToString();
	}

	private static Transform FindAny(Transform t, string[] segments, int i)
	{
		if (i == segments.Length) return t;
		for (int c = 0; c < t.childCount; c++)
			if (FileSystemName.MatchesSimpleExpression(segments[i], t.GetChild(c).name, false) && FindAny(t.GetChild(c), segments, i + 1) is { } found) return found;
		return null;
	}

	private static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color);

	private static string Fmt(object v) => v switch
	{
		null => "null",
		float f => f.ToString("0.###", CultureInfo.InvariantCulture),
		Vector3 p => "(" + Fmt(p.x) + "," + Fmt(p.y) + "," + Fmt(p.z) + ")",
		Vector4 p => "(" + Fmt(p.x) + "," + Fmt(p.y) + "," + Fmt(p.z) + "," + Fmt(p.w) + ")",
		Color p => "(" + Fmt(p.r) + "," + Fmt(p.g) + "," + Fmt(p.b) + "," + Fmt(p.a) + ")",
		Texture x => "texture:" + x.name,
		Enum e when e.GetType().DeclaringType == typeof(Material) => "null",
		string x => "\"" + x + "\"",
		_ => Convert.ToString(v, CultureInfo.InvariantCulture)
	};

	/// <summary>The active object at PATH under the UI root; a segment may use * and ? wildcards, and end in [n]
	/// to take the n-th (from 0) active child that matches it (list items of the same name).</summary>
	private GameObject Find(string path)
	{
		var t = Find(_uiRoot, path.Split('/', StringSplitOptions.RemoveEmptyEntries), 0);
		return t == null ? null : t.gameObject;
	}

	private static Transform Find(Transform t, string[] segments, int i)
	{
		if (i == segments.Length) return t;
		string seg = segments[i];
		int nth = -1, b = seg.LastIndexOf('[');
		if (b > 0 && seg.EndsWith("]") && int.TryParse(seg[(b + 1)..^1], out int n)) { nth = n; seg = seg[..b]; }
		for (int c = 0; c < t.childCount; c++)
		{
			var child = t.GetChild(c);
			if (!child.gameObject.activeSelf || !FileSystemName.MatchesSimpleExpression(seg, child.name, false)) continue;
			if (nth > 0) { nth--; continue; }
			var found = Find(child, segments, i + 1);
			if (found != null || nth == 0) return found;
		}
		return null;
	}

	private static float Num(string s)
	{
		return float.Parse(s ?? "", CultureInfo.InvariantCulture);
	}
}
