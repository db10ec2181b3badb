using UnityEngine;

/// <summary>
/// Gives one shared T: the T already in the scene, else one made on a new GameObject that survives
/// scene loads. T's Awake may read Instance again while it is being added.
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
				_instance = (T)FindObjectOfType(typeof(T));
				if (_instance == null)
				{
					GameObject singleton = new GameObject();
					_instance = singleton.AddComponent<T>();
					singleton.name = "(singleton) " + typeof(T).ToString();
					DontDestroyOnLoad(singleton);
				}
			}
			return _instance;
		}
	}
}
