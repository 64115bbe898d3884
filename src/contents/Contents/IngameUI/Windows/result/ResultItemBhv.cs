/*
 * Fills one player row of the result list. ResultController calls SetResult right after creating
 * the row, and for the local player also SetExtraBonus. SetResult sets the event coin, rank
 * colour, portrait, name, region badges and all-clear marker. It writes other players' score and
 * money at once but stores the local player's. OnEnable counts those stored values up from zero,
 * so the counters only show real numbers if the row is enabled after SetResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;
using TapjoyUnity;


public class ResultItemBhv : MonoBehaviour {

	public ResultRankBhv			rankBhv;
	public ResultExclusiveBhv[]		exclusiveBhv;
	public DelayStart				delayStart;
    public UISprite                 sprBg;
    public UISprite					sprPhoto;
    public GameObject[]             objAllClear;
    public UILabel					lbName;
	public UILabel					lbRp;
	public UILabel					lbMoney;
	public GameObject				objRpEff;
	public GameObject				objMoneyEff;

	public UILabel					lbMonopolyBonus;

    public UISprite                 sprExtraBonus;
    public UILabel                  lbExtraBonus;

    public GameObject               objEventBonus;
    public UILabel                  lbEventBonusRate1;
    public UILabel                  lbEventBonusRate2;

    public GameObject               objEventCoin;
    public GameObject               objEventCoinRemain;
    public UILabel                  lbRemainCoin;

    public bool						bLocalPlayer;
	public CountryLoader			countryLoader;

	/// <summary>
	/// Stored by SetResult for the local player and read by OnEnable to start the counters.
	/// </summary>
	private int						mGameScore;
	private int						mGameMoney;
	private bool					mHasExclusive;

    private long                    userId = User.INVALID_IDX;
    /// <summary>
    /// Set by SetResult, so the friend-card button opens this row's character.
    /// </summary>
    private int                     charId = Character.INVALID_ID;

	void OnEnable()
	{
		if( bLocalPlayer )
		{
			StartCoroutine(UpdateRP_Coroutine(mHasExclusive, mGameScore));
			StartCoroutine(UpdateMoney_Coroutine(mHasExclusive, mGameMoney));
		}
	}

	public void SetResult(GameResult result)
	{
        charId = result.charId;
        userId = result.charIdx;

        if (objEventCoin != null)
        {
            // moneyAddRate is a percentage; the event coin shows only above 100.
            if (result.moneyAddRate > 100)
            {
                UISprite sprEventCoin = objEventCoin.GetComponent<UISprite>();
                bool IgnoreShow = false;

                // A non-zero Value means a team coin is selected. Key is compared with the user's
                // own character index, and Value chooses the silver or the other coin sprite.
                KeyValuePair<long, int> selectTeamCoin = AccountSystem.User.GetTeamCoinInfo();
                if (selectTeamCoin.Value != 0)
                {
                    // 동계 요괴
                    if (selectTeamCoin.Key == AccountSystem.User.CharacterIdx)
                    {
                        // When the selected team coin is the local user's, the remaining count
                        // comes from the silver or gold team counts.
                        IgnoreShow = true;
                        if (selectTeamCoin.Value == SlotItem.SILVER_EVENT_COIN_INDEX)
                        {
                            sprEventCoin.spriteName = "event_coin12_100";
                            lbRemainCoin.text = AccountSystem.User.GetTeamEventCoinItemCount().ToString();
                        }
                        else
                        {
                            sprEventCoin.spriteName = "event_coin15_100";
                            lbRemainCoin.text = AccountSystem.User.GetTeamEventGoldCoinItemCount().ToString();
                        }
                        objEventCoinRemain.SetActive(true);
                    }
                    else
                    {
                        // Another character's coin shows only the sprite; the remaining count is
                        // hidden.
                        IgnoreShow = true;
                        sprEventCoin.spriteName = (selectTeamCoin.Value == SlotItem.SILVER_EVENT_COIN_INDEX ? "event_coin12_100" : "event_coin15_100");
                        objEventCoinRemain.SetActive(false);
                    }
                }

                // Without a team coin, rates of 200 and 400 get their own sprites, and any other
                // rate keeps the prefab's sprite.
                if (!IgnoreShow)
                {
                    if (result.moneyAddRate == 200)
                        sprEventCoin.spriteName = "event_coin100";
                    else if (result.moneyAddRate == 400)
                        sprEventCoin.spriteName = "event_coin4";
                    lbRemainCoin.text = AccountSystem.User.GetEventCoinItemCount().ToString();
                }

                objEventCoin.SetActive(true);
            }
            else
            {
                objEventCoin.SetActive(false);
            }
        }

		// The Wei and Oh AI teams get no background. Their colour slot stays at seq only when seq
		// is 1 (Wei) or 2 (Oh), otherwise it becomes 5 or 6; a Wei AI with seq 3 gets colour 5.
		if(result.teamId == (int)Team.PVP_ID_AI_WEI)
		{
			sprBg.enabled = false;
			rankBhv.colorseq = ( result.seq == 1 ? result.seq : 5 );
		}
		else if(result.teamId == (int)Team.PVP_ID_AI_OH)
		{
			sprBg.enabled = false;
			rankBhv.colorseq = ( result.seq == 2 ? result.seq : 6 );
		}
		else
		{
			sprBg.enabled = true;
			rankBhv.colorseq = result.seq;
		}
		
		rankBhv.rankno = result.rank;

        LordCardInfo info = LordCardTable.Get(result.lordCardId);
        if(info != null)
        {
            sprPhoto.spriteName = info.Spr;
        }
		
		// Names containing "ai_name" are localization keys, and the translated text is written
		// back into the result object.
		if(result.charName.Contains("ai_name"))
		{
			result.charName = Localization.Get( result.charName );
		}
		lbName.text = result.charName;

		bool bHasExclusive = false;
		int numMonopoly = 0;

		// Badges are filled only when the prefab has exactly four, in Wei, Choc, Oh, Fortress
		// order. numMonopoly counts the held regions for the multiplier.
		if(exclusiveBhv.Length == 4)
		{
			bool bAllClear = true;

			bool win = result.IsClearWei();
			if(win) numMonopoly++;
			exclusiveBhv[0].exclusive = win;
			bAllClear = bAllClear && win;
			bHasExclusive = bHasExclusive || win;

			win = result.IsClearChoc();
			if(win) numMonopoly++;
			exclusiveBhv[1].exclusive = win;
			bAllClear = bAllClear && win;
			bHasExclusive = bHasExclusive || win;

			win = result.IsClearOh();
			if(win) numMonopoly++;
			exclusiveBhv[2].exclusive = win;
			bAllClear = bAllClear && win;
			bHasExclusive = bHasExclusive || win;

			win = result.IsClearFortress();
			if(win) numMonopoly++;
			exclusiveBhv[3].exclusive = win;
			bAllClear = bAllClear && win;
			bHasExclusive = bHasExclusive || win;


			// With at least two markers, index 1 is shown when a royal seal was awarded and index
			// 0 otherwise.
			if(objAllClear.Length > 1)
			{
				if(result.royalseal > 0)
				{
					objAllClear[0].SetActive(false);
					objAllClear[1].SetActive(true);
                    Tapjoy.TrackEvent("Economy-Get", "GetRoyalSeal", "GameResult", "Normal");
				}
				else
				{
					objAllClear[0].SetActive(true);
					objAllClear[1].SetActive(false);
				}
			}
		}



		if(bLocalPlayer)
		{
			lbRp.enabled = false;
			lbMoney.enabled = false;
			mHasExclusive = bHasExclusive;
			mGameScore = result.gameScore;
			// The money that counts up includes coinMapMoney.
			mGameMoney = result.gameMoney + result.coinMapMoney;
			// The multiplier is one more than the number of held regions, so two regions show X3;
			// holding none hides the label.
			if(numMonopoly > 0)
			{
				lbMonopolyBonus.text = string.Format("X{0}", numMonopoly + 1);
			}
			else
			{
				lbMonopolyBonus.enabled = false;
			}

            Tapjoy.TrackEvent("Economy-Get", "GetCoin", "GameResult", "Normal");
            SetAchievement(result.gameScore);
		}
		else
		{
			// Other rows show their totals at once. The #,### format prints an empty string for 0.
			lbRp.text = string.Format("{0:#,###}", result.gameScore);
			lbMoney.text = string.Format("{0:#,###}", result.gameMoney + result.coinMapMoney);
		}

		if(countryLoader != null)
		{
			countryLoader.SetCountry(result.country);
		}

    }

	/// <summary>
	/// Reports the account user's Score rather than nGameScore, and only on mobile platforms.
	/// </summary>
	void SetAchievement( int nGameScore )
	{
		if( GameDefine.IsMobilePlatform() == false )
			return;

        AppSingleton<SocialManager>.Instance.AchieveRP(AppSingleton<AccountSystem>.Instance.user.Score);
    }

    /// <summary>
    /// A null reward hides the sprite. Types other than these five leave the sprite and label as in
    /// the prefab.
    /// </summary>
    public void SetExtraBonus(GameRewardItem extraBonus)
    {
        if(extraBonus != null)
        {
            if(extraBonus.nType == GameRewardItem.MONEY)
            {
                sprExtraBonus.spriteName = "letter_coin";
                Tapjoy.TrackEvent("Economy-Get", "GetCoin", "GameExtraResult", "Normal");
                // Money uses thousands separators; the other types print the plain number.
                lbExtraBonus.text = string.Format("{0:#,###}", extraBonus.nValue);
            }
            else if(extraBonus.nType == GameRewardItem.ROYALSEAL)
            {
                sprExtraBonus.spriteName = "letter_royalseal";
                Tapjoy.TrackEvent("Economy-Get", "GetRoyalSeal", "GameExtraResult", "Normal");
                lbExtraBonus.text = string.Format("{0}", extraBonus.nValue);
            }
            else if (extraBonus.nType == GameRewardItem.GRADEUP)
            {
                sprExtraBonus.spriteName = "letter_upgrade_g";
                Tapjoy.TrackEvent("Economy-Get", "GetGradeUpFragment", "GameExtraResult", "Normal");
                lbExtraBonus.text = string.Format("{0}", extraBonus.nValue);
            }
            else if (extraBonus.nType == GameRewardItem.COMPOSITE)
            {
                sprExtraBonus.spriteName = "letter_upgrade_l";
                Tapjoy.TrackEvent("Economy-Get", "GetCompositeFragment", "GameExtraResult", "Normal");
                lbExtraBonus.text = string.Format("{0}", extraBonus.nValue);
            }
            else if (extraBonus.nType == GameRewardItem.CARDPACK)
            {
                sprExtraBonus.spriteName = "letter_rarecard";
                Tapjoy.TrackEvent("Economy-Get", "GetCardPack", "GameExtraResult", "Normal");
                lbExtraBonus.text = string.Empty;
            }
        }
        else
        {
            sprExtraBonus.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts the label from 0 to nResultRP over 1.5 s of frame time. Lerp clamps t, so the last
    /// frame shows the exact value even when accumTime overshoots. For example, at 0.75 s with
    /// 2,000 RP the label reads 1,000.
    /// </summary>
    IEnumerator UpdateRP_Coroutine(bool hasExclusive, int nResultRP)
    {
        if (hasExclusive)
        {
            yield return new WaitForSeconds(1f);
        }

		// Only the RP counter drives the counting sound; the money counter runs beside it
		// silently.
		if(SceneSingleton<AudioController>.Instance != null && bLocalPlayer)
		{
			SceneSingleton<AudioController>.Instance.ResultUpdateCount(true);
		}

		lbRp.enabled = true;
		if(objRpEff != null)
		{
			objRpEff.SetActive(true);
		}

		int startRP = 0;
		int endRP = nResultRP;

		float duration = 1.5f;
		float accumTime = 0f;

		while(accumTime < duration)
		{
			accumTime += Time.deltaTime;

			float t = accumTime / duration;

			int currentRP = Mathf.RoundToInt(Mathf.Lerp(startRP, endRP, t));

			// Unity's destroyed-object check stops the writes if the label is gone, but the loop
			// keeps running until the time is up.
			if(lbRp)
				lbRp.text = string.Format("{0:#,###}", currentRP);

			yield return 0;
		}

		if(objRpEff != null)
		{
			objRpEff.SetActive(false);
		}

		if(SceneSingleton<AudioController>.Instance != null && bLocalPlayer)
		{
			SceneSingleton<AudioController>.Instance.ResultUpdateCount(false);
		}
	}

	/// <summary>
	/// Same 1.5 s count-up as the RP counter, for the stored money total.
	/// </summary>
	IEnumerator UpdateMoney_Coroutine(bool hasExclusive, int nResultMoney)
	{
		if (hasExclusive)
		{
			yield return new WaitForSeconds(1f);
		}

		lbMoney.enabled = true;
		if(objMoneyEff != null)
		{
			objMoneyEff.SetActive(true);
		}

		int startMoney = 0;
		int endMoney = nResultMoney;

		float duration = 1.5f;
		float accumTime = 0f;
		
		while(accumTime < duration)
		{
			accumTime += Time.deltaTime;
			
			float t = accumTime / duration;
			
			int currentMoney = Mathf.RoundToInt(Mathf.Lerp(startMoney, endMoney, t));

			if(lbMoney)
				lbMoney.text = string.Format("{0:#,###}", currentMoney);
			
			yield return 0;
		}
		
		if(objMoneyEff != null)
		{
			objMoneyEff.SetActive(false);
		}
	}

    public void OnClickedFriendInfo()
    {
        // charId stays INVALID_ID until SetResult has run.
        GameContext.gameStage.OpenFriendsCard(charId);
    }
}
