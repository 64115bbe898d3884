/// <summary>
/// Two members, Go as 0 and Stop as 1, by declaration order.
/// </summary>
public enum enGoStopChoiceType
{
	Go,
	Stop
}
