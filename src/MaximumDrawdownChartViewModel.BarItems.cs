using PortfolioManager.BusinessModel;

public sealed partial class MaximumDrawdownChartViewModel
{
   /// <summary>
   /// Gives the trade filter commands their bar items: the trade status choice and the buttons
   /// that edit, add, reload and clear the filters the chart draws one drawdown series each for.
   /// </summary>
   private void RegisterForViewModelFormulaUserVariablePropertyChanged()
   {
      this.CreateJob().AddBar("DrawdownTradeFilter", "Trade Filter", 0);

      this.CreateJob().AddComboBoxEdit(
         "DrawdownTradeFilter",
         "DrawdownTradeFilterMode",
         "Trades",
         "Trade Filter",
         typeof(TradeFilterModeType),
         this.m_chartModel,
         model => model.TradeFilterModeType,
         null);

      this.CreateJob().AddButton("DrawdownTradeFilter", "DrawdownSelectTradeFilter", "Select Trade Filter", "Trade Filter", "Filter.png", this.m_addTradeFilter, null);
      this.CreateJob().AddButton("DrawdownTradeFilter", "DrawdownAddCurrentFilter", "Add Current Filter", "Trade Filter", "Add.png", this.m_confirmTradeFilter, null);
      this.CreateJob().AddButton("DrawdownTradeFilter", "DrawdownRefresh", "Refresh", "Trade Filter", "Refresh.png", this.m_refreshChart, null);
      this.CreateJob().AddButton("DrawdownTradeFilter", "DrawdownSelectAllTrades", "Select All Trades", "Trade Filter", "SelectAll.png", this.m_alwaysShowAllTrades, null);
   }
}
