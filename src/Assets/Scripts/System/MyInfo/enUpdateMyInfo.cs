/// <summary>
/// Six members numbered 0 to 5, with UpdateMyInfo_All as the default 0.
/// </summary>
public enum enUpdateMyInfo
{
	UpdateMyInfo_All,
	UpdateMyInfo_LordCard,
	UpdateMyInfo_NickName,
	UpdateMyInfo_Level,
	UpdateMyInfo_Ranking,
	UpdateMyInfo_EventCoin
}
