using System.Xml.Serialization;

/// <summary>
/// Every field is static, so all instances share one obstacle.
/// </summary>
[XmlRoot("ObstacleInfo")]
public class ObstacleInfo
{
	[XmlAttribute] public static int positionX;
	[XmlAttribute] public static int positionY;
	[XmlAttribute] public static string type;
	[XmlAttribute] public static string assetName;
}
