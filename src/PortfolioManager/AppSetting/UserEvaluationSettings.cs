/*
 * Keeps the license edition used for evaluation as a bindable, XML-serializable settings object.
 * The constructor starts it at the Professional edition, and the single property passes writes to
 * the inherited SetProperty. Copy returns a new instance built by the shared AutoMapper
 * configuration.
 */
namespace PortfolioManager.AppSetting
{
    #region Usings

    using System;
    using AutoMapper;
    using PortfolioManager.License.CustomGenerator;
    using PortfolioManager.Util.Binding;

    #endregion

    [Serializable]
    public class UserEvaluationSettings : SimpleBindableObject, IReadOnlyUserEvaluationSettings
    {
        #region Fields

        private LicenseEditionTypeXmlSerializer _licenseEditionTypeXmlSerializer;

        #endregion

        #region Constructor

        public UserEvaluationSettings()
        {
            // The enum value is converted to the wrapper type by an explicit cast. A new instance,
            // or one deserialized without this element, therefore starts at Professional.
            this._licenseEditionTypeXmlSerializer = (LicenseEditionTypeXmlSerializer) LicenseEditionType.Professional;
        }

        #endregion

        #region Public methods

        public UserEvaluationSettings Copy()
        {
            IMapper mapper = AutoMapperSetup.GetMapper();
            return mapper.Map<UserEvaluationSettings, UserEvaluationSettings>(this);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// This property has no XmlElement attribute, so the serializer uses the property name as
        /// the element name.
        /// </summary>
        public LicenseEditionTypeXmlSerializer LicenseEditionTypeXmlSerializer
        {
            get => (this._licenseEditionTypeXmlSerializer);
            set => this.SetProperty(ref this._licenseEditionTypeXmlSerializer, value,
                                    () => this.LicenseEditionTypeXmlSerializer);
        }

        #endregion
    }
}
