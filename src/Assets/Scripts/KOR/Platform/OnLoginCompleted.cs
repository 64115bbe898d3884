/// <summary>
/// Callback signature that takes one bool and returns nothing.
/// </summary>
public delegate void OnLoginCompleted(bool success);
