// A buff as the zone info window lists it: its text, its value, whether it helps, and how equal buffs add up
// (0: multiplied rate, 1: added number, 3: added money).
public class BuffStr
{
    public string desc;
    public float fval;
    public bool good;
    public int accumType;
}
