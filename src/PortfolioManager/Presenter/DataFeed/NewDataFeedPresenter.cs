/*
 * Collects the data for a new data feed: the user picks a plugin and a market, and picking a
 * plugin builds a fresh settings object from that plugin's type through a lazy property-changed
 * subscription. Save validates the plugin, then the market, then the settings, and only then asks
 * the data feed manager to add the feed. Cancel just refreshes the view. Flags for max threads,
 * update interval and whether a plugin is selected all derive from the selected plugin, and they
 * are tied to it in the property dependency tree so their change notices follow its changes.
 * Plugin settings reach the view by expression mode, and custom settings are seeded from the
 * plugin's defaults.
 */
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DataFeed.Core;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.Presenter.DataFeed.Common;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DataFeed.Setting;

namespace PortfolioManager.Presenter.DataFeed
{
    /// <summary>
    /// Nothing is opened for editing here. DataFeedSettings stays null until the plugin-selection
    /// subscription fills it.
    /// </summary>
    public class NewDataFeedPresenter : PortfolioViewModelBase<IObjectSettingsConsumer>, IDataFeedPresenter, INotifyPropertyChanged
    {
        private readonly DataFeedManager                 _dataFeedManager;
        private          DataFeedPluginInfo              _selectedDataFeedPluginInfo;
        private readonly ReadOnlyCustomBindingList<MarketObject> _marketObjects;
        /// <summary>
        /// Null until a plugin is selected. After that, it holds whatever the selected plugin
        /// type's settings factory returned.
        /// </summary>
        private          IDataFeedSettings               _dataFeedSettings;
        private          MarketObject                    _selectedMarketObject;
        private readonly ICommand                        _saveCommand;
        private readonly ICommand                        _cancelCommand;
        private readonly ICommand                        _editPluginSettingsCommand;

