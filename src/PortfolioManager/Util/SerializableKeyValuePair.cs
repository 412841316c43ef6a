using System;
using System.Xml.Serialization;

namespace PortfolioManager.Util
{
  /// <summary>
  /// Serializable version of KeyValuePair. Unfortunately, can not inherit from KeyValuePair and still serialize it.
  /// </summary>
  [Serializable]
  public struct SerializableKeyValuePair<K, V>
  {
    /// <summary>
    /// Gets or sets the key.
    /// </summary>
    [XmlAttribute(AttributeName = "Key")]
    public K Key { get; set; }

    /// <summary>
    /// Gets or sets the Value.
    /// </summary>
    [XmlAttribute(AttributeName = "Value")]

    public V Value { get; set; }
  }
}
