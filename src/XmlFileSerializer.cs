/*
 * Saves an object to an XML file and loads it back with XmlSerializer. Saving uses the object's
 * runtime type and overwrites any existing file, so LoadXml needs a matching T.
 */
using System.IO;
using System.Xml.Serialization;

public static class XmlFileSerializer
{
  public static void SaveXml(string fileName, object objectToSave)
  {
    var xmlSerializer = new XmlSerializer(objectToSave.GetType());

    using (var xmlWriter = new StreamWriter(fileName))
      xmlSerializer.Serialize(xmlWriter, objectToSave);
  }

  public static T LoadXml<T>(string fileName)
  {
    T objectSaved = default(T);

    var xmlSerializer = new XmlSerializer(typeof(T));
    using (var xmlWriter = new StreamReader(fileName))
    {
      var tmp = (T)xmlSerializer.Deserialize(xmlWriter);
      objectSaved = tmp;
    }

    return objectSaved;
  }
}
