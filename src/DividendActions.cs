using System.Windows;

/// <summary>
/// Row actions shared by the income grids (dividends, Australian dividends, trust
/// distributions). Each takes the owner window, the session and the selected income row; the
/// callers rely on their buttons being disabled while no row is selected, so every action checks
/// the row again and shows the usual message when there is none.
/// </summary>
/// <remarks>
/// Incomes hold no documents and no link to a transaction or a portfolio grid row in this
/// program, so those actions only check the selection; no window is made up for them.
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

    public static void ViewInPortfolioGrid(Window owner, UserSession session, IncomeModel income)
    {
        ValidationDialogs.ValidateNotNull(owner, income);
    }

    public static void AddDocument(Window owner, UserSession session, IncomeModel income)
    {
        ValidationDialogs.ValidateNotNull(owner, income);
    }

    public static void ShowDocument(Window owner, UserSession session, IncomeModel income)
    {
        ValidationDialogs.ValidateNotNull(owner, income);
    }

    public static void ShowIncomeTransaction(Window owner, UserSession session, IncomeModel income)
    {
        ValidationDialogs.ValidateNotNull(owner, income);
    }

    public static void ShowCashTransaction(Window owner, UserSession session, IncomeModel income)
    {
        ValidationDialogs.ValidateNotNull(owner, income);
    }
}
