// Namespaces that files of the program name in their using lines but that hold none of the
// types those files use. Each needs one type to exist; NamespaceDoc (the usual holder of a
// namespace's documentation) is that type. Its summary names the files that use the namespace.

namespace PortfolioManager.Aggregation
{
    /// <summary>
    /// Named by the using lines of TradeExpenseProvider.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.BusinessModel.DataAccess.DeleteHandlers
{
    /// <summary>
    /// Named by the using lines of TradesList.ProfitLoss.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.BusinessModel.DataAccess.SaveHandlers
{
    /// <summary>
    /// Named by the using lines of TradesList.ProfitLoss.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.BusinessModel.DataAccess.Validation
{
    /// <summary>
    /// Named by the using lines of TradesList.ProfitLoss.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.BusinessModel.Exceptions
{
    /// <summary>
    /// Named by the using lines of TradesList.ProfitLoss.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.BusinessModel.Persistent
{
    /// <summary>
    /// Named by the using lines of TradesList.ProfitLoss.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.BusinessModel.Report
{
    /// <summary>
    /// Named by the using lines of LineChartViewPanelModel.cs, MaximumDrawdownChartViewPanelModel.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.CSV
{
    /// <summary>
    /// Named by the using lines of Page1Model.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Collection.Enumeration
{
    /// <summary>
    /// Named by the using lines of Page7Model.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Collection.GenericTypedList
{
    /// <summary>
    /// Named by the using lines of BrokerageFormulasPresenter.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Collection.ObjectModel
{
    /// <summary>
    /// Named by the using lines of IncomeWindowHelper.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Common.Extension
{
    /// <summary>
    /// Named by the using lines of IncludeEditorBase.cs, InstrumentFormulaValidator.cs, LineChartViewPanelModel.cs, TradeExpense.cs, TradeGroup.cs, TradeGroupUnion.cs, TrustDistribution.cs, TrustDistributionsList.cs, EditUserSellQuantity.cs, NewUserSellQuantity.cs, MarketInfo.cs, OpenTradeBaseObject.cs, BrokerageFormulasPresenter.cs, CrashReportPresenter.cs, MarketsPresenter.cs, SelectAccountObjectPresenter.cs, MarketsView.xaml.cs, TextAlignedMultivaluePathControlWithListEditorButton.xaml.cs, TextAlignedMultivalueTextControlWithListEditorButton.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.ComputerLanguages.Functions
{
    /// <summary>
    /// Named by the using lines of DelegateWrapper.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Core.ComponentModel.SimpleComponent
{
    /// <summary>
    /// Named by the using lines of AccountObject.cs, AccountTransactionObject.cs, AlertObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Core.Extensions
{
    /// <summary>
    /// Named by the using lines of CurrencyTestingValueObject.cs, DateTimeParameterObject.cs, DateTimeSavedValueObject.cs, DateTimeTestingValueObject.cs, DecimalParameterObject.cs, DecimalSavedValueObject.cs, DecimalTestingValueObject.cs, DoubleParameterObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Core.Logging
{
    /// <summary>
    /// Named by the using lines of CurrencyTestingValueObject.cs, DateTimeParameterObject.cs, DateTimeSavedValueObject.cs, DateTimeTestingValueObject.cs, DecimalParameterObject.cs, DecimalSavedValueObject.cs, DecimalTestingValueObject.cs, DoubleParameterObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Core.Property
{
    /// <summary>
    /// Named by the using lines of CloseForexTrade.cs, CloseFuturesTrade.cs, CloseShareMarginTrade.cs, CloseShareTrade.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Csv.Models
{
    /// <summary>
    /// Named by the using lines of Page7Model.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Csv.Models.ForexTradeHistory.InteractiveBrokers
{
    /// <summary>
    /// Named by the using lines of Page7Model.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Csv.Models.StockTransactionHistory.InteractiveBrokers
{
    /// <summary>
    /// Named by the using lines of Page7Model.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Culture
{
    /// <summary>
    /// Named by the using lines of Viewer.App.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DataFeed.Core.Data.Downloader
{
    /// <summary>
    /// Named by the using lines of DataFeedSubscriptions.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DataFeed.Core.Data.Request
{
    /// <summary>
    /// Named by the using lines of DataFeedSubscriptions.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DataFeed.Core.Logging
{
    /// <summary>
    /// Named by the using lines of AlphaVantageDataFeed2.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DataFeed.Core.Plugin.Standard.Setting
{
    /// <summary>
    /// Named by the using lines of ScrapedDividendDataFeed.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DataFeed.Core.Utility
{
    /// <summary>
    /// Named by the using lines of AlphaVantageDataFeed2.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DataFeed.Core.WebClientWrapper
{
    /// <summary>
    /// Named by the using lines of AlphaVantageDataFeed2.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DataFeed.Plugin.Yahoo.YahooStockInfoData
{
    /// <summary>
    /// Named by the using lines of YahooTickerInfoDataFeed.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DataFeed.Plugin.Yahoo.YahooTick
{
    /// <summary>
    /// Named by the using lines of YahooFinanceDataFeed.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DataModel
{
    /// <summary>
    /// Named by the using lines of Viewer.App.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DataServices
{
    /// <summary>
    /// Named by the using lines of ServiceContainer2.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Database.FirebirdSql
{
    /// <summary>
    /// Named by the using lines of OpenTradeBaseObjectValidator.cs, ReferenceDataSeeder.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Account
{
    /// <summary>
    /// Named by the using lines of CurrencyTestingValueObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Block
{
    /// <summary>
    /// Named by the using lines of MarketTestingValidator.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Event
{
    /// <summary>
    /// Named by the using lines of DividendDistributions.xaml.cs, NewDialogue.xaml.cs, NewTestingDataSet.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Exceptions
{
    /// <summary>
    /// Named by the using lines of TradeGroupObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.MarketData
{
    /// <summary>
    /// Named by the using lines of CurrencyTestingValueObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Objects.CorporateActions
{
    /// <summary>
    /// Named by the using lines of DividendDistributions.xaml.cs, NewDialogue.xaml.cs, NewTestingDataSet.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Portfolio
{
    /// <summary>
    /// Named by the using lines of TradesList.PropertiesAndDateRanges.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.PortfolioObjects
{
    /// <summary>
    /// Named by the using lines of ModelObjectBase.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Series
{
    /// <summary>
    /// Named by the using lines of DateTimeParameterObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.StockExchange
{
    /// <summary>
    /// Named by the using lines of TradesList.PropertiesAndDateRanges.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Trade
{
    /// <summary>
    /// Named by the using lines of CurrencyTestingValueObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Util
{
    /// <summary>
    /// Named by the using lines of TradeExpenseObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Validator
{
    /// <summary>
    /// Named by the using lines of TradeExpenseObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Dynamic
{
    /// <summary>
    /// Named by the using lines of BrokerageFormulasPresenter.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Enums
{
    /// <summary>
    /// Named by the using lines of TradesList.TradeCountsAndDaysHeld.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Events
{
    /// <summary>
    /// Named by the using lines of DividendDistributions.xaml.cs, NewDialogue.xaml.cs, NewTestingDataSet.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Extensions
{
    /// <summary>
    /// Named by the using lines of SecurityCatalog.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Framework.Utility
{
    /// <summary>
    /// Named by the using lines of TradeDictionaryWriter.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.IBApi
{
    /// <summary>
    /// Named by the using lines of TradesList.DaysHeldAndNetLiquidation.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.ImportTransaction.Base
{
    /// <summary>
    /// Named by the using lines of ImportCloseTradeDetailView.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.ImportTransaction.Core.Validator
{
    /// <summary>
    /// Named by the using lines of ImportTradeValidator.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Infrastructure.Localization
{
    /// <summary>
    /// Named by the using lines of CsvDataColumnValidator.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.InputView.InputControl
{
    /// <summary>
    /// Named by the using lines of TradeValidationHelper.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Localization.UI
{
    /// <summary>
    /// Named by the using lines of CloseForexTradeWindow.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Accounts
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Broker
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Currencies
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Data
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Database
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Events
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Flags
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Markets
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Trading
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Transactions
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Utility
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Model.Utils
{
    /// <summary>
    /// Named by the using lines of AccountTransactionBuilder.cs, TradesList.Risk.cs, TradesList.TradeCountsAndDaysHeld.cs, TradesList.DaysHeldAndNetLiquidation.cs, TradesList.NetAmountsAndInitialExposure.cs, MarketInfo.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Parameters
{
    /// <summary>
    /// Named by the using lines of SavedValueCollection.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Presentation.Pages.Asset
{
    /// <summary>
    /// Named by the using lines of TradesList.PropertiesAndDateRanges.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Presenter.Common.BaseObjectLongComboBox
{
    /// <summary>
    /// Named by the using lines of IncomeWindowHelper.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Presenter.Mvp
{
    /// <summary>
    /// Named by the using lines of TextAlignedMultivaluePathControlWithListEditorButton.xaml.cs, TextAlignedMultivalueTextControlWithListEditorButton.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Properties
{
    /// <summary>
    /// Named by the using lines of AccountTransactionsPanel.cs, AccountTransactionsView.cs, CurrencyParameterDescriptor.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Resource.FilterSorting
{
    /// <summary>
    /// Named by the using lines of DividendGridPanel.cs, OpenShareTradeWindowHelper.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Resource.Language
{
    /// <summary>
    /// Named by the using lines of DividendGridPanel.cs, OpenShareTradeWindowHelper.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Resources.Languages
{
    /// <summary>
    /// Named by the using lines of CustomCsvConfigurationValidator.cs, OpenTradeQueries.SaveAndAdjust.cs, PayoutViewModelBase.cs, QuoteSeriesLookupFunction.cs, ValueSeriesFunction.cs, CloseFuturesTradeWindow.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Scraper.Model
{
    /// <summary>
    /// Named by the using lines of CustomTradeExpenseGridViewPanelModel.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Security
{
    /// <summary>
    /// Named by the using lines of DataFeedObject.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Services
{
    /// <summary>
    /// Named by the using lines of Page7Model.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Session
{
    /// <summary>
    /// Named by the using lines of OpenShareTradeWindowHelper.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Settings.User
{
    /// <summary>
    /// Named by the using lines of DataFeedSubscriptions.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.SystemSupport
{
    /// <summary>
    /// Named by the using lines of Viewer.App.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.Model.Enum
{
    /// <summary>
    /// Named by the using lines of Page7Model.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.QuickWindow
{
    /// <summary>
    /// Named by the using lines of BrokerageFormulaView.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.Shared.Mvp
{
    /// <summary>
    /// Named by the using lines of TextAlignedMultivaluePathControlWithListEditorButton.xaml.cs, TextAlignedMultivalueTextControlWithListEditorButton.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.Text
{
    /// <summary>
    /// Named by the using lines of EditMarketTradingHoursTemplateWindow.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.Util
{
    /// <summary>
    /// Named by the using lines of DXChartsLineChart.cs, CloseForexTradeObjectWindow.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.View
{
    /// <summary>
    /// Named by the using lines of BrokerageFormulaView.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.ViewModel
{
    /// <summary>
    /// Named by the using lines of BrokerageFormulaView.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.ViewPanel.Summary.SummaryDetailNode
{
    /// <summary>
    /// Named by the using lines of SummaryViewState.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.ViewPanel.Trade.Tree
{
    /// <summary>
    /// Named by the using lines of TradeValidationHelper.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.Window.BasePopup
{
    /// <summary>
    /// Named by the using lines of TickerChangePage.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.Window.ImportTransaction.Core
{
    /// <summary>
    /// Named by the using lines of Page2Model.cs, Page3Model.cs, Page5Model.cs, Page6Model.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.Window.Trade.Common
{
    /// <summary>
    /// Named by the using lines of IncomeWindowHelper.cs, OpenShareTradeWindowHelper.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UI.Window.Trade.Entry.Common.Tax
{
    /// <summary>
    /// Named by the using lines of OpenShareTradeWindowHelper.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.UserInterface.Inputs
{
    /// <summary>
    /// Named by the using lines of TradeDictionaryWriter.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Util.Binding
{
    /// <summary>
    /// A type, as the `using static` lines name it; they call none of its members. Named by the using lines of CustomTrustDistributionGridViewPanelModel.cs, AustralianDividendsGridViewPanelModel.cs, DividendsGridViewPanelModel.cs, UpcomingDividendsGridViewPanelModel.cs, ClosedTradesGridViewPanelModel.cs, OpenTradesGridViewPanelModel.cs, TradeExpensesGridViewPanelModel.cs, TradeGroupsGridViewPanelModel.cs, TradeGroupUnionsGridViewPanelModel.cs.
    /// </summary>
    internal static class BindablePropertyChangedGetName
    {
    }
}

namespace PortfolioManager.Util.CodeDesign
{
    /// <summary>
    /// Named by the using lines of DXChartsLineChart.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Util.EventHandlers
{
    /// <summary>
    /// Named by the using lines of TradesList.TradeCountsAndDaysHeld.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Util.Extensions
{
    /// <summary>
    /// Named by the using lines of TradesList.TradeCountsAndDaysHeld.cs, TradesList.ProfitLoss.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Util.IO
{
    /// <summary>
    /// Named by the using lines of LayoutModule.cs, ClickableTextLabel.cs, ClickableTextPropertyBindingLabel.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Util.Logging
{
    /// <summary>
    /// Named by the using lines of ImportCloseTradeDetailView.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Util.Mvvm.MVVM_ExtensionMethods
{
    /// <summary>
    /// Named by the using lines of FinalImportFuturesOpenTradeDetailControl.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Util.Storage
{
    /// <summary>
    /// Named by the using lines of ServiceContainer2.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Util.Types
{
    /// <summary>
    /// Named by the using lines of TradesList.ProfitLoss.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Util.UI
{
    /// <summary>
    /// Named by the using lines of LayoutModule.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Utilities.Cryptography
{
    /// <summary>
    /// Named by the using lines of LicenseData.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Utility.Assert
{
    /// <summary>
    /// Named by the using lines of DataFeedSubscriptions.cs, LookupCache.cs, CrashReportPresenter.cs, InstallAuthenticatedLicensePresenter.cs, TradeExpenseFormulaSerializer.cs, UserTickerDataSettingsRules.cs, YahooEndOfDayFeed.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Utility.Synchronisation
{
    /// <summary>
    /// Named by the using lines of DataFeedSubscriptions.cs, LookupCache.cs, CrashReportPresenter.cs, InstallAuthenticatedLicensePresenter.cs, TradeExpenseFormulaSerializer.cs, UserTickerDataSettingsRules.cs, YahooEndOfDayFeed.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Utility.Workflow
{
    /// <summary>
    /// Named by the using lines of DataFeedSubscriptions.cs, LookupCache.cs, CrashReportPresenter.cs, InstallAuthenticatedLicensePresenter.cs, TradeExpenseFormulaSerializer.cs, UserTickerDataSettingsRules.cs, YahooEndOfDayFeed.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Validation.Validator.AppSetting
{
    /// <summary>
    /// Named by the using lines of SettingsEditorViewModel.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Validation.Validator.Presenter.Ticker
{
    /// <summary>
    /// Named by the using lines of AdjustmentWindow.xaml.cs, ImportTickersViewModel.cs, ImportMetastockViewModel.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Validation.Validator.Presenter.Trade
{
    /// <summary>
    /// Named by the using lines of AdjustmentWindow.xaml.cs, ImportTickersViewModel.cs, ImportMetastockViewModel.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Validation.Validator.Presenter.WatchList
{
    /// <summary>
    /// Named by the using lines of AdjustmentWindow.xaml.cs, ImportTickersViewModel.cs, ImportMetastockViewModel.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Validation.Validator.UI.Window.SelectTradeFilter
{
    /// <summary>
    /// Named by the using lines of SelectTradeFilterWindow.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Validation.Validator.UI.Window.Ticker
{
    /// <summary>
    /// Named by the using lines of ImportTickersFromListWindow.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Validation.Validator.UI.Window.Trade.Adjustment
{
    /// <summary>
    /// Named by the using lines of NewStockSplitWindow.cs, TickerChangePage.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.Validation.Validator.UI.Window.WatchList
{
    /// <summary>
    /// Named by the using lines of ImportTickerSymbolsFromListWindow.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.View.DesktopView
{
    /// <summary>
    /// Named by the using lines of InstallAuthenticatedLicensePresenter.cs, MarketsPresenter.cs, SelectAccountObjectPresenter.cs, SelectTickerQuotesTypeToDeletePresenter.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.View.Interface
{
    /// <summary>
    /// Named by the using lines of InstallAuthenticatedLicensePresenter.cs, MarketsPresenter.cs, SelectAccountObjectPresenter.cs, SelectTickerQuotesTypeToDeletePresenter.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.View.Market
{
    /// <summary>
    /// Named by the using lines of InstallAuthenticatedLicensePresenter.cs, MarketsPresenter.cs, SelectAccountObjectPresenter.cs, SelectTickerQuotesTypeToDeletePresenter.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.ViewModel
{
    /// <summary>
    /// Named by the using lines of NewBoolParameter.xaml.cs, MarketsPresenter.cs, SelectAccountObjectPresenter.cs, InstrumentFormulasWindow.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.ViewModels.Market
{
    /// <summary>
    /// Named by the using lines of DividendDistributions.xaml.cs, NewDialogue.xaml.cs, NewTestingDataSet.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
namespace PortfolioManager.Util.PropertyChangedLinker
{
    /// <summary>
    /// Also declared by PropertyChangedLinks.cs; declared here too so that the global alias
    /// PropertyChangedLinker (GlobalUsings.cs) always names a namespace.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.ImportTransaction.Exceptions
{
    /// <summary>
    /// Named by the using lines (using Exceptions;) of OpenForexTrade.cs, OpenFuturesTrade.cs,
    /// OpenMarginTradeBase.cs, OpenShareMarginTrade.cs, OpenShareTrade.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
