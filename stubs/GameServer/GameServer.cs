// Stand-in for the game's server: serves the files of GameServer/www over HTTP on 127.0.0.1 at a port from a setting. A plain stand-in.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServerStub
{
	/// GET (or HEAD) /path gives the file www/path, 404 when there is none; in .json files {{base}} becomes BaseUrl.
	public sealed class GameServer : IDisposable
	{
		public const int DefaultPort = 8765;
		readonly HttpListener listener = new HttpListener();

		public int Port { get; private set; }
		public string Root { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

		/// The port the host uses: SELFIE_SERVER_PORT, else DefaultPort.
		public static int PortFromEnvironment()
		{
			int p;
			return int.TryParse(Environment.GetEnvironmentVariable("SELFIE_SERVER_PORT"), out p) ? p : DefaultPort;
		}

		/// port 0 takes a free port at Start; root defaults to GameServer/www beside the build.
		public GameServer(int port, string root = null)
		{
			Port = port;
			Root = Path.GetFullPath(root ?? Path.Combine(AppContext.BaseDirectory, "GameServer", "www"));
		}

		public void Start()
		{
			if (listener.IsListening) return;
			if (Port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			listener.Prefixes.Clear();
			listener.Prefixes.Add(BaseUrl + "/");
			listener.Start();
			Console.WriteLine("[GameServer] serving " + Root + " at " + BaseUrl);
			Task.Run(Loop);
		}

		async Task Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				try { Serve(c); }
				catch (Exception e) { Console.WriteLine("[GameServer] " + e.Message); }
			}
		}

		void Serve(HttpListenerContext c)
		{
			string rel = Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/');
			string path = Path.GetFullPath(Path.Combine(Root, rel));
			bool found = path.StartsWith(Root + Path.DirectorySeparatorChar) && File.Exists(path);
			string ext = Path.GetExtension(path).ToLowerInvariant();
			byte[] body = found ? File.ReadAllBytes(path) : Encoding.UTF8.GetBytes("Not found");
			if (found && ext == ".json") body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("{{base}}", BaseUrl));
			c.Response.StatusCode = found ? 200 : 404;
			c.Response.ContentType = !found ? "text/plain" : ext == ".json" ? "application/json" : ext == ".png" ? "image/png" : ext == ".zip" ? "application/zip" : "application/octet-stream";
			c.Response.ContentLength64 = body.Length;
			if (c.Request.HttpMethod != "HEAD") c.Response.OutputStream.Write(body, 0, body.Length);
			c.Response.Close();
			string line = c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " " + c.Response.StatusCode;
			Console.WriteLine("[GameServer] " + line);
		}

		public void Stop()
		{
			if (listener.IsListening) listener.Stop();
		}

		public void Dispose()
		{
			Stop();
			listener.Close();
		}
	}
}
