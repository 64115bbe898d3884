using System.Collections.Generic;

// One row of the zone table: what kind of zone it is, its name, its board model and its values per level.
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
