using System.Xml.Serialization;

/// <summary>
/// Every field is static, so all instances share one wall.
/// </summary>
[XmlRoot("WallInfo")]
public class WallInfo
{
	[XmlAttribute] public static int positionX;
	[XmlAttribute] public static int positionY;
	[XmlElement] public static string[] directions;
}
