// Game server stand-in: HTTP on 127.0.0.1 at a port from a setting; reads the game's (zipped) forms and answers each Mode from the State.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JsonFx.Json;

namespace GameServer
{
	public class Server
	{
		public int Port;
		public string Url;
		public State State;

		HttpListener listener;
		Thread thread;
		Handlers handlers;

		public static Server Start(int port)
		{
			Server server = new Server();
			server.Port = port;
			server.Url = string.Format("http://127.0.0.1:{0}/", port);
			server.State = new State();
			server.handlers = new Handlers(server);
			server.listener = new HttpListener();
			server.listener.Prefixes.Add(server.Url);
			server.listener.Start();
			server.thread = new Thread(server.Run);
			server.thread.IsBackground = true;
			server.thread.Name = "GameServer";
			server.thread.Start();
			Console.Error.WriteLine("GameServer: listening on " + server.Url);
			return server;
		}

		// Starts at the port of the setting, or returns null when something already listens there.
		public static Server StartIfFree()
		{
			int port = SettingPort();
			try
			{
				using (TcpClient client = new TcpClient())
				{
					client.Connect(IPAddress.Loopback, port);
				}
				return null;
			}
			catch (SocketException)
			{
			}
			return Start(port);
		}

		// env GAME_SERVER_PORT, else the port of the game's server address: env GAME_SERVER_URL, else Resources/Setting/ServerURL.txt.
		public static int SettingPort()
		{
			string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			if (!string.IsNullOrEmpty(port))
				return int.Parse(port.Trim());

			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(url))
				url = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Setting", "ServerURL.txt"));
			return new Uri(url.Trim()).Port;
		}

		public void Stop()
		{
			listener.Stop();
			listener.Close();
			thread.Join();
		}

		void Run()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				Serve(context);
			}
		}

		void Serve(HttpListenerContext context)
		{
			Request request = new Request();
			int status = 200;
			string answer = string.Empty;
			try
			{
				request.Read(context.Request);
				lock (State)
				{
					answer = handlers.Answer(request);
				}
			}
			catch (ServerError e)
			{
				status = e.Status;
			}
			catch (Exception e)
			{
				status = 500;
				Console.Error.WriteLine("GameServer: " + e.Message);
			}

			Console.Error.WriteLine(string.Format("GameServer: {0} main {1} server {2} slot {3} user {4} -> {5}", request.Mode, request.MainServer, request.Field("Server"), request.Field("Slot"), request.Field("UserNo"),
				status == 200 ? answer.Length + " B" : "error " + status));

			byte[] body = Encoding.UTF8.GetBytes(answer);
			try
			{
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
			}
		}
	}

	// An answer a real server gives as an HTTP error (404: unknown user or item, 500: what it can't serve).
	public class ServerError : Exception
	{
		public int Status;

		public ServerError(int status)
		{
			Status = status;
		}
	}

	// The posted form: field values zipped with the game's Util.ToZip, except the plain forms (AddNormalField) of the main server requests.
	public class Request
	{
		static readonly string[] PLAIN_MODES = { "GetServerInfo", "GetEventServerInfo" };

		public string Mode = string.Empty;
		public int MainServer;
		public Dictionary<string, string> Fields = new Dictionary<string, string>();

		public void Read(HttpListenerRequest http)
		{
			// the main server the game was sent to (GetMainServerURL): http://127.0.0.1:port/<MainServer>/
			string[] path = http.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (path.Length > 0)
				int.TryParse(path[0], out MainServer);

			string body;
			using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int at = pair.IndexOf('=');
				string name = WebUtility.UrlDecode(at < 0 ? pair : pair.Substring(0, at));
				Fields[name] = at < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(at + 1));
			}

			string mode;
			if (!Fields.TryGetValue("Mode", out mode))
			{
				Mode = Fields.ContainsKey("MainServer") ? "GetMainServerURL" : string.Empty;
				return;
			}
			if (Array.IndexOf(PLAIN_MODES, mode) >= 0)
			{
				Mode = mode;
				return;
			}
			try
			{
				foreach (string name in new List<string>(Fields.Keys))
					Fields[name] = Fields[name].ToUnZip();
			}
			catch (Exception)
			{
				throw new ServerError(500);
			}
			Mode = Fields["Mode"];
		}

		public string Field(string name)
		{
			string value;
			return Fields.TryGetValue(name, out value) ? value : string.Empty;
		}

		public int Int(string name)
		{
			string value = Field(name);
			int number;
			if (value == string.Empty)
				return 0;
			if (!int.TryParse(value, out number))
				throw new ServerError(500);
			return number;
		}

		public int Server
		{
			get { return Int("Server"); }
		}

		public int Slot
		{
			get { return Int("Slot"); }
		}

		public int UserNo
		{
			get { return Int("UserNo"); }
		}

		// The Data field: JSON of one of the game's Request… classes.
		public T Data<T>() where T : class
		{
			T data;
			try
			{
				data = JsonReader.Deserialize<T>(Field("Data"));
			}
			catch (Exception)
			{
				throw new ServerError(500);
			}
			if (data == null)
				throw new ServerError(500);
			return data;
		}
	}
}
