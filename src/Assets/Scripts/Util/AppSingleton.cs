using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;


/// <summary>
/// Static fields are per closed type, so each T gets its own lock, instance and quitting flag.
/// </summary>
public class AppSingleton<T>:MonoBehaviour  
    where T: MonoBehaviour
{
	private static object _lock = new object();
	private static T _instance;
    private static bool applicationIsQuitting = false;

    protected OnInitCompleted _initCallback = null;

	public static bool IsAwake {
		get {
			return _instance != null;
		}
	}
	
	public static T Instance {
		get {
			// Once any instance of T has been destroyed, this returns null from then on.
			if (applicationIsQuitting) {
				Debug.LogWarning("[Singleton] Instance '" + typeof(T) + "' already destroyed on application quit." +
					" Won't create again - returning null.");
				return null;
			}
			
			lock(_lock)
			{
				if (_instance == null) {
					_instance = (T)FindObjectOfType(typeof(T));
								
					// With more than one in the scene, one found instance is returned without
					// creating or loading anything.
					if (FindObjectsOfType(typeof(T)).Length > 1) {
						Debug.LogError("[Singleton] Something went really wrong " +
							" - there should never be more than 1 singleton!" +
							" Reopening the scene might fix it.");
						return _instance;
					}
					
					// Prefab을 등록하면 자동으로 읽도록 한다.
					bool  IsDefined = Attribute.IsDefined(typeof(T), typeof(PrefabAttribute));

					// A PrefabAttribute with a non-empty Name loads that prefab from Resources
					// before falling back to an empty GameObject.
					if (IsDefined && _instance == null) {
						// Hard Link로 작업한다.
						PrefabAttribute prefabAttribute = (PrefabAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute));
						string path = prefabAttribute.Name;

						if (!string.IsNullOrEmpty(path)) {

							GameObject instance = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(path, typeof(GameObject)));   // instantiate the prefab within the scene
							_instance = instance.GetComponent<T>();
							
							instance.name = string.Format("{0}(s)", typeof(T).ToString());
							
							// Kept across scene loads so the singleton outlives the scene that
							// first asked for it.
							DontDestroyOnLoad(instance);
						}
					}
					
					// 없으니까 그냥 생성한다.
					if (_instance == null) {
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = string.Format("{0}(s)", typeof(T).ToString());
						
						DontDestroyOnLoad(singleton);
					}
					else {
						Debug.Log("[Singleton] Using instance already created: " +
							_instance.gameObject.name);
					}
				}
			
			    return _instance;
			}
		}
	}

    public virtual void Init(OnInitCompleted cb = null) {
        _initCallback = cb;
    }
					
	/// <summary>
	/// When Unity quits, it destroys objects in a random order.
	/// In principle, a Singleton is only destroyed when application quits.
	/// If any script calls Instance after it have been destroyed, 
	///   it will create a buggy ghost object that will stay on the Editor scene
	///   even after stopping playing the Application. Really bad!
	/// So, this was made to be sure we're not creating that buggy ghost object.
	/// </summary>
    protected virtual void OnDestroy () {
		// Set on any destruction of this component, not only at quit.
		applicationIsQuitting = true;
	}
}
