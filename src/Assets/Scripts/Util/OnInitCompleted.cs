/// <summary>
/// Delegate type for a method that takes nothing and returns nothing.
/// </summary>
public delegate void OnInitCompleted();
