using System.Xml.Serialization;



using WELROFEN;

/// <summary>
/// Static fields are not serialized by XmlSerializer, so the attributes here have no effect.
/// </summary>
[XmlRoot("ItemInfo")]
public class ItemInfo
{
	// Item position
	[XmlAttribute]
	public static int positionX;
	[XmlAttribute]
	public static int positionY;
	
	// Item type
	[XmlAttribute]
	public static string type;
}
