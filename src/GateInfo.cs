using System.Xml.Serialization;

using System;


using WELROFEN;

/// <summary>
/// Every field is an instance member, so XmlSerializer reads and writes each of these
/// attributes during serialization.
/// </summary>
[XmlRoot("GateInfo")]
public class GateInfo
{
	// Gate position
	[XmlAttribute]
	public int		positionX;
	[XmlAttribute]
	public int		positionY;
	// Gate Type
	[XmlAttribute]
	public string	type;
	
	// Directions Gate,KeyGate and ButtonGate open to
	[XmlElement]
	public string[]	directions;
	
	// position of Key or Button
	[XmlAttribute]
	public int		keyPositionX;
	[XmlAttribute]
	public int		keyPositionY;
	
	[XmlAttribute]
	public int		buttonPositionX;
	[XmlAttribute]
	public int		buttonPositionY;
}
