// The host API of the engine stand-in (Unity's editor/player part, not available here): what the start (examples/Play) and the tests drive — scenes, frames, taps on handlers, typed input, and what a screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Set by Application.Quit (after OnApplicationQuit), so that the host stops.
		public static bool QuitRequested { get; private set; }
		public static Action<string> OnQuit;

		// The exceptions thrown by the game's callbacks (and the engine's own errors) since the last Reset.
		public static List<string> Errors
		{
			get { return Engine.errors; }
		}

		// Loads as SceneManager does, then runs one frame so that the scene is live.
		public static void LoadScene(string name)
		{
			SceneManager.LoadScene(name);
			Engine.Frame();
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !QuitRequested; i++)
				Engine.Frame();
		}

		// Game time at timeScale 1: 60 frames a second.
		public static void Wait(float seconds)
		{
			Step((int)Math.Round(seconds * 60.0));
		}

		// The active component of that class (the last one to become active); "Class[n]" is the n-th one (from 0) in scene order, e.g. an item of a list.
		public static Component Find(string typeName)
		{
			int nth = -1;
			int open = typeName.IndexOf('[');
			if (open > 0 && typeName.EndsWith("]"))
			{
				nth = int.Parse(typeName.Substring(open + 1, typeName.Length - open - 2));
				typeName = typeName.Substring(0, open);
			}
			Component best = null;
			foreach (GameObject g in Engine.SceneGameObjects())
			{
				if (!g.activeInHierarchy)
					continue;
				foreach (Component c in g.components)
				{
					if (c.destroyed || !IsNamed(c.GetType(), typeName))
						continue;
					Behaviour b = c as Behaviour;
					if (b != null && !b.enabled)
						continue;
					if (nth == 0)
						return c;
					nth--;
					if (nth < -1)
						nth = -1;
					if (best == null || c.stamp > best.stamp)
						best = c;
				}
			}
			return nth >= 0 ? null : best;
		}

		static Component Require(string typeName)
		{
			Component c = Find(typeName);
			if (c == null)
				throw new InvalidOperationException("No active component " + typeName + " in scene " + Engine.sceneName);
			return c;
		}

		static bool IsNamed(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.Name == name || t.FullName == name)
					return true;
			}
			return false;
		}

		// Calls that method of the active component, as a tap on the button wired to it does; arguments are converted to the parameters' types.
		public static object Call(string typeName, string method, params string[] args)
		{
			Component c = Require(typeName);
			args = args ?? new string[0];
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AnyInstance))
				{
					if (m.Name != method || m.ContainsGenericParameters)
						continue;
					object[] values;
					if (!TryConvert(m.GetParameters(), args, out values))
						continue;
					try
					{
						return m.Invoke(c, values);
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
						throw;
					}
				}
			}
			throw new MissingMethodException(c.GetType().Name + " has no method " + method + " taking " + args.Length + " argument(s) of those values");
		}

		static bool TryConvert(ParameterInfo[] parameters, string[] args, out object[] values)
		{
			values = null;
			if (args.Length > parameters.Length)
				return false;
			object[] result = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				if (i >= args.Length)
				{
					if (!parameters[i].HasDefaultValue)
						return false;
					result[i] = parameters[i].DefaultValue;
					continue;
				}
				if (!TryConvert(args[i], parameters[i].ParameterType, out result[i]))
					return false;
			}
			values = result;
			return true;
		}

		static bool TryConvert(string text, Type type, out object value)
		{
			value = null;
			try
			{
				if (type == typeof(string) || type == typeof(object))
					value = text;
				else if (type.IsEnum)
					value = Enum.Parse(type, text, true);
				else if (type == typeof(bool))
					value = bool.Parse(text);
				else if (type.IsPrimitive || type == typeof(decimal))
					value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
				// A button wired with an object argument (e.g. its own tab): named as the component it carries, "Type" or "Type[n]".
				else if (type == typeof(GameObject))
				{
					Component held = Find(text);
					if (held == null)
						return false;
					value = held.go;
				}
				else
					return false;
				return true;
			}
			catch (FormatException)
			{
				return false;
			}
			catch (OverflowException)
			{
				return false;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		// Types text into the UIInput held in that field of the active component (its value setter runs onChange), or into the on-screen keyboard it holds.
		public static void Input(string typeName, string field, string text)
		{
			Component c = Require(typeName);
			object held = null;
			bool found = false;
			for (Type t = c.GetType(); t != null && !found; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, AnyInstance);
				if (f != null)
				{
					held = f.GetValue(c);
					found = true;
				}
			}
			if (!found)
				throw new MissingFieldException(c.GetType().Name + " has no field " + field);

			// A TouchScreenKeyboard field is the on-screen keyboard the screen opened: the text is typed into it.
			TouchScreenKeyboard keyboard = held as TouchScreenKeyboard;
			if (keyboard != null)
			{
				keyboard.text = text;
				return;
			}

			Component input = held as Component;
			if (input == null || !IsNamed(input.GetType(), "UIInput"))
			{
				GameObject g = held as GameObject ?? (input != null ? input.go : null);
				input = null;
				if (g != null)
				{
					foreach (Component other in g.components)
					{
						if (IsNamed(other.GetType(), "UIInput"))
						{
							input = other;
							break;
						}
					}
				}
			}
			// A UILabel field is the label that the screen's input box types into (the screens read it back).
			string member = "value";
			if (input == null && held is Component && IsNamed(held.GetType(), "UILabel"))
			{
				input = (Component)held;
				member = "text";
			}
			if (input == null)
				throw new InvalidOperationException(typeName + "." + field + " holds no UIInput or UILabel");
			PropertyInfo value = input.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (value == null)
				throw new MissingMemberException(input.GetType().Name + " has no " + member + " property");
			try
			{
				value.SetValue(input, text);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		// The texts of the active labels under the active component of that class, each as "path: text".
		public static List<string> Show(string typeName)
		{
			Component c = Require(typeName);
			List<string> lines = new List<string>();
			AddLabels(c.go, c.go.name, true, lines);
			return lines;
		}

		static void AddLabels(GameObject g, string path, bool top, List<string> lines)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (Component c in g.components)
			{
				if (c.destroyed || !(IsNamed(c.GetType(), "UILabel") || IsNamed(c.GetType(), "tk2dTextMesh")))
					continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.enabled)
					continue;
				string text = ReadText(c);
				if (!string.IsNullOrEmpty(text))
					lines.Add(path + ": " + text);
			}
			foreach (Transform child in g.tr.children.ToArray())
				AddLabels(child.go, top ? child.go.name : path + "/" + child.go.name, false, lines);
		}

		static string ReadText(Component label)
		{
			PropertyInfo p = label.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (p != null)
				return p.GetValue(label) as string;
			FieldInfo f = label.GetType().GetField("text", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return f != null ? f.GetValue(label) as string : null;
		}

		// The loaded scene, its active root objects and their active children.
		public static string SceneInfo()
		{
			StringBuilder info = new StringBuilder();
			info.Append("scene: ").Append(Engine.sceneName);
			foreach (GameObject root in Engine.roots)
			{
				if (!root.activeInHierarchy)
					continue;
				info.Append('\n').Append(root.name);
				if (root.persistent)
					info.Append(" (DontDestroyOnLoad)");
				foreach (Transform child in root.tr.children)
				{
					if (child.go.activeInHierarchy)
						info.Append("\n  ").Append(child.go.name);
				}
			}
			return info.ToString();
		}

		// Presses the mouse at that screen point for one frame and releases it the next.
		public static void Click(float x, float y)
		{
			UnityEngine.Input.PressMouse(new Vector3(x, y, 0f));
			Step(1);
			UnityEngine.Input.ReleaseMouse();
			Step(1);
		}

		// That key is down for one frame.
		public static void Key(KeyCode k)
		{
			UnityEngine.Input.PressKey(k);
			Step(1);
		}

		// A clean engine: every object destroyed (persistent ones too), time, input, assets and errors reset.
		public static void Reset()
		{
			Engine.Reset();
			PlayerPrefs.Unload();
			Social.Reset();
			QuitRequested = false;
		}

		internal static void RequestQuit(string reason)
		{
			QuitRequested = true;
			if (OnQuit != null)
				OnQuit(reason);
		}
	}
}
