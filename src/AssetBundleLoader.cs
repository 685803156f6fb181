/// <summary>
/// The asset bundle version the server reports for this platform.
/// </summary>
public class AssetBundleLoader
{
	public static string assetBundleVersion = string.Empty;
}
