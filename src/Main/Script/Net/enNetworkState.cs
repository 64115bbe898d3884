/// <summary>
/// Six members numbered 0 to 5, with NoConnect as the default 0.
/// </summary>
public enum enNetworkState
{
	NoConnect,
	TryingConnect,
	Connected,
	Stopped,
	DisConnected,
	SocketError
}
