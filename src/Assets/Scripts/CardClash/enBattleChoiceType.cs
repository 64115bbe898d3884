/// <summary>
/// Two choices, Occupy as 0 and Cancel as 1.
/// </summary>
public enum enBattleChoiceType
{
	Occupy,
	Cancel
}
