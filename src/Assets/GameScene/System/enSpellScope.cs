/// <summary>
/// Three named scope values, numbered 0 to 2 by declaration order.
/// </summary>
public enum enSpellScope
{
    Other,
    OneInAll,
    OwnPlusOther
}
