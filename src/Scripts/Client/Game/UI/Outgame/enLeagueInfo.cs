/// <summary>
/// League tiers numbered from 1: Lord 1 up to Dynast 4.
/// </summary>
public enum enLeagueInfo
{
	Lord = 1,
	King,
	Emperor,
	Dynast
}
