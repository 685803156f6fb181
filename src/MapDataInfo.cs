using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Every field is static, so all instances share one set of map values.
/// </summary>
[XmlRoot("MapInfo")]
public class MapDataInfo : MonoBehaviour
{
	[XmlAttribute] public static int stageLevel;
	[XmlAttribute] public static int mapScaleX;
	[XmlAttribute] public static int mapScaleY;
	[XmlElement] public static TileInfo[] tiles;
	[XmlElement] public static ZombieInfo[] zombies;
}
