/*
 * Converts a custom grid object to and from XML. Reading fills either a new grid object built on a
 * fresh unit of work or one passed in. Writing puts out a version attribute, then name,
 * description and target type, then a CustomGridColumns element with one CustomGridColumnObject
 * child per column. Each column is handled by a column serializer that shares this serializer's
 * context. ReadXml accepts the known child elements in any order, but an unknown one aborts with a
 * syntax error.
 */
using System.Xml;
using PortfolioManager.DatabaseModel;

public sealed class CustomGridObjectXmlSerializer : ObjectXmlSerializer
{
	private readonly CustomGridObject customGridObject;

	public CustomGridObjectXmlSerializer(UserDataHolder userData) : base(userData)
	{
		customGridObject = new CustomGridObject(userData.GetSession().CreateUnitOfWork());
	}

	public CustomGridObjectXmlSerializer(UserDataHolder userData, CustomGridObject gridObject) : base(userData)
	{
		customGridObject = gridObject;
	}

	/// <summary>
	/// Written as the version attribute and passed to ReadVersion on read.
	/// </summary>
	public static System.Version FormatVersion = new System.Version(1, 0);

	public CustomGridObject CustomGridObject => customGridObject;

	public override void ReadXml(XmlReader reader)
	{
		reader.MoveToContent();

		// An empty element such as a self-closing tag is skipped, so the grid object keeps its
		// current values.
		if (!reader.IsEmptyElement)
		{
			// Runs before ReadStartElement because attributes are only reachable while the reader
			// sits on the start tag.
			ReadVersion(reader, FormatVersion);
			reader.ReadStartElement();

			// Each case must consume its whole element; otherwise the loop would find the same
			// start element again.
			while (reader.IsStartElement())
			{
				switch (reader.Name)
				{
					case "Name":
						CustomGridObject.Name = reader.ReadElementContentAsString();
						break;
					case "Description":
						CustomGridObject.Description = reader.ReadElementContentAsString();
						break;
					case "CustomGridTargetType":
						// If the enum content is not read, the target type keeps its previous
						// value and no error is raised.
						if (XmlHelper.TryReadEnumContent(reader, out CustomGridTargetType targetType))
						{
							CustomGridObject.CustomGridTargetType = targetType;
						}

						break;
					case "CustomGridColumns":
						ReadColumns(reader);
						break;
					default:
						throw XmlHelper.CreateSyntaxError(reader);
				}
			}

			reader.ReadEndElement();
			return;
		}

		reader.Skip();
	}

	private void ReadColumns(XmlReader reader)
	{
		if (!reader.IsEmptyElement)
		{
			reader.ReadStartElement();

			// Only CustomGridColumnObject children are read. The loop stops at the first other
			// element, and ReadEndElement then requires the closing tag.
			while (reader.IsStartElement("CustomGridColumnObject"))
			{
				CustomGridColumnXmlSerializer columnSerializer = new CustomGridColumnXmlSerializer(GetContext());
				columnSerializer.ReadXml(reader);

				CustomGridObject.CustomGridColumnObjects.Add(columnSerializer.CustomGridColumnObject);
			}

			reader.ReadEndElement();
			return;
		}

		reader.Skip();
	}

	public override void WriteXml(XmlWriter writer)
	{
		// Must come first, since XmlWriter accepts attributes only while the caller's start tag is
		// still open; the attribute name comes from the resource string table.
		writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), FormatVersion.ToString());
		writer.WriteElementString("Name", CustomGridObject.Name);
		writer.WriteElementString("Description", CustomGridObject.Description);
		writer.WriteElementString("CustomGridTargetType", CustomGridObject.CustomGridTargetType.ToString());
		WriteColumns(writer);
	}

	private void WriteColumns(XmlWriter writer)
	{
		// Written even with no columns; XmlWriter then puts out an empty element, which
		// ReadColumns skips.
		writer.WriteStartElement("CustomGridColumns");
		foreach (CustomGridColumnObject column in CustomGridObject.CustomGridColumnObjects)
		{
			CustomGridColumnXmlSerializer columnSerializer =
				new CustomGridColumnXmlSerializer(GetContext(), column);

			writer.WriteStartElement("CustomGridColumnObject");
			columnSerializer.WriteXml(writer);
			writer.WriteEndElement();
		}

		writer.WriteEndElement();
	}
}
