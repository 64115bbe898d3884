/// <summary>
/// Seven members numbered 0 to 6 by order, with Recommend_ChangeSpell as the default 0.
/// </summary>
public enum RecommendType
{
	Recommend_ChangeSpell,
	Recommend_NormalAtt,
	Recommend_FotressTribeAtt,
	Recommend_NormalFortressOccupy,
	Recommend_ArenaFirstTurn,
	Recommend_NormalDef,
	Recommend_Gamble
}
