/*
 * Shows the local user's profile: lord name, grade and portrait, nickname, level bar, league and
 * win record, event coin counts and country. RefreshInfo updates the part named by its argument,
 * or every part for any other value, and reads the user's data each time. The portrait atlas loads
 * asynchronously from an asset bundle. When UpdateLordInfo runs on an inactive object, the load is
 * put off and OnEnable later starts it with the stored race, atlas and sprite names.
 */
using UnityEngine;
using System.Collections;

public class MyInfoBhv : MonoBehaviour
{
    public UILabel lbLordName;
    public UILabel lbNickName;
    public UISprite sprPortrait;
    public UISprite sprLordGrade;
    public UISprite sprLeague;

    public UILabel lbCurrentLeague;
    public UILabel lbCurrentWin;
    public UILabel lbCurrentWinRate;

    public UILabel eventCoinAmount;

    public UILabel teamEventCoin12Amt;
    public UILabel teamEventCoin15Amt;

    public GameObject objGameCenter;
    public CountryLoader countryLoader;

	public UILabel lbLevel;
	public UISprite sprLevelGuage;

	/// <summary>
	/// This stays false while a portrait load is still owed. OnEnable never sets it, so each enable
	/// reloads the stored portrait until UpdateLordInfo runs while the object is active.
	/// </summary>
	private bool portraitLoad;
	private enRaceType portraitRace;
	private string portraitAtlas;
	private string portraitSpr;

    public void OnEnable()
    {
        // The game center object is hidden for any non-Google account, and on iPhone whatever the
        // account.
        if (AccountSystem.User.AccountType != AccountSystem.LOGIN_GOOGLE)
            objGameCenter.SetActive(false);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			objGameCenter.SetActive(false);
		if (portraitLoad == false && string.IsNullOrEmpty (portraitSpr) == false) 
		{
			StartCoroutine (LoadPortrait (portraitRace, portraitAtlas, portraitSpr, sprPortrait));
		}
    }

	public void RefreshInfo(enUpdateMyInfo type)
	{
		switch (type)
		{
		case enUpdateMyInfo.UpdateMyInfo_LordCard:
			UpdateLordInfo ();
			break;

		case enUpdateMyInfo.UpdateMyInfo_NickName:
			UpdateNickName ();
			break;

		case enUpdateMyInfo.UpdateMyInfo_Level:
			UpdateLevel ();
			break;

		case enUpdateMyInfo.UpdateMyInfo_Ranking:
			UpdateRanking ();
			break;
        case global::enUpdateMyInfo.UpdateMyInfo_EventCoin:
            UpdateEventCoin();
            break;
		default:
			UpdateLordInfo ();
			UpdateNickName ();
			UpdateLevel ();
			UpdateRanking ();
            UpdateEventCoin();
            break;
		}
        // The country is refreshed after every update type, not only in the default case.
        if(countryLoader != null)
        {
            countryLoader.SetCountry(AccountSystem.User.Country);
        }
    }

    private void UpdateEventCoin()
    {
        eventCoinAmount.text = AccountSystem.User.GetEventCoinItemCount().ToString();
        teamEventCoin12Amt.text = AccountSystem.User.GetTeamEventCoinItemCount().ToString();
        teamEventCoin15Amt.text = AccountSystem.User.GetTeamEventGoldCoinItemCount().ToString();
    }

	private void UpdateLordInfo()
	{
		InventoryItem invItem = AccountSystem.User.GetCurrentLordCard (0);
		
        // Without lord data the method returns before touching any label, so the previous lord
        // display stays.
        if (invItem.lordInfo == null)
            return;

        // 공백이 이중으로 입력된 이름 수정
        var current_name = invItem.lordInfo.LordName;
        // For example, "Red  Lord" with two spaces becomes "Red Lord".
        lbLordName.text = current_name.Replace("  ", " ");

		portraitRace = invItem.lordInfo.Race;
		portraitAtlas = invItem.lordInfo.Atlas;
		portraitSpr = invItem.lordInfo.Spr;
      
        //grade spr
        sprLordGrade.spriteName = string.Format("lord_lv_{0}", GameDefine.GetNameByGrade(invItem.lordInfo.Grade, false));
        sprLordGrade.MakePixelPerfect();

        // A coroutine cannot start on an inactive object, so the load is marked as pending
        // instead.
        if (gameObject.activeInHierarchy) 
        {
			portraitLoad = true;
			StartCoroutine (LoadPortrait (portraitRace, portraitAtlas, portraitSpr, sprPortrait));
		} 
        else 
        {
			portraitLoad = false;
		}
	}

	private void UpdateNickName()
	{
        lbNickName.text = AccountSystem.User.NickName;
    }

    private void UpdateRanking()
    {
        // 현재 랭킹
        long currentRank = AccountSystem.User.Rank;

        // 현재 리그
        lbCurrentLeague.text = Localization.Get(string.Concat("oui_cost_title", AccountSystem.User.League.ToString()), true);
        sprLeague.spriteName = GameDefine.GetLeagueSpriteByIndex(AccountSystem.User.League);

        // 승수
        int currentWin = AccountSystem.User.Win;
        // 패수
        int currentLose = AccountSystem.User.Lose;
        // win / (win + lose)
        float currentWinRate = 0;
        if (currentWin + currentLose > 0)
        {
            // The arithmetic is done in integers before the float assignment, so 2 wins and 1 loss
            // give 200 / 3 = 66 and show "66%". With no games played the rate stays 0.
            currentWinRate = (currentWin * 100) / (currentWin + currentLose);
        }

        lbCurrentWin.text = string.Format(Localization.Get("oui_myinfo_win_current", true), currentWin);
        lbCurrentWinRate.text = string.Format("{0}%", currentWinRate);
    }

	private void UpdateLevel()
	{
		
		lbLevel.text = string.Format("Lv {0}", AccountSystem.User.Level);

		// Below level 100 the bar shows exp over that level's demand, so 300 of 1200 fills a
		// quarter; at 100 or above the bar is empty.
		if (AccountSystem.User.Level < 100) 
		{
			long demandExp = CharLevUpTable.GetExpDemand (AccountSystem.User.Level);
			
			long clearExp = AccountSystem.User.Exp;

			sprLevelGuage.fillAmount = (float)clearExp / (float)demandExp;
		} 
		else 
		{
			sprLevelGuage.fillAmount = 0.0f;
		}
	}

	IEnumerator LoadPortrait(enRaceType race, string atlasName, string sprName, UISprite spr)
	{
		UIAtlas portraitAtlas = null;
		// Tribe portraits come from the general_ingame bundle and every other race comes from
		// general. A null request ends the coroutine and leaves the sprite unchanged.
		if (race != enRaceType.Tribe) 
		{
			AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync ("general", atlasName, typeof(GameObject));
			if (request == null) 
			{
				yield break;
			}
			yield return StartCoroutine (request);

			GameObject prefab = request.GetAsset<GameObject> ();
			portraitAtlas = prefab.GetComponent<UIAtlas> ();
		}
		else 
		{
			AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync ("general_ingame", atlasName, typeof(GameObject));
			if (request == null) 
			{
				yield break;
			}
			yield return StartCoroutine (request);

			GameObject prefab = request.GetAsset<GameObject> ();
			portraitAtlas = prefab.GetComponent<UIAtlas> ();
		}
		// The atlas is assigned before the sprite name so that the name is looked up in the newly
		// loaded atlas.
		spr.atlas = portraitAtlas;
		spr.spriteName = sprName;
	}
}
