// Money of a zone at one level: cost to build, to buy it from its owner, to sell it, and the tolls.
public class ZoneValueInfo
{
    public int construct;
    public int buy;
    public int sell;
    public int tollWin;
    public int tollLose;
}
