/*
 * Lazily provides one instance of T: it returns the cached one, else finds an existing scene
 * object, else creates a GameObject named after the type with T added. HasInstance checks only the
 * cache and never creates.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class WPN_Singletone<T> : MonoBehaviour
where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (WPN_Singletone<T>._instance == null)
			{
				WPN_Singletone<T>._instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
				if (WPN_Singletone<T>._instance == null)
				{
					WPN_Singletone<T>._instance = (new GameObject(typeof(T).Name)).AddComponent<T>();
				}
			}
			return WPN_Singletone<T>._instance;
		}
	}

	public static bool HasInstance
	{
		get
		{
			return WPN_Singletone<T>._instance != null;
		}
	}
}
