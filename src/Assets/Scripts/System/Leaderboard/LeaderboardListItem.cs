/*
 * Fills one leaderboard row from a RankInfo and lets the player request that ranked player's deck.
 * SetInfo stores the RankInfo, and DeckBtnPressed later reads the target character from it, so a
 * row must be filled before its button is used. The deck button is hidden on the local user's own
 * row.
 */
using UnityEngine;

public class LeaderboardListItem : cUIScrollListBase
{
	public UISprite rankIcon;
	public UISprite lordImg;
	public UILabel rankLabel;
	public UILabel nickname;
	public UILabel amountLabel;
    public GameObject deckBtn;
    public CountryLoader countryLoader;

	private RankInfo rankInfo;

	public void SetInfo(RankInfo info)
	{
        if(info.nCharacterIdx == AccountSystem.User.CharacterIdx)
        {
            deckBtn.SetActive(false);
        }
        else
        {
            deckBtn.SetActive(true);
        }
		rankInfo = info;
		// GetIconNameWithRank picks the tier: rank 1 gets rank_01, 2 to 10 get rank_02, 11 to 50
		// get rank_03, and anything else gets rank_04, including 0 or negative values.
		rankIcon.spriteName = GetIconNameWithRank(info.nRank);
        rankIcon.MakePixelPerfect();
        LordCardInfo lordCardInfo = LordCardTable.Get(info.nLordCard, 0);
        if (lordCardInfo != null)
        {
            lordImg.spriteName = lordCardInfo.Spr;
        }
        // Ranks up to 50 cover the same range as the top three icon tiers, and they get one color
        // tag and a taller label than the rest.
        if(info.nRank <= 50)
        {
            rankLabel.text = string.Format("[201812]{0}", info.nRank);
            rankLabel.SetDimensions(50, 30);
        }
        else
        {
            rankLabel.text = string.Format("[e6e6e6]{0}", info.nRank);
            rankLabel.SetDimensions(50, 20);
        }
		amountLabel.text = info.nScore.ToString();
		nickname.text = info.szNick;
        if (countryLoader != null)
        {
            countryLoader.SetCountry(rankInfo.szCountry);
        }
	}

    public void DeckBtnPressed()
    {
        TapjoyUnity.Tapjoy.TrackEvent("Action", "FriendDeck", "Leaderboard", null, 0L);

        CG_GetFriendsCardReq getFriendsCard = new CG_GetFriendsCardReq();
        getFriendsCard.nTargetCharacterIdx = rankInfo.nCharacterIdx;
        getFriendsCard.SendPacket();
    }

	private string GetIconNameWithRank(long rank)
	{
		if (rank == 1)
		{
			return "rank_01";	
		} 
		else if (rank > 1 && rank <= 10)
		{
			return "rank_02";
		} 
		else if (rank > 10 && rank <= 50)
		{
			return "rank_03";
		} 
		else
		{
			return "rank_04";
		}
	}
}
