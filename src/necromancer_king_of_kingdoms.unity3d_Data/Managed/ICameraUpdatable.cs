// Follows the camera: CameraController calls UpdateCamera on each frame the camera moves.
public interface ICameraUpdatable
{
	void UpdateCamera();
}
