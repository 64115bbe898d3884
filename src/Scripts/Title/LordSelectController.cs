/*
 * Runs the lord selection screen. Start waits one second before enabling the background particles,
 * and binds selectLord to the "SelectCard" handler. Each Select method opens the popup, and the
 * three named ones first set a fixed lord card id on it. OnPopupBtnPressed closes the popup and
 * opens nickname creation with the lord card id held by the popup. Destroying the screen logs a
 * "SelectLord" funnel step when AccountSystem still exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LordSelectController : MonoBehaviour 
{
	#region Member variables
	
	public NickController nickController;
	public SelectLordPopup popup;
	public GameObject objLordEff;
	public GameObject objBgDock;
	public GameObject objBgEff;

	private LordCardListItem[] cardListItems;
	/// <summary>
	/// Returned by GetCurrentInfo; list items compare against it to decide their highlight.
	/// </summary>
	private CardInfo currentSelect;
	private long characterIdx;
	private List<CardInfo> lordCards = new List<CardInfo>();

	private EventDelegate selectLord = new EventDelegate();

	#endregion

	private void Start()
	{
		StartCoroutine(LoadBackground());

		selectLord.Set(this, "SelectCard");
	}

	private void OnDestroy()
	{
		if (AppSingleton<AccountSystem>.Instance != null)
		{
			AppSingleton<AccountSystem>.Instance.TrackUserFunnel("SelectLord");
		}
	}


	private void PlayBgEffect()
	{
		objBgEff.SetActive(true);

		// Each particle renderer is given the render queue GameDefine.CHARACTER_ABOVE_RENDERQUEUE;
		// reading .material gives that renderer its own material instance.
		ParticleSystem[] particels = objBgEff.GetComponentsInChildren<ParticleSystem>();
		foreach (var par in particels)
		{
			par.GetComponent<Renderer>().material.renderQueue = GameDefine.CHARACTER_ABOVE_RENDERQUEUE;
		}
	}

	public int GetCardCount()
	{
		return lordCards.Count;
	}

	public CardInfo GetCurrentInfo()
	{
		return currentSelect;
	}

	public void OnPopupBtnPressed()
	{
		popup.gameObject.SetActive(false);
		// The lord card id is read from the popup after it has been deactivated, so the popup must
		// still hold its last selection.
		NickPopup.OpenCreate(popup.GetLordInfo().LordCardId, new OnPopupClose(() =>
		{

		}));
	}

	IEnumerator LoadBackground()
	{
		yield return new WaitForSeconds(1.0f);

		PlayBgEffect();
	}

	public void SelectPrevLord()
	{
		// Unlike the named selectors, this one does not call SetLordCard, so the popup shows
		// whatever card it already has.
		NGUITools.SetActive(popup.gameObject, true);
	}

	public void SelectWei()
	{
		NGUITools.SetActive(popup.gameObject, true);
		popup.SetLordCard(22000100);
	}

	public void SelectChoc()
	{
		NGUITools.SetActive(popup.gameObject, true);
		popup.SetLordCard(21000100);
	}

	public void SelectOh()
	{
		NGUITools.SetActive(popup.gameObject, true);
		popup.SetLordCard(23000100);
	}
}
