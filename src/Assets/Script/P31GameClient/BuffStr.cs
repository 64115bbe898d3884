/// <summary>
/// Plain data holder: a text description, a float value, a boolean and an int.
/// </summary>
public class BuffStr
{
    public string desc;
    public float fval;
    public bool good;
    public int accumType;
}
