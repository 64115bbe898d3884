/// <summary>
/// Contract of three methods: IsOpend and OnBackButtonPressed return bool, and OnHide returns
/// nothing.
/// </summary>
public interface ILobbyModal
{
	bool IsOpend();
	void OnHide();
	bool OnBackButtonPressed();
}
