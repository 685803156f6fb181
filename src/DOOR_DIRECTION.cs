/// <summary>
/// The side of a tile a door stands on. A door on no side is written both none (the stage data's
/// word) and None; the two are one value.
/// </summary>
public enum DOOR_DIRECTION
{
	Left,
	Right,
	Up,
	Down,
	none,
	None = none
}
