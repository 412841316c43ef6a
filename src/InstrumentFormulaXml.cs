/*
 * Reads and writes an instrument formula object as XML: name, description, instrument type, and a
 * list of output field formulas. Each output field is handled by its own OutputFieldXmlSerializer,
 * which shares this serializer's context. Reading fills the held object in place and rejects
 * unknown child elements. Writing puts a schema version attribute ahead of the children. The held
 * object is either passed in or created new in a fresh unit of work from the user data holder's
 * session.
 */
using System.Xml;
using PortfolioManager.DatabaseModel;

public sealed class InstrumentFormulaXml : ObjectXmlSerializer {

	private readonly InstrumentFormulaObject _instrumentFormulaObject;
	public static System.Version SchemaVersion = new System.Version(1, 0);
	public InstrumentFormulaObject InstrumentFormulaObject => _instrumentFormulaObject;

	public InstrumentFormulaXml(UserDataHolder userDataHolder) : base(userDataHolder) {
		_instrumentFormulaObject = new InstrumentFormulaObject(userDataHolder.GetSession().CreateUnitOfWork());
	}

	public InstrumentFormulaXml(UserDataHolder userDataHolder, InstrumentFormulaObject instrumentFormulaObject) : base(userDataHolder) {
		_instrumentFormulaObject = instrumentFormulaObject;
	}

	public override void ReadXml(XmlReader reader) {
		reader.MoveToContent();

		// An empty root element has no children, so it is skipped and the held object is left
		// unchanged.
		if (!reader.IsEmptyElement) {
			#region Checks/Validation

			// The version check runs while the reader is still on the root element, before
			// ReadStartElement moves past it.
			ReadVersion(reader, SchemaVersion);

			#endregion

			reader.ReadStartElement();

			// Children may come in any order; each case reads its whole element, which leaves the
			// reader on the next sibling or the end tag.
			while (reader.IsStartElement()) {
				switch (reader.Name) {
					case nameof(InstrumentFormulaObject.Name):
						InstrumentFormulaObject.Name = reader.ReadElementContentAsString();
						break;
					case nameof(InstrumentFormulaObject.Description):
						InstrumentFormulaObject.Description = reader.ReadElementContentAsString();
						break;
					case nameof(InstrumentFormulaObject.InstrumentType):
						// If the content does not parse as an instrument type, the object keeps
						// its previous type.
						if (XmlHelper.TryReadEnumContent(reader, out InstrumentType instrumentType)) {
							InstrumentFormulaObject.InstrumentType = instrumentType;
						}
						break;
					case nameof(InstrumentFormulaObject.OutputFieldFormulaObjects):
						ReadOutputFieldFormulaObject(reader);
						break;
					default:
						// An unknown element name aborts the read, and fields already read stay
						// set on the object.
						throw XmlHelper.CreateSyntaxError(reader);
				}
			}

			reader.ReadEndElement();
		}
		else {
			reader.Skip();
		}
	}

	private void ReadOutputFieldFormulaObject(XmlReader reader) {
		if (!reader.IsEmptyElement) {
			reader.ReadStartElement();

			// The loop stops at the first child with another name, and ReadEndElement then expects
			// the list's end tag.
			while (reader.IsStartElement(nameof(OutputFieldFormulaObject))) {
				var outputFieldXmlSerializer = new OutputFieldXmlSerializer(GetContext());
				outputFieldXmlSerializer.ReadXml(reader);
				// Entries are appended, so reading into an object that already has output fields
				// adds to the existing ones.
				InstrumentFormulaObject.OutputFieldFormulaObjects.Add(outputFieldXmlSerializer.OutputFieldFormulaObject);
			}

			reader.ReadEndElement();
		}
		else {
			reader.Skip();
		}
	}

	public override void WriteXml(XmlWriter writer) {
		// The attribute must come first because attributes can only be written while the start
		// element is still open.
		writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());

		writer.WriteElementString(nameof(InstrumentFormulaObject.Name), InstrumentFormulaObject.Name);
		writer.WriteElementString(nameof(InstrumentFormulaObject.Description), InstrumentFormulaObject.Description);
		writer.WriteElementString(nameof(InstrumentFormulaObject.InstrumentType), InstrumentFormulaObject.InstrumentType.ToString());
		WriteOutputFieldFormulaObject(writer);
	}

	private void WriteOutputFieldFormulaObject(XmlWriter writer) {
		// The list element is written even with no entries, and the reader skips it as an empty
		// element.
		writer.WriteStartElement(nameof(InstrumentFormulaObject.OutputFieldFormulaObjects));

		foreach (var outputFieldFormulaObject in InstrumentFormulaObject.OutputFieldFormulaObjects) {
			var outputFieldXmlSerializer = new OutputFieldXmlSerializer(GetContext(), outputFieldFormulaObject);
			// The item element is opened here, so the nested WriteXml writes its content inside
			// it.
			writer.WriteStartElement(nameof(OutputFieldFormulaObject));
			outputFieldXmlSerializer.WriteXml(writer);
			writer.WriteEndElement();
		}

		writer.WriteEndElement();
	}
}
