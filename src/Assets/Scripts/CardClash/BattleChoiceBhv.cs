/*
 * Shows a modal choice between occupying a zone by paying its price and passing. SetInfo sets
 * which buttons work for the choice type, fills in the zone name, price and money left after
 * buying, and registers the panel as a UI sequence. OnActivation then makes the UI modal and shows
 * one of two tips. Either button sends a CG_BuyZoneBattleReq with buy set to true or false, logs
 * the choice through Tapjoy, and calls Hide, which undoes the modal state, removes the sequence
 * and destroys any highlight or tutorial objects.
 */
using System;
using TapjoyUnity;
using UnityEngine;

public class BattleChoiceBhv : UISeqControl, ITutorialHelp
{
	public UILabel titleLabel;

	public UILabel descLabel;

	public UILabel occupyLabel;

	public UILabel occupyPrice;

	public UILabel passLabel;

	public UILabel remainLabel;

	public UIButton occupyButton;

	public UIButton passButton;

	public GameObject focusOccupyObj;

	public GameObject focusPassObj;

	public GameObject effOccupyObj;

	public GameObject effPassObj;

	private int mUISeq;

	private string mZoneName;

	private int mBuyMoney;

	private GameObject mTutorialStuff;

	private void Start()
	{
		// Puts this panel under the shared centre UI root and keeps it hidden until it is shown
		// again.
		Util.AddChildInstantiate(GameUIContext.center, base.gameObject);
		base.gameObject.SetActive(value: false);
	}

	public void SetInfo(ZoneInfo zoneInfo, enBattleChoiceType type)
	{
		if (type == enBattleChoiceType.Occupy)
		{
			occupyButton.enabled = true;
			occupyLabel.color = Color.white;
			occupyPrice.color = Color.white;
			passButton.enabled = false;
			passLabel.color = Color.gray;
			// In Occupy mode only the occupy button responds. A highlight prefab is attached under
			// focusOccupyObj and stored so that Hide can destroy it.
			effOccupyObj = Util.AddChildLocal(focusOccupyObj, Resources.Load("IngameUI/tutorial/tutorial_select_BattleChoice") as GameObject);
		}
		else if (type == enBattleChoiceType.Cancel)
		{
			occupyButton.enabled = false;
			occupyLabel.color = Color.gray;
			occupyPrice.color = Color.gray;
			passButton.enabled = true;
			passLabel.color = Color.white;
			effPassObj = Util.AddChildLocal(focusPassObj, Resources.Load("IngameUI/tutorial/tutorial_select_BattleChoice") as GameObject);
		}
		else
		{
			// Any other type leaves both choices usable and adds no highlight.
			occupyButton.enabled = true;
			occupyLabel.color = Color.white;
			occupyPrice.color = Color.white;
			passButton.enabled = true;
			passLabel.color = Color.white;
		}
		mZoneName = zoneInfo.Name;
		mBuyMoney = zoneInfo.BuyMoney(GameContext.localCharacter);
		descLabel.text = string.Format(Localization.Get("ui_battlechoice2"), mZoneName);
		occupyPrice.text = Util.DisplayMoney(mBuyMoney);
		// Shows the money left after buying. For example, 500 money and a price of 300 shows 200.
		// The value goes negative when the price is more than the money.
		remainLabel.text = string.Format(Localization.Get("ui_battlechoice5"), Util.DisplayMoney(GameContext.localCharacter.Money - mBuyMoney));
		// Hide needs the returned sequence id to remove this panel again.
		mUISeq = GameUIContext.AddUISequence(this, false);
	}

	public override void OnActivation()
	{
		base.OnActivation();
		GameUIContext.DoModal = true;
		// Picks one of two occupy tips at random each time the panel activates.
		if (Util.RandInt(2) == 0)
		{
			GameUIContext.tipController.ShowGameTip("battle_occupy1");
		}
		else
		{
			GameUIContext.tipController.ShowGameTip("battle_occupy2");
		}
	}

	public void Hide()
	{
		GameUIContext.tipController.HideGameTip();
		HideTutorial();
		if (null != NewTutorialMsgBhv.Instance)
		{
			NewTutorialMsgBhv.Instance.Close();
		}
		// Clears the modal flag that OnActivation set.
		GameUIContext.DoModal = false;
		GameUIContext.RemoveUISequence(mUISeq);
		base.gameObject.SetActive(value: false);
		if (null != effOccupyObj)
		{
			UnityEngine.Object.Destroy(effOccupyObj);
		}
		if (null != effPassObj)
		{
			UnityEngine.Object.Destroy(effPassObj);
		}
	}

	public void OnPassButton()
	{
		new CG_BuyZoneBattleReq
		{
			buy = false
		}.SendPacket();
		// Records whether the zone was occupied, together with the zone name stored by SetInfo.
		Tapjoy.TrackEvent("Play", "점령", TapJoyInfo.GetZoneOccupy(false), mZoneName, 0L);
		Hide();
	}

	public void OnOccupyButton()
	{
		new CG_BuyZoneBattleReq
		{
			buy = true
		}.SendPacket();
		Tapjoy.TrackEvent("Play", "점령", TapJoyInfo.GetZoneOccupy(true), mZoneName, 0L);
		Hide();
	}

	public void ShowTutorial(int type)
	{
		// The type argument is not used. The marker always goes 88 units above the occupy button,
		// and HideTutorial destroys it.
		mTutorialStuff = Util.AddChildLocal(occupyButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select") as GameObject);
		mTutorialStuff.transform.localPosition = new Vector3(0f, 88f, 0f);
	}

	public void HideTutorial()
	{
		if (null != mTutorialStuff)
		{
			UnityEngine.Object.Destroy(mTutorialStuff);
		}
	}
}
