// A lobby window that LobbyStage keeps as modal while it is open (back button, main effects).
public interface ILobbyModal
{
	bool IsOpend();
	void OnHide();
	bool OnBackButtonPressed();
}
