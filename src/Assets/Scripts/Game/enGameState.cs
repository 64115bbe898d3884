/// <summary>
/// Three game states, valued 0 to 2 in declaration order.
/// </summary>
public enum enGameState
{
    State_Start,
    State_End,
    State_Bankrupt
}
