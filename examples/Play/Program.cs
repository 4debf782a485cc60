// The start: a console host that does Unity's part and no more. It starts the game server stand-in
// (unless one already listens at the configured port), loads scene Start and reads typed commands,
// one a line, from standard input (see the README).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		GameServer.Server server = GameServer.Server.StartIfFree();
		Host.LoadScene("Start");

		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;

			Console.WriteLine("> " + line);
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				Run(words, line);
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + (e.InnerException ?? e).Message);
			}
		}

		// the end of the input closes the game as a player does: the application-quit messages (the game's last save) first
		if (!Host.QuitRequested)
			Application.Quit();
		if (server != null)
			server.Stop();
		return 0;
	}

	static void Run(string[] words, string line)
	{
		switch (words[0])
		{
			case "frames":
				Host.Step(int.Parse(words[1]));
				break;
			case "wait":
				Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "call":
			{
				string[] target = words[1].Split('.');
				string[] callArgs = new string[words.Length - 2];
				Array.Copy(words, 2, callArgs, 0, callArgs.Length);
				object result = Host.Call(target[0], target[1], callArgs);
				if (result != null)
					Console.WriteLine(result);
				Host.Step(1);
				break;
			}
			case "input":
			{
				string[] target = words[1].Split('.');
				int at = line.IndexOf(words[1]) + words[1].Length;
				Host.Input(target[0], target[1], line.Substring(at).Trim());
				Host.Step(1);
				break;
			}
			case "show":
				foreach (string text in Host.Show(words[1]))
					Console.WriteLine(text);
				break;
			case "scene":
				if (words.Length > 1)
					Host.LoadScene(words[1]);
				Console.WriteLine(Host.SceneInfo());
				break;
			case "click":
				Host.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "key":
				Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			default:
				Console.WriteLine("! unknown command: " + words[0]);
				break;
		}
	}
}
