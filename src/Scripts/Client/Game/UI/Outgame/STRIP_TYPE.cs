/// <summary>
/// Its sole member, MAX, is 100, so the default value 0 has no name.
/// </summary>
public enum STRIP_TYPE
{
    MAX = 100
}
