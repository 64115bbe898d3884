/// <summary>
/// Upgrade kinds numbered 1 to 7 in declaration order.
/// </summary>
public enum ReinforceType
{
	LevelUp_General = 1,
	LevelUp_Lord,
	LevelUp_Socket,
	Composite_General,
	GradeUp_General,
	GradeUp_Lord,
	Extract_Socket
}
