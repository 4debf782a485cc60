// Game server stand-in on its own: `dotnet run --project stubs/GameServer [port]` serves until standard input closes or Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Server server = Server.Start(args.Length > 0 ? int.Parse(args[0]) : Server.SettingPort());
			Console.WriteLine(server.Url);

			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				quit.Set();
			};
			Thread input = new Thread(() =>
			{
				while (Console.ReadLine() != null)
				{
				}
				quit.Set();
			});
			input.IsBackground = true;
			input.Start();

			quit.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
