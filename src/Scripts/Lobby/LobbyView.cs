/*
 * Drives the lobby's top bar and side buttons: currency labels, the mail badge, the peach (ticket)
 * icons and their refill timer. All values come from AccountSystem, through the static User and
 * the AppSingleton instance, each time an Update* method is called. UpdatePeach sets isPeachFull,
 * and Update then refreshes the countdown label on every frame only while peaches are below five.
 * The button handlers pass navigation on to LobbyStage.Instance.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;

public class LobbyView : MonoBehaviour
{
	public GameObject[] buttons;
	public GameObject matchEff;
	public GameObject ambientEff;
	public GameObject mailCountObj;

	public UIButton backBtn;
	public UIButton[] sideBtns;

	public UILabel remainPeach;
	public UILabel moneyAmount;
	public UILabel cashAmount;
	public UILabel friendshipAmount;
	public UILabel mailCount;
	public UILabel eventCoinAmount;
	public UILabel remainSurprise;
	public UISprite[] peaches;

	/// <summary>
	/// Filled by UpdatePeach; not read by the timer, which asks AccountSystem for the remaining
	/// time on every frame.
	/// </summary>
	TimeSpan lastPeachTime;
	int peachCount = 0;

	/// <summary>
	/// Gates UpdatePeachTime; it starts true, so the timer stays idle until UpdatePeach has run.
	/// </summary>
	public bool	isPeachFull = true;

	/// <summary>
	/// Remaining refill time in seconds, as last read in UpdatePeachTime.
	/// </summary>
	public float dur;

	float fInterval = 0.4f;
	float accumtime;
	float fAccumulate;

	// Use this for initialization
	public void Start()
	{
		// Exact ratio checks: 1024x768 gives 768/1024 = 0.75 and 960x640 gives 960/640 = 1.5, so
		// both place the side buttons at x = 532; 1920x1080 (0.5625) matches neither and uses 584.
		if ((float)Screen.height / (float)Screen.width == (3.0f / 4.0f) ||
			(float)Screen.width / (float)Screen.height == (9.0f / 6.0f))
		{
			foreach (UIButton btn in sideBtns)
			{
				Vector3 pos = btn.transform.localPosition;
				pos.x = 532f;
				btn.transform.localPosition = pos;
			}
		}
		else
		{
			foreach (UIButton btn in sideBtns)
			{
				Vector3 pos = btn.transform.localPosition;
				pos.x = 584f;
				btn.transform.localPosition = pos;
			}
		}
	}

	public void UpdateCurrency()
	{
		// 골드
		moneyAmount.text = string.Format("{0:#,##0}", AccountSystem.User.Coin);
		// 캐쉬
		cashAmount.text = string.Format("{0:#,##0}", AccountSystem.User.CashAll);
		// 우정
		friendshipAmount.text = string.Format("{0:#,##0}", AccountSystem.User.Friendship);
		// 이벤트코인
		eventCoinAmount.text = AccountSystem.User.GetEventCoinItemCount().ToString();
	}

	public void UpdateMailCount()
	{
		// With zero mail the badge is hidden and its label is left unchanged.
		if (AppSingleton<AccountSystem>.Instance.MailCount == 0)
		{
			mailCountObj.SetActive(false);
			return;
		}
		mailCountObj.SetActive(true);
		mailCount.text = AppSingleton<AccountSystem>.Instance.MailCount.ToString();
	}

	public void UpdatePeach()
	{
		peachCount = AppSingleton<AccountSystem>.Instance.GetTicketCount();
		lastPeachTime = AppSingleton<AccountSystem>.Instance.GetTicketTime();

		// Five is the cap on visible icons. At five or more the timer label is hidden and Update
		// stops ticking it.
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

		// Clamps the count so at most five icons are lit; peaches must hold at least five sprites.
		// For example, 3 peaches lights icons 0 to 2.
		int _peachCount = Math.Min(5, peachCount);
		for (int i = 0; i < 5; i++)
		{
			if (i < _peachCount)
			{
				peaches[i].enabled = true;
			}
			else 
			{
				peaches[i].enabled = false;
			}
		}

		// Above the cap, the timer label is reused to show the surplus; 7 peaches gives five icons
		// and "+2".
		if (peachCount > 5)
		{
			int extraPeach = peachCount - 5;
			remainPeach.enabled = true;
			remainPeach.text = string.Format("+{0}", extraPeach);
		}
	}

	void Update()
	{
		UpdatePeachTime();
	}

	void UpdatePeachTime()
	{
		if (isPeachFull)
		{
			return;
		}
			
		accumtime = accumtime + Time.deltaTime;

        dur = AppSingleton<AccountSystem>.Instance.GetTicketRemainTime();
        // For dur = 125.4, min = 2 and sec = round(5.4) = 5, so the label reads "02:05". A
        // negative dur is clamped below to "00:00".
        int min = Mathf.FloorToInt(dur / 60.0f);
		int sec = Mathf.RoundToInt(dur % 60.0f);


        if (min < 0)
            min = 0;

        if (sec < 0)
            sec = 0;

		remainPeach.text = string.Format("{0:D2}:{1:D2}", min, sec);


		// Resets accumtime once the countdown has passed zero while peaches are under five and no
		// ticket request is marked as sent.
		if (dur < 0.0f && peachCount < 5 && !AppSingleton<AccountSystem>.Instance.ticketReqSent) 
		{
			accumtime = 0.0f;
		}

	}

	public void ShowButtons(bool flag)
	{
		foreach (var button in buttons)
		{
			button.SetActive(flag);
		}

        // The back button is always in the opposite state to the main buttons.
        backBtn.gameObject.SetActive(!flag);
	}

    public void HideBackButton()
    {
        backBtn.gameObject.SetActive(false);
    }

	public void SetAmbientEffect(bool flag)
	{
	}

	/// <summary>
	/// Waits 0.6 s before showing the ambient effect and 0.3 s before hiding it.
	/// </summary>
	IEnumerator SetAmbient_Coroutine(bool flag)
	{
		if (flag)
		{
			yield return new WaitForSeconds(0.6f);
		}
		else
		{
			yield return new WaitForSeconds(0.3f);
		}
		ambientEff.SetActive(flag);
	}

	public void OnCashPlusBtnPressed()
	{
		LobbyStage.Instance.MoveToShop(ShopTabState.Cash);
	}

	public void OnGoldPlusBtnPressed()
	{
		LobbyStage.Instance.MoveToShop(ShopTabState.Gold);
	}

	public void OnPeachPlusBtnPressed()
	{
		LobbyStage.Instance.MoveToShop(ShopTabState.Peach);
	}

	public void OnEventCoinBtnPressed()
	{
		LobbyStage.Instance.MoveToShop(ShopTabState.EventCoin);
	}

	public void OnMissionBtnPressed()
	{
		LobbyStage.Instance.MoveToMission();
	}

	public void OnMailBtnPressed()
	{
		LobbyStage.Instance.MoveToMail();
		// The null check lets the mail button work when no UxManager exists.
		if (UxManager.Instance != null)
			UxManager.Instance.UnHighLight(302);
	}

	public void OnOptionBtnPressed()
	{
		LobbyStage.Instance.MoveToOption();
	}

	public void OnSpecialBtnPressed()
	{
		LobbyStage.Instance.MoveToPromotion();
	}
}
