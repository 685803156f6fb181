using System.Xml.Serialization;

/// <summary>
/// Every field is an instance field, so each map keeps its own values.
/// </summary>
[XmlRoot("MapInfo")]
public class MapDataInfo
{
	[XmlAttribute] public int stageLevel;
	[XmlAttribute] public int mapScaleX;
	[XmlAttribute] public int mapScaleY;
	[XmlElement] public TileInfo[] tiles;
	[XmlElement] public ZombieInfo[] zombies;
}
