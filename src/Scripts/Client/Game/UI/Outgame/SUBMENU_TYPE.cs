/// <summary>
/// Integer ids for five submenus, numbered 0 to 4.
/// </summary>
public static class SUBMENU_TYPE
{
    public const int PACKAGE = 0;
    public const int ADVENTURE_COIN = 1;
    public const int PEACH = 2;
    public const int SURPRISE = 3;
    public const int EVENT_COIN = 4;
}
