// Stand-in for the Unity engine's core (not available here): the objects of the scene, the frame loop with its life-cycle messages, coroutines and invokes, Instantiate, Destroy, scene loads, and the fill of serialized references that a written scene or prefab would have held.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
		internal static readonly List<string> errors = new List<string>();

		internal static int frameCount;
		internal static double time;
		internal static float deltaTime;
		internal static float timeScale = 1f;
		internal const float FrameTime = 1f / 60f;
		internal static string sceneName = "";
		internal static int sceneIndex = -1;
		static string pendingScene;
		static long stampCounter;

		internal const int FillDepth = 8;
		internal const int FillCount = 11;

		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal double at;
		}

		#region Frame loop

		internal static void Frame()
		{
			LoadPendingScene();

			frameCount++;
			// Time advances by a fixed 1/60 second scaled by timeScale in this stub, unlike Unity,
			// where deltaTime is the measured length of the previous frame.
			deltaTime = FrameTime * timeScale;
			time += deltaTime;

			MonoBehaviour[] snapshot = behaviours.ToArray();
			foreach (MonoBehaviour mb in snapshot)
			{
				if (mb.onEnabled && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					CallMessage(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in snapshot)
			{
				if (mb.onEnabled && mb.started && !mb.destroyed && Messages(mb).update != null)
					CallEachFrame(mb.update);
			}
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.onEnabled && mb.started && !mb.destroyed && Messages(mb).lateUpdate != null)
					CallEachFrame(mb.lateUpdate);
			}
			RunDestroys();
			Input.EndFrame();
		}

		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			errors.Add(e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e.ToString());
		}

		internal static void LogError(string message)
		{
			errors.Add(message);
			Console.Error.WriteLine(message);
		}

		internal static void Reset()
		{
			foreach (GameObject root in roots.ToArray())
				DestroyNow(root);
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			sceneLoads.Clear();
			pendingScene = null;
			sceneName = "";
			sceneIndex = -1;
			frameCount = 0;
			time = 0;
			deltaTime = 0f;
			timeScale = 1f;
			Resources.ClearCache();
			Input.Reset();
			Random.InitState(Random.DefaultSeed);
			errors.Clear();
		}

		#endregion

		#region Objects and hierarchy

		internal static void InitObject(GameObject g, string name, Transform parent, bool asset)
		{
			g.name = name;
			g.isAsset = asset;
			Transform t = new Transform();
			t.go = g;
			g.tr = t;
			g.components.Add(t);
			if (parent != null)
			{
				t.parentTr = parent;
				parent.children.Add(t);
			}
			else if (!asset)
			{
				roots.Add(g);
			}
		}

		internal static IEnumerable<GameObject> Preorder(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.tr.children.ToArray())
				foreach (GameObject d in Preorder(child.go))
					yield return d;
		}

		internal static IEnumerable<GameObject> SceneGameObjects()
		{
			foreach (GameObject root in roots.ToArray())
				foreach (GameObject g in Preorder(root))
					yield return g;
		}

		internal static IEnumerable<Object> SceneObjects(Type type, bool includeInactive)
		{
			foreach (GameObject g in SceneGameObjects())
			{
				if (g.destroyed || (!includeInactive && !g.activeInHierarchy))
					continue;
				if (type.IsInstanceOfType(g))
					yield return g;
				foreach (Component c in g.components.ToArray())
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
				}
			}
		}

		internal static void SetParent(Transform t, Transform p, bool worldPositionStays)
		{
			if (p == t.parentTr)
				return;
			for (Transform a = p; a != null; a = a.parentTr)
			{
				if (a == t)
				{
					LogError("Cannot make " + t.name + " a child of itself or of its own child");
					return;
				}
			}
			GameObject g = t.go;
			bool before = g.activeInHierarchy;
			Vector3 pos = t.position;
			Quaternion rot = t.rotation;
			Vector3 scale = t.lossyScale;

			bool persistent = t.root.go.persistent;
			if (t.parentTr != null)
				t.parentTr.children.Remove(t);
			else
				roots.Remove(g);
			t.parentTr = p;
			if (p != null)
			{
				p.children.Add(t);
				g.isAsset = false;
			}
			else
			{
				g.persistent = persistent;
				if (!g.isAsset)
					roots.Add(g);
			}

			if (worldPositionStays)
			{
				t.position = pos;
				t.rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				t.localScale = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
			}
			ActiveChanged(g, before);
		}

		internal static Transform GetChild(Transform t, int index)
		{
			// On an object marked fromPrefab, an index past the last child does not throw in this
			// stub: empty children named "GameObject" are built until the index exists. Unity
			// throws "Transform child out of bounds" for any such index.
			if (index >= t.children.Count && index >= 0 && t.go.fromPrefab)
			{
				while (t.children.Count <= index)
					BuildChild(t.go, "GameObject", null);
			}
			if (index < 0 || index >= t.children.Count)
				throw new UnityException("Transform child out of bounds");
			return t.children[index];
		}

		internal static Transform FindChild(Transform t, string path)
		{
			Transform cur = t;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform child in cur.children)
				{
					if (child.go.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					// A name that matches no child returns null only on objects not marked
					// fromPrefab. On prefab-built objects the stub creates the child instead,
					// unlike Unity's Transform.Find, which returns null for any missing path.
					if (!cur.go.fromPrefab)
						return null;
					next = BuildChild(cur.go, part, FindComponentType(part)).tr;
				}
				cur = next;
			}
			return cur;
		}

		internal static GameObject FindObject(string name)
		{
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject g in SceneGameObjects())
				{
					if (g.name == name && g.activeInHierarchy)
						return g;
				}
				return null;
			}

			string[] parts = name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			bool fromRoot = name.StartsWith("/");
			bool exists = false;
			foreach (GameObject g in SceneGameObjects())
			{
				if (!PathMatches(g, parts, fromRoot))
					continue;
				if (g.activeInHierarchy)
					return g;
				exists = true;
			}
			if (exists || parts.Length == 0)
				return null;

			// The scene lacks it: build the objects along the path, as the scene would have held them.
			GameObject cur = null;
			// Unity's GameObject.Find returns null when no object matches the path, whereas this
			// stub creates the missing roots and children.
			foreach (string part in parts)
			{
				GameObject next = null;
				List<Transform> level = new List<Transform>();
				if (cur == null)
				{
					foreach (GameObject r in roots)
						level.Add(r.tr);
				}
				else
				{
					level = cur.tr.children;
				}
				foreach (Transform t in level)
				{
					if (t.go.name == part && (next == null || (!next.activeSelf && t.go.activeSelf)))
						next = t.go;
				}
				if (next == null)
					next = cur == null ? BuildRoot(part) : BuildChild(cur, part, FindComponentType(part));
				cur = next;
			}
			return cur.activeInHierarchy ? cur : null;
		}

		static bool PathMatches(GameObject g, string[] parts, bool fromRoot)
		{
			Transform t = g.tr;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.go.name != parts[i])
					return false;
				t = t.parentTr;
			}
			return !fromRoot || t == null;
		}

		static GameObject BuildRoot(string name)
		{
			GameObject g = new GameObject(name, null, false);
			g.fromPrefab = true;
			Type type = FindComponentType(name.Replace(" ", ""));   // named as Unity names an object by its component ("UI Root": UIRoot)
			if (type != null)
				Fill(Attach(g, type), new List<GameObject> { g }, 0);
			ActivateTree(g);
			return g;
		}

		// A child that the prefab would have held: carries the component whose class is named like it (if any), filled.
		static GameObject BuildChild(GameObject parent, string name, Type type)
		{
			GameObject g = new GameObject(name, parent.tr, false);
			g.fromPrefab = true;
			if (type != null)
				Fill(Attach(g, type), PathOf(g), 0);
			ActivateTree(g);
			return g;
		}

		static List<GameObject> PathOf(GameObject g)
		{
			List<GameObject> path = new List<GameObject>();
			for (Transform t = g.tr; t != null; t = t.parentTr)
				path.Insert(0, t.go);
			return path;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject;
			if (g == null && target is Component)
				g = ((Component)target).go;
			if (g == null)
				return;
			if (g.tr.parentTr != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			g.persistent = true;
		}

		#endregion

		#region Components

		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
		static bool assembliesHooked;

		// The concrete component class of that name in the loaded assemblies (the game's first), or null.
		internal static Type FindComponentType(string name)
		{
			if (!assembliesHooked)
			{
				assembliesHooked = true;
				AppDomain.CurrentDomain.AssemblyLoad += (s, e) => { lock (componentTypes) componentTypes.Clear(); };
				try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
			}
			lock (componentTypes)
			{
				Type found;
				if (componentTypes.TryGetValue(name, out found))
					return found;
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (asm.IsDynamic)
						continue;
					Type[] types;
					try { types = asm.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type t in types)
					{
						if (t == null || t.Name != name || ConcreteComponent(t) == null)
							continue;
						if (found == null || t.Assembly.GetName().Name == "Assembly-CSharp")
							found = t;
					}
				}
				componentTypes[name] = found;
				return found;
			}
		}

		internal static Type ConcreteComponent(Type t)
		{
			if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters)
				return null;
			if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
				return null;
			if (t != typeof(Transform) && t != typeof(RectTransform) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return null;
			return t;
		}

		// Adds the component without its life cycle (the caller runs Awake/OnEnable when due).
		internal static Component Attach(GameObject g, Type type)
		{
			if (type == typeof(Transform))
				return g.tr;
			if (type == typeof(RectTransform))
				return ToRectTransform(g);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				behaviours.Add(mb);
			return c;
		}

		static RectTransform ToRectTransform(GameObject g)
		{
			RectTransform rt = g.tr as RectTransform;
			if (rt != null)
				return rt;
			Transform old = g.tr;
			rt = new RectTransform();
			rt.go = g;
			rt.parentTr = old.parentTr;
			rt.children = old.children;
			rt.localPos = old.localPos;
			rt.localRot = old.localRot;
			rt.localScl = old.localScl;
			foreach (Transform child in rt.children)
				child.parentTr = rt;
			if (old.parentTr != null)
				old.parentTr.children[old.parentTr.children.IndexOf(old)] = rt;
			g.components[g.components.IndexOf(old)] = rt;
			g.tr = rt;
			old.destroyed = true;
			return rt;
		}

		internal static Component AddComponent(GameObject g, Type type)
		{
			if (ConcreteComponent(type) == null)
			{
				LogError("AddComponent: " + type.Name + " is not a component that can be added");
				return null;
			}
			Component c = Attach(g, type);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && g.activeInHierarchy)
				AwakeAndEnable(mb);
			return c;
		}

		internal static Component FindComponent(GameObject g, Type type)
		{
			foreach (Component c in g.components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		// GetComponent: on an object that a scene or prefab built, a concrete component it lacks is the one the prefab would have held,
		// unless the game's code adds that component itself (AddComponent<T>): then it is only where the code added it.
		internal static Component GetComponent(GameObject g, Type type)
		{
			Component c = FindComponent(g, type);
			if (c != null || !g.fromPrefab || g.destroyed || ConcreteComponent(type) == null || AddedByCode(type))
				return c;
			// Where a prefab-built object lacks the component, this stub attaches and fills a new
			// one. Unity's GetComponent returns null in that case.
			c = Attach(g, type);
			Fill(c, PathOf(g), 0);
			ActivateTree(g);
			return c;
		}

		static HashSet<Type> addedByCode;

		// The component types named by an AddComponent<T> call in the code of the loaded assemblies (read from their IL once).
		static bool AddedByCode(Type type)
		{
			if (addedByCode == null)
			{
				addedByCode = new HashSet<Type>();
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (a.IsDynamic || a == typeof(Engine).Assembly || Array.Find(a.GetReferencedAssemblies(), n => n.Name == typeof(Engine).Assembly.GetName().Name) == null)
						continue;
					foreach (Type t in a.GetTypes())
					{
						foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							MethodBody body = m.GetMethodBody();
							byte[] il = body != null ? body.GetILAsByteArray() : null;
							for (int i = 0; il != null && i + 4 < il.Length; i++)
							{
								if (il[i] != 0x28 && il[i] != 0x6F)  // call, callvirt
									continue;
								try
								{
									MethodBase called = t.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1), t.IsGenericType ? t.GetGenericArguments() : null, m.IsGenericMethod ? m.GetGenericArguments() : null);
									if (called.Name == "AddComponent" && called.IsGenericMethod && called.DeclaringType == typeof(GameObject))
										addedByCode.Add(called.GetGenericArguments()[0]);
								}
								catch (Exception)
								{
								}
							}
						}
					}
				}
			}
			return addedByCode.Contains(type);
		}

		internal static void Collect<T>(GameObject g, Type type, bool children, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !g.activeInHierarchy)
				return;
			foreach (Component c in g.components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
					found.Add((T)(object)c);
			}
			if (children)
			{
				foreach (Transform child in g.tr.children)
					Collect(child.go, type, true, includeInactive, found);
			}
		}

		#endregion

		#region Life cycle

		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		// The method of that name Unity would call: the most-derived declaration, whatever its access.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			(Type, string, int) key = (type, name, argCount);
			MethodInfo found;
			lock (methodCache)
			{
				if (methodCache.TryGetValue(key, out found))
					return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
				}
				if (found != null)
					break;
			}
			lock (methodCache)
				methodCache[key] = found;
			return found;
		}

		// Update and LateUpdate, found once a behaviour (they are called every frame).
		static MonoBehaviour Messages(MonoBehaviour mb)
		{
			if (!mb.messagesFound)
			{
				mb.messagesFound = true;
				MethodInfo m = FindMethod(mb.GetType(), "Update", 0);
				if (m != null && m.ReturnType == typeof(void))
					mb.update = (Action)m.CreateDelegate(typeof(Action), mb);
				m = FindMethod(mb.GetType(), "LateUpdate", 0);
				if (m != null && m.ReturnType == typeof(void))
					mb.lateUpdate = (Action)m.CreateDelegate(typeof(Action), mb);
			}
			return mb;
		}

		static void CallEachFrame(Action message)
		{
			try
			{
				message();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		// Calls a message (Awake, Start, Update…) if the class has it; errors are logged and the loop goes on, as in Unity.
		internal static void CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null)
				return;
			try
			{
				IEnumerator routine = m.Invoke(mb, null) as IEnumerator;
				if (routine != null)
					StartCoroutine(mb, routine);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		static void AwakeAndEnable(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				CallMessage(mb, "Awake");
			}
			if (mb.enabledFlag && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.onEnabled = true;
				mb.stamp = ++stampCounter;
				CallMessage(mb, "OnEnable");
			}
		}

		// Awake and OnEnable over a hierarchy that has become active.
		internal static void ActivateTree(GameObject g)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (Component c in g.components.ToArray())
			{
				if (c.destroyed)
					continue;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					AwakeAndEnable(mb);
				else if (c.stamp == 0)
					c.stamp = ++stampCounter;
				if (!g.activeInHierarchy)
					return;
			}
			foreach (Transform child in g.tr.children.ToArray())
				ActivateTree(child.go);
		}

		// OnDisable over a hierarchy that has become inactive; its coroutines stop.
		static void DeactivateTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null)
					continue;
				StopCoroutines(mb, co => true);
				if (mb.onEnabled)
				{
					mb.onEnabled = false;
					CallMessage(mb, "OnDisable");
				}
			}
			foreach (Transform child in g.tr.children.ToArray())
			{
				if (child.go.selfActive)
					DeactivateTree(child.go);
			}
		}

		internal static void ActiveChanged(GameObject g, bool before)
		{
			bool after = g.activeInHierarchy;
			if (before == after)
				return;
			if (after)
				ActivateTree(g);
			else
				DeactivateTree(g);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.go == null || !mb.awoken || !mb.go.activeInHierarchy)
				return;
			if (mb.enabledFlag && !mb.onEnabled)
			{
				mb.onEnabled = true;
				mb.stamp = ++stampCounter;
				CallMessage(mb, "OnEnable");
			}
			else if (!mb.enabledFlag && mb.onEnabled)
			{
				mb.onEnabled = false;
				CallMessage(mb, "OnDisable");
			}
		}

		internal static void QuitApplication()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.awoken && !mb.destroyed)
					CallMessage(mb, "OnApplicationQuit");
			}
		}

		#endregion

		#region Coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static IEnumerator CallForCoroutine(MonoBehaviour owner, string methodName)
		{
			MethodInfo m = FindMethod(owner.GetType(), methodName, 0);
			if (m == null)
			{
				LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			try
			{
				return m.Invoke(owner, null) as IEnumerator;
			}
			catch (TargetInvocationException e)
			{
				Report(e);
				return null;
			}
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (!more || co.done)
			{
				Finish(co);
				// a coroutine waiting for this one goes on at once
				if (co.waiters != null)
				{
					foreach (Coroutine waiting in co.waiters.ToArray())
					{
						if (waiting.nested == co && !waiting.done && frameCount > waiting.yieldFrame)
							Step(waiting);
					}
				}
				return;
			}
			object y = co.routine.Current;
			co.yieldFrame = frameCount;
			co.waitingFor = y;
			co.nested = null;
			if (y is WaitForSeconds)
			{
				co.resumeAt = time + ((WaitForSeconds)y).seconds;
			}
			else if (y is Coroutine)
			{
				co.nested = (Coroutine)y;
			}
			else if (y is IEnumerator)
			{
				co.nested = StartCoroutine(co.owner, (IEnumerator)y);
			}
			if (co.nested != null)
			{
				if (co.nested.waiters == null)
					co.nested.waiters = new List<Coroutine>();
				co.nested.waiters.Add(co);
			}
		}

		// Done coroutines leave the list at the next pass over it.
		static void Finish(Coroutine co)
		{
			co.done = true;
		}

		static bool Ready(Coroutine co)
		{
			object y = co.waitingFor;
			if (frameCount <= co.yieldFrame)
				return false;
			if (co.nested != null)
				return co.nested.done;
			if (y is WaitForSeconds)
				return time >= co.resumeAt;
			if (y is AsyncOperation)
				return ((AsyncOperation)y).isDone;
			if (y is WWW)
				return ((WWW)y).isDone;
			return true;
		}

		static void RunCoroutines()
		{
			coroutines.RemoveAll(c => c.done);
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed)
				{
					Finish(co);
					continue;
				}
				if (Ready(co))
					Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner == (object)owner && which(co))
					Finish(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
		{
			Invocation inv = new Invocation();
			inv.owner = owner;
			inv.methodName = methodName;
			inv.at = time + delay;
			invokes.Add(inv);
		}

		internal static void CancelInvoke(MonoBehaviour owner)
		{
			invokes.RemoveAll(i => i.owner == (object)owner);
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv))
					continue;
				if (inv.owner.destroyed)
				{
					invokes.Remove(inv);
					continue;
				}
				if (time < inv.at)
					continue;
				invokes.Remove(inv);
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.methodName, 0);
				if (m == null)
				{
					LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
					continue;
				}
				try
				{
					m.Invoke(inv.owner, null);
				}
				catch (TargetInvocationException e)
				{
					Report(e);
				}
			}
		}

		#endregion

		#region Destroy

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (!Object.Alive(obj))
				return;
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> entry in destroyQueue.ToArray())
			{
				if (entry.Value > time)
					continue;
				destroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj))
				return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy)
					DeactivateTree(g);
				DestroyTree(g);
				if (g.tr.parentTr != null)
					g.tr.parentTr.children.Remove(g.tr);
				else
					roots.Remove(g);
				return;
			}
			if (obj is Transform)
			{
				LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb, co => true);
					if (mb.onEnabled)
					{
						mb.onEnabled = false;
						CallMessage(mb, "OnDisable");
					}
					if (mb.awoken)
						CallMessage(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Transform child in g.tr.children.ToArray())
				DestroyTree(child.go);
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb, co => true);
					if (mb.awoken)
						CallMessage(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
				c.destroyed = true;
			}
			g.destroyed = true;
		}

		#endregion

		#region Scenes

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		internal static AsyncOperation RequestSceneAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			op.sceneName = name;
			sceneLoads.Add(op);
			return op;
		}

		// Before a frame: a LoadScene of the last frame takes effect; an async load completes on its second frame.
		static void LoadPendingScene()
		{
			foreach (AsyncOperation op in sceneLoads.ToArray())
			{
				op.frames++;
				op.progressValue = 0.9f;
				if (op.frames < 2)
					continue;
				sceneLoads.Remove(op);
				LoadNow(op.sceneName);
				op.progressValue = 1f;
				op.done = true;
			}
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadNow(name);
			}
		}

		internal static void LoadNow(string name)
		{
			// Unity loads a scene asset registered in the build settings. This stub instead
			// destroys non-persistent roots and builds a camera plus one root object carrying the
			// component mapped from the scene name. A name that maps to no such component only
			// logs an error.
			Type type = FindComponentType(SceneRoot(name));
			if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
			{
				LogError("Scene '" + name + "' couldn't be loaded: there is no such scene nor a component of that name.");
				return;
			}
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.persistent)
					DestroyNow(root);
			}
			sceneName = name;
			sceneIndex = Array.IndexOf(SceneTable, name);
			// Every scene holds Unity's default camera, tagged MainCamera, in the 2D template's orthographic view.
			GameObject camera = new GameObject("Main Camera", null, false);
			camera.tag = "MainCamera";
			camera.tr.position = new Vector3(0f, 0f, -10f);
			Attach(camera, typeof(Camera));
			ActivateTree(camera);
			// The Game scene's world map sits under NGUI's UI Root, with the node manager that lays out its paths beside the map's pivot.
			if (name == "Game")
				FindObject("/UI Root/WorldMap/NodeManager");
			GameObject g = new GameObject(type.Name, null, false);
			g.fromPrefab = true;
			Fill(Attach(g, type), new List<GameObject> { g }, 0);
			ActivateTree(g);
		}

		// The scene table, in build order: each scene is built from its root manager. The in-between loading scene Bridge
		// comes last: scene 2 is the one where SystemPopupManager (the game's only build-index check) skips its connection check.
		static readonly string[] SceneTable = { "Start", "Game", "Bridge" };

		static string SceneRoot(string name)
		{
			switch (name)
			{
				case "Start": return "StartManager";
				case "Bridge": return "BridgeSceneManager";
				case "Game": return "GameManager";
				default: return name;
			}
		}

		#endregion

		#region Serialized fields: fill and copy

		static readonly Dictionary<Type, List<FieldInfo>> serializedFields = new Dictionary<Type, List<FieldInfo>>();

		// The fields Unity would serialize, of the classes above the engine's own (most-derived first).
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list;
			lock (serializedFields)
			{
				if (serializedFields.TryGetValue(type, out list))
					return list;
			}
			list = new List<FieldInfo>();
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = type; t != null && t.Assembly != engine && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					if (!IsSerializable(f.FieldType))
						continue;
					list.Add(f);
				}
			}
			lock (serializedFields)
				serializedFields[type] = list;
			return list;
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray)
				return t.GetElementType();
			if (IsList(t))
				return t.GetGenericArguments()[0];
			return null;
		}

		internal static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			Type elem = ElementType(t);
			if (elem != null)
				return (!t.IsArray || t.GetArrayRank() == 1) && ElementType(elem) == null && IsSerializable(elem);
			if (t.IsValueType)
				return t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Engine).Assembly;
			return IsPlainClass(t);
		}

		// A [Serializable] class of the game or the engine (not the base library's), which Unity serializes by value.
		static bool IsPlainClass(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		static bool IsObjectRef(Type t)
		{
			return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
		}

		// Fills the references a prefab would have held: each null GameObject/component field gets a child carrying it.
		internal static void Fill(Component c, List<GameObject> path, int depth)
		{
			// Unity leaves unassigned serialized references null. This stub puts a new child
			// object carrying the reference into each null GameObject or component field. An empty
			// or null array of references gets FillCount filled elements, where Unity would give
			// an empty one.
			FillFields(c, c.GetType(), c.go, path, depth, 0);
		}

		static void FillFields(object target, Type type, GameObject holder, List<GameObject> path, int depth, int nesting)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				if (f.IsDefined(typeof(HideInInspector), true))
					continue;
				Type ft = f.FieldType;
				Type elem = ElementType(ft);
				object cur = f.GetValue(target);
				if (IsObjectRef(ft))
				{
					if (!Object.Alive(cur as Object))
					{
						object made = MakeReference(ft, f.Name, holder, path, depth);
						if (made != null)
							f.SetValue(target, made);
					}
				}
				else if (elem != null && IsObjectRef(elem))
				{
					// null (or an empty array): FillCount elements; null elements of an array: filled in place
					IList list = cur as IList;
					if (list == null || (ft.IsArray && list.Count == 0))
					{
						// Unity deserializes an unassigned reference array or list as empty. Here
						// it gets FillCount made-up elements, up to FillDepth levels deep.
						list = ft.IsArray ? (IList)Array.CreateInstance(elem, FillCount) : (IList)Activator.CreateInstance(ft);
						if (!ft.IsArray)
							for (int i = 0; i < FillCount; i++)
								list.Add(null);
						f.SetValue(target, list);
					}
					else if (!ft.IsArray)
					{
						continue;
					}
					for (int i = 0; i < list.Count; i++)
					{
						if (!Object.Alive(list[i] as Object))
						{
							list[i] = MakeReference(elem, i == 0 ? f.Name : f.Name + " (" + i + ")", holder, path, depth);
							NumberByEnum(list[i] as Component, i);
						}
					}
				}
				else if (elem != null)
				{
					if (cur == null)
						f.SetValue(target, ft.IsArray ? Array.CreateInstance(elem, 0) : Activator.CreateInstance(ft));
				}
				else if (IsPlainClass(ft) && nesting < 7)
				{
					if (cur == null)
					{
						cur = Activator.CreateInstance(ft, true);
						f.SetValue(target, cur);
					}
					FillFields(cur, ft, holder, path, depth, nesting + 1);
				}
			}
		}

		// A list of items that a serialized enum field tells apart holds one item a value (buff items, alarm icons):
		// the i-th element gets the enum's i-th value.
		static void NumberByEnum(Component c, int i)
		{
			if (c == null)
				return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (!f.FieldType.IsEnum || f.DeclaringType != c.GetType() || f.IsDefined(typeof(HideInInspector), true))
					continue;
				Array values = Enum.GetValues(f.FieldType);
				if (i < values.Length)
					f.SetValue(c, values.GetValue(i));
			}
		}

		static object MakeReference(Type type, string name, GameObject holder, List<GameObject> path, int depth)
		{
			if (depth >= FillDepth)
				return null;
			if (type != typeof(GameObject) && type != typeof(Transform) && type != typeof(RectTransform))
			{
				// already on the path from the root: point at that one rather than build another
				for (int i = path.Count - 1; i >= 0; i--)
				{
					Component onPath = FindComponent(path[i], type);
					if (onPath != null)
						return onPath;
				}
			}
			Type concrete = type == typeof(GameObject) ? type : ConcreteComponent(type);
			if (concrete == null)
				return null;
			GameObject child = new GameObject(name, holder.tr, false);
			child.fromPrefab = true;
			if (concrete == typeof(GameObject))
				return child;
			Component c = Attach(child, concrete);
			path.Add(child);
			Fill(c, path, depth + 1);
			path.RemoveAt(path.Count - 1);
			return c;
		}

		// Instantiate: a deep copy of the hierarchy; serialized fields copied, references inside the copy remapped to the copies.
		internal static Object Instantiate(Object original, Transform parent)
		{
			return Instantiate(original, parent, null, null);
		}

		// With a position and rotation: the copy's root is placed there (in world space) before it wakes.
		internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (!Object.Alive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component)
				source = ((Component)original).go;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyAllFields(original, copy, original.GetType(), new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneStructure(source, parent, map);
			root.name = source.name + "(Clone)";
			if (position.HasValue)
				root.tr.position = position.Value;
			if (rotation.HasValue)
				root.tr.rotation = rotation.Value;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from == null || from is Transform)
					continue;
				Component to = (Component)pair.Value;
				if (from.GetType().Assembly == typeof(Engine).Assembly)
					CopyAllFields(from, to, from.GetType(), map);
				else
					CopyFields(from, to, from.GetType(), map, 0);
				if (from is Behaviour)
					((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
			}
			ActivateTree(root);
			return map[original];
		}

		static GameObject CloneStructure(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name, parent, false);
			g.selfActive = source.selfActive;
			g.layer = source.layer;
			g.tag = source.tag;
			g.fromPrefab = source.fromPrefab;
			if (source.tr is RectTransform)
			{
				RectTransform rt = ToRectTransform(g);
				CopyAllFields(source.tr, rt, typeof(RectTransform), map);
			}
			g.tr.localPos = source.tr.localPos;
			g.tr.localRot = source.tr.localRot;
			g.tr.localScl = source.tr.localScl;
			map[source] = g;
			map[source.tr] = g.tr;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				map[c] = Attach(g, c.GetType());
			}
			foreach (Transform child in source.tr.children)
				CloneStructure(child.go, g.tr, map);
			return g;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int nesting)
		{
			foreach (FieldInfo f in SerializedFields(type))
				f.SetValue(to, CopyValue(f.GetValue(from), map, nesting));
		}

		// The engine's own components: their whole state (declared below Component/Behaviour).
		static void CopyAllFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsInitOnly)
						f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int nesting)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string)
				return value;
			if (t.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(CopyValue(source.GetValue(i), map, nesting + 1), i);
				return copy;
			}
			if (IsList(t))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map, nesting + 1));
				return copy;
			}
			if (IsPlainClass(t) && nesting < 10)
			{
				object copy = Activator.CreateInstance(t, true);
				if (t.Assembly == typeof(Engine).Assembly)
					CopyAllFields(value, copy, t, map);
				else
					CopyFields(value, copy, t, map, nesting + 1);
				return copy;
			}
			return value;
		}

		#endregion
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
