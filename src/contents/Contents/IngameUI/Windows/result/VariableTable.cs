public class VariableTable
{
	// AccountSystem.ShowGameTip: 0 off, 1 on; GOODBYE once the farewell tip was shown, after which no more tips come
	public enum PVPTIP
	{
		GOODBYE = 2,
	}
}
