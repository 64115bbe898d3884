/// <summary>
/// Turns layer indices 8 to 12 into single-bit layer masks; for example, gui layer 8 gives 1
/// &lt;&lt; 8 = 256.
/// </summary>
public class GameLayerIdx
{
    static int gui = 8;
    static int creature = 9;
    static int Zone = 10;
    static int Player = 11;
    static int Chat = 12;

    public static int GuiMask = 1 << gui;
    public static int ZoneMask = 1 << Zone;
    public static int CreatureMask = 1 << creature;
    public static int PlayerMask = 1 << Player;
    public static int ChatMask = 1 << Chat;
}
