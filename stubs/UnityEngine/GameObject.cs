// Stand-in for UnityEngine.GameObject (Unity engine, not available here): a named node of the scene holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool selfActive = true;
		internal bool isAsset;     // a prefab asset from Resources: never in the scene
		internal bool fromPrefab;  // built by a scene or a prefab: may hold what a prefab would have held
		internal bool persistent;  // DontDestroyOnLoad
		int layerValue;
		string tagValue = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			Engine.InitObject(this, name, null, false);
		}

		internal GameObject(string name, Transform parent, bool asset)
		{
			Engine.InitObject(this, name, parent, asset);
		}

		public Transform transform
		{
			get { return tr; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!selfActive || destroyed)
					return false;
				if (tr.parentTr == null)
					return !isAsset;
				return tr.parentTr.go.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value)
				return;
			bool before = activeInHierarchy;
			selfActive = value;
			Engine.ActiveChanged(this, before);
		}

		public int layer
		{
			get { return layerValue; }
			set { layerValue = value; }
		}

		internal string tag
		{
			get { return tagValue; }
			set { tagValue = value; }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T));
		}

		public T GetComponent<T>()
		{
			return (T)(object)Engine.GetComponent(this, typeof(T));
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			Engine.Collect(this, typeof(T), false, true, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Engine.Collect(this, typeof(T), true, false, found);
			return found.ToArray();
		}

		// By name among the active objects, or by a "Root/Child" path ("/Root/Child" from the scene's roots).
		public static GameObject Find(string name)
		{
			return Engine.FindObject(name);
		}
	}
}
