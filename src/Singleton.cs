using UnityEngine;

/// <summary>
/// Base of a component that has one instance: Instance finds it in the scene, or creates an
/// object with it when there is none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	protected Singleton() { }

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				Object[] found = FindObjectsOfType(typeof(T));
				if (found.Length > 0)
				{
					_instance = (T)found[0];
				}
				else
				{
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
