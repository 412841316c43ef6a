/*
 * Edits one market trading hours template, taken from a persistent object set, together with its
 * list of trading periods. The constructor builds a period collection manager and a change logger
 * on the same session and current template, then selects the template's stored time zone and links
 * property-change notifications. Button handlers open dialogs to add or edit periods and remove or
 * split the selected one. Save closes the window only when the template passes validation. The
 * public properties expose the template, its periods and the current selections for XAML binding.
 */
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Text;
using PortfolioManager.UI.Window.MarketTradingHoursTemplate;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Views {
    [ViewName("EditMarketTradingHoursTemplate")]
    public sealed partial class EditMarketTradingHoursTemplateWindow
        : ManagerWindowBase, PortfolioManager.UI.Window.MarketTradingHoursTemplate.Common.IMarketTradingHoursTemplateWindow, INotifyPropertyChanged {

        private MarketTradingHoursPeriodObject selectedMarketTradingHoursPeriodObject;
        private TimeZoneInfo selectedTimeZoneInfo;

        private readonly PropertyChangedLinks propertyChangedLinks;

        private readonly IPersistentObjectSet<MarketTradingHoursTemplateObject> loadCommand;
        private readonly PeriodCollectionManager periodCollectionManager;
        private readonly ModelChangeLogger<MarketTradingHoursTemplateObject> changeLogger;

        public EditMarketTradingHoursTemplateWindow(
            UserSession portfolioManagerStateObject
            , IPersistentObjectSet<MarketTradingHoursTemplateObject> loadCommand) : base(portfolioManagerStateObject, loadCommand.GetSession()) {

            this.loadCommand = loadCommand;

            // The manager and the change logger both use the set's session and the same current
            // template, so period edits and the template share one unit of work.
            this.periodCollectionManager = new PeriodCollectionManager(
                loadCommand.GetSession()
                , false
                , loadCommand.Current());
            this.changeLogger = MarketTradingHoursTemplateSource.CreateTemplateWithPeriods(
                Session.UserObject
                , loadCommand
                , loadCommand.Current()
                , this.periodCollectionManager.GetPeriodCollection());
            // FindSystemTimeZoneById throws if the stored ID is null or not a time zone known on
            // this machine, which stops the window from being constructed.
            this.SelectedTimeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(loadCommand.Current().TimeZoneID);

            this.propertyChangedLinks =
                new PropertyChangedLinks(this.RaisePropertyChanged);

            // The links field is assigned on the line above, so this call must stay after it.
            TradingHoursHelper.BindTimeZoneSelection(this.propertyChangedLinks, this);

            // Runs last, so every field the bound properties read is set before the XAML is
            // loaded.
            InitializeComponent();
        }

        private void cancelCommand(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// On success the session is refreshed and the window closes; on failure the errors are
        /// shown and the window stays open for correction.
        /// </summary>
        private void saveCommand(object sender, RoutedEventArgs e) {
            MarketTradingHoursTemplateObjectValidator validator =
                new MarketTradingHoursTemplateObjectValidator(this.MarketTradingHoursTemplateObject, true);

            if (false == validator.Errors.HasErrors) {
                Session.GetSession().Refresh();
                this.Close();
            } else {
                ValidationDialogs.ShowErrors(this, validator.Errors);
            }
        }

        private void CreateMarketTradingHoursPeriodCommand(object sender, RoutedEventArgs e) {
            // Each click creates a fresh period set, and the dialog is built inside the lambda
            // with this window as its owner.
            IObjectSet<MarketTradingHoursPeriodObject> periodSet = this.periodCollectionManager.CreatePeriodSet();
            DialogLauncher.ShowDialogSafely(
                () => new NewMarketTradingHoursPeriod(this.PortfolioManagerState, periodSet),
                this);
        }

        private void EditSelectedCommand(object sender, RoutedEventArgs e) {
            // The selection is null until the user picks a row, so each selection command proceeds
            // only when ValidateObject returns true for it.
            if (ValidationDialogs.ValidateObject(this, this.SelectedMarketTradingHoursPeriodObject)) {
                IModelSource<MarketTradingHoursPeriodObject, MarketTradingHoursPeriodObject> periodSource =
                    this.periodCollectionManager.LoadPeriod(this.SelectedMarketTradingHoursPeriodObject);
                DialogLauncher.ShowDialogSafely(
                    () => new EditMarketTradingHoursPeriodWindow(this.PortfolioManagerState, periodSource),
                    this);
            }
        }

        private void RemoveSelectedCommand(object sender, RoutedEventArgs e) {
            // The && short-circuits, so confirmation is asked only after the selection validates,
            // and nothing is removed if the user declines.
            if (ValidationDialogs.ValidateObject(this, this.SelectedMarketTradingHoursPeriodObject) && ValidationDialogs.ConfirmAction(this)) {
                this.periodCollectionManager.GetPeriodCollection().Remove(this.SelectedMarketTradingHoursPeriodObject);
            }
        }

        private void SplitSelectedCommand(object sender, RoutedEventArgs e) {
            if (ValidationDialogs.ValidateObject(this, this.SelectedMarketTradingHoursPeriodObject)) {
                TradingHoursHelper.SplitTradingPeriods(this.SelectedMarketTradingHoursPeriodObject, this.periodCollectionManager);
            }
        }

        /// <summary>
        /// Read from loadCommand on every access rather than cached.
        /// </summary>
        public MarketTradingHoursTemplateObject MarketTradingHoursTemplateObject => 
            this.loadCommand.Current();

        public ReadOnlyCustomBindingList<MarketTradingHoursPeriodObject> MarketTradingHoursPeriodObjects =>
            this.periodCollectionManager.GetPeriodCollection().DatabaseModelObjectCollection;

        public MarketTradingHoursPeriodObject SelectedMarketTradingHoursPeriodObject {
            get => this.selectedMarketTradingHoursPeriodObject;
            // The anonymous object is built before the field is assigned, so it captures the
            // previous selection, not the new value.
            set => SetProperty(ref this.selectedMarketTradingHoursPeriodObject, value, () => this.Get(() => this.SelectedMarketTradingHoursPeriodObject), new { this.SelectedMarketTradingHoursPeriodObject });
        }

        public TimeZoneInfo SelectedTimeZoneInfo {
            get => this.selectedTimeZoneInfo;
            set => SetProperty(ref this.selectedTimeZoneInfo, value, () => this.Get(() => this.SelectedTimeZoneInfo), new { this.SelectedTimeZoneInfo });
        }
    }
}
