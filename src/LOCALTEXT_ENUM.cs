/// <summary>
/// Rows of the LocalText sheet's system column that the code names.
/// </summary>
public enum LOCALTEXT_ENUM
{
	REQUEST_DOWNLOAD_BY_FIRST_PLAY = 35,
	REQUEST_DOWNLOAD_BY_RUNNING_GAME = 36
}
