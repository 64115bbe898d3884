/// <summary>
/// Holds one buff on a card and plays its effects on the target zone. Apply plays the hit effect
/// and UnApply the end effect, both looked up in BuffTable by buff type. Nothing plays before
/// SetCardDeck gives a card, without a game stage, or when either lookup is null. Apply also skips
/// synced buffs, while UnApply ignores bSync.
/// </summary>
public class CardAddBuff
{
    public int nId;
    public enBuffType type;
    public int nRemainTurn;
    public int nValue;
    public int nTargetChar;
    public int nTargetZone;
    public int nSpellId;
    public bool bSync;

    private Card mCard = null;

    public CardAddBuff(int buffId, enBuffType bufftype, int remainturn, int targetvalue, int targetchar, int targetzone, int spellid, bool sync)
    {
        nId = buffId;
        type = bufftype;
        nRemainTurn = remainturn;
        nValue = targetvalue;
        nTargetChar = targetchar;
        nTargetZone = targetzone;
        nSpellId = spellid;
        bSync = sync;
    }

    public void SetCardDeck(Card card)
    {
        mCard = card;
    }

    public void Apply()
    {
        if (bSync)
            return;

        BuffInfo info = BuffTable.Get((int)type);
        ZoneInfo zoneInfo = GetZone();
        if (info != null && zoneInfo != null)
        {
            zoneInfo.Add3DEffectInstantly(info.hiteffect, enZoneEffectPos.Creature);
        }
    }

    public void UnApply()
    {
        BuffInfo info = BuffTable.Get((int)type);
        ZoneInfo zoneInfo = GetZone();
        if (info != null && zoneInfo != null)
        {
            zoneInfo.Add3DEffectInstantly(info.endeffect, enZoneEffectPos.Creature);
        }
    }

    private ZoneInfo GetZone()
    {
        if (mCard == null || GameContext.gameStage == null)
            return null;

        // The zone comes from nTargetZone; the card is only checked for null.
        return GameContext.gameStage.GetZoneInfo(nTargetZone);
    }

    public BuffStr GetDesc()
    {
        return ZoneAddBuff.BuffDesc(type, nValue);
    }
}
