/*
 * Formula parameter that wraps a string parameter object and reads and writes it as XML. The first
 * constructor creates a new object on a fresh unit of work from the holder's session; the second
 * wraps an object the caller supplies. ReadXml checks the version, then fills Name, Description
 * and DefaultValue in whatever order they appear. WriteXml emits the version attribute and then
 * those three elements in a fixed order.
 */
using PortfolioManager.DatabaseModel.Formula;
using System;
using System.Xml;

/// <summary>
/// String Parameter
/// </summary>
public sealed class StringParameterItem : FormulaParameterBase
{
  private readonly StringParameterObject stringParameterObject;

  public StringParameterItem(UserDataHolder holder) : base(holder) { this.stringParameterObject = new StringParameterObject(holder.GetSession().CreateUnitOfWork()); }
  public StringParameterItem(UserDataHolder holder, StringParameterObject targetStringParameterObject) : base(holder) { this.stringParameterObject = targetStringParameterObject; }

  /// <summary>
  /// This is the version WriteXml writes and the one ReadXml passes to
  /// ObjectXmlSerializer.ReadVersion. It is a public static field that is not readonly, so any code
  /// can reassign it.
  /// </summary>
  public static Version FormatVersion = new Version(1, 0);
  public StringParameterObject StringParameterObject => this.stringParameterObject;
  public override ParameterBaseObject ParameterBaseObject => this.StringParameterObject;

  public override void ReadXml(XmlReader reader)
  {
    reader.MoveToContent();
    // An empty element such as <Parameter/> has no children and no end tag, so it is skipped whole
    // and the object keeps its current values.
    if (reader.IsEmptyElement == false)
    {
      // Verify the file version
      ObjectXmlSerializer.ReadVersion(reader, StringParameterItem.FormatVersion);
      reader.ReadStartElement();

      // Read the rest of the XML file.
      while (reader.IsStartElement())
      {
        switch (reader.Name)
        {
          case "Name":
            this.StringParameterObject.Name = reader.ReadElementContentAsString();
            break;
          case "Description":
            this.StringParameterObject.Description = reader.ReadElementContentAsString();
            break;
          case "DefaultValue":
            this.StringParameterObject.DefaultValue = reader.ReadElementContentAsString();
            break;
          default:
            // Any child element other than the three known names stops the read by throwing the
            // exception XmlHelper creates.
            throw XmlHelper.CreateSyntaxError(reader);
        }
      }
      // Consumes the closing tag, which leaves the reader positioned after this element for the
      // caller.
      reader.ReadEndElement();
    }
    else
    {
      reader.Skip();
    }
  }

  public override void WriteXml(XmlWriter writer)
  {
    // The attribute must be written before any child element. This method writes no enclosing
    // element of its own.
    writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), FormatVersion.ToString());
    writer.WriteElementString("Name", this.StringParameterObject.Name);
    writer.WriteElementString("Description", this.StringParameterObject.Description);
    writer.WriteElementString("DefaultValue", this.StringParameterObject.DefaultValue);
  }
}
