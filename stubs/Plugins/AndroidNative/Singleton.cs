// Stands in for the platform plug-in's SA.Pattern.Singleton<T>: the component found in the scene,
// else a new GameObject carrying it; kept across scene loads.
using UnityEngine;

namespace SA.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Object.FindObjectOfType(typeof(T)) as T;
					if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
					Object.DontDestroyOnLoad(_instance.gameObject);
				}
				return _instance;
			}
		}
	}
}
