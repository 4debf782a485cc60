/*
 * Instance returns the cached T if there is one. Otherwise it searches the scene, inactive objects
 * included, and if none is found it instantiates a Resources prefab named after T. A root-level
 * instance survives scene loads.
 */
using UnityEngine;

public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance != null)
			{
				return instance;
			}

			instance = FindObjectOfType<T>(true);

			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load<GameObject>(typeof(T).Name));
				go.name = typeof(T).Name;
				instance = go.GetComponent<T>();
			}

			// Only a root object is marked, since Unity's DontDestroyOnLoad applies to root
			// GameObjects.
			if (instance.transform.parent == null)
			{
				DontDestroyOnLoad(instance.gameObject);
			}

			return instance;
		}
	}
}
