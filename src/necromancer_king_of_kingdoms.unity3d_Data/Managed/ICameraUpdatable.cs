/// <summary>
/// Contract of one void method, UpdateCamera, that takes no arguments.
/// </summary>
public interface ICameraUpdatable
{
	void UpdateCamera();
}
