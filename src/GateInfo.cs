using System.Xml.Serialization;

using System;


using WELROFEN;

/// <summary>
/// Every field is static, and XmlSerializer only handles instance members, so none of these
/// attributes take effect during serialization.
/// </summary>
[XmlRoot("GateInfo")]
public class GateInfo
{
	// Gate position
	[XmlAttribute]
	public static int		positionX;
	[XmlAttribute]
	public static int		positionY;
	// Gate Type
	[XmlAttribute]
	public static string	type;
	
	// Directions Gate,KeyGate and ButtonGate open to
	[XmlElement]
	public static string[]	directions;
	
	// position of Key or Button
	[XmlAttribute]
	public static int		keyPositionX;
	[XmlAttribute]
	public static int		keyPositionY;
	
	[XmlAttribute]
	public static int		buttonPositionX;
	[XmlAttribute]
	public static int		buttonPositionY;
}
