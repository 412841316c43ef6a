using System.Linq;
using System.Windows;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Row actions shared by the income grids (dividends, Australian dividends, trust
/// distributions). Each takes the owner window, the session and the selected income row; the
/// callers rely on their buttons being disabled while no row is selected, so every action checks
/// the row again and shows the usual message when there is none.
/// </summary>
/// <remarks>
/// The view actions open, through the panel manager, the panel that already lists the record.
/// Incomes hold no documents in this program, so the document actions only check the selection;
/// no window is made up for them.
/// </remarks>
public static class DividendActions
{
    /// <summary>
    /// Puts the symbol of the income's ticker on the clipboard.
    /// </summary>
    public static void CopyAssetNameToClipboard(Window owner, UserSession session, IncomeModel income)
    {
        if (ValidationDialogs.ValidateNotNull(owner, income))
        {
            Clipboard.SetText(income.StockTicker.Symbol);
        }
    }

    /// <summary>
    /// The open trades of the income's ticker.
    /// </summary>
    public static void ViewInPortfolioGrid(DocumentPanelManager host, UserSession session, IncomeModel income)
    {
        if (ValidationDialogs.ValidateNotNull(host.GetOwnerWindow(), income))
        {
            host.AddDocument(() => new OpenTradesPanel(host, session, new PortfolioFilter(TradeFilterCriteria.ForTicker(income.StockTicker.TickerKey)), true), string.Format(ResourceStrings.Lookup(-467546128), income.StockTicker.Symbol));
        }
    }

    public static void AddDocument(Window owner, UserSession session, IncomeModel income)
    {
        ValidationDialogs.ValidateNotNull(owner, income);
    }

    public static void ShowDocument(Window owner, UserSession session, IncomeModel income)
    {
        ValidationDialogs.ValidateNotNull(owner, income);
    }

    /// <summary>
    /// The transactions list, which lists the pending incomes.
    /// </summary>
    public static void ShowIncomeTransaction(DocumentPanelManager host, UserSession session, IncomeModel income)
    {
        if (ValidationDialogs.ValidateNotNull(host.GetOwnerWindow(), income))
        {
            host.AddDocument(() => new TransactionsViewModel(host, session), ResourceStrings.Lookup(-467546440));
        }
    }

    /// <summary>
    /// The account transactions of each account the income was paid out to; an income not paid
    /// out opens none.
    /// </summary>
    public static void ShowCashTransaction(DocumentPanelManager host, UserSession session, IncomeModel income)
    {
        if (ValidationDialogs.ValidateNotNull(host.GetOwnerWindow(), income))
        {
            foreach (AccountObject account in income.IncomeBaseObject.PayoutObjects.Select(payout => payout.AccountObject).Distinct())
            {
                host.AddDocument(() => new AccountTransactionsGridPanel(host, session, account.TypeSafeAccountObjectID), string.Format(ResourceStrings.Lookup(-467546170), account.Name));
            }
        }
    }
}
