using System.Xml.Serialization;



using WELROFEN;

/// <summary>
/// Each instance holds the data of one item.
/// </summary>
[XmlRoot("ItemInfo")]
public class ItemInfo
{
	// Item position
	[XmlAttribute]
	public int positionX;
	[XmlAttribute]
	public int positionY;
	
	// Item type
	[XmlAttribute]
	public string type;
}
