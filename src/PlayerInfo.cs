using System.Xml.Serialization;

/// <summary>
/// Every field is an instance field, so each player info keeps its own position and direction.
/// </summary>
[XmlRoot("PlayerInfo")]
public class PlayerInfo
{
	[XmlAttribute] public int positionX;
	[XmlAttribute] public int positionY;
	[XmlAttribute] public string direction;
}
