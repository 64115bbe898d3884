/*
 * Lets the local character pick held zones to sell to cover a shortfall, or declare bankruptcy.
 * Once the camera is still, InitSelector disables zones not held and puts a priced sell arrow over
 * each held zone. Each click on a held zone toggles it in mSellZones through SellZone or
 * ReturnZone, which move money between LackPayMoney (negative while money is owed) and
 * BalanceMoney and refresh both labels. The auto button sells held zones in list order until the
 * shortfall is covered. The confirm button sends the chosen zones only once nothing is owed.
 * Confirm and bankrupt both send a request and destroy the selector, whose OnDestroy removes the
 * arrows and re-enables every zone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HandOverSelector : MonoBehaviour 
{
	/// <summary>
	/// Arrows are keyed by zone id, so a sold zone's arrow can be hidden and shown again when the
	/// zone is returned.
	/// </summary>
	Dictionary<int, GameObject> mObjArrows = new Dictionary<int, GameObject>();
	/// <summary>
	/// Holds zone ids in the order they were sold. This list object itself is placed in the sell
	/// request.
	/// </summary>
	List<int> mSellZones = new List<int>();
	GameObject mObjSelected;
	
	List<int> mMyZones;
	
	/// <summary>
	/// The shortfall is kept as a value of zero or below. The label shows its negation.
	/// </summary>
	public int LackPayMoney = 0;
	/// <summary>
	/// Sent as toId in the sell request.
	/// </summary>
	public int TargetChar = 0;

	int BalanceMoney = 0;
	bool mInitialize = false;

	public UILabel titleLabel;
	public UILabel lackLabel;
	public UILabel balanceLabel;
	public UILabel autoSelBtnLabel;
	public UILabel bankruptBtnLabel;
	public UILabel confirmBtnLabel;
	
	// Use this for initialization
	void Start ()
	{
        if (GameContext.cameraController != null)
        {
            GameContext.cameraController.SetTarget(null);
        }
	}

	/// <summary>
	/// Replays the scale tween from its start on every enable. The object is expected to carry a
	/// TweenScale.
	/// </summary>
	void OnEnable()
	{
		TweenScale tween = gameObject.GetComponent<TweenScale>();
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	/// <summary>
	/// Sets both amounts and their labels. It is meant to be called before zones are sold, since
	/// the sale arithmetic starts from these values.
	/// </summary>
	public void SetPrice(int lackMoney, int balanceMoney)
	{
		LackPayMoney = lackMoney;
		BalanceMoney = balanceMoney;
		lackLabel.text = Util.DisplayMoney(-LackPayMoney);
		balanceLabel.text = Util.DisplayMoney(BalanceMoney);
	}

	public void InitSelector()
	{
		mInitialize = true;
		titleLabel.text = Localization.Get("ui_sellzone1");
		autoSelBtnLabel.text = Localization.Get("ui_sellzone2");
		bankruptBtnLabel.text = Localization.Get("ui_sellzone3");
		confirmBtnLabel.text = Localization.Get("ui_sellzone4");

		bool isSelectable = true;
        mMyZones = GameContext.gameStage.GetMyZoneInCreature(GameContext.localCharacter.Id);
		
		// This loop runs before the count check, so a character with no zones sees every zone
		// disabled and gets no arrows.
		for (int i = 0; i < GameContext.ZoneCount; ++i)
		{
            ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
			
			if (!mMyZones.Contains(i))
			{
				zoneInfo.Disabled();
			}	
			else
			{
				zoneInfo.HighLight(false);
			}
		}
		
		if (mMyZones.Count == 0)
			isSelectable = false;
		
		if (isSelectable)
		{
			foreach (int index in mMyZones) 
			{
                ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(index);
				
				GameObject objArrow = Util.AddChildWithLocalPosition(GameUIContext.center, Resources.Load("IngameUI/InGame/SellArrow") as GameObject);
				Arrow arrow = objArrow.GetComponent<Arrow>();
				arrow.target = zoneInfo.mObjZone;
				arrow.UpdateCamera();
				
				Transform lbMoney = objArrow.transform.Find("money");
				if (lbMoney != null)
				{
					UILabel label = lbMoney.GetComponent<UILabel>();
					// Each arrow shows the price that SellZone will add for that zone.
					label.text = Util.DisplayMoney(zoneInfo.SellMoney());					
				}

				mObjArrows.Add(index, objArrow);
			}
		}                
	}
	
	void OnDestroy() 
	{		
		foreach (GameObject obj in mObjArrows.Values) 
		{
			GameObject.Destroy(obj);
		}

        for (int i = 0; i < GameContext.ZoneCount; ++i)
        {
            ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
			if (zoneInfo != null)
				zoneInfo.Enabled();
		}
	}
	
	// Update is called once per frame
	void Update()
    {
        // Same frame order as the other selectors: wait while the camera moves, initialise on the
        // first still frame, then raycast.
        if (GameContext.cameraController.IsMoving())
            return;

        if (!mInitialize && !GameContext.cameraController.IsMoving())
        {
            InitSelector();
            return;
        }
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		int zoneLayerIdx = GameLayerIdx.ZoneMask;
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000.0f, zoneLayerIdx )) 
		{
			mObjSelected = hit.collider.gameObject;
			string objName = mObjSelected.name;
			// The zone id comes from the characters at indexes 4 and 5 of the hit object's name.
			int zoneId = int.Parse (objName.Substring(4, 2));

			if (!mMyZones.Contains(zoneId))
                return;

			if (Input.GetMouseButtonDown(0)) 
			{
				OnZoneClicked(zoneId);
			}
		}
	}

	/// <summary>
	/// Example: lack -300, balance 0. Selling a zone worth 200 gives -100, still below zero, so
	/// balance becomes 0 and lack -100. Selling a zone worth 250 gives 150, so balance becomes 150
	/// and lack 0.
	/// </summary>
	void SellZone(ZoneInfo zoneInfo)
	{
			mSellZones.Add(zoneInfo.mZoneId);

			if (LackPayMoney + zoneInfo.SellMoney() >= 0)
			{
                BalanceMoney += LackPayMoney + zoneInfo.SellMoney();
				LackPayMoney = 0;
			}
			else
			{
				BalanceMoney = 0;
				LackPayMoney += zoneInfo.SellMoney();
			}

			lackLabel.text = Util.DisplayMoney(-LackPayMoney);
			balanceLabel.text = Util.DisplayMoney(BalanceMoney);

			// Ids reach here only from mMyZones, and each of those got an arrow in InitSelector.
			GameObject objArrow = mObjArrows[zoneInfo.mZoneId];
			if (objArrow != null)
			{
				objArrow.SetActive(false);
			}

	}

	/// <summary>
	/// Reverses SellZone. From balance 150 and lack 0, returning a zone worth 250 gives -100 ≤ 0,
	/// so lack becomes -100 and balance 0.
	/// </summary>
	void ReturnZone(ZoneInfo zoneInfo)
	{
			mSellZones.Remove(zoneInfo.mZoneId);
			
			if (BalanceMoney - zoneInfo.SellMoney() <= 0)
			{
                LackPayMoney += BalanceMoney - zoneInfo.SellMoney();
				BalanceMoney = 0;
			}
			else
			{
				BalanceMoney -= zoneInfo.SellMoney();
			}

			lackLabel.text = Util.DisplayMoney(-LackPayMoney);
			balanceLabel.text = Util.DisplayMoney(BalanceMoney);
			

			GameObject objArrow = mObjArrows[zoneInfo.mZoneId];
			if (objArrow != null)
			{
				objArrow.SetActive(true);
			}
	}

	/// <summary>
	/// A click sells an unsold zone and returns an already sold one.
	/// </summary>
	private void OnZoneClicked(int zoneId)
	{
        ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(zoneId);
		if (zoneInfo == null)
			return;
		
		if (mSellZones.Contains(zoneId))
		{
			ReturnZone(zoneInfo);
		}
		else
		{
			SellZone(zoneInfo);
		}
	}

	public void OnButtonClickedCompelete()
	{
		// Confirmation is refused while any shortfall remains.
		if (LackPayMoney < 0)
			return;

		CG_SellZoneReq packet = new CG_SellZoneReq();
		packet.sender = GameContext.localCharacter.Id;
		packet.toId = TargetChar;
		packet.sellzones = mSellZones;
		packet.SendPacket();
		Destroy(gameObject);
	}

	/// <summary>
	/// Does nothing if nothing is owed. Otherwise it walks mMyZones in order, skips zones already
	/// sold, and stops as soon as the shortfall reaches zero.
	/// </summary>
	public void OnButtonClickedAuto()
	{
		if (LackPayMoney >= 0)
			return;

		for (int i = 0; i < mMyZones.Count; ++i)
		{
			if (!mSellZones.Contains(mMyZones[i]))
			{
                ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(mMyZones[i]);
				SellZone(zoneInfo);
			}

			if (LackPayMoney >= 0)
				break;
		}
	}

	/// <summary>
	/// Sends the bankruptcy request regardless of the current amounts and closes the selector.
	/// </summary>
	public void OnButtonClickedBankrupt()
	{	
		CG_BankruptReq packet = new CG_BankruptReq();
		packet.sender = GameContext.localCharacter.Id;
		packet.SendPacket();
		Destroy(gameObject);
	}
}