        public NewDataFeedPresenter(IObjectSettingsConsumer view, UserSession portfolioManagerState, DataFeedManager dataFeedController)
            : base(view, portfolioManagerState, dataFeedController.GetDataSession(), false)
        {
            _dataFeedManager = dataFeedController;

            _marketObjects = Session.GetMarketCatalog().GetAllMarkets().DatabaseModelObjectCollection;

            // The subscription has to exist before the view sets SelectedDataFeedPluginInfo.
            // Otherwise, choosing a plugin would not create settings.
            InitializePropertyChangedLinks();

            DataFeedPresenterLinker.LinkDataFeedProperties(GetPropertyChangedLinks(), this);

            _saveCommand = new RelayCommand(() =>
            {
                // Because && short-circuits, the market is validated only when the plugin passes,
                // so at most one failing dialog appears before the settings check.
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedDataFeedPluginInfo) && EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedMarketObject))
                {
                    DataFeedSettingsValidator validator = new DataFeedSettingsValidator(DataFeedSettings);

                    if (!validator.Errors.HasErrors)
                    {
                        // Unlike the edit presenter, no saved flag or edit transaction exists
                        // here. A successful add is followed only by a view refresh.
                        _dataFeedManager.AddDataFeed(SelectedDataFeedPluginInfo, DataFeedSettings);

                        View.Refresh();
                    }
                    else
                    {
                        EntityValidator.ShowValidationErrors(View.GetMessageDialogService(), validator.Errors);
                    }
                }
            });
            _cancelCommand = new RelayCommand(() => { View.Refresh(); });
            _editPluginSettingsCommand = new RelayCommand(EditPluginSettings);
        }

        /// <summary>
        /// Each read calls GetDataFeedPluginInfos again, so every binding read triggers a new
        /// provider call instead of a cached list.
        /// </summary>
        public ObservableRangeCollection<DataFeedPluginInfo> DataFeedPluginInfos
        {
            get
            {
                return GetDataFeedPluginInfos();
            }
        }

        public DataFeedPluginInfo SelectedDataFeedPluginInfo
        {
            get
            {
                return _selectedDataFeedPluginInfo;
            }
            set
            {
                // Reads the current selection before assigning, so the DataFeedPluginHolder passed
                // to SetProperty wraps the previous plugin.
                SetProperty<DataFeedPluginInfo, DataFeedPluginHolder<DataFeedPluginInfo>>(ref _selectedDataFeedPluginInfo, value,
                    GetSelectedDataFeedPluginInfoPropertyName,
                    new DataFeedPluginHolder<DataFeedPluginInfo>(SelectedDataFeedPluginInfo));
            }
        }

        public bool IsMaxThreadsEnabled
        {
            get
            {
                // With no plugin selected, the null-conditional yields null, the comparison with
                // UpdateMode.Standard is false, and max threads stays disabled.
                return SelectedDataFeedPluginInfo?.DataFeedPluginType == UpdateMode.Standard;
            }
        }

        public bool IsUpdateIntervalEnabled
        {
            get
            {
                return SelectedDataFeedPluginInfo?.DataFeedDataType == PortfolioManager.DataFeed.Core.Plugin.DataFeedDataType.Intraday;
            }
        }

        public bool IsDataFeedPluginInfoSelected
        {
            get
            {
                return SelectedDataFeedPluginInfo != null;
            }
        }

        public ReadOnlyCustomBindingList<MarketObject> MarketObjects
        {
            get
            {
                return _marketObjects;
            }
        }

        public IDataFeedSettings DataFeedSettings
        {
            get
            {
                return _dataFeedSettings;
            }
            set
            {
                // The previous settings object is wrapped in SettingsWrapper and handed to
                // SetProperty with the property-name callback, so swapping settings after a new
                // plugin choice goes through the same change path as other properties.
                SetProperty<IDataFeedSettings, SettingsWrapper<IDataFeedSettings>>(ref _dataFeedSettings, value,
                    GetDataFeedSettingsPropertyName,
                    new SettingsWrapper<IDataFeedSettings>(DataFeedSettings));
            }
        }

        public MarketObject SelectedMarketObject
        {
            get
            {
                return _selectedMarketObject;
            }
            set
            {
                SetProperty<MarketObject, MarketObjectWrapper<MarketObject>>(ref _selectedMarketObject, value,
                    GetSelectedMarketObjectPropertyName,
                    new MarketObjectWrapper<MarketObject>(SelectedMarketObject));
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        public ICommand EditPluginSettingsCommand
        {
            get
            {
                return _editPluginSettingsCommand;
            }
        }

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
        {
            base.InitializePropertyDependencyTree(propertyDependencyTree);

            // These entries make a change of SelectedDataFeedPluginInfo also count as a change of
            // each derived flag. Without them the view would keep enabled states based on the old
            // plugin.
            this.PropertyChangeDependsOn(propertyDependencyTree, () => IsMaxThreadsEnabled, () => SelectedDataFeedPluginInfo);
            this.PropertyChangeDependsOn(propertyDependencyTree, () => IsDataFeedPluginInfoSelected, () => SelectedDataFeedPluginInfo);
            this.PropertyChangeDependsOn(propertyDependencyTree, () => IsUpdateIntervalEnabled, () => SelectedDataFeedPluginInfo);
        }

        private void InitializePropertyChangedLinks()
        {
            PropertyChangedLinker.PropertyChangedLinks propertyChangedLinks = GetPropertyChangedLinks();

            // HasSelectedDataFeedPluginInfo is the guard for this subscription. Since the action
            // reads SelectedDataFeedPluginInfo.Type to call the settings factory, it relies on a
            // plugin being selected.
            propertyChangedLinks.SubscribeLazy<NewDataFeedPresenter, DataFeedPluginInfo>(this,
                 presenter => presenter.SelectedDataFeedPluginInfo,
                 HasSelectedDataFeedPluginInfo,
                 () => DataFeedSettings = DataFeedReflectionHelper.InvokeSettingsFactory(SelectedDataFeedPluginInfo.Type));
        }

        private void EditPluginSettings()
        {
            // A plugin has to be selected and valid before any settings are sent to the view. If
            // validation fails, this method does nothing more.
            if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedDataFeedPluginInfo))
            {
                if (DataFeedSettings.PluginSettingsType == ExpressionMode.Simple)
                {
                    View.OnObjectSettingsChanged(DataFeedSettings.SimplePluginSettings);
                }
                else if (DataFeedSettings.PluginSettingsType == ExpressionMode.Custom)
                {
                    // Custom settings fall back to the plugin's defaults only when none are set
                    // yet (null or empty), so earlier custom edits in this dialog are kept. The edit
                    // presenter does not do this reset.
                    DataFeedSettings.CustomPluginSettings.Settings = string.IsNullOrEmpty(DataFeedSettings.CustomPluginSettings.Settings) ? DataFeedSettings.CustomPluginSettings.DefaultSettings : DataFeedSettings.CustomPluginSettings.Settings;

                    View.OnPluginSettingsChanged(DataFeedSettings.CustomPluginSettings);
                }
                else
                {
                    // Any PluginSettingsType other than Simple or Custom ends the command with
                    // InvalidEnumException.
                    throw new InvalidEnumException(DataFeedSettings.PluginSettingsType, LanguageSupporter.Resources.Resources.DataFeed_Plugin_UNSUPPORTED_PluginSettingsType);
                }
            }
        }

        /// <summary>
        /// Gets the plugin list from the resource provider, passing this presenter as the only
        /// argument. If the provider returns any other type, the cast throws InvalidCastException.
        /// </summary>
        private ObservableRangeCollection<DataFeedPluginInfo> GetDataFeedPluginInfos()
        {
            return (ObservableRangeCollection<DataFeedPluginInfo>) ResourceProvider.GetProvider().Invoke(ResourceProvider.GetContext(), "e'QRleU?&6", new object[] { this });
        }

        private string GetSelectedDataFeedPluginInfoPropertyName()
        {
            return Get(() => SelectedDataFeedPluginInfo);
        }

        private string GetDataFeedSettingsPropertyName()
        {
            return Get(() => DataFeedSettings);
        }

        private string GetSelectedMarketObjectPropertyName()
        {
            return Get(() => SelectedMarketObject);
        }

        /// <summary>
        /// The guard for the lazy subscription, so the settings factory is never called while the
        /// selection is null.
        /// </summary>
        private bool HasSelectedDataFeedPluginInfo()
        {
            return SelectedDataFeedPluginInfo != null;
        }
    }
}
