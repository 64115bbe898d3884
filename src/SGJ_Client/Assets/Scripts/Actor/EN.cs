/// <summary>
/// Groups enums that give names to constants from GReturnCode and the character state classes, so
/// callers can switch on named values. Two of the error codes are literal numbers instead.
/// </summary>
public static class EN
{
    public enum GErrorCode
    {
        RETURN_SUCCESS = GReturnCode.SUCCESS,
        RETURN_CHARINFO_NOT_FOUND = GReturnCode.NO_CHARACTER,
        E_DUPLICATE_ACCOUNT = GReturnCode.ACCOUNT_DROP,
        E_DISAPPEAR_USER_BY_SUDDEN_LOGOUT = 15005,
        E_USER_TRANSFERED = 15006
    }

    public enum EventType
    {
        AttendReward = CharacterEventState.EVENT_ATTEND,
        Attendance7 = CharacterEventState.AttendReward_2,
        Purchased = CharacterEventState.PurchaseCnt
    }

    public enum DailyStateType
    {
        Attend = CharacterDailyState.AttendReward_1
    }

    public enum FiverocksPlatformType
    {
        Google = 2
    }
}
