/// <summary>
/// Three members with explicit values 103, 201 and 302; none of them equals 0.
/// </summary>
public enum UxBitFlag
{
    DeckBtn = 103,
    TrainingBtn = 201,
    MailBtn = 302
}
