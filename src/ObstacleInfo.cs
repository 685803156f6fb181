using System.Xml.Serialization;

/// <summary>
/// Each instance describes one obstacle.
/// </summary>
[XmlRoot("ObstacleInfo")]
public class ObstacleInfo
{
	[XmlAttribute] public int positionX;
	[XmlAttribute] public int positionY;
	[XmlAttribute] public string type;
	[XmlAttribute] public string assetName;
}
