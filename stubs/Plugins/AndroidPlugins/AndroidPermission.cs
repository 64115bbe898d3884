// Stand-in for the Android runtime-permission plug-in (AndroidPermission, a component set in the splash scene): storage is not granted until requested; the request is granted (the user agreed first) and the phone remembers it.
using System;
using UnityEngine;

public class AndroidPermission : MonoBehaviour
{
	const string GrantedKey = "AndroidPermission.Storage";

	Action onComplete;

	public bool HasRequest { get; private set; }

	public void CheckPermission()
	{
		HasRequest = PlayerPrefs.GetInt(GrantedKey, 0) == 0;
	}

	public void SetCallbackAction(Action onComplete, Action onDeny)
	{
		this.onComplete = onComplete;
	}

	public void RequestPermission()
	{
		PlayerPrefs.SetInt(GrantedKey, 1);
		PlayerPrefs.Save();
		HasRequest = false;
		onComplete();
	}
}
