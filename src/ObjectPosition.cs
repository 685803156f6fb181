/// <summary>
/// A tile a map object stands on, in grid coordinates.
/// </summary>
public struct ObjectPosition
{
	public int X;
	public int Y;
}

/// <summary>
/// The way a map object faces, kept on the MapObject.
/// </summary>
public enum MAP_OBJECT_DIRECTION
{
	Left,
	Right,
	Up,
	Down
}
