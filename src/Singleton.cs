using UnityEngine;

/// <summary>
/// A scene component reachable through the static Instance. RegisterSingleton sets it; until then
/// Instance finds the scene's object of that type.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}

	protected void RegisterSingleton(T instance)
	{
		_instance = instance;
	}
}
