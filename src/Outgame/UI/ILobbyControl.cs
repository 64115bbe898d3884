/// <summary>
/// Contract of a single void method, SetDefaultState, that takes no arguments.
/// </summary>
public interface ILobbyControl
{
	void SetDefaultState();
}
