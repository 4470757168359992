// Stands in for the Unity player's entry point: runs the game and reads player commands from stdin or --script FILE.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = null, data = null, script = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--server") server = args[i + 1];
			else if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--script") script = args[i + 1];
			else { Console.Error.WriteLine("usage: Player [--server URL] [--data DIR] [--script FILE]"); return 2; }
		}
		var session = new PlayerSession(server, data);
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while (!session.Quit && (line = input.ReadLine()) != null)
		{
			if (script != null && line.Trim().Length > 0) Console.WriteLine("> " + line);
			string output = session.Run(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
		return 0;
	}
}
