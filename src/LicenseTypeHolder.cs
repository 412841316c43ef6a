using PortfolioManager.License.CustomGenerator;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

public sealed class LicenseTypeHolder : IXmlSerializable
{
    private LicenseType _licenseType;

    public LicenseTypeHolder(LicenseType licenseType) => Initialize(licenseType);

    public LicenseTypeHolder() => Initialize();

    /// <summary>
    /// Gets the license type.
    /// </summary>
    public LicenseType GetLicenseType() => _licenseType;

    /// <summary>
    /// Sets the license type.
    /// </summary>
    public void SetLicenseType(LicenseType licenseType) => _licenseType = licenseType;

    /// <summary>
    /// Implicit conversion of LicenseType to LicenseTypeHolder.
    /// </summary>
    public static implicit operator LicenseTypeHolder(LicenseType licenseType) => new LicenseTypeHolder(licenseType);

    /// <summary>
    /// Implicit conversion of LicenseTypeHolder to LicenseType.
    /// </summary>
    public static implicit operator LicenseType(LicenseTypeHolder holder) => holder.GetLicenseType();

    public XmlSchema GetSchema() => (XmlSchema)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "", new object[] { this });

    /// <summary>
    /// Converts an XML represetnation to an instance of an object.
    /// </summary>
    public void ReadXml(XmlReader reader) => ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetResourceStream(), "e'QRle[!eu", new object[] { this, reader });

    /// <summary>
    /// Converts an object into an XML represetnation.
    /// </summary>
    public void WriteXml(XmlWriter writer) => ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetResourceStream(), "e'QRle[*ks", new object[] { this, writer });

    private void Initialize(LicenseType licenseType) => ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetResourceStream(), "e'QRleZm_G", new object[] { this, licenseType });

    private void Initialize() => ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetResourceStream(), "e'QRleZm^]", new object[] { this });
}
