// A lobby screen that LobbyStage sets back to its first state when it is shown again.
public interface ILobbyControl
{
	void SetDefaultState();
}
