// Stand-in for UnityEngine.Application, Screen, SystemInfo, Input, Time, Debug, Handheld, TouchScreenKeyboard and Gizmos (Unity engine, not available here): they report this machine and the settings, the simulated time and the host's input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		// The game is built for Android.
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		// Setting GAME_DATA_PATH, default ~/.game-scripts.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-scripts");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// Setting GAME_LANGUAGE (a SystemLanguage name), default English.
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				string setting = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
				if (!string.IsNullOrEmpty(setting) && Enum.TryParse(setting, true, out language))
					return language;
				return SystemLanguage.English;
			}
		}

		// Setting GAME_IDENTIFIER (the package name a build would carry).
		public static string identifier
		{
			get
			{
				string setting = Environment.GetEnvironmentVariable("GAME_IDENTIFIER");
				return string.IsNullOrEmpty(setting) ? "com.DefaultCompany.Game" : setting;
			}
		}

		// Kept; the simulated loop runs 60 frames a second whatever it is.
		public static int targetFrameRate { get; set; } = -1;

		// No browser here: the URL is printed.
		public static void OpenURL(string url)
		{
			Console.Error.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			Engine.QuitApplication();
			Host.RequestQuit("Application.Quit");
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		Danish = 8,
		English = 10,
		French = 14,
		German = 15,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Polish = 27,
		Portuguese = 28,
		Russian = 30,
		Spanish = 34,
		Thai = 36,
		ChineseSimplified = 40,
		ChineseTraditional = 41
	}

	// Setting GAME_SCREEN ("1280x720", the default).
	public static class Screen
	{
		static int[] size;

		static int[] Size()
		{
			// The size is read once and kept, unlike Unity, whose width and height follow the
			// window as it changes.
			if (size == null)
			{
				size = new int[] { 1280, 720 };
				string setting = Environment.GetEnvironmentVariable("GAME_SCREEN");
				string[] parts = string.IsNullOrEmpty(setting) ? new string[0] : setting.ToLowerInvariant().Split('x');
				int w, h;
				if (parts.Length == 2 && int.TryParse(parts[0], out w) && int.TryParse(parts[1], out h) && w > 0 && h > 0)
					size = new int[] { w, h };
			}
			return size;
		}

		public static int width
		{
			get { return Size()[0]; }
		}

		public static int height
		{
			get { return Size()[1]; }
		}
	}

	public static class SystemInfo
	{
		static string deviceId;

		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		public static string deviceModel
		{
			get
			{
				try
				{
					string product = File.ReadAllText("/sys/class/dmi/id/product_name").Trim();
					if (product.Length > 0)
						return product;
				}
				catch (Exception)
				{
				}
				return Environment.MachineName;
			}
		}

		public static DeviceType deviceType
		{
			// This is fixed at Desktop, though platform says Android; Unity on an Android phone
			// gives Handheld.
			get { return DeviceType.Desktop; }
		}

		// No graphics device here.
		public static string graphicsDeviceName
		{
			get { return "Null Device"; }
		}

		// The setting GAME_DEVICE_ID, else this machine's id (/etc/machine-id), else one made once and kept beside the PlayerPrefs.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId != null)
					return deviceId;
				deviceId = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
				try
				{
					if (string.IsNullOrEmpty(deviceId))
						deviceId = File.ReadAllText("/etc/machine-id").Trim();
				}
				catch (Exception)
				{
				}
				if (string.IsNullOrEmpty(deviceId))
				{
					string file = Path.Combine(Application.persistentDataPath, "device-id");
					if (File.Exists(file))
						deviceId = File.ReadAllText(file).Trim();
					if (string.IsNullOrEmpty(deviceId))
					{
						deviceId = Guid.NewGuid().ToString("N");
						File.WriteAllText(file, deviceId);
					}
				}
				return deviceId;
			}
		}
	}

	public enum DeviceType
	{
		Desktop = 3
	}

	// Driven by the host (Host.Click, Host.Key): each press lasts one frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly bool[] mouseDown = new bool[3];
		static readonly bool[] mouseHeld = new bool[3];
		static readonly bool[] mouseUp = new bool[3];
		static Vector3 mouse;

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button >= 0 && button < 3 && mouseDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button >= 0 && button < 3 && mouseUp[button];
		}

		public static bool GetMouseButton(int button)
		{
			return button >= 0 && button < 3 && mouseHeld[button];
		}

		internal static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		internal static void PressMouse(Vector3 position)
		{
			mouse = position;
			mouseDown[0] = true;
			mouseHeld[0] = true;
		}

		internal static void ReleaseMouse()
		{
			mouseHeld[0] = false;
			mouseUp[0] = true;
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			for (int i = 0; i < 3; i++)
			{
				mouseDown[i] = false;
				mouseUp[i] = false;
			}
		}

		internal static void Reset()
		{
			EndFrame();
			for (int i = 0; i < 3; i++)
				mouseHeld[i] = false;
			mouse = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	// Simulated: each frame is 1/60 s, scaled by timeScale.
	public static class Time
	{
		public static float time
		{
			get { return (float)Engine.time; }
		}

		public static float deltaTime
		{
			get { return Engine.deltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return Engine.frameCount > 0 ? Engine.FrameTime : 0f; }
		}

		public static int frameCount
		{
			get { return Engine.frameCount; }
		}

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value; }
		}
	}

	// Prints to standard error.
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + (message == null ? "Null" : message.ToString()));
		}

	}

	// No device here: there is no activity indicator to show or hide.
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle value)
		{
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}
	}

	public enum AndroidActivityIndicatorStyle
	{
		Small = 2
	}

	// No on-screen keyboard here: never visible; an opened one just holds its text.
	public class TouchScreenKeyboard
	{
		string textValue;

		TouchScreenKeyboard(string text)
		{
			textValue = text;
		}

		// A phone (the game's platform, Android) has the on-screen keyboard; the host types into the one opened.
		public static bool isSupported
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		public static bool visible
		{
			get { return false; }
		}

		public string text
		{
			get { return textValue; }
			set { textValue = value; }
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			// Only text is kept; the type, autocorrection, multiline, secure, alert and
			// placeholder arguments are ignored, unlike Unity, which shapes the keyboard by them.
			return new TouchScreenKeyboard(text);
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0
	}

	// No renderer here: gizmos draw nothing.
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
