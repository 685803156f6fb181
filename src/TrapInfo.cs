using System.Xml.Serialization;

/// <summary>
/// Every field is static, so all instances share one trap.
/// </summary>
[XmlRoot("TrapInfo")]
public class TrapInfo
{
	[XmlAttribute] public static int positionX;
	[XmlAttribute] public static int positionY;
	[XmlAttribute] public static string type;
	[XmlAttribute] public static int triggerPositionX;
	[XmlAttribute] public static int triggerPositionY;
}
