/*
 * Holds the user's data feed engine mode and download limits as a settings object that can be
 * bound to a UI, serialized to XML and duplicated. The constructor seeds default values. Each
 * property setter passes its backing field to the inherited SetProperty. Copy asks the shared
 * AutoMapper configuration for a new instance filled from this one.
 */
namespace PortfolioManager.AppSetting
{
    #region Usings

    using System;
    using System.Xml.Serialization;
    using AutoMapper;
    using PortfolioManager.DataFeed.Core.Engine.Module;
    using PortfolioManager.Util.Binding;

    #endregion

    [Serializable]
    public class UserDataFeedSettings : SimpleBindableObject, IReadOnlyUserDataFeedSettings
    {
        #region Fields

        private DataFeedEngineModeType _dataFeedEngineModeType;
        private int _maximumNumberOfDaysOfTickDataToDownload;
        private int _maximumNumberOfDaysOfRealtimeDataToDownload;
        private int _maximumNumberOfYearsOfEndOfDayDataToDownload;

        #endregion

        #region Constructor

        /// <summary>
        /// XmlSerializer calls this parameterless constructor before it reads elements, so any
        /// element missing from the stored XML keeps these defaults: Smart mode, 7 days of tick
        /// data, 30 days of realtime data and 25 years of end-of-day data.
        /// </summary>
        public UserDataFeedSettings()
        {
            this._dataFeedEngineModeType = DataFeedEngineModeType.Smart;
            this._maximumNumberOfDaysOfTickDataToDownload = 7;
            this._maximumNumberOfDaysOfRealtimeDataToDownload = 30;
            this._maximumNumberOfYearsOfEndOfDayDataToDownload = 25;
        }

        #endregion

        #region Public methods

        public UserDataFeedSettings Copy()
        {
            // Relies on AutoMapperSetup defining a map from UserDataFeedSettings to itself. The
            // result is a separate instance, so changing its values leaves this object unchanged.
            IMapper mapper = AutoMapperSetup.GetMapper();
            return mapper.Map<UserDataFeedSettings, UserDataFeedSettings>(this);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Element names are fixed to the current property names, so renaming a property keeps
        /// saved XML readable. Changing a string here would make previously saved values fall back
        /// to the constructor default.
        /// </summary>
        [XmlElement(ElementName = "DataFeedEngineModeType")]
        public DataFeedEngineModeType DataFeedEngineModeType
        {   
            get => this._dataFeedEngineModeType;
            // Writes pass the field by ref to the inherited SetProperty, along with a lambda
            // naming this property; the other three setters follow the same pattern.
            set => this.SetProperty(ref this._dataFeedEngineModeType, value,
                                    () => this.DataFeedEngineModeType);
        }

        [XmlElement(ElementName = "MaximumNumberOfDaysOfTickDataToDownload")]
        public int MaximumNumberOfDaysOfTickDataToDownload
        {
            get => this._maximumNumberOfDaysOfTickDataToDownload;
            set => this.SetProperty(ref this._maximumNumberOfDaysOfTickDataToDownload, value,
                                    () => this.MaximumNumberOfDaysOfTickDataToDownload);
        }

        [XmlElement(ElementName = "MaximumNumberOfDaysOfRealtimeDataToDownload")]
        public int MaximumNumberOfDaysOfRealtimeDataToDownload
        {
            get => this._maximumNumberOfDaysOfRealtimeDataToDownload;
            set => this.SetProperty(ref this._maximumNumberOfDaysOfRealtimeDataToDownload, value,
                                    () => this.MaximumNumberOfDaysOfRealtimeDataToDownload);
        }

        /// <summary>
        /// This limit is counted in years, unlike the two day-based limits above, so the default of
        /// 25 covers far more history than the 7 or 30 days.
        /// </summary>
        [XmlElement(ElementName = "MaximumNumberOfYearsOfEndOfDayDataToDownload")]
        public int MaximumNumberOfYearsOfEndOfDayDataToDownload
        {
            get => this._maximumNumberOfYearsOfEndOfDayDataToDownload;
            set => this.SetProperty(ref this._maximumNumberOfYearsOfEndOfDayDataToDownload, value,
                                    () => this.MaximumNumberOfYearsOfEndOfDayDataToDownload);
        }

        #endregion
    }
}
