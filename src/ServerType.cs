/// <summary>
/// Which game server Server.type points at.
/// </summary>
public enum ServerType
{
	None,
	Development,
	Production
}
