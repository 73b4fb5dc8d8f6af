/// <summary>
/// Unit behaviour states: idle, moving toward an enemy, or attacking.
/// </summary>
public enum UnitStateEnums
{
	Idle = 0,
	MoveTowardEnemy = 1,
	Attack = 2
}
