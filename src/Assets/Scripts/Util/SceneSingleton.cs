/*
 * Per-scene singleton base class. Instance returns the cached component, or else searches the
 * scene for one. Awake registers this object, and Init registers it only if nothing is cached yet.
 * OnDestroy clears the cache only when it points at this object.
 */
using UnityEngine;

public class SceneSingleton<T> : MonoBehaviour
	where T : MonoBehaviour
{
	protected static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = (T)FindObjectOfType(typeof(T));
			}
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		_instance = this as T;
	}

	protected void Start()
	{
		Init();
	}

	protected virtual void Init()
	{
		if (_instance == null) {
			_instance = this as T;
		}
	}

	protected virtual void OnDestroy()
	{
		if (_instance == this) {
			_instance = null;
		}
	}
}
