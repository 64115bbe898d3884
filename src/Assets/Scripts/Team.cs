/// <summary>
/// Team ids; the two AI entries have fixed values 20 and 30.
/// </summary>
public enum Team
{
    None,
    Red,
    Blue,
    PVP_ID_AI_WEI = 20,
    PVP_ID_AI_OH = 30
}
