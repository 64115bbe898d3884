/// <summary>
/// Five public int fields with no behavior, each starting at zero.
/// </summary>
public class ZoneValueInfo
{
    public int construct;
    public int buy;
    public int sell;
    public int tollWin;
    public int tollLose;
}
