/*
 * Shows the player's coin, cash and friendship totals and up to five peach icons from the account
 * system, refreshing both whenever the object is enabled. UpdatePeach sets isPeachFull, which
 * Update checks each frame to decide whether remainPeach shows a countdown to the next peach. With
 * more than five peaches, remainPeach shows the overflow count instead.
 */
using UnityEngine;
using System;

public class TopView : MonoBehaviour
{

    public UILabel remainPeach;

    public UILabel moneyAmount;
    public UILabel cashAmount;
    public UILabel friendshipAmount;
    public UISprite[] peaches;

    TimeSpan lastPeachTime;
    int peachCount;
    
    public float dur;
    float accumtime = 0;
    float fAccumulate = 0;
	public bool isPeachFull = true;

	float fInterval = 0.4f;

    void OnEnable()
    {
        UpdateCurrency();
        UpdatePeach();
    }
    public void UpdateCurrency()
    {
        // The "#,##0" format adds thousands separators, so 1234567 shows as "1,234,567" and 0
        // shows as "0".
        moneyAmount.text = string.Format("{0:#,##0}", AccountSystem.User.Coin);
        cashAmount.text = string.Format("{0:#,##0}", AccountSystem.User.CashAll);
        friendshipAmount.text = string.Format("{0:#,##0}", AccountSystem.User.Friendship);
    }

    public void UpdatePeach()
    {
        peachCount = AppSingleton<AccountSystem>.Instance.GetTicketCount();
        lastPeachTime = AppSingleton<AccountSystem>.Instance.GetTicketTime();

        if (peachCount >= 5)
        {
            isPeachFull = true;
            remainPeach.enabled = false;
        }
        else
        {
            isPeachFull = false;
            remainPeach.enabled = true;
        }

        int iPeachCount = Math.Min(5, peachCount);

        // peaches must hold at least five sprites, or this loop throws.
        for(int i = 0; i < 5; i++)
        {
            if(i < iPeachCount)
            {
                peaches[i].enabled = true;
            }
            else
            {
                peaches[i].enabled = false;
            }
        }

        // For example, eight peaches light all five icons and show "+3". isPeachFull is true here,
        // so the countdown never overwrites this label.
        if (peachCount > 5)
        {
            int remainPeachCount = peachCount - 5;
            remainPeach.enabled = true;
            remainPeach.text = string.Format("+{0}", remainPeachCount);
        }
    }

    void Update()
    {
        UpdatePeachTime();

    }

    void UpdatePeachTime()
    {
        if (isPeachFull) return;

        accumtime += Time.deltaTime;

        dur = AppSingleton<AccountSystem>.Instance.GetTicketRemainTime();
        
        int min = Mathf.FloorToInt(dur/60);
		// Rounding can give 60 seconds: a dur of 119.6 gives 1 minute and 60 seconds, which is
		// carried over to 02:00.
		int secs = Mathf.RoundToInt(dur%60);
		if (secs >= 60)
		{
			min++;
			secs = 0;
		}
		// A negative remaining time shows as 00:00.
		if (min < 0) min = 0;
		if (secs < 0) secs = 0;

        remainPeach.text = string.Format("{0:D2}:{1:D2}", min, secs);

		if(dur < 0 && peachCount < 5 && !AppSingleton<AccountSystem>.Instance.ticketReqSent)
		{
			accumtime = 0;
		}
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
