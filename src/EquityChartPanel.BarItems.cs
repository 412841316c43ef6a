using PortfolioManager.BusinessModel;

public sealed partial class EquityChartPanel
{
    /// <summary>
    /// Gives the trade filter commands their bar items: the trade status choice and the buttons
    /// that clear, add, reload and edit the filters the chart draws one series each for.
    /// </summary>
    private void InitializeControlCommand()
    {
        CreateJob().AddBar("EquityTradeFilter", "Trade Filter", 0);

        CreateJob().AddComboBoxEdit(
            "EquityTradeFilter",
            "EquityTradeFilterMode",
            "Trades",
            "Trade Filter",
            typeof(TradeFilterModeType),
            m_EquityChartEditor,
            model => model.TradeFilterModeType,
            null);

        CreateJob().AddButton("EquityTradeFilter", "EquitySelectTradeFilter", "Select Trade Filter", "Trade Filter", "Filter.png", m_OpenSelectTradeFilterDialogCommand, null);
        CreateJob().AddButton("EquityTradeFilter", "EquityAddCurrentFilter", "Add Current Filter", "Trade Filter", "Add.png", m_AddCurrentCommand, null);
        CreateJob().AddButton("EquityTradeFilter", "EquityReplaceCurrentFilter", "Replace Current Filter", "Trade Filter", "Refresh.png", m_ReplaceCurrentCommand, null);
        CreateJob().AddButton("EquityTradeFilter", "EquitySelectAllTrades", "Select All Trades", "Trade Filter", "SelectAll.png", m_SelectAllCommand, null);
    }
}
