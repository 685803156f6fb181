/*
 * Extension helpers that convert objects to and from XML strings using XmlSerializer and UTF-8
 * bytes. SaveToXml writes a document to disk and marks the map editor as saved.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public static class XmlHelper
{
	public static T DeserializeXml<T>(this string xml) where T : class
	{
		// A null string gives null without creating a serializer.
		if (xml != null)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
			{
				// The cast with as returns null when the root object is not a T.
				return xmlSerializer.Deserialize(memoryStream) as T;
			}
		}
		return null;
	}

	public static object DeserializeXml(this string xml, Type tp)
	{
		XmlSerializer xmlSerializer = new XmlSerializer(tp);
		// Unlike the generic overload, this has no null check before encoding.
		using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
		{
			return xmlSerializer.Deserialize(stream);
		}
	}

	public static string SerializeXml(this object item)
	{
		XmlSerializer xmlSerializer = new XmlSerializer(item.GetType());
		using (MemoryStream memoryStream = new MemoryStream())
		{
			xmlSerializer.Serialize(memoryStream, item);
			memoryStream.Flush();
			// GetBuffer can be longer than the data written, so only Length bytes are decoded.
			return Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
		}
	}
	public static void SaveToXml(string filePath, XmlDocument xmlDoc)
	{
		StreamWriter streamWriter = File.CreateText(filePath);
		xmlDoc.Save(streamWriter);

		streamWriter.Close();

		// The saved flag is set only after the stream closes, so a write that throws leaves it
		// unchanged.
		MapEditorManager.isSaved = true;
	}


}
/// <summary>
/// These members are instance fields, so XmlSerializer writes each of them as an attribute.
/// </summary>
[XmlRoot("ZombieInfo")]
public class ZombieInfo
{
	[XmlAttribute]
	public int ID;
	[XmlAttribute]
	public int positionX;
	[XmlAttribute]
	public int positionY;
	[XmlAttribute]
	public string type;
	[XmlAttribute]
	public string direction;
	[XmlAttribute]
	public int rotateDirection;
}
