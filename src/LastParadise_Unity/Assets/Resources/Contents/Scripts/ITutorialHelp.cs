/// <summary>
/// Implementers supply ShowTutorial, which takes an int, and HideTutorial, which takes no
/// arguments.
/// </summary>
public interface ITutorialHelp
{
	void ShowTutorial(int type);
	void HideTutorial();
}
