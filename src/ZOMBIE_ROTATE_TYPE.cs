/// <summary>
/// How a rotating zombie turns each turn; the stage XML stores the number.
/// </summary>
public enum ZOMBIE_ROTATE_TYPE
{
	None = 0,
	Left,
	Right,
	Opposite
}
