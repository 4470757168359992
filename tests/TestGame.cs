using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

// Test helpers: one server replacement for the whole run on a free loopback port (a test that changes the server's
// data starts one of its own), player sessions started from InitApp with a data folder of their own, and the steps
// many tests take through the player.
public static class TestGame
{
	static readonly Lazy<string> _url = new Lazy<string>(() => Server());

	public static string Url => _url.Value;

	// Starts a fresh server replacement (on the data folder given, or the default data) and returns its address.
	public static string Server(string dataDir = null)
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		ServerApp.Start(url, dataDir);
		return url;
	}

	// A copy of the server replacement's data set in a fresh folder, for a test that changes it before starting a server on it.
	public static string ServerData()
	{
		string src = Path.Combine(AppContext.BaseDirectory, "ServerData"), dir = Path.Combine(Path.GetTempPath(), "tsm-srv-" + Guid.NewGuid().ToString("N"));
		foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(dir, Path.GetRelativePath(src, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		return dir;
	}

	public static string Data() => Path.Combine(Path.GetTempPath(), "tsm-test-" + Guid.NewGuid().ToString("N"));

	public static PlayerSession Start(string url = null, string data = null) => new PlayerSession(url ?? Url, data ?? Data());

	// Runs a player command that must report nothing.
	public static PlayerSession Do(PlayerSession p, string command)
	{
		Assert.Equal("", p.Run(command));
		return p;
	}

	// Logs in through the log-in view of a started session, as a user does.
	public static PlayerSession LogIn(PlayerSession p, string user = "admin", string password = "123456")
	{
		Do(p, "type LoginView/User " + user);
		Do(p, "type LoginView/Pwd " + password);
		return Do(p, "click LoginView/LoginBtn");
	}

	// Starts the program (against the shared server, or url, in a fresh data folder, or data) and logs in.
	public static PlayerSession LogIn(string user = "admin", string password = "123456", string url = null, string data = null) =>
		Do(LogIn(Start(url, data), user, password), "wait 0.5");

	// Opens a room scene (or, with house, a floor plan's first room) from the design centre's list.
	public static PlayerSession OpenRoom(PlayerSession p, string item = "Item2", bool house = false, string wait = "0.5")
	{
		Do(p, "click MainView/Buttons/Scene");
		if (house) Do(p, "click DesginView/Tabs/House");
		Do(p, "click DesginView/" + (house ? "Houses" : "Scenes") + "/Grid/" + item);
		return Do(p, "wait " + wait);
	}

	// Opens the room R101 (现代简约客厅) and switches to edit mode.
	public static PlayerSession EditRoom(PlayerSession p, string wait = "0.5") => Do(OpenRoom(p, wait: wait), "click SceneView/Preview/Switch");

	// Runs a step as on a device whose numbers use a decimal comma.
	public static void InCommaCulture(Action step)
	{
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { step(); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	// The value of one field (name=value) in the inspect report of PATH.
	public static string Value(PlayerSession p, string path, string field)
	{
		string report = p.Run("inspect " + path);
		int i = report.IndexOf(" " + field + "=");
		Assert.True(i >= 0, report);
		return report.Substring(i + field.Length + 2).Split(' ', '\n')[0];
	}
}
