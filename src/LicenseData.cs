/*
 * Holds a license's name, type and edition, and hands all XML work to the
 * LicenseSerializationFactory singleton, passing itself in. Through IXmlSerializable,
 * XmlSerializer calls ReadXml and WriteXml, which route to the factory, as do the file and string
 * helpers. The factory's Initialise runs on construction, before any field is set through the
 * setters.
 */
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using PortfolioManager.License.CustomGenerator;
using PortfolioManager.Utilities.Cryptography;

public sealed class LicenseData : IXmlSerializable
{
   private string                            _userOrCompany;
   private LicenseType                       _licenseType;
   private LicenseEditionType                _licenseEditionType;

   /// <summary>
   /// XmlSerializer needs a parameterless constructor for IXmlSerializable types. This one also
   /// lets the factory initialise the new instance.
   /// </summary>
   public LicenseData()
   {
      InitializeListOfLicenseSpecification();
   }

   public string GetLicenseName() { return _userOrCompany; }

   public void SetLicenseName(string userOrCompany) { _userOrCompany = userOrCompany; }

   public LicenseType                       GetLicenseType() { return _licenseType; } 
   public void SetLicenseType(LicenseType                              licenseType) { _licenseType = licenseType; }

   public LicenseEditionType GetEditionType() { return _licenseEditionType; } 
   public void SetEditionType(LicenseEditionType licenseEditionType) { _licenseEditionType = licenseEditionType; }

   public void Persist(string filename)         { LicenseSerializationFactory.Instance.Serialize(filename, this); }
   /// <summary>
   /// The static overloads do the same work as the instance methods, for the instance they are
   /// given.
   /// </summary>
   public static void Persist(string path, LicenseData licenseData) { LicenseSerializationFactory.Instance.Serialize(path, licenseData); }
   public string ToXmlString()            { return LicenseSerializationFactory.Instance.Serialize(this); }
   public static string ToXmlString(LicenseData licenseData) { return LicenseSerializationFactory.Instance.Serialize(licenseData); }
   public XmlSchema GetSchema()         { return LicenseSerializationFactory.Instance.GetSchema(this); }
   public void ReadXml(XmlReader reader)  { LicenseSerializationFactory.Instance.ReadXml(this, reader); }
   public void WriteXml(XmlWriter writer) { LicenseSerializationFactory.Instance.WriteXml(this, writer); }

   private void InitializeListOfLicenseSpecification()
   {
      LicenseSerializationFactory.Instance.Initialise(this); 
   }
}
