/// <summary>
/// The side of a tile a fence stands on; none when the stage data names no side.
/// </summary>
public enum FENCE_DIRECTION
{
	Left,
	Right,
	Up,
	Down,
	none
}

/// <summary>
/// A fence's kind, kept on the Fence object.
/// </summary>
public enum FENCE_TYPE
{
}
