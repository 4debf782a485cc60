// Runs the start program (examples/Play) in a process of its own on a command script, as a user would,
// and gives back what it printed: each run has its own PlayerPrefs folder and, unless one is given, its own server stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

public class PlayRun
{
	// From the start to the main menu of a new account on main server 4 (no server list to pick from).
	public const string Boot = "wait 3\ncall StartManager.OnClick_Start\nwait 3\ncall MainServerListItem[3].OnClick_Select\nwait 10\n";

	public string Out;
	public string Err;

	// The lines Debug.LogError and the engine printed for exceptions thrown by the game.
	public List<string> Exceptions
	{
		get
		{
			List<string> found = new List<string>();
			// Exceptions are recognised only by their text: a line starting with "System." or
			// containing "Exception:".
			foreach (string line in Err.Split('\n'))
			{
				if (line.StartsWith("System.") || line.Contains("Exception:"))
					found.Add(line);
			}
			return found;
		}
	}

	// The settings of another device (another account on the same server stand-in).
	public static Dictionary<string, string> Device(string id)
	{
		return new Dictionary<string, string> { { "GAME_DEVICE_ID", id } };
	}

	// Every beginner mission done and rewarded, as for a player who has played long enough (the season's best, the review prompt,
	// the attendance and the research prompt wait for it).
	public static void FinishMissions(GameServer.Account account)
	{
		MissionData missions = new MissionData();
		foreach (MissionInfo mission in missions.missionList)
		{
			mission.completed = true;
			mission.getReward = true;
		}
		account.save.missionData = missions.ToJson();
	}

	public static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	public static string NewDataPath()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	// port: a server stand-in already listening there (started by the test), or 0 for one of this run's own.
	public static PlayRun Run(string script, string dataPath = null, int port = 0, IDictionary<string, string> env = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Play.dll"));
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.WorkingDirectory = AppContext.BaseDirectory;
		start.Environment["GAME_DATA_PATH"] = dataPath ?? NewDataPath();
		// Port 0 takes a fresh free port, so no two runs share a server.
		start.Environment["GAME_SERVER_URL"] = string.Format("http://127.0.0.1:{0}/", port != 0 ? port : FreePort());
		// A GAME_SERVER_PORT from the test's own environment must not reach Play.
		start.Environment.Remove("GAME_SERVER_PORT");
		if (env != null)
		{
			foreach (KeyValuePair<string, string> pair in env)
				start.Environment[pair.Key] = pair.Value;
		}

		using (Process process = Process.Start(start))
		{
			// The whole script goes in and input is closed first, so Play reads the end of input
			// after the last command.
			process.StandardInput.Write(script);
			process.StandardInput.Close();
			// Error output is read in the background while standard output is read here, so
			// neither pipe fills up and stalls the process.
			System.Threading.Tasks.Task<string> err = process.StandardError.ReadToEndAsync();
			string output = process.StandardOutput.ReadToEnd();
			// 300,000 ms: a run still going after five minutes is killed.
			if (!process.WaitForExit(300000))
				process.Kill();
			return new PlayRun { Out = output, Err = err.Result };
		}
	}
}
