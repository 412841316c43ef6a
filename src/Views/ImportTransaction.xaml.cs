/*
 * Runs a ten-page WPF wizard that reads CSV text from a file, the clipboard, a plugin or a script,
 * turns its rows into trades and imports them into the user's session. Page 1 loads and parses the
 * CSV into a DataTable on a worker thread and validates each row. Page 2 builds intermediate
 * trades while a splash screen shows. Later pages map markets and tickers, convert the trades into
 * import trades beside the open trades already in the database, and pair close trades with open
 * ones, first automatically and then by hand. Finish stores the pairings. The page models and the
 * two trade models are shared by all handlers, and each Back handler clears what the matching Next
 * handler filled, so moving back and forward does not add entries twice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.ImportTransaction.Core;
using PortfolioManager.ImportTransaction.Core.Plugin;
using PortfolioManager.ImportTransaction.Core.TradeModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;
using PortfolioManager.UI.Window.ImportTransaction;
using PortfolioManager.UI.Window.ImportTransaction.Common;
using PortfolioManager.Util;
using PortfolioManager.Util.DateTimeParse;
using PortfolioManager.Validation.Validator.ImportTransaction.Core;
using PortfolioManager.Validation.Validator.UI.Window.ImportTransaction;
using CsvConfigurationModel = PortfolioManager.ImportTransaction.Core.CsvConfigurationModel;
using TradeBase = PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate.TradeBase;

namespace Views
{
    [ViewName("TransactionImportWizard")]
    public sealed partial class ImportTransaction : SessionWindowBase
    {
        #region Fields

        /// <summary>
        /// Replaced each time CSV loading or trade generation starts. The cancel button, the splash
        /// screen's stop handler and window closing all cancel whichever source is current through
        /// CancelRefresh.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Holds the open and close trades built on page 2. Page_2_OnNext and the Back handlers of
        /// pages 3 and 5 fill and empty it.
        /// </summary>
        private readonly IntermediateTradesModel _intermediateTradesModel;
        /// <summary>
        /// Holds the database open trades and the mapped import trades built on page 7. Page 8's
        /// close-trade assignment and Finish work on it.
        /// </summary>
        private readonly FinalTradesModel _finalTradesModel;
        /// <summary>
        /// One model per wizard page, created in the constructor and never replaced. Handlers hand
        /// data forward by writing into the next page's model.
        /// </summary>
        private readonly Page1Model _page1Model;
        private readonly Page2Model _page2Model;
        private readonly Page3Model _page3Model;
        private readonly Page4Model _page4Model;
        private readonly Page5Model _page5Model;
        private readonly Page6Model _page6Model;
        private readonly Page7Model _page7Model;
        private readonly Page8Model _page8Model;
        private readonly Page9Model _page9Model;
        private readonly Page10Model _page10Model;

        #endregion

        #region Public Properties

        /// <summary>
        /// Each of these lookup lists calls into Session on every read. Nothing is cached in this
        /// window.
        /// </summary>
        public ReadOnlyCustomBindingList<AccountObject> AccountObjects => Session.GetDividends().ActiveAccountObjects;

        public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects => Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;

        public ReadOnlyCustomBindingList<TradeGroupObject> TradeGroupObjects => Session.GetTaxLots().ActiveTradeGroupObjects;

        public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

        public ReadOnlyCustomBindingList<MarketObject> OrdinaryMarketObjects => Session.GetMarketCatalog().OrdinaryMarketObjects;

        public ReadOnlyCustomBindingList<MarketObject> FxMarketObjects => Session.GetMarketCatalog().FxMarketObjects;

        public ReadOnlyCustomBindingList<StockTickerObject> StockTickerObjects => Session.GetStockTickers().GetTickers().DatabaseModelObjectCollection;

        public ReadOnlyCustomBindingList<FuturesTickerObject> FuturesTickerObjects => Session.GetFuturesTickers().GetTickers().DatabaseModelObjectCollection;

        public ReadOnlyCustomBindingList<CurrencyPairTickerObject> CurrencyPairTickerObjects => Session.GetCurrencyPairTickers().GetTickers().DatabaseModelObjectCollection;

        public ReadOnlyCustomBindingList<CsvDataTemplateObject> CsvDataTemplateObjects => Session.GetCsvDataTemplateCache().GetTemplateCache().DatabaseModelObjectCollection;

        /// <summary>
        /// The trade and page models are exposed read-only, so the XAML can reach the same
        /// instances the handlers change.
        /// </summary>
        public IntermediateTradesModel IntermediateTradesModel => _intermediateTradesModel;

        public FinalTradesModel FinalTradesModel => _finalTradesModel;

        public Page1Model Page1Model => _page1Model;

        public Page2Model Page2Model => _page2Model;

        public Page3Model Page3Model => _page3Model;

        public Page4Model Page4Model => _page4Model;

        public Page5Model Page5Model => _page5Model;

        public Page6Model Page6Model => _page6Model;

        public Page7Model Page7Model => _page7Model;

        public Page8Model Page8Model => _page8Model;

        public Page9Model Page9Model => _page9Model;

        public Page10Model Page10Model => _page10Model;

        #endregion

        /// <summary>
        /// Every model is created before InitializeComponent, so the models exist when the XAML is
        /// loaded.
        /// </summary>
        public ImportTransaction(UserSession session)
            : base(session, true)
        {
            _intermediateTradesModel = new IntermediateTradesModel();
            _finalTradesModel = new FinalTradesModel();

            // Page1Model is the only page model that receives the session.
            _page1Model = new Page1Model(Session);
            _page2Model = new Page2Model();
            _page3Model = new Page3Model();
            _page4Model = new Page4Model();
            _page5Model = new Page5Model();
            _page6Model = new Page6Model();
            _page7Model = new Page7Model();
            _page8Model = new Page8Model();
            _page9Model = new Page9Model();
            _page10Model = new Page10Model();

            // Pages 2 and 5 start out with the user's default markets, account and brokerage
            // formula.
            _page2Model.SelectedDefaultFxMarketObject = Session.UserObject.DefaultFxMarketObject;
            _page2Model.SelectedDefaultOrdinaryMarketObject = Session.UserObject.DefaultOrdinaryMarketObject;

            _page5Model.SelectedAccountObject = Session.UserObject.DefaultAccountObject;
            _page5Model.SelectedBrokerageFormulaObject = Session.UserObject.DefaultBrokerageFormulaObject;

            // Loads the XAML. It runs last, after the models and their defaults are set.
            InitializeComponent();
        }

        #region Event Handlers

        #region Wizard

        /// <summary>
        /// Dispatches Next by the wizard's zero-based page index, so index 0 is page 1. Setting
        /// e.Cancel in a page handler keeps the wizard on the current page.
        /// </summary>
        private void Wizard_OnNext(object sender, CancelEventArgs e)
        {
            switch (ImportWizard.SelectedIndex)
            {
                case 0:
                    Page_1_OnNext(e);
                    break;
                case 1:
                    Page_2_OnNext(e);
                    break;
                case 3:
                    Page_4_OnNext(e);
                    break;
                case 4:
                    Page_5_OnNext(e);
                    break;
                case 5:
                    Page_6_OnNext(e);
                    break;
                case 6:
                    Page_7_OnNext(e);
                    break;
                case 7:
                    Page_8_OnNext(e);
                    break;
                case 8:
                    Page_9_OnNext();
                    break;
                // Indices 2 and 9 have no Next handler of their own.
                case 2:
                case 9:
                default:
                    break;
            }
        }

        /// <summary>
        /// Back handlers undo what the Next handler of the page before filled. For example, leaving
        /// index 9 empties page 10's list, which Page_9_OnNext fills again.
        /// </summary>
        private void Wizard_OnBack(object sender, CancelEventArgs e)
        {
            switch (ImportWizard.SelectedIndex)
            {
                case 2:
                    Page_3_OnBack();
                    break;
                case 4:
                    Page_5_OnBack();
                    break;
                case 7:
                    Page_8_OnBack();
                    break;
                case 8:
                    Page_9_OnBack();
                    break;
                case 9:
                    Page_10_OnBack();
                    break;
                case 3:
                case 5:
                case 6:
                default:
                    break;
            }
        }

        /// <summary>
        /// Closing the window also raises Window_OnClosing, which cancels any work still running.
        /// </summary>
        private void Wizard_OnCancel(object sender, CancelEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Validate_AllTrades returns true when something fails, so this branch runs only when
        /// every import trade and expense passes.
        /// </summary>
        private void Wizard_OnFinish(object sender, CancelEventArgs e)
        {
            if (!Validate_AllTrades())
            {
                // The pairings are stored with the strategy type chosen on page 5. The session is
                // then refreshed before the window closes.
                CloseTradeAssigner.ImportCloseAssignments(Session, _page5Model.SelectedCloseTradeAssignmentStrategyType, _finalTradesModel.OpenTrades, _finalTradesModel.ImportCloseTrades);
                Session.GetSession().Refresh();

                Close();
            }
            else
            {
                // Setting e.Cancel keeps the wizard open, so the expanded failing trades stay
                // visible.
                DXMessageBox.Show(this, StringLiteral.Wizard_Trades_Validation_Error, StringLiteral.Import_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Cancels any CSV load or trade generation still running so it does not continue after the
        /// window is gone.
        /// </summary>
        private void Window_OnClosing(object sender, EventArgs e)
        {
            CancelRefresh();
        }

        #endregion

        /// <summary>
        /// Makes a stock or futures ticker for a symbol of the import on its market, in the wizard's
        /// session; a currency pair (which needs its two currencies) or a market the lookup does not
        /// know makes none.
        /// </summary>
        private bool TryCreateTickerBaseObject(IReadOnlyDictionary<MarketIdentifier, MarketObject> markets, TickerIdentifier tickerIdentifier, out TickerBaseObject tickerBaseObject)
        {
            // The out value stays null on every failure path.
            tickerBaseObject = null;
            // A market identifier missing from the page 6 lookup makes no ticker.
            if (markets == null || !markets.TryGetValue(tickerIdentifier.MarketIdentifier, out var marketObject))
            {
                return false;
            }

            // Each new ticker gets its own unit of work from the session.
            var unitOfWork = Session.GetSession().CreateUnitOfWork();
            switch (tickerIdentifier.TickerType)
            {
                case TickerType.Stock:
                    tickerBaseObject = new StockTickerObject(unitOfWork);
                    break;
                case TickerType.Futures:
                    tickerBaseObject = new FuturesTickerObject(unitOfWork);
                    break;
                // Any other ticker type, such as a currency pair, falls through to here and makes
                // no ticker.
                default:
                    return false;
            }

            tickerBaseObject.Symbol = tickerIdentifier.TickerSymbol;
            // The market is fetched into the ticker's own unit of work, so the ticker and its
            // market share one session.
            tickerBaseObject.MarketObject = DataSourceBase.GetObjectInSession(unitOfWork, marketObject);
            return true;
        }

        #region CsvDataColumn stuff

        /// <summary>
        /// Saves the current CSV configuration and column mapping as a named data template. It does
        /// nothing if the dialog is cancelled or the name is blank.
        /// </summary>
        private void NewCsvColumnDataButton_OnClick(object sender, RoutedEventArgs e)
        {
            var csvConfigurationModelValidator = new CsvConfigurationModelValidator(_page1Model.CsvConfigurationModel);

            if (!csvConfigurationModelValidator.Errors.HasErrors)
            {
                if (DialogLauncher.TryShowDialog(() => new InputBoxWindow(StringLiteral.Enter_A_Name, StringLiteral.New_Csv_Data_Template), out var dataBox, this) && !string.IsNullOrWhiteSpace(dataBox.Input))
                {
                    // The template object comes from the template cache and is then named with the
                    // text the user entered.
                    var csvDataTemplateObject = Session.GetCsvDataTemplateCache().GetTemplateCache().GetByKeys<CsvDataTemplateObject>(Array.Empty<object>());
                    var csvDataColumnController = new CsvDataColumnController(Session.GetSession(), false, csvDataTemplateObject);

                    csvDataTemplateObject.Name = dataBox.Input;

                    // Copies the page 1 configuration settings onto the template through the
                    // shared AutoMapper setup.
                    AutoMapperSetup.GetMapper().Map<CsvConfigurationModel, CsvDataTemplateObject>(Page1Model.CsvConfigurationModel, csvDataTemplateObject);

                    foreach (var columnToFieldMap in Page1Model.ColumnToFieldMaps)
                    {
                        // Only columns mapped to a field become template columns. Each one is
                        // matched by header name, not by position, and is not preprocessed.
                        if (columnToFieldMap.FieldType != FieldType.None)
                        {
                            var csvDataColumnObject = csvDataColumnController.GetEditableColumns().GetByKeys<CsvDataColumnObject>(Array.Empty<object>());

                            csvDataColumnObject.UseColumnName = true;
                            csvDataColumnObject.ColumnName = columnToFieldMap.ColumnName;
                            csvDataColumnObject.FieldType = columnToFieldMap.FieldType;
                            csvDataColumnObject.PreprocessingType = PreprocessingType.None;
                        }
                    }

                    // Refreshes the session so the template lists shown on page 1 pick up the new
                    // template.
                    Session.GetSession().Refresh();
                }
            }
            else
            {
                ValidationDialogs.ShowErrors(this, csvConfigurationModelValidator.Errors);
            }
        }

        #endregion

        #endregion

        #region Page 1

        /// <summary>
        /// The dialog filter and title depend on the selected source type. The chosen path goes
        /// into SelectedFilePath, which LoadFile and LoadScript later check.
        /// </summary>
        private void BrowseButton_OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var openFileDialog = new OpenFileDialog();

            if (_page1Model.SelectedCsvSourceType == CsvSourceType.CsvFile)
            {
                openFileDialog.Filter = ResourceStrings.Lookup(-467542372);
                openFileDialog.Title = ResourceStrings.Lookup(-467542341);
            }
            else if (_page1Model.SelectedCsvSourceType == CsvSourceType.CsvScript)
            {
                openFileDialog.Filter = ResourceStrings.Lookup(-467542433);
                openFileDialog.Title = ResourceStrings.Lookup(-467542425);
            }
            else
            {
                // Only file and script sources use this dialog. Any other source type throws.
                throw new UnknownStateException(_page1Model.SelectedCsvSourceType, ResourceStrings.Lookup(-467542523));
            }

            // ShowDialog returns a nullable bool, so a cancelled or closed dialog leaves the path
            // unchanged.
            if (openFileDialog.ShowDialog() == true)
            {
                _page1Model.SelectedFilePath = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Edits the settings of the selected CSV source plugin and saves them unless the dialog is
        /// cancelled.
        /// </summary>
        private void PluginSettingsButton_OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_page1Model.IsCsvSourcePluginInfoSelectedAndHasSettings)
            {
                if (DialogLauncher.TryShowDialog<ObjectSettingsDialog>(CreatePluginSettingsDialog, out var objectSettingsDialog, this) && !objectSettingsDialog.CancelClicked)
                {
                    var csvSourcePluginKey = new CsvSourcePluginKey(_page1Model.SelectedCsvSourcePluginInfo);
                    var pluginSettingsEditor = new PluginSettingsEditor(Session.GetSession(), csvSourcePluginKey, false);

                    // The dialog was built around Settings.Value, and the saved settings are read
                    // back from that same object, so the user's edits are the ones saved.
                    pluginSettingsEditor.SaveSettings(_page1Model.SelectedCsvSourcePluginInfo.Settings.Value.Settings);
                    pluginSettingsEditor.GetDataSession().Refresh();
                }
            }
            else
            {
                DXMessageBox.Show(this, ResourceStrings.Lookup(-467542490), ResourceStrings.Lookup(-467542047), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Used as the factory for DialogLauncher. It is only called after
        /// IsCsvSourcePluginInfoSelectedAndHasSettings has been checked.
        /// </summary>
        private ObjectSettingsDialog CreatePluginSettingsDialog()
        {
            return new ObjectSettingsDialog(_page1Model.SelectedCsvSourcePluginInfo.Settings.Value);
        }

        /// <summary>
        /// Checks the CSV configuration first, then starts loading from the selected source. The
        /// Load methods are async void, so this handler returns while loading is still running.
        /// </summary>
        private void ContinueButton_OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var customCsvConfigurationModelValidator = new CsvConfigurationModelValidator(_page1Model.CsvConfigurationModel);
            if (customCsvConfigurationModelValidator.Errors.HasErrors)
            {
                ValidationDialogs.ShowErrors(this, customCsvConfigurationModelValidator.Errors);
                return;
            }

            // Each source type has its own loader, and each loader ends in Common.
            if (_page1Model.SelectedCsvSourceType == CsvSourceType.CsvClipboard)
            {
                LoadClipboard();
                return;
            }

            if (_page1Model.SelectedCsvSourceType == CsvSourceType.CsvFile)
            {
                LoadFile();
                return;
            }

            if (_page1Model.SelectedCsvSourceType == CsvSourceType.CsvPlugin)
            {
                LoadPlugin();
                return;
            }

            if (_page1Model.SelectedCsvSourceType == CsvSourceType.CsvScript)
            {
                LoadScript();
                return;
            }

            // A source type none of the branches covers throws.
            throw new InvalidEnumException(_page1Model.SelectedCsvSourceType, ResourceStrings.Lookup(-467542030));
        }

        /// <summary>
        /// Cancels the token that Common passes to the plugin and to row validation. Common then
        /// shows the empty state.
        /// </summary>
        private void CancelLoadingButton_OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            CancelRefresh();
        }

        /// <summary>
        /// async void, so the caller cannot await it. Exceptions are handled inside Common.
        /// </summary>
        private async void LoadFile()
        {
            // A path that fails PathUtil's check, or a file that does not exist, stops the load
            // before any plugin is made.
            if (PathUtil.ValidatePath(_page1Model.SelectedFilePath).HasValue() || !File.Exists(_page1Model.SelectedFilePath))
            {
                DXMessageBox.Show(this, StringLiteral.The_Selected_File_Is_Invalid, ResourceStrings.Lookup(-467543717), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // The file plugin gets the path. The shared load steps in Common do the rest.
            var csvFilePlugin = new CsvFilePlugin(_page1Model.SelectedFilePath);

            await Common(csvFilePlugin);
        }

        private async void LoadClipboard()
        {
            // The clipboard source needs no checks before loading.
            await Common(new CsvClipboardSourcePlugin());
        }

        private async void LoadPlugin()
        {
            // A plugin source must be chosen first.
            if (_page1Model.SelectedCsvSourcePluginInfo == null)
            {
                DXMessageBox.Show(this, StringLiteral.Select_A_CSV_Source, ResourceStrings.Lookup(-467543777), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            var csvPluginSourcePlugin = new CsvPluginSourcePlugin(_page1Model.SelectedCsvSourcePluginInfo);

            await Common(csvPluginSourcePlugin);
        }

        /// <summary>
        /// Same checks as LoadFile, but the selected file is read through the script source plugin.
        /// </summary>
        private async void LoadScript()
        {
            if (PathUtil.ValidatePath(_page1Model.SelectedFilePath).HasValue() || !File.Exists(_page1Model.SelectedFilePath))
            {
                DXMessageBox.Show(this, ResourceStrings.Lookup(-467543745), ResourceStrings.Lookup(-467542312), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // The selected script file is passed to a FileCsvSourcePlugin.
            var csvScriptSourcePlugin = new FileCsvSourcePlugin(_page1Model.SelectedFilePath);

            await Common(csvScriptSourcePlugin);
        }

        /// <summary>
        /// Loads CSV text from the given source, parses it, builds column mappings and validates
        /// every row, then switches page 1 to show the data. It shows the empty state on failure or
        /// cancellation. The page UI is disabled for the whole run and turned back on in the
        /// finally block.
        /// </summary>
        private async Task Common(ICsvSourcePlugin csvSourcePlugin)
        {
            #region Loading UI

            // A new source for each load, so cancelling an earlier load does not affect this one.
            _cancellationTokenSource = new CancellationTokenSource();

            // Next is hidden while loading, so the wizard cannot move on with a half-loaded table.
            _page1Model.IsUiEnabled = false;
            _page1Model.ShowNext = false;
            _page1Model.ContentControlTemplateType = Page1ContentControlTemplateType.Loading;
            _page1Model.LoadingMessage = StringLiteral.Loading___;

            #endregion

            #region Try-Catch

            try
            {
                IReadOnlyCustomCsvConfiguration csvConfiguration;

                // A selected data template takes precedence over the settings typed into page 1.
                if (_page1Model.SelectedCsvDataTemplateObject != null)
                {
                    csvConfiguration = _page1Model.SelectedCsvDataTemplateObject;
                }
                else
                {
                    csvConfiguration = _page1Model.CsvConfigurationModel;
                }

                // The callback can be called off the UI thread. It posts each progress text to the
                // dispatcher at background priority instead of setting the model directly.
                var getCsvResult = await GetCsvAsync(csvSourcePlugin, csvConfiguration, _cancellationTokenSource.Token, s =>
                    {
                        void LoadingMessageAction(Page1Model args1, string arg2)
                        {
                            args1.LoadingMessage = arg2;
                        }

                        // BeginInvoke does not wait, so the plugin's thread is not blocked by UI
                        // updates.
                        Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action<Page1Model, string>(LoadingMessageAction), _page1Model, s);
                    }
                );

                if (getCsvResult.ResultType == ResultType.Success)
                {
                    IReadOnlyDictionary<string, CsvColumnResolver> columnResolvers;

                    if (_page1Model.SelectedCsvDataTemplateObject != null)
                    {
                        // With a template, its stored columns are matched to the loaded table.
                        // Columns the template expects but the CSV lacks are then added to the
                        // DataTable.
                        columnResolvers = CsvColumnMapper.BuildColumnMap(getCsvResult.Value, _page1Model.SelectedCsvDataTemplateObject);
                        CsvImportHelper.AddMissingColumns(getCsvResult.Value, columnResolvers.Values);
                    }
                    else
                    {
                        // Without a template there are no column resolvers, and the field types
                        // come only from AssignFieldTypes.
                        columnResolvers = new Dictionary<string, CsvColumnResolver>();
                    }

                    // Mappings are built from the table's columns, then given field types, then
                    // given the template's metadata. Each step works on the output of the one
                    // before.
                    var columnToFieldMaps = ColumnToFieldMapBuilder.BuildColumnMappings(getCsvResult.Value);
                    ColumnToFieldMapBuilder.AssignFieldTypes(columnToFieldMaps);
                    ColumnToFieldMapBuilder.ApplyColumnMetadata(columnToFieldMaps, columnResolvers);

                    // Row validation runs on a worker task with the same cancellation token. If it
                    // is cancelled, the catch below shows the empty state and none of the results
                    // below are stored.
                    _page1Model.ErrorsByRow = await ValidateRowsAsync(PortfolioManagerState, getCsvResult.Value, columnToFieldMaps, columnResolvers, _cancellationTokenSource.Token);

                    // The table and mappings are stored only after validation finishes, so the
                    // data view and its errors appear together.
                    _page1Model.DataTable = getCsvResult.Value;
                    _page1Model.ColumnToFieldMaps = columnToFieldMaps;
                    _page1Model.ContentControlTemplateType = Page1ContentControlTemplateType.Data;
                }
                else
                {
                    // A failed read or parse clears the view and shows the errors from the
                    // returned result.
                    _page1Model.ContentControlTemplateType = Page1ContentControlTemplateType.Empty;

                    ValidationDialogs.ShowErrors(this, getCsvResult.Error);
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled load leaves page 1 empty without showing a message.
                _page1Model.ContentControlTemplateType = Page1ContentControlTemplateType.Empty;
            }
            catch (Exception ex)
            {
                // Any other exception from the source or the parser is shown in an exception
                // viewer, and the page is left empty.
                _page1Model.ContentControlTemplateType = Page1ContentControlTemplateType.Empty;

                var exceptionBox = new ExceptionViewer(StringLiteral.Csv_Implementation_Failure, ex, this);
                exceptionBox.ShowDialog();
            }
            finally
            {
                // Runs on every path, including cancellation, so the page never stays disabled.
                _page1Model.ShowNext = true;
                _page1Model.IsUiEnabled = true;
            }

            #endregion
        }

        /// <summary>
        /// Reads the text and parses it in one background step. A failed read comes back as that
        /// read's error.
        /// </summary>
        private static Task<Result<DataTable>> GetCsvAsync(ICsvSourcePlugin csvSourcePlugin, IReadOnlyCustomCsvConfiguration csvConfiguration, CancellationToken cancellationToken, Action<string> loadingMessageAction)
        {
            Result<DataTable> MyTask()
            {
                // The plugin gets the token and the progress callback, so it can stop early and
                // report its progress.
                var getCsvTextResult = csvSourcePlugin.GetCsvText(cancellationToken, loadingMessageAction);

                if (getCsvTextResult.ResultType == ResultType.Success)
                {
                    var getCsvResult = CsvImportHelper.ParseCsv(getCsvTextResult.Value, csvConfiguration);
                    return getCsvResult;
                }

                // Converts the text result's error into a DataTable result, so the caller sees a
                // single result type.
                return (Result<DataTable>)getCsvTextResult.Error;
            }

            // Runs on an STA thread, because COM-based sources such as the Windows clipboard need
            // that apartment. The UI thread stays free meanwhile.
            return TaskRunner.RunOnStaThread<Result<DataTable>>(MyTask);
        }

        /// <summary>
        /// Checks each parsed row against the session's business data on a worker task. The result
        /// maps a row index to the errors for that row.
        /// </summary>
        private static Task<IReadOnlyDictionary<int, Errors>> ValidateRowsAsync(UserSession sessionState, DataTable dataTable, IList<ColumnToFieldMap> columnToFieldMaps, IReadOnlyDictionary<string, CsvColumnResolver> columnResolvers, CancellationToken cancellationToken)
        {
            IReadOnlyDictionary<int, Errors> ValidateRows()
            {
                // The business model state is created inside the task from the session state
                // passed in.
                var businessModelState = new BusinessModelStateImpl(sessionState);
                return CsvImportHelper.ApplyImportRows(businessModelState, dataTable, columnToFieldMaps, columnResolvers, cancellationToken);
            }

            // Started through TaskRunner.StartTask, unlike GetCsvAsync, which needs an STA thread.
            return TaskRunner.StartTask<IReadOnlyDictionary<int, Errors>>(ValidateRows);
        }

        #region Events

        /// <summary>
        /// Page 1 cannot be left until its model passes Page1ModelValidator.
        /// </summary>
        private void Page_1_OnNext(CancelEventArgs e)
        {
            var page1ModelValidator = new Page1ModelValidator(_page1Model);

            if (page1ModelValidator.Errors.HasErrors)
            {
                ValidationDialogs.ShowErrors(this, page1ModelValidator.Errors);
                e.Cancel = true;
            }
        }

        #endregion

        #endregion

        #region Page 2

        /// <summary>
        /// Builds the intermediate trades and picks the next page. Row errors go to the errors
        /// page. Trades that still fail validation go to the review page, which shows their errors
        /// and refuses Next while any fails. When all trades pass, the review page is skipped.
        /// </summary>
        private void Page_2_OnNext(CancelEventArgs e)
        {
            // The default instrument, position, markets and date format on page 2 must pass
            // validation before any trades are built.
            var page2ModelValidator = new Page2ModelValidator(_page2Model);

            if (!page2ModelValidator.Errors.HasErrors)
            {
                // GenerateIntermediateTrades returns false only when the user stops the splash
                // screen. The wizard then stays on page 2.
                if (GenerateIntermediateTrades())
                {
                    // ErrorsByRow was just filled by the trade builder. Any entry means at least
                    // one row could not become a trade.
                    if (_page3Model.ErrorsByRow.Count == 0)
                    {
                        // Validate_IntermediateTrades returns true when any trade or expense
                        // fails, and it expands those items.
                        if (Validate_IntermediateTrades())
                        {
                            DXMessageBox.Show(this, StringLiteral.Trades_Do_Not_Require_To_Be_Mapped, StringLiteral.Import_Error, MessageBoxButton.OK, MessageBoxImage.Hand);

                            PreviewPage.NextPage = ReviewPage;
                        }
                        else
                        {
                            PreviewPage.NextPage = MappingPage;
                        }
                    }
                    else
                    {
                        PreviewPage.NextPage = ErrorsPage;
                    }
                }
                else
                {
                    // A cancelled generation keeps the wizard on this page. The trade lists are
                    // left as the last successful run filled them.
                    e.Cancel = true;
                }
            }
            else
            {
                ValidationDialogs.ShowErrors(this, page2ModelValidator.Errors);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Builds intermediate trades from the page 1 table and the page 2 defaults while a splash
        /// screen runs. It returns false if the user stops it.
        /// </summary>
        private bool GenerateIntermediateTrades()
        {
            // A new token source, so the splash screen's stop button cancels only this generation.
            _cancellationTokenSource = new CancellationTokenSource();

            var splashScreenHost = new SplashScreenHost();
            // The stop handler cancels the token that the Wait below observes.
            splashScreenHost.SetStopHandler((o, routedEventArgs) => CancelRefresh());
            splashScreenHost.OnStartup(null);

            try
            {
                splashScreenHost.SetLoadingMessage(StringLiteral.Loading___);

                // Filled by the trade builder with the errors for each row. Page 3 reads it
                // afterwards.
                var errorsByRow = new AutoCreateDictionary<int, Errors>();

                // The market defaults are passed by name, not as objects, before the work leaves
                // the UI thread.
                var generateTradesFunc = CreateGenerateTradesTask(
                    errorsByRow,
                    Page1Model.ColumnToFieldMaps,
                    Page1Model.DataTable,
                    Page2Model.SelectedDefaultInstrumentType,
                    Page2Model.SelectedDefaultPositionType,
                    Page2Model.SelectedDefaultOrdinaryMarketObject.Name,
                    Page2Model.SelectedDefaultFxMarketObject.Name,
                    Page2Model.SelectedDefaultDateTimeFormat,
                    _cancellationTokenSource.Token);
                // The task is created unstarted, so it has to be started here before the wait.
                generateTradesFunc.Start();
                // Blocks the UI thread until the trades are built. Wait throws
                // OperationCanceledException once the token is cancelled, which leads to the catch
                // below.
                generateTradesFunc.Wait(_cancellationTokenSource.Token);
                var generateTradesResult = generateTradesFunc.Result;

                // The existing list is emptied first, so going back and forward again does not
                // add the trades a second time.
                _intermediateTradesModel.OpenTrades.Clear();
                _intermediateTradesModel.CloseTrades.Clear();
                AddIntermediateTrades(generateTradesResult);

                // Page 3 gets the errors for each row even when trades were also produced.
                // Page_2_OnNext then picks the next page from its count.
                _page3Model.ErrorsByRow = errorsByRow;

                splashScreenHost.ScheduleClose();

                return true;
            }
            catch (OperationCanceledException)
            {
                // The splash screen is closed on cancellation too. The trade lists keep their
                // previous contents.
                splashScreenHost.ScheduleClose();

                return false;
            }
        }

        /// <summary>
        /// Returns a cold task that the caller must Start. The defaults provider is created inside
        /// the task body.
        /// </summary>
        private static Task<IEnumerable<TradeBase>> CreateGenerateTradesTask(AutoCreateDictionary<int, Errors> errorsByRow, IEnumerable<ColumnToFieldMap> columnToFieldMaps, DataTable dataTable, InstrumentType defaultInstrumentType, PositionType defaultPositionType, string defaultOrdinaryMarketName, string defaultFxMarketName, DateTimeFormat defaultDateTimeFormat, CancellationToken cancellationToken)
        {
            IEnumerable<TradeBase> BuildTrades()
            {
                var tradeDefaultsProvider = new TradeDefaultsProvider(defaultInstrumentType, defaultPositionType, defaultOrdinaryMarketName, defaultFxMarketName, defaultDateTimeFormat);
                return TradeImporter.BuildTrades(errorsByRow, columnToFieldMaps, dataTable, tradeDefaultsProvider, cancellationToken);
            }

            // The task is created with the same token that BuildTrades watches, so cancellation
            // reaches both.
            return new Task<IEnumerable<TradeBase>>(BuildTrades, cancellationToken);
        }

        /// <summary>
        /// Appends the trades in the order they came. It does not clear the lists first;
        /// GenerateIntermediateTrades does that.
        /// </summary>
        private void AddIntermediateTrades(IEnumerable<TradeBase> trades)
        {
            // Trades is a view over the open and close lists, so each trade goes into its own list.
            foreach (var tradeBase in trades)
            {
                // Any trade that is not an OpenTradeBase is cast to CloseTradeBase. A trade of any
                // other type would throw InvalidCastException.
                if (tradeBase is OpenTradeBase openTrade)
                {
                    _intermediateTradesModel.OpenTrades.Add(openTrade);
                }
                else
                {
                    _intermediateTradesModel.CloseTrades.Add((CloseTradeBase)tradeBase);
                }
            }
        }

        #endregion

        #region Page 3

        /// <summary>
        /// Empties the intermediate trades, so the next pass through page 2 starts from empty
        /// lists.
        /// </summary>
        private void Page_3_OnBack()
        {
            _intermediateTradesModel.OpenTrades.Clear();
            _intermediateTradesModel.CloseTrades.Clear();
        }

        #endregion

        #region Page 4

        /// <summary>
        /// The intermediate trades must all pass before the wizard moves on. Validating also
        /// expands the failing ones for correction.
        /// </summary>
        private void Page_4_OnNext(CancelEventArgs e)
        {
            if (Validate_IntermediateTrades())
            {
                DXMessageBox.Show(this, StringLiteral.Trades_Validation_Error_Unable_To_Proceed, StringLiteral.Import_Error, MessageBoxButton.OK, MessageBoxImage.Hand);

                e.Cancel = true;
            }
        }

        /// <summary>
        /// Keeps page 4's model in step with the tree's selection, since the tree's SelectedItem
        /// cannot be bound directly.
        /// </summary>
        private void SourceTree_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _page4Model.SelectedItem = SourceTree.SelectedItem;
        }

        #endregion

        #region Page 5

        /// <summary>
        /// After page 5 passes validation, gathers the distinct markets of all intermediate trades
        /// for page 6 to map.
        /// </summary>
        private void Page_5_OnNext(CancelEventArgs e)
        {
            var page5ModelValidator = new Page5ModelValidator(_page5Model);

            if (!page5ModelValidator.Errors.HasErrors)
            {
                // Each market identifier appears once, however many trades use it.
                var marketIdentifiers = TradeIdentifiers.GetDistinctMarkets(_intermediateTradesModel.Trades);

                // Rebuilt on every Next, so mappings chosen on an earlier visit to page 6 are
                // replaced.
                _page6Model.MarketIdentifierToMarketObjectMaps = MarketMapper.BuildMarketMappings(Session, marketIdentifiers);
            }
            else
            {
                ValidationDialogs.ShowErrors(this, page5ModelValidator.Errors);
                e.Cancel = true;
            }
        }

        private void TradeGroupObjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A multi-select list box gives no bindable selection, so a new list copied from
            // SelectedItems is stored on every change.
            _page5Model.SelectedTradeGroupObjects = ((ListBox)sender).SelectedItems.Cast<TradeGroupObject>().ToList();
        }

        /// <summary>
        /// Empties the intermediate trades only when the preview page was routed to the mapping
        /// page. For any other route they are kept.
        /// </summary>
        private void Page_5_OnBack()
        {
            if (PreviewPage.NextPage == MappingPage)
            {
                _intermediateTradesModel.OpenTrades.Clear();
                _intermediateTradesModel.CloseTrades.Clear();
            }
        }

        #endregion

        #region Page 6

        /// <summary>
        /// Turns the confirmed market mappings into a lookup and prepares one ticker mapping for
        /// each distinct ticker.
        /// </summary>
        private void Page_6_OnNext(CancelEventArgs e)
        {
            var page6ModelValidator = new Page6ModelValidator(_page6Model);

            if (!page6ModelValidator.Errors.HasErrors)
            {
                // Stored on page 7 as well, because TryCreateTickerBaseObject needs it to find the
                // market when it creates missing tickers.
                var marketLookupDictionary = MarketMapper.ToMarketDictionary(_page6Model.MarketIdentifierToMarketObjectMaps);
                var tickerIdentifiers = TradeIdentifiers.GetDistinctTickers(_intermediateTradesModel.Trades);

                _page7Model.MarketObjectLookupDictionary = marketLookupDictionary;
                // The ticker mappings are resolved against the session and the new market lookup.
                // Mappings left unresolved have a null TickerBaseObject.
                _page7Model.TickerIdentifierToTickerBaseObjectMaps = TickerMapBuilder.BuildMappings(Session, marketLookupDictionary, tickerIdentifiers);
            }
            else
            {
                ValidationDialogs.ShowErrors(this, page6ModelValidator.Errors);
                e.Cancel = true;
            }
        }

        #endregion

        #region Page 7

        /// <summary>
        /// Creates missing tickers if asked, then maps every intermediate trade into an import
        /// trade beside the database's open trades.
        /// </summary>
        private void Page_7_OnNext(CancelEventArgs e)
        {
            var page7ModelValidator = new Page7ModelValidator(_page7Model);

            if (!page7ModelValidator.Errors.HasErrors)
            {
                // Only mappings with no ticker are filled. A mapping whose ticker cannot be
                // created stays null.
                if (_page7Model.CreateMissingTickers)
                {
                    foreach (var tickerIdentifierToTickerBaseObjectMap in _page7Model.TickerIdentifierToTickerBaseObjectMaps)
                    {
                        if (tickerIdentifierToTickerBaseObjectMap.TickerBaseObject == null)
                        {
                            // Fails for unknown markets and for ticker types other than stock and
                            // futures. Those mappings stay unresolved.
                            if (TryCreateTickerBaseObject(_page7Model.MarketObjectLookupDictionary, tickerIdentifierToTickerBaseObjectMap.TickerIdentifier, out var tickerBaseObject))
                            {
                                tickerIdentifierToTickerBaseObjectMap.TickerBaseObject = tickerBaseObject;
                            }
                        }
                    }

                    // The session and both ticker caches are refreshed, so later lookups can see
                    // any tickers created above.
                    Session.GetSession().Refresh();
                    Session.GetStockTickers().Refresh();
                    Session.GetFuturesTickers().Refresh();
                }

                // One context with the page 5 account, trade groups, brokerage formula and the
                // final ticker lookup is used for every trade.
                var accountContext = new AccountContext(_page5Model.SelectedAccountObject, _page5Model.SelectedTradeGroupObjects, _page5Model.SelectedBrokerageFormulaObject, TickerMapBuilder.ToTickerDictionary(_page7Model.TickerIdentifierToTickerBaseObjectMaps));

                // Every open trade in the database is wrapped and added, so close trades from the
                // import can also be paired with positions that already exist.
                foreach (var openTradeBaseObject in Session.GetEvents().GetAllOpenTrades().DatabaseModelObjectCollection)
                {
                    var openTradeWrapper = OpenTradeWrapper.CreateWrapper(openTradeBaseObject);
                    _finalTradesModel.DbOpenTrades.Add(openTradeWrapper);
                }

                // Each intermediate open trade becomes an import open trade, and each close trade
                // below an import close trade, both through the same context.
                foreach (var intermediateOpenTrade in _intermediateTradesModel.OpenTrades)
                {
                    var importTradeBase = TradeImportMapper.MapOpenTrade(intermediateOpenTrade, accountContext);
                    _finalTradesModel.ImportOpenTrades.Add(importTradeBase);
                }

                foreach (var closeTradeBase in _intermediateTradesModel.CloseTrades)
                {
                    var importCloseTradeBase = TradeImportMapper.MapCloseTrade(closeTradeBase, accountContext);
                    _finalTradesModel.ImportCloseTrades.Add(importCloseTradeBase);
                }
            }
            else
            {
                ValidationDialogs.ShowErrors(this, page7ModelValidator.Errors);
                e.Cancel = true;
            }
        }

        #endregion

        #region Page 8

        /// <summary>
        /// Runs the automatic close-trade assignment once every import trade passes validation. It
        /// then hands page 9 the open trades and the close trades that still have quantity left.
        /// </summary>
        private void Page_8_OnNext(CancelEventArgs e)
        {
            // Mapping errors left from an earlier pass are cleared first, so only errors from the
            // current run remain.
            Page_8_TreeView_ClearErrors();

            // Validate_AllTrades returns true on failure, so assignment runs only when everything
            // passes.
            if (!Validate_AllTrades())
            {
                var closeTradeAssignmentStrategy = new CloseTradeAssignmentStrategies(_page5Model.SelectedCloseTradeAssignmentStrategyType);

                // The open trades are indexed before any close trade is assigned. The strategy
                // matches close trades only against what it has indexed.
                closeTradeAssignmentStrategy.IndexOpenTrades(_finalTradesModel.OpenTrades);
                closeTradeAssignmentStrategy.AssignCloseTrades(_finalTradesModel.ImportCloseTrades);

                // Page 9 gets all open trades, including the database wrappers.
                _page9Model.OpenTrades.AddRange(_finalTradesModel.OpenTrades);

                foreach (var importCloseTradeBase in _finalTradesModel.ImportCloseTrades)
                {
                    // A close trade that is fully assigned is left out of the manual list. For
                    // example, one with 100 units all matched automatically does not appear.
                    if (importCloseTradeBase.QuantityUnassigned > decimal.Zero)
                    {
                        _page9Model.ImportCloseTrades.Add(importCloseTradeBase);
                    }
                }
            }
            else
            {
                DXMessageBox.Show(this, StringLiteral.Trades_Validation_Error_Unable_To_Proceed, StringLiteral.Import_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Empties the three lists that Page_7_OnNext fills, so going forward again does not add
        /// the same trades twice.
        /// </summary>
        private void Page_8_OnBack()
        {
            _finalTradesModel.DbOpenTrades.Clear();
            _finalTradesModel.ImportOpenTrades.Clear();
            _finalTradesModel.ImportCloseTrades.Clear();
        }

        /// <summary>
        /// Keeps page 8's selected item in step with the assignment tree.
        /// </summary>
        private void TreeView_SelectedItemChanged_1(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _page8Model.SelectedItem = AssignmentTree.SelectedItem;
        }

        /// <summary>
        /// Clears the mapping errors on each import trade and on each of its expenses. Database
        /// wrappers are skipped by the OfType filter.
        /// </summary>
        private void Page_8_TreeView_ClearErrors()
        {
            foreach (var importTradeBase in _finalTradesModel.AllTrades.OfType<ImportTradeBase>())
            {
                importTradeBase.MappingErrors.Clear();

                foreach (var importTradeExpense in importTradeBase.ImportTradeExpenses)
                {
                    importTradeExpense.MappingErrors.Clear();
                }
            }
        }

        #endregion

        #region Page 9

        /// <summary>
        /// Copies the settings of each open trade onto its related trades, then fills page 10 with
        /// the open trades worth reviewing and the close trades still unassigned.
        /// </summary>
        private void Page_9_OnNext()
        {
            var tradeVisitor = new TradeVisitor();

            foreach (var openTrade in _page9Model.OpenTrades)
            {
                // The open trade is registered as a key with the visitor before it is visited.
                tradeVisitor.TryAddKey(openTrade);
                // Each trade the visitor reaches from this open trade gets the open trade's
                // account and, for import open trades, its brokerage formula and trade groups.
                tradeVisitor.VisitTrade(openTrade, trade => CopyTradeSettings(openTrade, trade));
            }

            // Keeps every import trade, plus only those database trades that gained at least one
            // pairing.
            var x = _page9Model.OpenTrades.Where(HasCloseTradeQuantities);
            _page10Model.Trades.AddRange(x);

            // Close trades that still have unassigned quantity are shown too, after the open
            // trades.
            _page10Model.Trades.AddRange(_page9Model.ImportCloseTrades);
        }

        /// <summary>
        /// Undoes every pairing on every trade, the automatic ones from page 8 and the manual ones
        /// from page 9, then empties page 9's lists for Page_8_OnNext to fill again.
        /// </summary>
        private void Page_9_OnBack()
        {
            foreach (ITradeEntry trade in _finalTradesModel.AllTrades)
            {
                // Each element is cast to ITradeEntry while looping, so every entry of AllTrades
                // must implement it.
                trade.CloseTradeQuantities.Clear();
            }

            // Emptied last, because page 8's Next adds to these lists without clearing them.
            _page9Model.OpenTrades.Clear();
            _page9Model.ImportCloseTrades.Clear();
        }

        /// <summary>
        /// The as cast gives null when a node that is not an open trade is selected, which clears
        /// the selection.
        /// </summary>
        private void Page_9_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _page9Model.SelectedOpenTrade = OpenTradesTree.SelectedItem as IOpenTrade;
        }

        /// <summary>
        /// Pairs the selected open trade with the selected close trade for a quantity the user
        /// types in, or replaces the quantity of an existing pairing.
        /// </summary>
        private void ApplyCloseButton_OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Both trades must pass TradeValidationHelper before anything else is checked.
            if (TradeValidationHelper.IsTradeValid(this, _page9Model.SelectedOpenTrade) && TradeValidationHelper.IsTradeValid(this, _page9Model.SelectedImportCloseTradeBase))
            {
                // The two trades must match on ticker, instrument and position type, and the open
                // trade cannot be dated after the close trade.
                if (CloseTrade_SelectedItem_CorrectTickerFx_PositionType_DateTime(_page9Model.SelectedOpenTrade, _page9Model.SelectedImportCloseTradeBase))
                {
                    // The quantity is read from an input box. Cancelling it leaves everything
                    // unchanged.
                    if (DialogLauncher.TryShowDialog(() => new InputBoxWindow(StringLiteral.Tag_New_Price, StringLiteral.Tag_New_Price), out var closeTradeAssignDataBox, this) && !closeTradeAssignDataBox.CancelClicked)
                    {
                        // Only whole numbers are accepted, although the unassigned quantities are
                        // decimals.
                        if (!int.TryParse(closeTradeAssignDataBox.Input, out var assignQuantity))
                        {
                            DXMessageBox.Show(this, StringLiteral.The_Text_Is_Not_A_Valid_Quantity_, StringLiteral.Import_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }

                        // Zero is ignored, so no empty pairing is ever created.
                        if (assignQuantity == 0)
                            return;

                        // Checked against the open trade's free quantity. When an existing
                        // pairing is reassigned, its current amount still counts as used. For
                        // example, with 10 free and 5 already paired, entering 12 is refused even
                        // though the pair would only rise by 7.
                        if (assignQuantity > _page9Model.SelectedOpenTrade.QuantityUnassigned)
                        {
                            DXMessageBox.Show(this, StringLiteral.Open_Position_Does_Not_Contain_Enough_Quantity, StringLiteral.Import_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }

                        // The close trade's free quantity is checked the same way, and a negative
                        // quantity is refused.
                        if (assignQuantity < 0 || assignQuantity > _page9Model.SelectedImportCloseTradeBase.QuantityUnassigned)
                        {
                            DXMessageBox.Show(this, StringLiteral.The_Text_Is_Not_A_Valid_Quantity_, StringLiteral.Import_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }

                        // A pairing between the same two trades is reused, so one pair never has
                        // two entries.
                        if (TryGetCloseTradeQuantity(_page9Model.SelectedOpenTrade.CloseTradeQuantities, _page9Model.SelectedOpenTrade, _page9Model.SelectedImportCloseTradeBase, out var closeTradeQuantity))
                        {
                            // The entered quantity replaces the existing amount. For example, a
                            // pair at 5 with 3 entered ends at 3, not 8.
                            closeTradeQuantity.Quantity = assignQuantity;
                        }
                        else
                        {
                            // The same object goes into both trades' lists.
                            // RemoveCloseQuantityButton_OnClick has to take it out of both.
                            closeTradeQuantity = new CloseTradeQuantity();
                            closeTradeQuantity.Quantity = assignQuantity;

                            _page9Model.SelectedOpenTrade.CloseTradeQuantities.Add(closeTradeQuantity);
                            _page9Model.SelectedImportCloseTradeBase.CloseTradeQuantities.Add(closeTradeQuantity);
                        }

                        // A close trade with nothing left leaves the candidate list. For example,
                        // 10 units with 10 assigned leaves 0, and the trade is removed.
                        if (_page9Model.SelectedImportCloseTradeBase.QuantityUnassigned == decimal.Zero)
                        {
                            _page9Model.ImportCloseTrades.Remove(_page9Model.SelectedImportCloseTradeBase);
                        }
                    }
                }
                else
                {
                    DXMessageBox.Show(this, StringLiteral.Selected_Close_Trade_And_Selected_Open_Position_Mismatch, StringLiteral.Import_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// True when the two trades have the same ticker object, instrument and position type, and
        /// the open trade's time is not later than the close trade's. For example, an open on the
        /// 5th cannot take a close dated the 3rd.
        /// </summary>
        private static bool CloseTrade_SelectedItem_CorrectTickerFx_PositionType_DateTime(IOpenTrade openTrade, ImportCloseTradeBase importCloseTradeBase)
        {
            // Tickers are compared with ==, so a ticker counts as the same only where that
            // operator says so, not merely because the symbol matches.
            return openTrade.TickerBaseObject == importCloseTradeBase.TickerBaseObject
                   && openTrade.InstrumentType == importCloseTradeBase.InstrumentType
                   && openTrade.PositionType == importCloseTradeBase.PositionType
                   && openTrade.TransactionDateTime <= importCloseTradeBase.TransactionDateTime;
        }

        /// <summary>
        /// Searches the list in order and returns the first pairing whose open and close trades
        /// both match. If none matches it returns false and null.
        /// </summary>
        private static bool TryGetCloseTradeQuantity(IEnumerable<CloseTradeQuantity> closeTradeQuantities, IOpenTrade openTrade, ImportCloseTradeBase importCloseTradeBase, out CloseTradeQuantity closeTradeQuantity)
        {
            foreach (var existingCloseTradeQuantity in closeTradeQuantities)
            {
                if (existingCloseTradeQuantity.OpenTrade == openTrade && existingCloseTradeQuantity.ImportCloseTradeBase == importCloseTradeBase)
                {
                    closeTradeQuantity = existingCloseTradeQuantity;
                    return true;
                }
            }

            closeTradeQuantity = null;
            return false;
        }

        /// <summary>
        /// Removes a pairing taken from the button's DataContext and frees its quantity on both
        /// trades.
        /// </summary>
        private void RemoveCloseQuantityButton_OnClick(object sender, RoutedEventArgs e)
        {
            var closeTradeQuantity = (CloseTradeQuantity)((Button)sender).DataContext;

            // Checked before the removal. A close trade at zero had been dropped from the list by
            // ApplyCloseButton_OnClick, so it is put back before its quantity is freed.
            if (closeTradeQuantity.ImportCloseTradeBase.QuantityUnassigned == decimal.Zero)
            {
                Page9Model.ImportCloseTrades.Add(closeTradeQuantity.ImportCloseTradeBase);
            }

            // The pairing is removed from both sides, since ApplyCloseButton_OnClick added the
            // same object to each.
            closeTradeQuantity.ImportCloseTradeBase.CloseTradeQuantities.Remove(closeTradeQuantity);
            closeTradeQuantity.OpenTrade.CloseTradeQuantities.Remove(closeTradeQuantity);
        }

        /// <summary>
        /// Only import trades are changed. Database trades keep their own account and settings.
        /// </summary>
        private static void CopyTradeSettings(IOpenTrade openTrade, ITradeEntry trade)
        {
            if (trade is ImportTradeBase importTradeBase)
            {
                importTradeBase.AccountObject = openTrade.AccountObject;

                if (trade is ImportOpenTradeBase importOpenTradeBase)
                {
                    importOpenTradeBase.BrokerageFormulaObject = openTrade.BrokerageFormulaObject;
                    // Each import open trade gets its own ResultList built from the open trade's
                    // groups, not a reference to that trade's list.
                    importOpenTradeBase.TradeGroupObjects = new ResultList<TradeGroupObject>(openTrade.TradeGroupObjects);
                }
            }
        }

        /// <summary>
        /// A database wrapper counts only when it has at least one pairing. Any import trade counts
        /// whether it has pairings or not.
        /// </summary>
        private static bool HasCloseTradeQuantities(IOpenTrade openTrade)
        {
            if (openTrade is OpenTradeWrapper openTradeWrapper && openTradeWrapper.CloseTradeQuantities.Any())
            {
                return true;
            }

            // Open trades that are neither wrappers with pairings nor import trades return false
            // and are left off page 10.
            return openTrade is ImportTradeBase;
        }

        #endregion

        #region Page 10

        /// <summary>
        /// Emptied because Page_9_OnNext adds to page 10's list without clearing it.
        /// </summary>
        private void Page_10_OnBack()
        {
            Page10Model.Trades.Clear();
        }

        /// <summary>
        /// Keeps page 10's selected item in step with the review tree.
        /// </summary>
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _page10Model.SelectedItem = ReviewTree.SelectedItem;
        }

        #endregion

        #region Support

        /// <summary>
        /// Does nothing before the first load or generation, when no token source exists yet.
        /// </summary>
        private void CancelRefresh()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Returns true when any intermediate trade or expense fails. Every item is checked, with
        /// no early exit, so all failures are expanded for the user.
        /// </summary>
        private bool Validate_IntermediateTrades()
        {
            var hasErrors = false;

            // Trades comes from the intermediate model and covers both the open and the close
            // trades.
            foreach (TradeBase tradeBase in _intermediateTradesModel.Trades)
            {
                if (!tradeBase.Validate())
                {
                    hasErrors = true;
                    // A failing trade is expanded so its errors show in the tree.
                    tradeBase.IsExpanded = true;
                }

                foreach (var tradeExpense in tradeBase.TradeExpenses)
                {
                    if (!tradeExpense.Validate())
                    {
                        hasErrors = true;
                        tradeExpense.IsExpanded = true;
                        // The expense's parent trade is expanded too, otherwise the failing
                        // expense would stay hidden inside a collapsed node.
                        tradeExpense.TradeBase.IsExpanded = true;
                    }
                }
            }

            // True means at least one failure, so callers treat a true result as the case that
            // blocks the wizard.
            return hasErrors;
        }

        /// <summary>
        /// Works the same way as Validate_IntermediateTrades, but on the final model. It checks
        /// only import trades, so database wrappers are not validated here.
        /// </summary>
        private bool Validate_AllTrades()
        {
            var hasErrors = false;

            // OfType skips the database wrappers in AllTrades. Only trades coming from the import
            // can block Next or Finish.
            foreach (var importTradeBase in _finalTradesModel.AllTrades.OfType<ImportTradeBase>())
            {
                if (!importTradeBase.Validate())
                {
                    hasErrors = true;
                    importTradeBase.IsExpanded = true;
                }

                foreach (var importTradeExpense in importTradeBase.ImportTradeExpenses)
                {
                    if (!importTradeExpense.Validate())
                    {
                        hasErrors = true;
                        importTradeExpense.IsExpanded = true;
                        importTradeExpense.ImportTradeBase.IsExpanded = true;
                    }
                }
            }

            // Returns true when any import trade or expense failed. Page 8's Next and Finish both
            // go ahead only when it returns false.
            return hasErrors;
        }

        #endregion
    }
}
