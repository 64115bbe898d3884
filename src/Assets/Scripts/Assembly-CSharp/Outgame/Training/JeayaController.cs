/*
 * Runs a lobby page that slides in and out with a TweenPosition and shows one JeayaItem per story
 * info in group 1. OnEnable loads the background, plays the tween forward and fills the items.
 * SetDefaultState plays the tween in reverse. When OnTweenFinished runs, toActive decides whether
 * it hides the lobby main view or deactivates this page.
 */
using System.Collections.Generic;
using UnityEngine;

public class JeayaController : MonoBehaviour, ILobbyControl {

	public JeayaItem[] items;
	public JeayaPopup popup;
	public GameObject objBgEff;	
	
	private TweenPosition tp;
	private GameObject objBG;	
	/// <summary>
	/// Records which way the tween last played, so OnTweenFinished knows whether the page opened or
	/// closed.
	/// </summary>
	private bool toActive = true;
	
	void Awake()
	{
		tp = GetComponent<TweenPosition>();
	}
	
	void OnEnable()
	{
		LoadBG();
		
		LobbyStage.SetState(LobbyState.Lobby_Jeaya);
		NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, true);
		toActive = true;

		tp.PlayForward();

		SetJeayaItems();

		if(SceneSingleton<MetaGameAudioController>.Instance != null)
			SceneSingleton<MetaGameAudioController>.Instance.PageDown();
		
        AppSingleton<AccountSystem>.Instance.RequestPlacement("EnterJeaya");
	}


	void OnDisable()
	{
		if(objBG != null)
		{
			Destroy(objBG);
		}		

		// Hides leftover open and clear effects, so they do not show again when the page is
		// re-enabled.
		for(int i=0;i<items.Length;i++)
		{
			items[i].Init();
		}
	}

	void Start()
	{
		toActive = true;
		tp.PlayForward();
	}

	public void SetDefaultState()
	{
		toActive = false;
		if(tp != null)
		{
			tp.PlayReverse();
		}

		if(SceneSingleton<MetaGameAudioController>.Instance != null)
			SceneSingleton<MetaGameAudioController>.Instance.PageUp();
		
		ShowJeayaBgEff(false);
	}

	public void OnBackButtonPressed()
	{
		
		// Back closes an open popup first and leaves the lobby only on a later press.
		if(popup.gameObject.activeInHierarchy)
		{
			popup.OnCancel();
			return;
		}

		LobbyStage.SetMainActive(true, this);
	}

	public void OnTweenFinished()
	{
		if(toActive)
		{
			LobbyStage.SetMainActive(false, null);

			AppSingleton<AccountSystem>.Instance.TrackUserFunnel("EnterTraining");
			
			ShowJeayaBgEff(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
		NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);
	}
	
	private void SetJeayaItems()
	{
		List<StoryModeInfo> storyInfos = AccountSystem.User.GetStoryInfos(1);

		// storyInfos.Count must not exceed items.Length.
		for(int i=0; i <storyInfos.Count; i++)
		{
			items[i].SetJeayaInfo(storyInfos[i]);
		}
		
		// Walks backwards to find the last unlocked, unplayed item. For example, with items 0 and
		// 1 played, 2 open and 3 locked, item 2 gets the open effect and item 1 gets the complete
		// effect.
		for(int i=items.Length-1;i>=0;i--)
		{
			if(items[i].GetStoryModeInfo().locked == false && items[i].GetStoryModeInfo().hasplay == false)
			{
				StartCoroutine(items[i].ShowOpenEffect());
				
				if(i > 0)
				{
					StartCoroutine(items[i-1].ShowCompleteEffect());
				}
				
				break;
			}
		}	
	}
	
	public void ShowJeayaBgEff(bool bActivate)
	{
		objBgEff.SetActive(bActivate);
	}
	
	public void ShowJeayaPopup()
	{
		NGUITools.SetActive(popup.gameObject, true);
		// UIButton.current is the button being clicked, so this must run from a click on a
		// JeayaItem's button.
		popup.ShowJeayaInfo(UIButton.current.GetComponent<JeayaItem>());
		ShowJeayaBgEff(false);
	}
	
	private void LoadBG()
    {
		// Destroys any earlier instance so that repeated enabling does not stack backgrounds.
		if(objBG != null)
		{
			Destroy(objBG);
		}
	
		if(MainConfig.BUNDLE_TYPE == RollBundle.SD)
		{
			objBG = Util.AddChildLocal(gameObject,Resources.Load<GameObject>("training/sd/jeaya_bg"));
		}
		else
		{
			objBG = Util.AddChildLocal(gameObject,Resources.Load<GameObject>("training/jeaya_bg"));
		}
		
		ShowJeayaBgEff(true);
	}
}
