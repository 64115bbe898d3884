/// <summary>
/// Callback a popup runs once after it has been closed.
/// </summary>
public delegate void OnPopupClose();
