/*
 * Drives a maximum drawdown line chart with one series per trade filter snapshot. The toolbar
 * listeners created in CreateCommands do four things: confirm the current temporary filter into a
 * saved list, clear that list, refresh, or open a dialog that edits the temporary filter model.
 * OnLoadingStarted takes working copies of the chart settings and the temporary filter, then
 * builds the selected list from the saved filters followed by the temporary one. CreateLoadTask
 * reads those copies, so it relies on OnLoadingStarted having run first. The chart's date range
 * depends on the ticker quotes type and is recomputed whenever that type changes.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.TimeSeries;
using PortfolioManager.UI.ViewPanel.Chart.Line;
using PortfolioManager.UI.Window.SelectTradeFilter;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Bars;

public sealed partial class MaximumDrawdownChartViewModel : LineChartPanelBase
{
   private readonly MaximumDrawdownChartViewPanelModel m_chartModel;
   private MaximumDrawdownChartSettings m_settings;
   private readonly ResultList<TradeFilterSnapshot> m_allTradeFilters;
   private IReadOnlyList<TradeFilterSnapshot> m_selectedTradeFilters;
   private readonly TradesFilterModel m_tempTradesFilterModel;
   private TradeFilterSnapshot m_tempTradeFilter;

   private WeakEventListener<ItemClickEventArgs> m_alwaysShowAllTrades;
   private WeakEventListener<ItemClickEventArgs> m_confirmTradeFilter;
   private WeakEventListener<ItemClickEventArgs> m_refreshChart;
   private WeakEventListener<ItemClickEventArgs> m_addTradeFilter;

   public MaximumDrawdownChartViewModel(DocumentPanelManager documentPanelManager, UserSession userSession) : base(documentPanelManager, userSession)
   {
      // The chart starts with the user's own currency as base currency and with every trade status
      // included.
      this.m_chartModel = new MaximumDrawdownChartViewPanelModel() { BaseCurrencyObject = this.GetDataLoader().UserObject.CurrencyObject, TradeFilterModeType = TradeFilterModeType.All };
      this.m_allTradeFilters = new ResultList<TradeFilterSnapshot>();
      this.m_tempTradesFilterModel = new TradesFilterModel();
      this.CreateCommands();
      this.RegisterForViewModelFormulaUserVariablePropertyChanged();
      this.RegisterForTickerQuotesTypeChanged();
      // The range is computed once here; the subscription registered just above recomputes it on
      // later quote type changes.
      this.UpdateDateTimeRange();
   }

   public static string ChartTitle = "MaximumDrawdownChartViewPanelModel.SelectAllTrades";
   public static string ChartFooter = "MaximumDrawdownChartViewPanelModel.SelectAllTrades";

   private void RegisterForTickerQuotesTypeChanged()
   {
      PropertyChangedLinks links = this.GetPropertyChangedLinks();
      LineChartViewPanelModel viewModel = this.GetViewModel();
      links.SubscribeLazy<LineChartViewPanelModel, TickerQuotesType>(viewModel, model => model.TickerQuotesType, this.UpdateDateTimeRange);
   }

   private void CreateCommands()
   {
      this.m_alwaysShowAllTrades = new WeakEventListener<ItemClickEventArgs>((sender, item) =>
      {
         // Clearing the saved filters leaves only the temporary filter, which OnLoadingStarted
         // always appends.
         this.m_allTradeFilters.Clear();
         this.Refresh();
      });
      this.m_confirmTradeFilter = new WeakEventListener<ItemClickEventArgs>((sender, item) =>
      {
         // A filter is confirmed only when a temporary copy exists; before the first
         // OnLoadingStarted the field is null and the click does nothing.
         if (this.m_tempTradeFilter != null)
         {
            // The snapshot added is the copy taken at the last load. Clicking twice before a
            // reload adds the same snapshot twice, and each copy yields its own series.
            this.m_allTradeFilters.Add(this.m_tempTradeFilter);
            this.Refresh();
         }
      });
      this.m_refreshChart = new WeakEventListener<ItemClickEventArgs>(this.OnRefreshChart);
      this.m_addTradeFilter = new WeakEventListener<ItemClickEventArgs>(this.OnAddTradeFilter);
   }

   private void UpdateDateTimeRange()
   {
      // The padding extends the range end for every quotes type, and for Tick it also sets the
      // start, giving a window centred on now. Both ends are truncated to midnight.
      TimeSpan padding = DateOffsets.GetRangeMargin();

      switch (this.GetViewModel().TickerQuotesType)
      {
         case TickerQuotesType.EndOfDay:
            this.m_chartModel.DateTimeRange.Start = DateTime.Now.Subtract(DateOffsets.GetEndOfDayLookback()).Date;
            this.m_chartModel.DateTimeRange.End = DateTime.Now.Add(padding).Date;
            return;
         case TickerQuotesType.Realtime:
            this.m_chartModel.DateTimeRange.Start = DateTime.Now.Subtract(DateOffsets.GetRealtimeLookback()).Date;
            this.m_chartModel.DateTimeRange.End = DateTime.Now.Add(padding).Date;
            return;
         case TickerQuotesType.Tick:
            this.m_chartModel.DateTimeRange.Start = DateTime.Now.Subtract(padding).Date;
            this.m_chartModel.DateTimeRange.End = DateTime.Now.Add(padding).Date;
            return;
      }

      // Any other quotes type throws, including during construction.
      throw new InvalidEnumException(this.GetViewModel().TickerQuotesType, "Unsupported ticker quotes type");
   }

   protected override void OnLoadingStarted()
   {
      base.OnLoadingStarted();

      // Working copies keep the load from seeing settings or filter edits made after it starts.
      this.m_settings = this.m_chartModel.MakeWorkingCopy();
      this.m_tempTradeFilter = this.m_tempTradesFilterModel.MakeWorkingCopy();

      // The temporary filter is always last. With no saved filters, the list holds only that one
      // entry.
      this.m_selectedTradeFilters = EnumerableExtensions.ToBufferedList(this.m_allTradeFilters.Select(item => item).Concat(SequenceExtensions.ToSingleEnumerable(this.m_tempTradeFilter)));
   }

   protected override Optional<IEnumerable<SeriesEntry>> CreateLoadTask()
   {
      // If the range is invalid or no base currency is set, an error is logged and an empty
      // optional is returned.
      if (this.m_settings.GetDateTimeRange().IsValid(false) && this.m_settings.GetBaseCurrency() != null)
      {
         TypeSafeObjectID<CurrencyObject> baseCurrencyID = this.m_settings.GetBaseCurrency().TypeSafeCurrencyObjectID;
         TickerQuotesType quotesType = this.GetWorkingCopy().GetTickerQuotesType();
         TradeFilterModeType currentTradeFilterModeType = this.m_settings.GetTradeFilterMode();

         // Each load builds its own business model state with auto-update turned off.
         var businessModelState = new BusinessModelStateImpl(this.GetEnvironment(), options =>
         {
            options.SetTickerQuotesType(quotesType);
            options.SetAutoUpdate(false);
         });

         CurrencyObject baseCurrencyObject;
         // The currency is looked up by ID in the new session, so a currency deleted since it was
         // chosen is reported and yields an empty result.
         if (!businessModelState.Session.TryGetObject<CurrencyObject>(baseCurrencyID, out baseCurrencyObject))
         {
            this.LogMessage(MessageType.Error, $"The Base Currency, which is {this.m_settings.GetBaseCurrency().Name}, has been deleted.");

            return (Optional<IEnumerable<SeriesEntry>>)OptionFactory.GetSharedInstance();
         }

         // The data range is widened to cover the chart range before any trades are queried.
         businessModelState.DataRange.ExtendRange(true, this.m_settings.GetDateTimeRange());

         var seriesEntries = new ResultList<SeriesEntry>();
         for (int index = 0; index < this.m_selectedTradeFilters.Count; index++)
         {
            // The criteria list is rebuilt for every filter, so criteria applied by one snapshot
            // do not carry over to the next.
            businessModelState.TradeFilterList.ClearItems();
            businessModelState.TradeFilterList.AddItem(TradeFilterCriteria.ForTradeStatus(currentTradeFilterModeType));
            businessModelState.TradeFilterList.AddItem(TradeFilterCriteria.ForDataRange(this.m_settings.GetDateTimeRange()));

            this.m_selectedTradeFilters[index].ApplyFilters(businessModelState.TradeFilterList);

            var tradesList = new TradesList(businessModelState, baseCurrencyObject);
            // A filter with no trades produces no series, but the index still advances. If only
            // filters 0 and 2 have trades, the series are named "Max Drawdown - 0" and "Max
            // Drawdown - 2".
            if (tradesList.Count > 0)
            {
               var indicator = new ProfitLossIndicator(businessModelState, tradesList, quotesType, businessModelState.BusinessModelCache.GetCurrency(baseCurrencyObject), this.m_settings.GetDateTimeRange());
               ValueTimeSeries valueTimeSeries = indicator.CalculateSeries();

               seriesEntries.Add(new SeriesEntry() { Name = "Max Drawdown - " + index, Series = valueTimeSeries });
            }
            else
            {
               this.LogMessage(MessageType.Info, "The trade filter has no trades");
            }
         }

         // A Some result is returned even when every filter was skipped and the list is empty.
         return OptionFactory.Some<IEnumerable<SeriesEntry>>(seriesEntries);
      }

      this.LogMessage(MessageType.Error, "Select a valid date range and a base currency.");
      return (Optional<IEnumerable<SeriesEntry>>)OptionFactory.GetSharedInstance();
   }

   private void OnAddTradeFilter(object sender, ItemClickEventArgs item)
   {
      // The dialog edits the shared temporary filter model; the edits reach the chart only when
      // the next load copies that model.
      DialogLauncher.ShowDialogSafely(() => new Views.SelectTradeFilterWindow(this.GetEnvironment().GetUserId(), this.m_tempTradesFilterModel), this.GetHost().GetOwnerWindow());
   }

   private void OnRefreshChart(object sender, ItemClickEventArgs item)
   {
      this.Refresh();
   }
}
