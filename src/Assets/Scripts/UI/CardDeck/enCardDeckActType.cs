/// <summary>
/// Twelve members numbered 0 to 11 by position, with Act_View as 0.
/// </summary>
public enum enCardDeckActType
{
	Act_View,
	Act_Occupy,
	Act_OccupyOnlyZone,
	Act_Change,
	Act_ChangeSpell,
	Act_Battle,
	Act_Defense,
	Act_Sudden_Attack,
	Act_Sudden_Defense,
	Act_Arena,
	Act_Arena_Defense,
	Act_Gamble
}
