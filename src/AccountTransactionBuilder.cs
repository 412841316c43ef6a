/*
 * Turns the stored open trades, close trades, trade expenses, income payouts and account
 * transactions of one account within a date range into a single list of account transaction
 * objects for an account history. AddAccountTransactions queries each source in turn and passes
 * every record to a per-kind builder, which works out a signed amount, a currency conversion and a
 * formatted description, then appends one item to the shared result list. Trade amounts come from
 * per-instrument margin and notional functions plus filtered fees, and descriptions are built from
 * resource-string fragments, user quantity formats and the ticker currency's culture and
 * precision. Record kinds it cannot handle raise exceptions rather than being skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Model.Data;

/// <summary>
/// Stateless helper: every member is static, and all output goes into the caller's ResultList.
/// </summary>
public sealed class AccountTransactionBuilder
{
    /// <summary>
    /// Convenience entry point that starts from an empty list, so the result holds only this
    /// account's transactions for the range.
    /// </summary>
    public static ResultList<PortfolioManager.BusinessModel.IAccountTransaction> CreateAccountTransactions(PortfolioManager.BusinessModel.IBusinessModelState state, IDateRange dateRange, PortfolioManager.DatabaseModel.AccountObject account)
    {
        ResultList<PortfolioManager.BusinessModel.IAccountTransaction> list = new ResultList<PortfolioManager.BusinessModel.IAccountTransaction>();
        AccountTransactionBuilder.AddAccountTransactions(state, dateRange, account, list);
        return list;
    }

    /// <summary>
    /// Appends rather than replaces, so a caller can gather several accounts into one list. Items
    /// are added grouped by source (open trades, close trades, trade expenses, payouts, then plain
    /// account transactions) and are not sorted by date here. Each query gets false as its first
    /// argument and the same account and range.
    /// </summary>
    public static void AddAccountTransactions(PortfolioManager.BusinessModel.IBusinessModelState state, IDateRange dateRange, PortfolioManager.DatabaseModel.AccountObject account, ResultList<PortfolioManager.BusinessModel.IAccountTransaction> accountTransactions)
    {
        PortfolioManager.DatabaseModel.OpenTradeBaseObject openTradeBaseObject = default(PortfolioManager.DatabaseModel.OpenTradeBaseObject);

        // Each open trade becomes a single negative-amount entry; see
        // AddOpenTradeAccountTransaction.
        foreach (var openTradeBaseObject1 in OpenTradeQueries.GetOpenTradeObjectsFromAccountByDate(false, account, dateRange))
        {
            openTradeBaseObject = openTradeBaseObject1;

            AccountTransactionBuilder.AddOpenTradeAccountTransaction(state, account, openTradeBaseObject, accountTransactions);
        }

        // Each close trade becomes one entry whose amount returns the margin plus profit or loss,
        // net of fees.
        foreach (var closeTradeBaseObject in ClosedTradesProvider.GetCloseTradeObjectsFromAccountByDate(false, account, dateRange))
        {
            AccountTransactionBuilder.AddCloseTradeAccountTransaction(state, account, closeTradeBaseObject, accountTransactions);
        }

        // Trade expenses queried by account and date become entries of their own, separate from
        // the fees folded into the trade amounts below.
        foreach (var tradeExpenseObject in TradeExpenseRepository.GetTradeExpenseObjectsFromAccountByDate(false, account, dateRange))
        {
            AccountTransactionBuilder.AddTradeExpenseAccountTransaction(state, account, tradeExpenseObject, accountTransactions);
        }

        // Income payouts; their IncomeBaseObject must be one of the three income kinds handled
        // below, or the whole build throws.
        foreach (PayoutObject payoutObject in IncomePayoutCollection.GetPayoutObjectsFromAccountByDate(false, account, dateRange))
        {
            AccountTransactionBuilder.AddPayoutAccountTransaction(state, account, payoutObject, accountTransactions);
        }

        // Stored account transactions need no amount or description work; they are wrapped
        // directly.
        foreach (PortfolioManager.DatabaseModel.AccountTransactionObject accountTransactionObject in AccountTransactionList.GetAccountTransactionObjectsFromAccountByDate(false, account, dateRange))
        {
            AccountTransactionBuilder.AddAccountTransactionAccountTransaction(state, accountTransactionObject, accountTransactions);
        }
    }

    /// <summary>
    /// Builds the entry for one payout. The amount is the payout's stored Amount, unchanged in
    /// sign, and the date is the income payment date rather than a transaction date.
    /// </summary>
    private static void AddPayoutAccountTransaction(PortfolioManager.BusinessModel.IBusinessModelState state, PortfolioManager.DatabaseModel.AccountObject account, PortfolioManager.DatabaseModel.PayoutObject payoutObject, ResultList<PortfolioManager.BusinessModel.IAccountTransaction> accountTransactions)
    {
        PortfolioManager.BusinessModel.IBusinessModelState state2 = state;
        PortfolioManager.DatabaseModel.CurrencyConversionRateObject currencyConversionRateObject = payoutObject.CurrencyConversionRateObject;

        // The conversion comes from the shared business-model cache, keyed by the payout's own
        // rate record.
        ICurrencyConversion exchangeRateRecord = state2.BusinessModelCache.GetCurrencyConversionRate(state2, currencyConversionRateObject);
        string description = null;

        // Tested before the DividendObject branch, so an AustralianDividendObject that would also
        // pass the DividendObject test still gets its own description format.
        AustralianDividendObject australianDividendObject1 = payoutObject.IncomeBaseObject as AustralianDividendObject;

        if (australianDividendObject1 != null)
        {
            description = GetCustomAmountDescriptionString(australianDividendObject1);
        }
        else
        {
            DividendObject dividendObject;
            TrustDistributionObject trustDistributionObject;

            // Pattern of assignment inside the condition: each cast is tried in order and the
            // first non-null match picks the description overload.
            if ((dividendObject = payoutObject.IncomeBaseObject as DividendObject) != null)
            {
                description = GetCustomAmountDescriptionString(dividendObject);
            }
            else if ((trustDistributionObject = payoutObject.IncomeBaseObject as TrustDistributionObject) != null)
            {
                description = GetCustomAmountDescriptionString(trustDistributionObject);
            }
            else
            {
                // Any other income type is an error, so a new income subtype must get a branch
                // here before its payouts can appear in the history.
                throw new Exception(string.Format(ResourceStrings.Lookup(-467426590), ResourceStrings.Lookup(-467426686), ResourceStrings.Lookup(-467426671), payoutObject.IncomeBaseObject.GetType()));
            }
        }

        // The type label passed here differs from the one used for trades; the description is
        // whichever string was built above.
        PortfolioManager.BusinessModel.IAccountTransaction accountTransaction = new AccountTransaction(state, payoutObject.TypeSafePayoutObjectID, account, payoutObject.IncomeBaseObject.IncomePaymentDate, exchangeRateRecord, payoutObject.Amount, ResourceStrings.Lookup(-467426632), description);

        accountTransactions.Add(accountTransaction);
    }

    /// <summary>
    /// Plain account transaction records are wrapped in TransactionItem with the state alone; no
    /// account, rate or description is computed here.
    /// </summary>
    private static void AddAccountTransactionAccountTransaction(PortfolioManager.BusinessModel.IBusinessModelState state, PortfolioManager.DatabaseModel.AccountTransactionObject accountTransactionObject, ResultList<PortfolioManager.BusinessModel.IAccountTransaction> accountTransactions)
    {
        TransactionItem accountTransaction = new TransactionItem(state, accountTransactionObject);

        accountTransactions.Add(accountTransaction);
    }

    /// <summary>
    /// Builds the entry for opening a position. The amount is margin plus opening fees, negated
    /// below, so a margin of 500 with fees of 10 is recorded as -510.
    /// </summary>
    private static void AddOpenTradeAccountTransaction(PortfolioManager.BusinessModel.IBusinessModelState state, PortfolioManager.DatabaseModel.AccountObject account, PortfolioManager.DatabaseModel.OpenTradeBaseObject openTradeBaseObject, ResultList<PortfolioManager.BusinessModel.IAccountTransaction> accountTransactions)
    {
        string description = GetOpenPositionTradeDescriptionString(openTradeBaseObject);
        PortfolioManager.BusinessModel.IBusinessModelState state2 = state;
        PortfolioManager.DatabaseModel.CurrencyConversionRateObject currencyConversionRateObject = openTradeBaseObject.CurrencyConversionRateObject;

        // Uses the trade's own conversion rate record through the cache, as the close and payout
        // builders do.
        ICurrencyConversion exchangeRateRecord = state2.BusinessModelCache.GetCurrencyConversionRate(state2, currencyConversionRateObject);
        // Dispatches on the concrete trade subtype; an unknown subtype throws before any entry is
        // added.
        decimal amount = GetOpenTradeAmountAccountHistory(openTradeBaseObject);

        // all trades are treated as decreases of funds whether it's open long position , open short position or initial margin on a short position

        PortfolioManager.BusinessModel.IAccountTransaction accountTransaction = new AccountTransaction(state, openTradeBaseObject.TypeSafeOpenTradeBaseObjectID, account, openTradeBaseObject.TransactionDateTime, exchangeRateRecord, amount * decimal.MinusOne, ResourceStrings.Lookup(-467426742), description);

        accountTransactions.Add(accountTransaction);
    }

    /// <summary>
    /// Builds the entry for closing all or part of a position; unlike the open case the amount is
    /// kept positive, since it is the cash coming back.
    /// </summary>
    private static void AddCloseTradeAccountTransaction(PortfolioManager.BusinessModel.IBusinessModelState state, PortfolioManager.DatabaseModel.AccountObject account, PortfolioManager.DatabaseModel.CloseTradeBaseObject closeTradeBaseObject, ResultList<PortfolioManager.BusinessModel.IAccountTransaction> accountTransactions)
    {
        string description = GetCloseTradeDescriptionString(closeTradeBaseObject);
        PortfolioManager.BusinessModel.IBusinessModelState state2 = state;
        PortfolioManager.DatabaseModel.CurrencyConversionRateObject currencyConversionRateObject = closeTradeBaseObject.CurrencyConversionRateObject;

        ICurrencyConversion exchangeRateRecord = state2.BusinessModelCache.GetCurrencyConversionRate(state2, currencyConversionRateObject);
        // Positive when margin plus profit exceeds fees, and can go negative on a large loss.
        decimal amount = GetCloseTradeAmountAccountHistory(closeTradeBaseObject);

        // Shares its type label with the open-trade entry, so opens and closes fall under the same
        // category.
        PortfolioManager.BusinessModel.IAccountTransaction accountTransaction = new AccountTransaction(state, closeTradeBaseObject.TypeSafeCloseTradeBaseObjectID, account, closeTradeBaseObject.TransactionDateTime, exchangeRateRecord, amount, ResourceStrings.Lookup(-467426742), description);

        accountTransactions.Add(accountTransaction);
    }

    /// <summary>
    /// Builds the entry for a standalone trade expense. The flag picks between converting straight
    /// to the account currency with the stored rate, and converting here through the trade currency
    /// first.
    /// </summary>
    private static void AddTradeExpenseAccountTransaction(PortfolioManager.BusinessModel.IBusinessModelState state, PortfolioManager.DatabaseModel.AccountObject account, PortfolioManager.DatabaseModel.TradeExpenseObject tradeExpenseObject, ResultList<PortfolioManager.BusinessModel.IAccountTransaction> accountTransactions)
    {
        ICurrencyConversion exchangeRateRecord;
        decimal amount;

        // Direct path: the raw Amount is kept and the account-currency rate record is handed to
        // the view model for conversion.
        if (!tradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate)
        {
            exchangeRateRecord = new CurrencyConversionRateViewModel(state, tradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject);
            amount = tradeExpenseObject.Amount;
        }
        else
        {
            // Two-step path: because the amount below is already in account currency, the rate
            // passed on is an identity rate of one from the account currency to itself.
            exchangeRateRecord = new PortfolioManager.BusinessModel.CustomCurrencyConversionRate
            (
                state,
                state.BusinessModelCache.GetCurrency(account.CurrencyObject),
                decimal.One,
                state.BusinessModelCache.GetCurrency(account.CurrencyObject)
            );

            // Amount times the trade-currency rate times the account-currency rate; for example 10
            // × 0.5 × 2 = 10 in account currency. Both rate objects must be present on this path.
            amount = tradeExpenseObject.Amount * tradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.ConversionRate * tradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.ConversionRate;
        }

        // The description wraps the owning open or close trade's description.
        string description = GetAccountDescriptionString(tradeExpenseObject);

        // The expense amount is passed as is, with no sign flip here, unlike the open-trade
        // builder.
        PortfolioManager.BusinessModel.IAccountTransaction accountTransaction = new AccountTransaction(state, tradeExpenseObject.TypeSafeTradeExpenseObjectID, account, tradeExpenseObject.TransactionDateTime, exchangeRateRecord, amount, ResourceStrings.Lookup(-467426745), description);

        accountTransactions.Add(accountTransaction);
    }

    /// <summary>
    /// Maps each close subtype to its matching open subtype so the generic overload can cast the
    /// linked open trades. Every branch currently passes the same MarginCalculator functions; only
    /// the type pairing differs.
    /// </summary>
    private static decimal GetCloseTradeAmountAccountHistory(PortfolioManager.DatabaseModel.CloseTradeBaseObject closeTradeBaseObject)
    {
        // The order of these type tests matters only if subtypes inherit from one another; the
        // first match wins.
        if (closeTradeBaseObject is PortfolioManager.DatabaseModel.CloseShareTradeObject)
        {
            return GetCloseTradeAmountAccountHistory<PortfolioManager.DatabaseModel.CloseShareTradeObject, PortfolioManager.DatabaseModel.OpenShareTradeObject>
            (
                (PortfolioManager.DatabaseModel.CloseShareTradeObject) closeTradeBaseObject,
                MarginCalculator.ComputeNotional,
                MarginCalculator.ComputeMargin
            );
        }

        if (closeTradeBaseObject is PortfolioManager.DatabaseModel.CloseShareMarginTradeObject)
        {
            return GetCloseTradeAmountAccountHistory<PortfolioManager.DatabaseModel.CloseShareMarginTradeObject, PortfolioManager.DatabaseModel.OpenShareMarginTradeObject>
            (
                (PortfolioManager.DatabaseModel.CloseShareMarginTradeObject)closeTradeBaseObject,
                MarginCalculator.ComputeNotional,
                MarginCalculator.ComputeMargin
            );
        }

        if (closeTradeBaseObject is PortfolioManager.DatabaseModel.CloseFuturesTradeObject)
        {
            return GetCloseTradeAmountAccountHistory<PortfolioManager.DatabaseModel.CloseFuturesTradeObject, PortfolioManager.DatabaseModel.OpenFuturesTradeObject>
            (
                (PortfolioManager.DatabaseModel.CloseFuturesTradeObject)closeTradeBaseObject,
                MarginCalculator.ComputeNotional,
                MarginCalculator.ComputeMargin
            );
        }

        if (closeTradeBaseObject is PortfolioManager.DatabaseModel.CloseForexTradeObject)
        {
            return GetCloseTradeAmountAccountHistory<PortfolioManager.DatabaseModel.CloseForexTradeObject, PortfolioManager.DatabaseModel.OpenForexTradeObject>
            (
                (PortfolioManager.DatabaseModel.CloseForexTradeObject)closeTradeBaseObject,
                MarginCalculator.ComputeNotional,
                MarginCalculator.ComputeMargin
            );
        }

        // Unknown close types fail loudly, so a new instrument needs a branch here and one in the
        // open-trade dispatcher.
        throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467426730), closeTradeBaseObject.GetType()));
    }

    /// <summary>
    /// Sums over every lot this close matched. For each lot it adds the margin originally committed
    /// for the closed quantity and the profit from the notional difference, then subtracts the
    /// eligible fees. Example: margin 500, long lot with original notional 1000 and closing
    /// notional 1200 gives a profit of 200; with fees of 10 the result is 500 + 200 - 10 = 690.
    /// </summary>
    private static decimal GetCloseTradeAmountAccountHistory<CloseTradeT, OpenTradeT>(CloseTradeT closeTradeBaseObject, System.Func<OpenTradeT, decimal, decimal, decimal> notionalValueFunction, System.Func<OpenTradeT, decimal, decimal, decimal> marginValueFunction) where CloseTradeT : PortfolioManager.DatabaseModel.CloseTradeBaseObject where OpenTradeT : PortfolioManager.DatabaseModel.OpenTradeBaseObject
    {
        decimal profit = 0.0M;
        PortfolioManager.DatabaseModel.CloseTradeQuantityObject closeTradeQuantityObject = default(PortfolioManager.DatabaseModel.CloseTradeQuantityObject);

        decimal originalAmount;
        PortfolioManager.DatabaseModel.OpenTradeQuantityObject openTradeQuantityObject = default(PortfolioManager.DatabaseModel.OpenTradeQuantityObject);
        OpenTradeT openTradeBaseObject = default(OpenTradeT);
        originalAmount = 0M;

        // A close can draw from several open lots at different prices, which is why profit and
        // margin are accumulated per quantity record.
        foreach (PortfolioManager.DatabaseModel.CloseTradeQuantityObject closeTradeQuantityObject1 in closeTradeBaseObject.CloseTradeQuantityObjects)
        {
            closeTradeQuantityObject = closeTradeQuantityObject1;
            openTradeQuantityObject = closeTradeQuantityObject1.OpenTradeQuantityObject;
            // This cast fails at run time if a lot's open trade is not of the paired OpenTradeT
            // type.
            openTradeBaseObject = (OpenTradeT) openTradeQuantityObject.OpenTradeBaseObject;

            // Both notionals use the quantity being closed, not the lot's full quantity; only the
            // price differs, open price against this close's price.
            decimal originalNotionalValue = notionalValueFunction(openTradeBaseObject, openTradeQuantityObject.Price, closeTradeQuantityObject.Quantity);
            decimal closingNotionalValue = notionalValueFunction(openTradeBaseObject, closeTradeBaseObject.Price, closeTradeQuantityObject.Quantity);

            // Long gains when the price rises, short when it falls, so the subtraction order
            // flips. With notionals of 1000 at open and 1200 at close, profit is +200 for a long
            // and -200 for a short.
            if (openTradeBaseObject.PositionType == PortfolioManager.DatabaseModel.PositionType.Long)
            {
                profit = profit + closingNotionalValue - originalNotionalValue;
            }
            else if (openTradeBaseObject.PositionType == PortfolioManager.DatabaseModel.PositionType.Short)
            {
                profit = profit + originalNotionalValue - closingNotionalValue;
            }
            else
            {
                // Any other position type aborts the whole calculation.
                throw new InvalidEnumException(openTradeBaseObject.PositionType, ResourceStrings.Lookup(-467426691));
            }

            // Margin is valued at the opening price for the closed quantity, so the committed
            // funds are returned at their original value and not revalued.
            originalAmount = originalAmount + marginValueFunction(openTradeBaseObject, openTradeQuantityObject.Price, closeTradeQuantityObject.Quantity);
        }

        // Only fees passing GetFeeTradeExpenseObjects count; the rest are listed as separate
        // expense entries.
        decimal fees = GetSumOfAmounts(GetFeeTradeExpenseObjects(closeTradeBaseObject.TradeExpenseObjects));

        // With no quantity records, originalAmount and profit stay zero and the result is just
        // minus the fees.
        return originalAmount + profit - fees;
    }

    /// <summary>
    /// Dispatches the open trade to the generic margin calculation by its concrete subtype,
    /// mirroring the close-trade dispatcher.
    /// </summary>
    private static decimal GetOpenTradeAmountAccountHistory(PortfolioManager.DatabaseModel.OpenTradeBaseObject openTradeBaseObject)
    {
        if (openTradeBaseObject is PortfolioManager.DatabaseModel.OpenShareTradeObject)
        {
            return GetOpenTradeAmountAccountHistory<PortfolioManager.DatabaseModel.OpenShareTradeObject>((PortfolioManager.DatabaseModel.OpenShareTradeObject)openTradeBaseObject, MarginCalculator.ComputeMargin);
        }

        if (openTradeBaseObject is PortfolioManager.DatabaseModel.OpenShareMarginTradeObject)
        {
            return GetOpenTradeAmountAccountHistory<PortfolioManager.DatabaseModel.OpenShareMarginTradeObject>((PortfolioManager.DatabaseModel.OpenShareMarginTradeObject)openTradeBaseObject, MarginCalculator.ComputeMargin);
        }

        if (openTradeBaseObject is PortfolioManager.DatabaseModel.OpenFuturesTradeObject)
        {
            return GetOpenTradeAmountAccountHistory<PortfolioManager.DatabaseModel.OpenFuturesTradeObject>((PortfolioManager.DatabaseModel.OpenFuturesTradeObject)openTradeBaseObject, MarginCalculator.ComputeMargin);
        }

        if (openTradeBaseObject is PortfolioManager.DatabaseModel.OpenForexTradeObject)
        {
            return GetOpenTradeAmountAccountHistory<PortfolioManager.DatabaseModel.OpenForexTradeObject>((PortfolioManager.DatabaseModel.OpenForexTradeObject)openTradeBaseObject, MarginCalculator.ComputeMargin);
        }

        // Unsupported open trade types stop the build with a formatted message naming the runtime
        // type.
        throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467426781), openTradeBaseObject.GetType()));
    }

    /// <summary>
    /// Returns the funds committed when opening: margin for the original quantity at the original
    /// price, plus fees. The caller negates this total.
    /// </summary>
    private static decimal GetOpenTradeAmountAccountHistory<T>(T openTradeBaseObject, System.Func<T, decimal, decimal, decimal> marginValueFunction) where T : PortfolioManager.DatabaseModel.OpenTradeBaseObject
    {
        // Uses the original quantity record, so later partial closes do not shrink the amount
        // shown for the opening.
        PortfolioManager.DatabaseModel.OpenTradeQuantityObject openTradeQuantityObject = openTradeBaseObject.OriginalOpenTradeQuantityObject;
        decimal originalPurchaseValue = marginValueFunction(openTradeBaseObject, openTradeQuantityObject.Price, openTradeQuantityObject.Quantity);

        // Fees are added here but subtracted on close, because both reduce the cash returned or
        // increase the cash spent.
        decimal originalPurchaseFee = GetSumOfAmounts(GetFeeTradeExpenseObjects(openTradeBaseObject.TradeExpenseObjects));

        // Example: margin 500 and fees 10 give 510, which AddOpenTradeAccountTransaction records
        // as -510.
        return originalPurchaseValue + originalPurchaseFee;
    }

    /// <summary>
    /// The expense description is the description of the trade that owns the expense, inserted into
    /// a resource format.
    /// </summary>
    private static string GetAccountDescriptionString(PortfolioManager.DatabaseModel.TradeExpenseObject tradeExpenseObject)
    {
        string tradeInformation2;

        // Any owner type other than OpenTrade is treated as a close trade, so CloseTradeBaseObject
        // must be set in that case.
        if (tradeExpenseObject.TradeExpenseOwnerType == PortfolioManager.DatabaseModel.TradeExpenseOwnerType.OpenTrade)
        {
            tradeInformation2 = GetOpenPositionTradeDescriptionString(tradeExpenseObject.OpenTradeBaseObject);
        }
        else
        {
            tradeInformation2 = GetCloseTradeDescriptionString(tradeExpenseObject.CloseTradeBaseObject);
        }

        // The owning trade's text fills the single placeholder of this resource format.
        return string.Format(ResourceStrings.Lookup(-467426359), tradeInformation2);
    }

    /// <summary>
    /// Formats numbers with the ticker currency's culture (or the default if none is found), so
    /// separators follow the instrument's currency rather than the user's locale.
    /// </summary>
    private static string GetOpenPositionTradeDescriptionString(PortfolioManager.DatabaseModel.OpenTradeBaseObject openTradeBaseObject)
    {
        CultureInfo cultureInformation = CultureHelper.GetCultureOrDefault(openTradeBaseObject.TickerBaseObject.CurrencyObject.CultureName);

        // The price placeholder format is built from a resource template, a fixed 7 and the
        // currency's display precision, so prices show as many decimals as that currency is set to
        // display.
        string priceFormatString = string.Format(ResourceStrings.Lookup(-467426322), 7, openTradeBaseObject.TickerBaseObject.CurrencyObject.DisplayPrecision);

        // Quantity formatting comes from the user's settings, in the Long format type for trades.
        string quantityFormatString = AppSettingsStore.Instance.UserGeneralSettings.GetTradeQuantityValueDisplayFormatString(QuantityFormatType.Long);

        // Composite format: resource fragments around the user quantity format and the price
        // format. The argument order below must match the placeholder indices in these fragments.
        string format = ResourceStrings.Lookup(-467426307) + quantityFormatString + ResourceStrings.Lookup(-467426461) + priceFormatString + ResourceStrings.Lookup(-467426498);

        // Arguments in order: position code, lower-cased position name, instrument code,
        // lower-cased instrument name, original quantity, symbol, currency code and original
        // price.
        string result = string.Format(cultureInformation, format, GetPositionTypeCodeString(openTradeBaseObject.PositionType)
            , EnumDisplayCache.GetDisplay(openTradeBaseObject.PositionType).Display.ToLower()
            , GetInstrumentTypeCodeString(openTradeBaseObject.InstrumentType)
            , EnumDisplayCache.GetDisplay(openTradeBaseObject.InstrumentType).Display.ToLower()
            , openTradeBaseObject.OriginalOpenTradeQuantityObject.Quantity
            , openTradeBaseObject.TickerBaseObject.Symbol, openTradeBaseObject.TickerBaseObject.CurrencyObject.Code, openTradeBaseObject.OriginalOpenTradeQuantityObject.Price);

        return result;
    }

    /// <summary>
    /// Same layout as the open-trade description with a different leading fragment, so the two
    /// differ only in that first fragment and in the values supplied.
    /// </summary>
    private static string GetCloseTradeDescriptionString(PortfolioManager.DatabaseModel.CloseTradeBaseObject closeTradeBaseObject)
    {
        CultureInfo cultureInformation = CultureHelper.GetCultureOrDefault(closeTradeBaseObject.TickerBaseObject.CurrencyObject.CultureName);

        string priceFormatString = string.Format(ResourceStrings.Lookup(-467426322), 7, closeTradeBaseObject.TickerBaseObject.CurrencyObject.DisplayPrecision);

        string quantityFormatString = AppSettingsStore.Instance.UserGeneralSettings.GetTradeQuantityValueDisplayFormatString(QuantityFormatType.Long);

        string format = ResourceStrings.Lookup(-467427124) + quantityFormatString + ResourceStrings.Lookup(-467426461) + priceFormatString + ResourceStrings.Lookup(-467426498);

        // Position type comes from the first linked open trade, and quantity excludes pending
        // amounts, so a partly pending close shows only the settled quantity.
        string result = string.Format(cultureInformation, format, GetPositionTypeCodeString(closeTradeBaseObject.FirstOpenTradeBaseObject.PositionType)
            , EnumDisplayCache.GetDisplay(closeTradeBaseObject.FirstOpenTradeBaseObject.PositionType).Display.ToLower()
            , GetInstrumentTypeCodeString(closeTradeBaseObject.InstrumentType)
            , EnumDisplayCache.GetDisplay(closeTradeBaseObject.InstrumentType).Display.ToLower()
            , closeTradeBaseObject.QuantityWithPendingExcluded
            , closeTradeBaseObject.TickerBaseObject.Symbol, closeTradeBaseObject.TickerBaseObject.CurrencyObject.Code, closeTradeBaseObject.Price);

        return result;
    }

    /// <summary>
    /// Describes an AustralianDividendObject payout using its quantity, symbol, currency code and
    /// per-unit rate. It passes 3 to the price template instead of 7 and uses the Default quantity
    /// format.
    /// </summary>
    private static string GetCustomAmountDescriptionString(PortfolioManager.DatabaseModel.AustralianDividendObject australianDividendObject)
    {
        CultureInfo cultureInformation = CultureHelper.GetCultureOrDefault(australianDividendObject.StockTickerObject.CurrencyObject.CultureName);

        string priceFormatString = string.Format(ResourceStrings.Lookup(-467426322), 3, australianDividendObject.StockTickerObject.CurrencyObject.DisplayPrecision);

        string quantityFormatString = AppSettingsStore.Instance.UserGeneralSettings.GetTradeQuantityValueDisplayFormatString(QuantityFormatType.Default);

        // Only the leading fragment differs among the three income description methods; the
        // placeholders are quantity, symbol, currency code and rate.
        string result = string.Format(cultureInformation, ResourceStrings.Lookup(-467427139) + quantityFormatString + ResourceStrings.Lookup(-467427214) + priceFormatString + ResourceStrings.Lookup(-467426866)
            , australianDividendObject.Quantity
            , australianDividendObject.StockTickerObject.Symbol, australianDividendObject.StockTickerObject.CurrencyObject.Code, australianDividendObject.RatePerUnit);

        return result;
    }

    /// <summary>
    /// Same construction as the AustralianDividendObject overload, with its own leading fragment
    /// for plain dividends.
    /// </summary>
    private static string GetCustomAmountDescriptionString(PortfolioManager.DatabaseModel.DividendObject dividendObject)
    {
        CultureInfo cultureInformation = CultureHelper.GetCultureOrDefault(dividendObject.StockTickerObject.CurrencyObject.CultureName);

        string priceFormatString = string.Format(ResourceStrings.Lookup(-467426322), 3, dividendObject.StockTickerObject.CurrencyObject.DisplayPrecision);

        string quantityFormatString = AppSettingsStore.Instance.UserGeneralSettings.GetTradeQuantityValueDisplayFormatString(QuantityFormatType.Default);

        string result = string.Format(cultureInformation, ResourceStrings.Lookup(-467426838) + quantityFormatString + ResourceStrings.Lookup(-467427214) + priceFormatString + ResourceStrings.Lookup(-467426866)
            , dividendObject.Quantity
            , dividendObject.StockTickerObject.Symbol, dividendObject.StockTickerObject.CurrencyObject.Code, dividendObject.RatePerUnit);

        return result;
    }

    /// <summary>
    /// Trust distributions use the same layout with their own leading fragment.
    /// </summary>
    private static string GetCustomAmountDescriptionString(PortfolioManager.DatabaseModel.TrustDistributionObject trustDistributionObject)
    {
        CultureInfo cultureInformation = CultureHelper.GetCultureOrDefault(trustDistributionObject.StockTickerObject.CurrencyObject.CultureName);

        string priceFormatString = string.Format(ResourceStrings.Lookup(-467426322), 3, trustDistributionObject.StockTickerObject.CurrencyObject.DisplayPrecision);

        string quantityFormatString = AppSettingsStore.Instance.UserGeneralSettings.GetTradeQuantityValueDisplayFormatString(QuantityFormatType.Default);

        string result = string.Format(cultureInformation, ResourceStrings.Lookup(-467426898) + quantityFormatString + ResourceStrings.Lookup(-467427214) + priceFormatString + ResourceStrings.Lookup(-467426866)
            , trustDistributionObject.Quantity
            , trustDistributionObject.StockTickerObject.Symbol, trustDistributionObject.StockTickerObject.CurrencyObject.Code, trustDistributionObject.RatePerUnit);

        return result;
    }

    /// <summary>
    /// Only Long has its own code; every other position type, Short included, falls to the default
    /// string.
    /// </summary>
    private static string GetPositionTypeCodeString(PortfolioManager.DatabaseModel.PositionType positionType)
    {
        switch (positionType)
        {
            case PortfolioManager.DatabaseModel.PositionType.Long:
                return ResourceStrings.Lookup(-467426962);

            default:
                // This default is the same resource used for unknown instrument types.
                return ResourceStrings.Lookup(-467426971);
        }
    }

    /// <summary>
    /// Maps the four supported instruments to their codes; any other value gets the shared default
    /// instead of throwing.
    /// </summary>
    private static string GetInstrumentTypeCodeString(PortfolioManager.DatabaseModel.InstrumentType instrumentType)
    {
        switch (instrumentType)
        {
            case PortfolioManager.DatabaseModel.InstrumentType.Share:
                return ResourceStrings.Lookup(-467426957);

            case PortfolioManager.DatabaseModel.InstrumentType.ShareMargin:
                return ResourceStrings.Lookup(-467427069);

            case PortfolioManager.DatabaseModel.InstrumentType.Futures:
                return ResourceStrings.Lookup(-467427053);

            case PortfolioManager.DatabaseModel.InstrumentType.Forex:
                return ResourceStrings.Lookup(-467427028);

            default:
                return ResourceStrings.Lookup(-467426971);
        }
    }

    /// <summary>
    /// Selects the expenses that count as fees inside a trade amount: those with the same
    /// transaction time, not pending, in the same account, and either in the trade currency or with
    /// a trade-currency rate available.
    /// </summary>
    private static IEnumerable<PortfolioManager.DatabaseModel.TradeExpenseObject> GetFeeTradeExpenseObjects(IEnumerable<PortfolioManager.DatabaseModel.TradeExpenseObject> source)
    {
        // The last condition ensures GetAmount never converts an expense whose conversion rate is
        // missing.
        return from tradeExpenseObject in source
               where !tradeExpenseObject.IsTransactionDateTimeDifferent
               where !tradeExpenseObject.IsPending
               where !tradeExpenseObject.IsAccountDifferent
               where !tradeExpenseObject.IsCurrencyDifferent
                    || tradeExpenseObject.IsToTradeCurrencyCurrencyConversionRateAvailable
               select tradeExpenseObject;
    }

    /// <summary>
    /// Sum over an empty sequence is 0, so a trade without eligible fees adds or subtracts nothing.
    /// </summary>
    private static decimal GetSumOfAmounts(IEnumerable<PortfolioManager.DatabaseModel.TradeExpenseObject> source)
    {
        return source.Sum(tradeExpenseObject => GetAmount(tradeExpenseObject));
    }

    /// <summary>
    /// Returns the expense in trade currency so it can be netted against trade values in that
    /// currency.
    /// </summary>
    private static decimal GetAmount(PortfolioManager.DatabaseModel.TradeExpenseObject tradeExpenseObject)
    {
        // Example: an expense of 20 in another currency at a rate of 0.75 counts as 15; without a
        // currency difference the stored 20 is used.
        if (tradeExpenseObject.IsCurrencyDifferent)
        {
            return tradeExpenseObject.Amount * tradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.ConversionRate;
        }

        return tradeExpenseObject.Amount;
    }
}
