// The start: options, then typed commands from stdin, one a line; every log line goes to stdout; quit (or the end of input) ends.
using System;
using System.IO;
using GameServerStub;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(Path.GetTempPath(), "selfie-data"), resources = null, www = null;
			bool offline = false;
			int port = GameServer.PortFromEnvironment();
			var logging = WelrinorLog.LoggingLevel.INFO;
			for (int i = 0; i < args.Length; i++)
			{
				// Options that take a value read the following argument and skip it with i++; a
				// missing value, an unparsable number or log level, or an unknown option falls
				// through to the usage message.
				string a = args[i], next = i + 1 < args.Length ? args[i + 1] : null;
				if (a == "--offline") offline = true;
				else if (a == "--data" && next != null) { data = next; i++; }
				else if (a == "--port" && next != null && int.TryParse(next, out port)) i++;
				else if (a == "--resources" && next != null) { resources = next; i++; }
				else if (a == "--www" && next != null) { www = next; i++; }
				else if (a == "--log" && next != null && Enum.TryParse(next, true, out logging)) i++;
				else
				{
					Console.Error.WriteLine("Usage: Host [--data DIR] [--offline] [--port N] [--resources DIR] [--www DIR] [--log debug|info|warn|error]");
					// Exit code 2 marks bad arguments; a normal run returns 0.
					return 2;
				}
			}
			using (var game = new Game(data, offline, port, resources, logging, www))
			{
				string line;
				// Reading stops when a command makes the game quit or when stdin ends (ReadLine
				// gives null).
				while (!game.HasQuit && (line = Console.ReadLine()) != null)
				{
					// Only non-blank lines are echoed, trimmed, but every line goes to Execute as
					// read.
					if (line.Trim().Length > 0)
						Console.WriteLine("> " + line.Trim());
					game.Execute(line);
				}
				// At end of input the game is sent "quit" before it is disposed.
				if (!game.HasQuit)
					game.Execute("quit");
			}
			return 0;
		}
	}
}
