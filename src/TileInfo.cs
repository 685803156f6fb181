using System.Xml.Serialization;

/// <summary>
/// Every field except isDestination is static, so only isDestination differs per instance.
/// </summary>
[XmlRoot("TileInfo")]
public class TileInfo
{
	[XmlElement] public static int[] positionX;
	[XmlElement] public static int[] positionY;
	[XmlAttribute] public static string type;
	[XmlAttribute] public static string assetName;
	[XmlAttribute] public static string direction;
	[XmlAttribute] public bool isDestination;
}
