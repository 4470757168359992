using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

// Test helper: one server replacement for the whole run on a free loopback port, and a player
// session started from InitApp against it with a data folder of its own.
public static class TestGame
{
	static readonly Lazy<string> _url = new Lazy<string>(() =>
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		string url = "http://127.0.0.1:" + port;
		ServerApp.Start(url);
		return url;
	});

	public static string Url => _url.Value;

	public static PlayerSession Start()
	{
		string data = Path.Combine(Path.GetTempPath(), "tsm-test-" + Guid.NewGuid().ToString("N"));
		return new PlayerSession(Url, data);
	}

	// Starts the program and logs in through the log-in view, as a user does.
	public static PlayerSession LogIn(string user = "admin", string password = "123456")
	{
		var p = Start();
		p.Run("type LoginView/User " + user);
		p.Run("type LoginView/Pwd " + password);
		p.Run("click LoginView/LoginBtn");
		p.Run("wait 0.5");
		return p;
	}
}
