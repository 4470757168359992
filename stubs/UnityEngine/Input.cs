// Stands in for Unity's Input, Screen, Application and Debug (driven by the Host / the player).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Input
	{
		static Vector3 _pos, _prevPos; internal static bool _down; static bool _prevDown, _hadFrame;
		static float _scroll; internal static float _nextScroll;
		internal static void ResetState() { _pos = _prevPos = Vector3.zero; _down = _prevDown = _hadFrame = false; _scroll = _nextScroll = 0; }
		internal static void BeginFrame(Vector3 pos, bool down)
		{
			_prevPos = _hadFrame ? _pos : pos; _prevDown = _down; _hadFrame = true;
			_pos = pos; _down = down; _scroll = _nextScroll; _nextScroll = 0;
		}
		public static Vector3 mousePosition => _pos;
		/// <summary>
		/// Only button 0 can read as held in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int b) => b == 0 && _down;
		public static bool GetMouseButtonDown(int b) => b == 0 && _down && !_prevDown;
		public static bool GetMouseButtonUp(int b) => b == 0 && !_down && _prevDown;
		/// <summary>
		/// An axis name not listed gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axis) => axis switch
		{
			"Mouse X" => (_pos.x - _prevPos.x) * 0.1f,
			"Mouse Y" => (_pos.y - _prevPos.y) * 0.1f,
			"Mouse ScrollWheel" => _scroll,
			_ => 0f
		};
	}

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		public static int width { get; private set; } = 1600;
		public static int height { get; private set; } = 900;
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		internal static void ResetState() { width = 1600; height = 900; fullScreen = false; orientation = ScreenOrientation.LandscapeLeft; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.DataPath); return Host.DataPath; } }
		public static string version => "1.0.0";
		public static int targetFrameRate { get; set; } = 30;
		public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
		public static NetworkReachability internetReachability => Host.Network;
		/// <summary>
		/// Only prints the address in this stub; Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) => Host.Print("OpenURL " + url);
		public static void Quit() => Host.QuitRequested = true;
	}

	public static class Debug
	{
		public static void Log(object m) => Console.Error.WriteLine(m);
		public static void LogWarning(object m) => Console.Error.WriteLine("Warning: " + m);
		public static void LogError(object m) => Console.Error.WriteLine("Error: " + m);
		public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
	}
}
