/// <summary>
/// Reward kinds, each equal to a GameRewardItem constant value.
/// </summary>
public enum enGameRewardType
{
    DrawCoin = GameRewardItem.MONEY,
    RoyalSeal = GameRewardItem.ROYALSEAL,
    CourtMembershipRankUp = GameRewardItem.GRADEUP,
    Composite = GameRewardItem.COMPOSITE,
    CardPack = GameRewardItem.CARDPACK
}
