/*
 * Keeps an import trade, its expenses and the shared currency state of a detail view in step by
 * registering property-change handlers. Each subscription names a watched property path, usually a
 * guard lambda, and a handler. On the trade view, changes to date, account and ticker are pushed
 * down into every expense that has not set its matching override flag. On the expense view,
 * clearing an override flag pulls the trade's value back into the expense, and the expense's
 * currency, account and flags are copied into the shared state. When that state changes,
 * TradeExpenseState recomputes how each expense converts into its account currency.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.UI.Window.ImportTransaction.Common;
using PortfolioManager.UI.Window.Trade.Entry.Common.CurrencyConversion;
using PortfolioManager.Util.PropertyChangedLinker;

/// <summary>
/// The class keeps no fields of its own; both entry points only register handlers on the supplied
/// links object, which holds all the wiring.
/// </summary>
public sealed class ImportTradeViewBinder
{
    /// <summary>
    /// Wires the trade-level view, where ImportTradeBase can be null or replaced at any time.
    /// </summary>
    public static void BindTradeBaseView(PropertyChangedLinks propertyChangedLinks, IFinalImportTradeBaseDetailViewControl windowInstance)
    {
        // The guard keeps the handler from dereferencing a null ImportTradeBase; expenses without
        // a date override follow the trade's date.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeBase.TransactionDateTime, () => windowInstance.ImportTradeBase != null, () =>
        {
            foreach (var expense in windowInstance.ImportTradeBase.ImportTradeExpenses)
            {
                if (expense.IsTransactionDateTimeDifferent)
                    continue;   // skip expenses with their own transaction date / time
                expense.TransactionDateTime = windowInstance.ImportTradeBase.TransactionDateTime;
            }
        });
        // A new account's currency becomes the target of the trade's conversion rate and of each
        // non-overriding expense's to-account rate. A null account leaves the expenses untouched.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeBase.AccountObject, () => windowInstance.ImportTradeBase != null, () =>
        {
            var newAccount = windowInstance.ImportTradeBase.AccountObject;
            if (newAccount != null)
            {
                var newCurrency = newAccount.CurrencyObject;
                windowInstance.ImportTradeBase.CurrencyConversionRate.TargetCurrencyObject = newCurrency;
                foreach (var expense in windowInstance.ImportTradeBase.ImportTradeExpenses)
                {
                    if (!expense.IsAccountDifferent)
                    {
                        expense.AccountObject = newAccount;
                        expense.ToAccountCurrencyCurrencyConversionRate.TargetCurrencyObject = newCurrency;
                    }
                }
            }

            // This sits outside the null check so that clearing the account also clears the
            // account currency held in the trade state.
            windowInstance.CurrencyState.TradeState.AccountCurrencyObject = windowInstance.ImportTradeBase?.AccountObject?.CurrencyObject;
        });
        // The ticker's currency becomes the source of the trade's conversion rate and the default
        // currency of each expense without a currency override.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeBase.TickerBaseObject, () => windowInstance.ImportTradeBase != null, () =>
        {
            if (windowInstance.ImportTradeBase.TickerBaseObject != null)
            {
                var newCurrency = windowInstance.ImportTradeBase.TickerBaseObject.CurrencyObject;
                windowInstance.ImportTradeBase.CurrencyConversionRate.SourceCurrencyObject = newCurrency;
                foreach (var expense in windowInstance.ImportTradeBase.ImportTradeExpenses)
                {
                    if (!expense.IsCurrencyDifferent)
                        expense.CurrencyObject = newCurrency;
                    // Unlike the line above, this runs for every expense: an expense that keeps
                    // its own currency still converts into the trade currency.
                    expense.ToTradeCurrencyCurrencyConversionRate.TargetCurrencyObject = newCurrency;
                }
            }

            windowInstance.CurrencyState.TradeState.CurrencyObject = windowInstance.ImportTradeBase?.TickerBaseObject?.CurrencyObject;
        });
        // There is no guard here because the handler must also react to ImportTradeBase becoming
        // null, which disables both currency states.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeBase, () =>
        {
            if (windowInstance.ImportTradeBase == null)
            {
                windowInstance.CurrencyState.TradeExpenseState.IsEnabled = false;
                windowInstance.CurrencyState.TradeState.IsEnabled = false;
                return;
            }

            windowInstance.CurrencyState.TradeExpenseState.IsEnabled = true;
            windowInstance.CurrencyState.TradeState.IsEnabled = true;
            // This refreshes the trade state's two currencies from the new trade, and the
            // TradeState subscription below reacts to that change.
            TradeState(windowInstance.CurrencyState.TradeState, windowInstance.ImportTradeBase);
        });
        // Any change to the shared trade state reruns the conversion rules for every expense of
        // the trade and then reapplies the UI state once.
        propertyChangedLinks.Subscribe(windowInstance.CurrencyState.TradeState, tradeState => tradeState, () => windowInstance.ImportTradeBase != null, () =>
        {
            foreach (var expense in windowInstance.ImportTradeBase.ImportTradeExpenses)
            {
                TradeExpenseState(windowInstance.CurrencyState.TradeState, expense);
            }

            TradeFormStateUpdater.ApplyCurrencyConversionState(windowInstance.CurrencyState, windowInstance.UserInterfaceState);
        });
    }

    /// <summary>
    /// Wires the view for a single expense, whose trade is reached through
    /// ImportTradeExpense.ImportTradeBase.
    /// </summary>
    public static void BindTradeExpenseView(PropertyChangedLinks propertyChangedLinks, IFinalImportTradeExpenseDetailViewControl windowInstance)
    {
        // The guard also requires the flag to be false, so the handler only acts when the override
        // is cleared, resetting the expense date to the trade's date.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.IsTransactionDateTimeDifferent, () => windowInstance.ImportTradeExpense != null && !windowInstance.ImportTradeExpense.IsTransactionDateTimeDifferent, () =>
        {
            windowInstance.ImportTradeExpense.TransactionDateTime = windowInstance.ImportTradeExpense.ImportTradeBase.TransactionDateTime;
        });
        // When the currency override is cleared, the expense takes the trade rate's source
        // currency, which the trade view sets to the ticker currency.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.IsCurrencyDifferent, () => windowInstance.ImportTradeExpense != null && !windowInstance.ImportTradeExpense.IsCurrencyDifferent, () =>
        {
            windowInstance.ImportTradeExpense.CurrencyObject = windowInstance.ImportTradeExpense.ImportTradeBase.CurrencyConversionRate.SourceCurrencyObject;
        });
        // When the account override is cleared, the expense takes the trade's account again.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.IsAccountDifferent, () => windowInstance.ImportTradeExpense != null && !windowInstance.ImportTradeExpense.IsAccountDifferent, () =>
        {
            windowInstance.ImportTradeExpense.AccountObject = windowInstance.ImportTradeExpense.ImportTradeBase.AccountObject;
        });
        // The expense currency is the starting point of both of its conversions, so it becomes the
        // source of the to-trade and the to-account rate.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.CurrencyObject, () => windowInstance.ImportTradeExpense != null, () =>
        {
            windowInstance.ImportTradeExpense.ToTradeCurrencyCurrencyConversionRate.SourceCurrencyObject = windowInstance.ImportTradeExpense.CurrencyObject;
            windowInstance.ImportTradeExpense.ToAccountCurrencyCurrencyConversionRate.SourceCurrencyObject = windowInstance.ImportTradeExpense.CurrencyObject;
        });
        // The to-account rate targets the account's currency, and a null account sets that target
        // to null.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.AccountObject, () => windowInstance.ImportTradeExpense != null, () =>
        {
            var conversionRate = windowInstance.ImportTradeExpense.ToAccountCurrencyCurrencyConversionRate;
            var account = windowInstance.ImportTradeExpense.AccountObject;
            var currency = account?.CurrencyObject;
            conversionRate.TargetCurrencyObject = currency;
        });
        // This mirrors the trade view's ImportTradeBase handler but takes the trade from the
        // expense and also reapplies the UI state.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense, () =>
        {
            if (windowInstance.ImportTradeExpense == null)
            {
                windowInstance.CurrencyState.TradeExpenseState.IsEnabled = false;
                windowInstance.CurrencyState.TradeState.IsEnabled = false;
                return;
            }

            windowInstance.CurrencyState.TradeExpenseState.IsEnabled = true;
            windowInstance.CurrencyState.TradeState.IsEnabled = true;
            TradeState(windowInstance.CurrencyState.TradeState, windowInstance.ImportTradeExpense.ImportTradeBase);
            TradeFormStateUpdater.ApplyCurrencyConversionState(windowInstance.CurrencyState, windowInstance.UserInterfaceState);
        });
        // Any change to the expense state reruns the conversion rules for this one expense only.
        propertyChangedLinks.Subscribe(windowInstance.CurrencyState.TradeExpenseState, tradeExpenseState => tradeExpenseState, () => windowInstance.ImportTradeExpense != null, () =>
        {
            TradeExpenseState(windowInstance.CurrencyState.TradeState, windowInstance.ImportTradeExpense);
            TradeFormStateUpdater.ApplyCurrencyConversionState(windowInstance.CurrencyState, windowInstance.UserInterfaceState);
        });
        // The handlers from here on copy expense fields into the shared expense state, so the
        // conversion rules and UI logic see current values.
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.CurrencyObject, () => windowInstance.ImportTradeExpense != null, () => {
            windowInstance.CurrencyState.TradeExpenseState.CurrencyObject = windowInstance.ImportTradeExpense.CurrencyObject;
        });
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.IsAccountDifferent, () => windowInstance.ImportTradeExpense != null, () => {
            windowInstance.CurrencyState.TradeExpenseState.IsAccountDifferent = windowInstance.ImportTradeExpense.IsAccountDifferent;
        });
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.AccountObject, () => windowInstance.ImportTradeExpense != null, () => {
            windowInstance.CurrencyState.TradeExpenseState.AccountCurrencyObject = windowInstance.ImportTradeExpense?.AccountObject?.CurrencyObject;
        });
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.IsTransactionDateTimeDifferent, () => windowInstance.ImportTradeExpense != null, () => {
            windowInstance.CurrencyState.TradeExpenseState.IsTransactionDateTimeDifferent = windowInstance.ImportTradeExpense.IsTransactionDateTimeDifferent;
        });
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.IsToTradeCurrencyCurrencyConversionRateAvailable, () => windowInstance.ImportTradeExpense != null, () => {
            windowInstance.CurrencyState.TradeExpenseState.IsToTradeCurrencyCurrencyConversionRateAvailable = windowInstance.ImportTradeExpense.IsToTradeCurrencyCurrencyConversionRateAvailable;
        });
        propertyChangedLinks.SubscribeLazy(windowInstance, instance => instance.ImportTradeExpense.IsToAccountCurrencyCurrencyConversionRateAvailable, () => windowInstance.ImportTradeExpense != null, () => {
            windowInstance.CurrencyState.TradeExpenseState.IsToAccountCurrencyCurrencyConversionRateAvailable = windowInstance.ImportTradeExpense.IsToAccountCurrencyCurrencyConversionRateAvailable;
        });
    }

    /// <summary>
    /// Chooses whether the expense converts to its account currency directly or through the trade
    /// currency, and when a to-account rate must be entered.
    /// </summary>
    private static void TradeExpenseState(TradeState tradeState, ImportTradeExpense importTradeExpense)
    {
        if (!tradeState.IsEnabled || !tradeState.IsValid || importTradeExpense.CurrencyObject == null || importTradeExpense.AccountObject == null)
            return;   // trade state not enabled / invalid / currency or account missing -> early quit

        // These two comparisons drive both decisions below; if either is true, a second conversion
        // is never routed.
        var tradeAndExpenseCurrenciesEqual = importTradeExpense.CurrencyObject == tradeState.CurrencyObject;
        var expenseAccountAndExpenseCurrenciesEqual = importTradeExpense.CurrencyObject == importTradeExpense.AccountObject.CurrencyObject;

        // The route through the trade currency is used only when the expense currency differs from
        // both the trade and account currencies, date and account follow the trade, a to-trade
        // rate exists and no direct to-account rate does. For example, a trade in USD, an account
        // in EUR and an expense in GBP convert GBP to USD and then USD to EUR.
        if (!tradeAndExpenseCurrenciesEqual &&
            !expenseAccountAndExpenseCurrenciesEqual &&
            !importTradeExpense.IsTransactionDateTimeDifferent &&
            !importTradeExpense.IsAccountDifferent &&
            importTradeExpense.IsToTradeCurrencyCurrencyConversionRateAvailable &&
            !importTradeExpense.IsToAccountCurrencyCurrencyConversionRateAvailable)
        {
            importTradeExpense.IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate = true;
            importTradeExpense.ToAccountCurrencyCurrencyConversionRate.SourceCurrencyObject = tradeState.CurrencyObject;
        }
        else
        {
            importTradeExpense.IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate = false;
            importTradeExpense.ToAccountCurrencyCurrencyConversionRate.SourceCurrencyObject = importTradeExpense.CurrencyObject;
        }

        // This runs after the routing block, which therefore read the previous availability flag.
        // This block only ever sets the flag to true: when no to-trade rate exists, or when the
        // date or account is overridden. In all other cases it leaves the flag as it was.
        if (!tradeAndExpenseCurrenciesEqual &&
            !expenseAccountAndExpenseCurrenciesEqual &&
            !importTradeExpense.IsTransactionDateTimeDifferent &&
            !importTradeExpense.IsToTradeCurrencyCurrencyConversionRateAvailable)
        {
            importTradeExpense.IsToAccountCurrencyCurrencyConversionRateAvailable = true;
        }
        else if (!tradeAndExpenseCurrenciesEqual &&
                 !expenseAccountAndExpenseCurrenciesEqual)
        {
            if (importTradeExpense.IsTransactionDateTimeDifferent ||
                importTradeExpense.IsAccountDifferent)
            {
                importTradeExpense.IsToAccountCurrencyCurrencyConversionRateAvailable = true;
            }
        }
    }

    /// <summary>
    /// Fills the trade state's account currency and trade currency from the trade's account and
    /// ticker.
    /// </summary>
    private static void TradeState(TradeState tradeState, ImportTradeBase importTradeBase)
    {
        tradeState.AccountCurrencyObject = importTradeBase
            .SelectOrDefault(it => it.AccountObject)
            .SelectOrDefault(it => it.CurrencyObject);
        tradeState.CurrencyObject = importTradeBase
            .SelectOrDefault(it => it.TickerBaseObject)
            .SelectOrDefault(it => it.CurrencyObject);
    }
}
