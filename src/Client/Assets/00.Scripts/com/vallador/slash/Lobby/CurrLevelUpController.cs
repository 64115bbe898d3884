/*
 * Level-up congratulation panel for the user's current level. On enable, it fills the title and
 * reward from that level's table row. It adds league-unlock lines when this level's cost crosses a
 * league boundary, and grows the frame to fit the added text.
 */
using UnityEngine;

public class CurrLevelUpController : BaseLevelUpController 
{
	public UITable rewardTable;
	public UISprite frame;
	private const int frameOriginHeight = 300;	
	
	void OnEnable()
	{
		LobbyStage.SetState(LobbyState.Lobby_CurrLevelUp);
		Refresh();
	}

	public override void SetDefaultState()
	{	
		// Moves on to the next level-up only while the lobby is still in the CurrLevelUp state,
		// then hides through the base class.
		if ( LobbyStage.Instance != null && LobbyStage.Instance.state == LobbyState.Lobby_CurrLevelUp )
			LobbyStage.Instance.MoveToNextLevelUp();

		base.SetDefaultState();
	}
	
	void Refresh()
	{
		CharLevUpInfo charLevUpInfo = CharLevUpTable.GetCharLevUpInfo(AccountSystem.User.Level);
		if ( charLevUpInfo == null ) return; //예외는 나지 않도록.
		
		string szLv = charLevUpInfo.lev.ToString();
		if ( Localization.language == SystemLanguage.Korean.ToString() )
		{
			// The Korean suffix is picked from the last digit of the level: level 12 gives "12가",
			// level 13 gives "13이".
			int iNum = charLevUpInfo.lev % 10;
			if ( iNum == 2 || iNum == 4 || iNum == 5 || iNum == 9 )
				szLv += "가";
			else
				szLv += "이";
		}	
		
		lbTitle.text = string.Format( Localization.Get("oui_levelup_congratulation"), szLv );
		SetRewardItem(charLevUpInfo);
		lbRewardName.text = "     " + lbRewardName.text;

		if (charLevUpInfo.cost > 0)
			lbRewardDesc.text = string.Format(Localization.Get("oui_levelup_plus_cost"), charLevUpInfo.cost);

		// cost에 따른 패치
		float originHeight = lbRewardDesc.printedSize.y;
		// Compares the league reached before this level's cost was added with the league after it.
		// For example, totalcost 10 and cost 3 compare the leagues for 7 and 10.
		ushort beforPatchLeague = AccountSystem.User.GetLeagueByCost(charLevUpInfo.totalcost - charLevUpInfo.cost);
		ushort afterPatchLeague = AccountSystem.User.GetLeagueByCost(charLevUpInfo.totalcost);

		if (afterPatchLeague > beforPatchLeague)
		{
			lbRewardDesc.text += "\n" + string.Format(Localization.Get("oui_playable_league"), Localization.Get("oui_cost_title" + afterPatchLeague));
			if (afterPatchLeague == 2)
				lbRewardDesc.text += "\n" + Localization.Get("oui_playable_redwall");
		}

		// originHeight was measured before the league lines were added, so gap is only their extra
		// height. The frame stays at 300 when nothing was added and grows by gap otherwise.
		float gap = lbRewardDesc.printedSize.y - originHeight;

		frame.height = frameOriginHeight + (int)(gap > 0 ? gap : 0f);
		rewardTable.Reposition();
	}
	
	public void OnBackButtonPressed()
	{
		LobbyStage.SetMainActive(true);
	}
}
