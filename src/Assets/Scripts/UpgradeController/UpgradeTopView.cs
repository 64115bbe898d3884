/*
 * Shows the player's coin, cash and friendship balances and a five-slot ticket row on the upgrade
 * screen, with a countdown to the next ticket. Refresh runs on every enable and reads balances
 * from AccountSystem.User and ticket data from the AccountSystem singleton. UpdatePeach decides
 * whether the row is full, and that choice controls whether Update keeps rewriting the remainPeach
 * label as a countdown. The plus buttons open the shop on a tab chosen by number.
 */
using System;
using UnityEngine;

public class UpgradeTopView : MonoBehaviour
{
	public UILabel remainPeach;

	public UILabel moneyAmount;

	public UILabel cashAmount;

	public UILabel friendshipAmount;

	public UISprite[] peaches;

	public UILabel currentState;

	/// <summary>
	/// Set by UpdatePeach; while true, the per-frame countdown stops writing to remainPeach.
	/// </summary>
	private bool isPeachFull;

	private TimeSpan lastPeachTime;

	private int peachCount;

	private float accumtime;

	private void Awake()
	{
	}

	private void OnEnable()
	{
		this.Refresh();
	}

	public void Refresh()
	{
		this.UpdateCurrency();
		this.UpdatePeach();
	}

	public void UpdateCurrency()
	{
		this.moneyAmount.text = string.Format("{0:#,##0}", AccountSystem.User.Coin);
		this.cashAmount.text = string.Format("{0:#,##0}", AccountSystem.User.CashAll);
		this.friendshipAmount.text = string.Format("{0:#,##0}", AccountSystem.User.Friendship);
	}

	public void UpdatePeach()
	{
		this.peachCount = AppSingleton<AccountSystem>.Instance.GetTicketCount();
		this.lastPeachTime = AppSingleton<AccountSystem>.Instance.GetTicketTime();
		// Five is the slot cap. At or above it no countdown is shown, so the remainder label is
		// hidden.
		if (this.peachCount >= 5)
		{
			this.isPeachFull = true;
			this.remainPeach.enabled = false;
		}
		else
		{
			this.isPeachFull = false;
			this.remainPeach.enabled = true;
		}
		// For example, peachCount 7 lights all five sprites and then shows "+2" below. A count of
		// 3 lights slots 0 to 2.
		int num = Math.Min(5, this.peachCount);
		for (int i = 0; i < 5; i++)
		{
			if (i < num)
			{
				this.peaches[i].enabled = true;
			}
			else
			{
				this.peaches[i].enabled = false;
			}
		}
		// Exactly five shows no label at all. Only the overflow above five brings the label back,
		// as a "+n" bonus.
		if (this.peachCount > 5)
		{
			int num2 = this.peachCount - 5;
			this.remainPeach.enabled = true;
			this.remainPeach.text = string.Format("+{0}", num2);
		}
	}

	private void Update()
	{
		this.UpdatePeachTime();
	}

	private void UpdatePeachTime()
	{
		if (!this.isPeachFull)
		{
			this.accumtime += Time.deltaTime;
			float ticketRemainTime = AppSingleton<AccountSystem>.Instance.GetTicketRemainTime();
			// For example, 125 remaining seconds gives min 2 and sec 5, shown as "02:05".
			int min = Mathf.FloorToInt(ticketRemainTime / 60f);
			int sec = Mathf.RoundToInt(ticketRemainTime % 60f);
			// A negative remaining time, once the timer has run out, is clamped so the label reads
			// "00:00".
			if (min < 0)
			{
				min = 0;
			}
			if (sec < 0)
			{
				sec = 0;
			}
			this.remainPeach.text = string.Format("{0:D2}:{1:D2}", min, sec);
			if (ticketRemainTime < 0f && this.peachCount < 5 && !AppSingleton<AccountSystem>.Instance.ticketReqSent)
			{
				this.accumtime = 0f;
			}
		}
	}

	public void SetCurrentState(int type)
	{
		// The label key is built from the number, so type 2 looks up "oui_upgrade_type2".
		this.currentState.text = Localization.Get(string.Format("oui_upgrade_type{0}", type), true);
	}

	public void OnCashPlusBtnPressed()
	{
		LobbyStage.Instance.MoveToShop(3);
	}

	public void OnGoldPlusBtnPressed()
	{
		LobbyStage.Instance.MoveToShop(1);
	}

	public void OnPeachPlusBtnPressed()
	{
		LobbyStage.Instance.MoveToShop(2);
	}
}
