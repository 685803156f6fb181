using System.Xml.Serialization;

/// <summary>
/// Every field is static, so all instances share one player position and direction.
/// </summary>
[XmlRoot("PlayerInfo")]
public class PlayerInfo
{
	[XmlAttribute] public static int positionX;
	[XmlAttribute] public static int positionY;
	[XmlAttribute] public static string direction;
}
