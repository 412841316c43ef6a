/*
 * Presents an existing active data feed for editing, with a market picker and commands for save,
 * cancel, closing and plugin settings. The constructor opens an edit on the feed's settings with
 * BeginEdit before anything else touches them. The closing command ends that edit in one of two
 * ways: it rolls back with CancelEdit, or it commits with EndEdit once a save has succeeded.
 * Saving checks the selected market, then the settings, and only then passes the feed to the data
 * feed manager.
 */
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Controller;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DataFeed.Core;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.Presenter.DataFeed.Common;
using PortfolioManager.Validation.Validator.DataFeed.Setting;

namespace PortfolioManager.Presenter.DataFeed
{
    /// <summary>
    /// Edits one existing ActiveDataFeed whose settings remain in edit mode while the presenter
    /// lives, so the view has to run ClosingCommand to finish or undo that edit.
    /// </summary>
    public class EditDataFeedPresenter : PortfolioViewModelBase<IPluginSettingsConsumer>, IDataFeedPresenter, INotifyPropertyChanged
    {
        private readonly DataFeedManager            _dataFeedManager;
        /// <summary>
        /// Set to true only after both validations pass and UpdateDataFeed returns, and never set
        /// back to false. After one successful save, OnClosing commits with EndEdit even if later
        /// changes were not saved.
        /// </summary>
        private          bool                       _isSaved;
        private readonly ActiveDataFeed             _activeDataFeed;
        private readonly ReadOnlyCustomBindingList<MarketObject> _marketObjects;
        private          MarketObject               _selectedMarketObject;
        private readonly ICommand                   _closingCommand;
        private readonly ICommand                   _saveCommand;
        private readonly ICommand                   _cancelCommand;
        private readonly ICommand                   _editPluginSettingsCommand;

        public EditDataFeedPresenter(IPluginSettingsConsumer view, UserSession portfolioManagerState, DataFeedManager dataFeedController, ActiveDataFeed activeDataFeed)
            : base(view, portfolioManagerState, dataFeedController.GetDataSession(), false)
        {
            _dataFeedManager = dataFeedController;
            _isSaved = false;
            _activeDataFeed = activeDataFeed;

            // Opening the edit here, before bindings can write to the settings, lets CancelEdit in
            // OnClosing undo every change made through this dialog.
            ActiveDataFeed.DataFeedSettings.BeginEdit();

            _marketObjects = Session.GetMarketCatalog().GetAllMarkets().DatabaseModelObjectCollection;

            // The stored market key has to resolve to a market in the session. If it does not,
            // construction fails with a BusinessException and no presenter is returned.
            if (Session.TryGetObject<MarketObject>(ActiveDataFeed.DataFeedSettings.CommonSettings.MarketInfo.MarketKey, out MarketObject selectedMarketObject))
            {
                SelectedMarketObject = selectedMarketObject;
            }
            else
            {
                throw new BusinessException(LanguageSupporter.Resources.Resources.EditDataFeedPresenter_EditDataFeedView_CouldNotFindMarketObject);
            }

            // Registers the data feed property-change links that are also used by the new-feed
            // presenter.
            DataFeedPresenterLinker.LinkDataFeedProperties(GetPropertyChangedLinks(), this);

            _closingCommand = new RelayCommand(OnClosing);
            _saveCommand = new RelayCommand(() =>
            {
                // The market is validated first. Settings are checked only if it passes, and
                // UpdateDataFeed runs only when the settings have no errors; otherwise the errors
                // are shown and _isSaved keeps its value.
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedMarketObject))
                {
                    DataFeedSettingsValidator validator = new DataFeedSettingsValidator(ActiveDataFeed.DataFeedSettings);

                    if (!validator.Errors.HasErrors)
                    {
                        _dataFeedManager.UpdateDataFeed(ActiveDataFeed);
                        _isSaved = true;
                        View.Refresh();
                    }
                    else
                    {
                        EntityValidator.ShowValidationErrors(View.GetMessageDialogService(), validator.Errors);
                    }
                }
            });
            // Cancel only refreshes the view. The rollback itself happens in OnClosing, and only
            // if no save succeeded earlier.
            _cancelCommand = new RelayCommand(() =>
            {
                View.Refresh();
            });
            _editPluginSettingsCommand = new RelayCommand(EditPluginSettings);
        }

        public ActiveDataFeed ActiveDataFeed
        {
            get
            {
                return _activeDataFeed;
            }
        }

        public IDataFeedSettings DataFeedSettings
        {
            get
            {
                return ActiveDataFeed.DataFeedSettings;
            }
        }

        /// <summary>
        /// Enabled only for plugins whose type is UpdateMode.Standard. The plugin info is read here
        /// without a null check.
        /// </summary>
        public bool IsMaxThreadsEnabled
        {
            get
            {
                return ActiveDataFeed.DataFeedPluginInfo.DataFeedPluginType == UpdateMode.Standard;
            }
        }

        public bool IsUpdateIntervalEnabled
        {
            get
            {
                return ActiveDataFeed.DataFeedPluginInfo.DataFeedDataType == PortfolioManager.DataFeed.Core.Plugin.DataFeedDataType.Intraday;
            }
        }

        public ReadOnlyCustomBindingList<MarketObject> MarketObjects
        {
            get
            {
                return _marketObjects;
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
                // The current value is read before the assignment, so the MarketObjectWrapper
                // carries the previous market into SetProperty along with the callback that
                // supplies the property name.
                SetProperty<MarketObject, MarketObjectWrapper<MarketObject>>(ref _selectedMarketObject, value,
                    GetSelectedMarketObjectPropertyName,
                    new MarketObjectWrapper<MarketObject>(SelectedMarketObject));
            }
        }

        public ICommand ClosingCommand
        {
            get
            {
                return _closingCommand;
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


        /// <summary>
        /// Routes the settings to the view by mode: Simple goes to OnObjectSettingsChanged, Custom
        /// goes to OnPluginSettingsChanged unchanged, and any other value throws
        /// InvalidEnumException.
        /// </summary>
        private void EditPluginSettings()
        {
            if (ActiveDataFeed.DataFeedSettings.PluginSettingsType == ExpressionMode.Simple)
            {
                View.OnObjectSettingsChanged(ActiveDataFeed.DataFeedSettings.SimplePluginSettings);
            }
            else if (ActiveDataFeed.DataFeedSettings.PluginSettingsType == ExpressionMode.Custom)
            {
                View.OnPluginSettingsChanged(ActiveDataFeed.DataFeedSettings.CustomPluginSettings);
            }
            else
            {
                throw new InvalidEnumException(ActiveDataFeed.DataFeedSettings.PluginSettingsType, LanguageSupporter.Resources.Resources.DataFeed_Plugin_UNSUPPORTED_PluginSettingsType);
            }
        }

        /// <summary>
        /// Closes the edit that the constructor opened. Without a successful save, every change is
        /// rolled back.
        /// </summary>
        private void OnClosing()
        {
            if (!_isSaved)
            {
                ActiveDataFeed.DataFeedSettings.CancelEdit();
            }
            else
            {
                ActiveDataFeed.DataFeedSettings.EndEdit();
            }
        }

        private string GetSelectedMarketObjectPropertyName()
        {
            return Get(() => SelectedMarketObject);
        }
    }
}
