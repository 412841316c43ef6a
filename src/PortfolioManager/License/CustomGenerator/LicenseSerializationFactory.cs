using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PortfolioManager.License.CustomGenerator
{
    /// <summary>
    /// Reads and writes the licence details (LicenseData: who holds it, its type and edition) as
    /// XML, and gives new details their first state: nobody, an evaluation of the professional
    /// edition (as the evaluation settings start). It makes and signs nothing: details are not a
    /// licence key, and only the hidden licence code applies them.
    /// </summary>
    public sealed class LicenseSerializationFactory
    {
        private const string NameElement = "UserOrCompany";
        private const string TypeElement = "LicenseType";
        private const string EditionElement = "LicenseEditionType";

        public static LicenseSerializationFactory Instance { get; } = new LicenseSerializationFactory();

        private LicenseSerializationFactory()
        {
        }

        public void Initialise(LicenseData licenseData)
        {
            licenseData.SetLicenseName(string.Empty);
            licenseData.SetLicenseType(LicenseType.Evaluation);
            licenseData.SetEditionType(LicenseEditionType.Professional);
        }

        public void Serialize(string path, LicenseData licenseData)
        {
            File.WriteAllText(path, Serialize(licenseData), Encoding.UTF8);
        }

        public string Serialize(LicenseData licenseData)
        {
            var serializer = new XmlSerializer(typeof(LicenseData));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, licenseData);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The details carry no schema of their own.
        /// </summary>
        public XmlSchema GetSchema(LicenseData licenseData)
        {
            return null;
        }

        /// <summary>
        /// Reads the details from the element the reader stands on, and moves past it.
        /// </summary>
        public void ReadXml(LicenseData licenseData, XmlReader reader)
        {
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty)
            {
                return;
            }
            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                string name = reader.LocalName;
                string value = reader.ReadElementContentAsString();
                switch (name)
                {
                    case NameElement:
                        licenseData.SetLicenseName(value);
                        break;
                    case TypeElement:
                        licenseData.SetLicenseType((LicenseType)System.Enum.Parse(typeof(LicenseType), value));
                        break;
                    case EditionElement:
                        licenseData.SetEditionType((LicenseEditionType)System.Enum.Parse(typeof(LicenseEditionType), value));
                        break;
                }
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(LicenseData licenseData, XmlWriter writer)
        {
            writer.WriteElementString(NameElement, licenseData.GetLicenseName() ?? string.Empty);
            writer.WriteElementString(TypeElement, licenseData.GetLicenseType().ToString());
            writer.WriteElementString(EditionElement, licenseData.GetEditionType().ToString());
        }
    }
}
