using System.Collections.Generic;

/// <summary>
/// Zone table row: six fixed fields, then one ZoneValueInfo per five-column group.
/// </summary>
public class ZoneBasicInfo
{
    public int id;
    public int type;
    public int racetype;
    public bool canLevelup;
    public int nameId;
    public string model;
    public List<ZoneValueInfo> valueInfos = new List<ZoneValueInfo>();
}
