using System.Xml.Serialization;

/// <summary>
/// Each instance holds the data of one trap.
/// </summary>
[XmlRoot("TrapInfo")]
public class TrapInfo
{
	[XmlAttribute] public int positionX;
	[XmlAttribute] public int positionY;
	[XmlAttribute] public string type;
	[XmlAttribute] public int triggerPositionX;
	[XmlAttribute] public int triggerPositionY;
}
