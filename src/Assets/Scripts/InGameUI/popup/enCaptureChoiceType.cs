/// <summary>
/// Two choices, Kill as 0 and Free as 1, by declaration order.
/// </summary>
public enum enCaptureChoiceType
{
    Kill,
    Free
}
