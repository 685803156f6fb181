using System.Xml.Serialization;

/// <summary>
/// Each instance describes one wall.
/// </summary>
[XmlRoot("WallInfo")]
public class WallInfo
{
	[XmlAttribute] public int positionX;
	[XmlAttribute] public int positionY;
	[XmlElement] public string[] directions;
}
