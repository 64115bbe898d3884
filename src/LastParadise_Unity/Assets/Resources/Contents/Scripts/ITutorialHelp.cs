// A game UI part that shows a tutorial hint of a given type and hides it when the tutorial message closes.
public interface ITutorialHelp
{
	void ShowTutorial(int type);
	void HideTutorial();
}
