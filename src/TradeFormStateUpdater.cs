using PortfolioManager.DatabaseModel;

public sealed class TradeFormStateUpdater
{
    /// <summary>
    /// Only writes the enabled flags; when a guard returns early, the flags keep whatever values
    /// they held before.
    /// </summary>
    public static void ApplyCurrencyConversionState(TradeViewModel tradeViewModel, TradeStateHolder tradeStateHolder)
    {
        // An invalid or disabled trade stops here, so the expense flags are not touched either.
        if (!tradeViewModel.TradeState.IsEnabled || !tradeViewModel.TradeState.IsValid)
            return;

        // A rate is only editable when the trade currency differs from its account currency.
        if (tradeViewModel.TradeState.CurrencyObject == tradeViewModel.TradeState.AccountCurrencyObject)
            tradeStateHolder.TradeUserInterfaceState.IsCurrencyConversionRateEnabled = false;
        else
            tradeStateHolder.TradeUserInterfaceState.IsCurrencyConversionRateEnabled = true;

        #region Expense handle

        // The trade flag above is already set before this check can return.
        if (!tradeViewModel.TradeExpenseState.IsEnabled || !tradeViewModel.TradeExpenseState.IsValid)
            return;
        var isCurrencyEquals_TradeExpense_Trade = (tradeViewModel.TradeExpenseState.CurrencyObject == tradeViewModel.TradeState.CurrencyObject);
        var isCurrencyEquals_TradeExpenseAccount = (tradeViewModel.TradeExpenseState.CurrencyObject == tradeViewModel.TradeExpenseState.AccountCurrencyObject);
        // Both currencies match the expense, so no conversion is needed and all four expense rate
        // controls are off.
        if (isCurrencyEquals_TradeExpense_Trade && isCurrencyEquals_TradeExpenseAccount)
        {
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateAvailableEnabled = false;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateEnabled = false;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateAvailableEnabled = false;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateEnabled = false;
        }
        else if (isCurrencyEquals_TradeExpense_Trade && !isCurrencyEquals_TradeExpenseAccount && !tradeViewModel.TradeExpenseState.IsTransactionDateTimeDifferent &&
            !tradeViewModel.TradeExpenseState.IsAccountDifferent)
        {
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateAvailableEnabled = false;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateEnabled = false;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateAvailableEnabled = false;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateEnabled = false;
        }
        else if (isCurrencyEquals_TradeExpense_Trade && !isCurrencyEquals_TradeExpenseAccount && (tradeViewModel.TradeExpenseState.IsTransactionDateTimeDifferent ||
          tradeViewModel.TradeExpenseState.IsAccountDifferent))
        {
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateAvailableEnabled = true;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateEnabled = true;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateAvailableEnabled = false;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateEnabled = false;
        }
        else if (!isCurrencyEquals_TradeExpense_Trade && isCurrencyEquals_TradeExpenseAccount)
        {
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateAvailableEnabled = false;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateEnabled = false;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateAvailableEnabled = true;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateEnabled = true;
        }
        else if (!isCurrencyEquals_TradeExpense_Trade && !isCurrencyEquals_TradeExpenseAccount && !tradeViewModel.TradeExpenseState.IsTransactionDateTimeDifferent)
        {
            if (tradeViewModel.TradeExpenseState.IsToTradeCurrencyCurrencyConversionRateAvailable)
            {
                tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateAvailableEnabled = true;
                tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateEnabled = true;
                tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateAvailableEnabled = true;
                tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateEnabled = true;
            }
            else
            {
                tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateAvailableEnabled = false;
                tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateEnabled = true;
                tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateAvailableEnabled = true;
                tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateEnabled = true;
            }
        }
        else if (!isCurrencyEquals_TradeExpense_Trade && !isCurrencyEquals_TradeExpenseAccount && tradeViewModel.TradeExpenseState.IsTransactionDateTimeDifferent)
        {
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateAvailableEnabled = false;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToAccountCurrencyConversionRateEnabled = true;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateAvailableEnabled = true;
            tradeStateHolder.TradeExpenseUserInterfaceState.IsToTradeCurrencyConversionRateEnabled = true;
        }
        #endregion
    }
}
