namespace Views
{
    /// <summary>
    /// Base of the brokerage formula dialog: answers the trade expense formula requests of its
    /// view model by opening the matching dialog, owned by this window.
    /// </summary>
    public abstract class DialogWindow : TradingDialogs, IExpenseFormulaObserver
    {
        public void OnExpenseFormulasAdded(UserSession session, IObjectCollection<PortfolioManager.DatabaseModel.TradeExpenseFormulaObject> formulas)
        {
            DialogLauncher.ShowDialogSafely(() => new global::NewTradeExpenseFormulaWindow(session, formulas), this);
        }

        public void OnExpenseFormulasMapped(UserSession session, IReadOnlyModelCollection<PortfolioManager.DatabaseModel.TradeExpenseFormulaObject, PortfolioManager.DatabaseModel.TradeExpenseFormulaObject> formulas)
        {
            DialogLauncher.ShowDialogSafely(() => new global::EditTradeExpenseWindow(session, formulas), this);
        }
    }
}
