/*
 * Keeps a process-wide registry of UserExperience components keyed by their ux id, and routes
 * highlight requests and bulk reload or cancel calls to them. Components register themselves
 * through AddUserExperience during their own check step. A highlight that arrives before any
 * matching component can show it is parked in uxHighLights. It is applied later, when that
 * component finishes its check and calls CheckHighLight. The registry and the pending list are
 * static and outlive any one manager; only the singleton reference belongs to the scene object.
 */
using UnityEngine;
using System.Collections.Generic;

// 구 버전 튜토리얼
// 현재도 유저가 겪어야할 컨텐츠 중 튜토리얼을 겪어야하는 상황도 있습니다.
// 각 컨텐츠 별 Detail이라는 클래스의 State 상태와 UxTable에 등록한 정보로 이벤트를 처리합니다.

public class UxManager : MonoBehaviour {
	
	// Singleton
	static UxManager _instance = null;
	public static UxManager Instance { get { return _instance; } }

	/// <summary>
	/// Each key can map to several components; lookups that need a single one pick the first that
	/// is flagged as representative.
	/// </summary>
	public static Dictionary<int, List<UserExperience>> uxObjects = new Dictionary<int, List<UserExperience>>();
	public static List<int> uxHighLights = new List<int>();
	
	// Awake
	void Awake()
	{
		_instance = this;        
	}
	
	/// <summary>
	/// Highlights reserved on the user account are replayed once here and then cleared, so they are
	/// not applied a second time.
	/// </summary>
	void Start()
	{
		if( AccountSystem.User != null )
		{
            for (int i = 0; i < AccountSystem.User.reservedUxHighlights.Count; ++i)
            {
                HighLight(AccountSystem.User.reservedUxHighlights[i]);
            }

            AccountSystem.User.reservedUxHighlights.Clear();
        }
	}
	
	void OnDestroy()
	{
		// Destroys every registered game object and empties the registry; the pending highlight
		// list is left as it is.
		RemoveAll();
        _instance = null;
	}
	
	static void RemoveAll()
	{
        foreach (List<UserExperience> uxObjList in uxObjects.Values)
        {
            foreach (UserExperience ux in uxObjList)
            {
                if (ux != null)
                    Destroy(ux.gameObject);
            }

            uxObjList.Clear();
        }

		uxObjects.Clear();
	}
	
	public static void Reload()
	{
        foreach (List<UserExperience> uxObjList in uxObjects.Values)
        {
            foreach (UserExperience ux in uxObjList)
            {
                if (ux != null)
                    ux.InvokeCheckUX();
            }
        }
	}
	
	public static void CancelAll()
	{		
        foreach (List<UserExperience> uxObjList in uxObjects.Values)
        {
            foreach (UserExperience ux in uxObjList)
            {
                ux.Cancel();
            }
        }

        Reload();
	}
	
	public void HighLight( int key )
	{
		// Only the result of the last component in the list survives the loop, so the key is
		// parked as pending whenever that last one cannot show its glow.
		bool bCheck = false;
		
		if( uxObjects.ContainsKey(key) == true )
		{
			foreach( UserExperience userEx in uxObjects[key] )
				bCheck = userEx.SetHightLight();
		}
		
		if( bCheck == false )
		{
			// The same key can be added more than once; UnHighLight and CheckHighLight each remove
			// one occurrence.
			uxHighLights.Add( key );
		}
	}
	
	public void UnHighLight( int key )
	{
		if( uxObjects.ContainsKey(key) == true )
		{
			foreach( UserExperience userEx in uxObjects[key] )
				userEx.SetUnHightLight();
		}
		
		if( uxHighLights.Contains(key) )
		{
			uxHighLights.Remove( key );
		}
	}
	
	public void CheckHighLight( int key )
	{
		for( int i=0; i < uxHighLights.Count; ++i )
		{
			// The break right after the removal ends the loop, so the shifted list is not walked
			// any further.
			if( uxHighLights[i] == key )
			{
                UserExperience userEx = GetUserExperience(key);
                if (userEx != null)
                    userEx.SetHightLight();

                uxHighLights.Remove( key );
				break;
			}
		}
	}
	
	public static void AddUserExperience( int key, UserExperience userEx )
	{
		if( uxObjects.ContainsKey( key ) == false )
		{
			List<UserExperience> uxObj = new List<UserExperience>();
			uxObj.Add( userEx );
            uxObjects.Add(key, uxObj);
        }
        else
        {
            // Duplicates are detected by reference, so a component that re-runs its check stays
            // registered once per key.
            bool isExist = false;

            foreach (var ux in uxObjects[key])
            {
                if (ux == userEx)
                    isExist = true;
            }

            if(isExist == false)
                uxObjects[key].Add(userEx);
        }
	}
	
	/// <summary>
	/// Returns the first representative component for the key, or null when the key is unknown or
	/// none of its components is representative.
	/// </summary>
	public static UserExperience GetUserExperience( int key )
	{
		if( uxObjects.ContainsKey(key) == true )
		{
			foreach( UserExperience userEx in uxObjects[key] )
			{
				if( userEx.Representative == true )
					return userEx;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the live list rather than a copy, or null for an unknown key.
	/// </summary>
	public static List<UserExperience> GetUxList( int key )
	{
		if( uxObjects.ContainsKey(key) )
		{
			return uxObjects[key];
		}
		
		return null;
	}
}
