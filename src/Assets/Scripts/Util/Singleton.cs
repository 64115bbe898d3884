/*
 * Singleton base class that persists across scenes. Awake registers this object, keeps it across
 * scene loads and calls OnInit. OnDestroy calls OnClose and clears the reference if it is this
 * object.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour
	where T : MonoBehaviour
{
	protected static T _instance;

	protected void Awake()
	{
		_instance = this as T;
		DontDestroyOnLoad(gameObject);
		OnInit();
	}

	protected virtual void OnInit()
	{
	}

	protected virtual void OnClose()
	{
	}

	protected void OnDestroy()
	{
		OnClose();
		if (_instance == this) {
			_instance = null;
		}
	}
}
