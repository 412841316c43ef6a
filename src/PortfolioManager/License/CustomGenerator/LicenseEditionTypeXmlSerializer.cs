/*
 * Wraps a LicenseEditionType so it can take part in XML serialization through IXmlSerializable.
 * Implicit conversions in both directions let callers pass either the wrapper or the plain value.
 * Schema lookup, reading, writing and both forms of initialisation are handed to a delegate
 * factory from ResourceProvider. Each of these calls passes a resource stream, a string key and an
 * argument array that starts with this instance.
 */
namespace PortfolioManager.License.CustomGenerator
{
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public class LicenseEditionTypeXmlSerializer : IXmlSerializable
    {
        private LicenseEditionType _licenseEditionType;

        public LicenseEditionTypeXmlSerializer(LicenseEditionType licenseEditionType)
        {
            // The field is not assigned here; Init passes this instance and the value to the
            // delegate factory.
            Init(licenseEditionType);
        }

        public LicenseEditionTypeXmlSerializer()
        {
            Init();
        }

        public LicenseEditionType LicenseEditionType
        {
            get => _licenseEditionType;

            set => _licenseEditionType = value;
        }

        public static implicit operator LicenseEditionTypeXmlSerializer(LicenseEditionType licenseEditionType)
        {
            var a = licenseEditionType;

            return new LicenseEditionTypeXmlSerializer(a);
        }

        /// <summary>
        /// Unwraps through the property, so converting a null wrapper throws a
        /// NullReferenceException.
        /// </summary>
        public static implicit operator LicenseEditionType(LicenseEditionTypeXmlSerializer licenseEditionTypeXmlSerializer)
        {
            var a = licenseEditionTypeXmlSerializer;

            return a.LicenseEditionType;
        }

        public XmlSchema GetSchema()
        {
            // The invoked function's result is cast to XmlSchema, so a result of any other type
            // throws an InvalidCastException.
            return (XmlSchema) ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "e'QRle[O..", new object[] { this });
        }

        public void ReadXml(XmlReader reader)
        {
            // The reader is passed on with this instance, so any state read from XML is written
            // back through that call.
            ResourceProvider.GetDelegateFactory().InvokeAction(ResourceProvider.GetResourceStream(), "e'QRle[O.T", new object[] { this, reader });
        }

        public void WriteXml(XmlWriter writer)
        {
            ResourceProvider.GetDelegateFactory().InvokeAction(ResourceProvider.GetResourceStream(), "e'QRleZdY#", new object[] { this, writer });
        }

        private void Init(LicenseEditionType a)
        {
            ResourceProvider.GetDelegateFactory().InvokeAction(ResourceProvider.GetResourceStream(), "e'QRle[O/b", new object[] { this, a });
        }

        private void Init()
        {
            ResourceProvider.GetDelegateFactory().InvokeAction(ResourceProvider.GetResourceStream(), "e'QRle[O/#", new object[] { this });
        }
    }
}
