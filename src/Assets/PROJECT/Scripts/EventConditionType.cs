/// <summary>
/// Holds the condition type number 13 under the name TranscendenceStone.
/// </summary>
public static class EventConditionType
{
    public static class Type
    {
        public const int TranscendenceStone = 13;
    }
}
