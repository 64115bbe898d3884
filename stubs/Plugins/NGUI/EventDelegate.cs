// Stand-in for NGUI's EventDelegate (Tasharen NGUI 3.x): a callback given as a delegate or as a script and the name of its parameterless method.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	[System.NonSerialized] Callback mCachedCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCachedCallback = call; }

	public void Set(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mCachedCallback = null;
	}

	public bool Execute()
	{
		if (mCachedCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			for (System.Type t = mTarget.GetType(); t != null && mCachedCallback == null; t = t.BaseType)
			{
				// Only parameterless methods are found; NGUI 3.x EventDelegate also calls methods
				// taking parameters.
				MethodInfo method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				if (method != null) mCachedCallback = (Callback)method.CreateDelegate(typeof(Callback), mTarget);
			}
		}
		if (mCachedCallback == null) return false;
		mCachedCallback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// each delegate there at the start runs once, whatever one of them adds to the list or takes from it
		foreach (EventDelegate del in list.ToArray())
		{
			// in a player build (not the editor) a failing callback is logged and the rest still run
			try { if (del != null) del.Execute(); }
			catch (System.Exception ex) { Debug.LogException(ex); }
		}
	}
}
