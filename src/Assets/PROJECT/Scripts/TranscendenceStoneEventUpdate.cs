/// <summary>
/// Step values for this event update; LevelUpList is set to 1.
/// </summary>
public static class TranscendenceStoneEventUpdate
{
    public enum Step
    {
        LevelUpList = 1
    }
}
