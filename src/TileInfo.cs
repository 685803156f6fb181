using System.Xml.Serialization;

/// <summary>
/// Every field is an instance field, so each tile keeps its own values.
/// </summary>
[XmlRoot("TileInfo")]
public class TileInfo
{
	[XmlElement] public int[] positionX;
	[XmlElement] public int[] positionY;
	[XmlAttribute] public string type;
	[XmlAttribute] public string assetName;
	[XmlAttribute] public string direction;
	[XmlAttribute] public bool isDestination;
}
