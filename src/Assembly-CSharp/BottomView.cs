/*
 * Shows the lord card, its story and a league badge for the deck selected in the enclosing
 * DeckController. Awake spawns the lord card prefab and Start finds the controller. RefreshInfo
 * runs on Start and on every enable, and it returns early until the controller is known, so the
 * first enable (which runs before Start) only clears effects. Deck 0 shows the account's league
 * and plays a promotion effect when that league differs from the one stored on the controller.
 * Other decks show the league derived from the deck's cost.
 */
using UnityEngine;

public class BottomView : MonoBehaviour 
{
	public LordCardBhv lordCard;
	public GameObject objLordDock;

	public UILabel lordStory;

	public UISprite leagueSprite;
	public UILabel leagueLabel;
	public Animation aniLeague;

	public GameObject[] leagueEffs;

	private DeckController deckController;

	private ushort previousLeague = 0;

	void Awake()
	{
		GameObject lord = Util.AddChildLocal(objLordDock, Resources.Load("card/LordCard") as GameObject);
		lordCard = lord.GetComponent<LordCardBhv>();
	}

	void Start ()
	{
		deckController = NGUITools.FindInParents<DeckController>(gameObject);
		RefreshInfo();
	}

	void OnEnable()
	{
		ClearEffects();
		RefreshInfo();
	}

	private void ClearEffects()
	{
		foreach(var leagueEff in leagueEffs)
		{
			leagueEff.SetActive(false);
		}
	}

	public void RefreshInfo()
	{
		if(deckController == null)
		{
			return;
		}

		LordCardInfo lordInfo = AccountSystem.User.GetCurrentLordCard(deckController.currentDeckNumber).lordInfo;
		if (lordInfo != null)
		{
			lordCard.SetLordCard(lordInfo);
			lordStory.text = lordInfo.LordStory;
		}

		if(deckController.currentDeckNumber == 0)
		{
			leagueLabel.text = Localization.Get(string.Format("oui_cost_title{0}", AccountSystem.User.League));
			leagueSprite.spriteName = GameDefine.GetLeagueSpriteByIndex(AccountSystem.User.League);

			// Writing the new league back to the controller makes the burst, effect, achievement
			// and placement request fire once per change rather than on every refresh.
			if(deckController.PreviousLeague != AccountSystem.User.League)
			{
				aniLeague.Play("league_mark_burst");
				// Effects are indexed from league 1, so league 3 activates leagueEffs[2].
				leagueEffs[AccountSystem.User.League - 1].SetActive(true);

				deckController.PreviousLeague = AccountSystem.User.League;
				SetAchievement(AccountSystem.User.League);

				AppSingleton<AccountSystem>.Instance.RequestPlacement("LeaguePromotion");
			}
		}
		else
		{
			ushort league = AccountSystem.User.GetLeagueByCost(deckController.GetCost());
			leagueLabel.text = Localization.Get(string.Format("oui_cost_title{0}", league));
			leagueSprite.spriteName = GameDefine.GetLeagueSpriteByIndex(league);
		}
	}

	private void SetAchievement(int nLeague)
	{
		// Achievements are reported only on mobile platforms.
		if(!GameDefine.IsMobilePlatform())
		{
			return;
		}

		AppSingleton<SocialManager>.Instance.AchieveLeague(nLeague);
	}
}
