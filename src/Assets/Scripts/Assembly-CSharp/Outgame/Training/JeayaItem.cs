/*
 * Shows one item's lock and clear markers from a StoryModeInfo and plays delayed open and clear
 * effects. The controller sets the info, then may start the effect coroutines, and Init hides both
 * effects again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JeayaItem : MonoBehaviour {

	public enum JeayaState
	{
		Todo = 0,
		Clear,
		Lock
	}
	
	public GameObject lockObj;
	public GameObject clearObj;
	public GameObject openEff;
	public GameObject clearEff;
	public UISprite sprTitle;
	
	private StoryModeInfo storyModeInfo;
	private JeayaState jeayaState;
	
	public void Init()
	{
		NGUITools.SetActive(openEff, false);
		NGUITools.SetActive(clearEff, false);
	}	
	
	
	public void SetJeayaInfo(StoryModeInfo info)
	{
		storyModeInfo = info;
		
		if(info.locked)
		{
			SetStageState(JeayaState.Lock);
		}
		else if(info.hasplay && info.getreward)
		{
			SetStageState(JeayaState.Clear);
		}
		else if(info.locked == false && info.getreward == false)
		{
			SetStageState(JeayaState.Todo);
		}
	}
	
	void SetStageState(JeayaState state)
	{
		switch(state)
		{
		case JeayaState.Clear:
			clearObj.SetActive(true);
			NGUITools.SetActive(lockObj, false);
			break;
		case JeayaState.Lock:
			NGUITools.SetActive(clearObj, false);
			NGUITools.SetActive(lockObj, true);
			break;
		case JeayaState.Todo:
			NGUITools.SetActive(clearObj, false);
			NGUITools.SetActive(lockObj, false);
			break;
		}
	}
	
	public StoryModeInfo GetStoryModeInfo()
	{
		return storyModeInfo;
	}
	
	public IEnumerator ShowCompleteEffect()
	{
		// This 1.2 second delay is shorter than the open effect's 2.5 seconds, so the previous
		// item's clear plays before the next item opens.
		yield return new WaitForSeconds(1.2f);
		clearObj.GetComponent<TweenScale>().enabled = true;
		// Resetting first makes the scale tween replay from its start on each call.
		clearObj.GetComponent<TweenScale>().ResetToBeginning();
		clearObj.GetComponent<TweenScale>().PlayForward();
		NGUITools.SetActive(clearEff, true);
	}
	
	public IEnumerator ShowOpenEffect()
	{
		yield return new WaitForSeconds(2.5f);
		if(openEff != null)
		{
			NGUITools.SetActive(openEff, true);
		}
	}
}
