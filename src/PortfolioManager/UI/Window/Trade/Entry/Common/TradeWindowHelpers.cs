/*
 * Static helpers for the trade entry windows. They apply the user's default instrument formulas,
 * test whether an open trade has been closed, and wire property-change links so trade expenses
 * follow the trade's date, account and currency unless overridden. They also choose how each
 * expense converts to its account currency, check expense names for repeats, and evaluate expense
 * formulas into expense objects. In LinkTradeWindowProperties, edits to the trade or the selected
 * expense flow into CurrencyState.TradeState and TradeExpenseState. A change to either state
 * reruns SetTradeExpenseRateState and then TradeFormStateUpdater.ApplyCurrencyConversionState.
 */
using DevExpress.Xpf.Core;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Entry.Common.CurrencyConversion;
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    public static class TradeWindowHelpers
    {
        /// <summary>
        /// Each of the four Apply*DefaultFormula methods copies one default formula from the
        /// session's user object into the window's selected instrument formula; they differ only in
        /// which default they read.
        /// </summary>
        public static void ApplyForexDefaultFormula(ITradeWindow argITradeWindow)
        {
            argITradeWindow.SelectedInstrumentFormulaObject = argITradeWindow.This.Session.UserObject.DefaultForexInstrumentFormulaObject;
        }

        public static void ApplyFuturesDefaultFormula(ITradeWindow argITradeWindow)
        {
            argITradeWindow.SelectedInstrumentFormulaObject = argITradeWindow.This.Session.UserObject.DefaultFuturesInstrumentFormulaObject;
        }

        public static void ApplyShareMarginDefaultFormula(ITradeWindow argITradeWindow)
        {
            argITradeWindow.SelectedInstrumentFormulaObject = argITradeWindow.This.Session.UserObject.DefaultShareMarginInstrumentFormulaObject;
        }

        public static void ApplyShareDefaultFormula(ITradeWindow argITradeWindow)
        {
            argITradeWindow.SelectedInstrumentFormulaObject = argITradeWindow.This.Session.UserObject.DefaultShareInstrumentFormulaObject;
        }

        /// <summary>
        /// True when no open quantity has any close quantity against it. Counts [0, 0] give true
        /// and [0, 2] give false; an open trade with no open quantities also gives true, because
        /// Any on an empty sequence is false.
        /// </summary>
        public static bool HasNoCloseTradeQuantities(OpenTradeBaseObject argOpenTradeBaseObject)
        {
            return argOpenTradeBaseObject.OpenTradeQuantityObjects.Select(OpenTradeQuantityObject => OpenTradeQuantityObject.CloseTradeQuantityObjects.Count).Any(Int => Int > 0) == false;
        }

        /// <summary>
        /// Most of the links below target the selected trade expense, and their predicate lambdas
        /// check that an expense is selected first; some also require that the expense is not
        /// overriding the matching trade value.
        /// </summary>
        public static void LinkTradeWindowProperties(PropertyChangedLinks argPropertyChangedLinks, ITradeWindow argITradeWindow)
        {
            // When the trade date changes, each expense that is not flagged
            // IsTransactionDateTimeDifferent takes the trade's date; flagged expenses keep their
            // own.
            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow.TradeObject,
               TradeObject => TradeObject.TransactionDateTime,
               () =>
               {
                   foreach (TradeExpenseObject Iterator in argITradeWindow.TradeExpensesSession.DatabaseModelObjectCollection)
                   {
                       if (Iterator.IsTransactionDateTimeDifferent)
                       {
                           continue;
                       }

                       Iterator.TransactionDateTime = argITradeWindow.TradeObject.TransactionDateTime;
                   }
               }
            );

            // On an account change, the trade's conversion target and each non-overriding
            // expense's account and to-account target follow the new account's currency. A null
            // account leaves the expenses untouched.
            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow.TradeObject,
               TradeObject => TradeObject.AccountObject,
               () =>
               {
                   AccountObject AccountObject = argITradeWindow.TradeObject.AccountObject;
                   if (AccountObject is null == false)
                   {
                       CurrencyObject AccountCurrencyObject = AccountObject.CurrencyObject;
                       argITradeWindow.TradeObject.CurrencyConversionRateObject.TargetCurrencyObject = AccountCurrencyObject;
                       foreach (TradeExpenseObject Iterator in argITradeWindow.TradeExpensesSession.DatabaseModelObjectCollection)
                       {
                           if (Iterator.IsAccountDifferent)
                           {
                               continue;
                           }

                           Iterator.AccountObject = AccountObject;
                           Iterator.ToAccountCurrencyCurrencyConversionRateObject.TargetCurrencyObject = AccountCurrencyObject;
                       }
                   }

                   // This line runs whether or not the account is null, so TradeState also sees a
                   // cleared account.
                   argITradeWindow.CurrencyState.TradeState.AccountCurrencyObject = ChainExtensions.SelectOrDefault(ChainExtensions.SelectOrDefault(argITradeWindow.TradeObject, Trade => Trade.AccountObject), Account => Account.CurrencyObject);
               }
            );

            // When the selected expense's date-override flag becomes false, its date snaps back to
            // the trade's date; turning the flag on leaves the date as it is.
            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.IsTransactionDateTimeDifferent,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false && argITradeWindow.SelectedTradeExpenseObject.IsTransactionDateTimeDifferent == false,
               () =>
               {
                   argITradeWindow.SelectedTradeExpenseObject.TransactionDateTime = argITradeWindow.TradeObject.TransactionDateTime;
               }
            );

            // Clearing IsCurrencyDifferent resets the expense currency to the trade's conversion
            // source currency.
            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.IsCurrencyDifferent,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false && argITradeWindow.SelectedTradeExpenseObject.IsCurrencyDifferent == false,
               () =>
               {
                   argITradeWindow.SelectedTradeExpenseObject.CurrencyObject = argITradeWindow.TradeObject.CurrencyConversionRateObject.SourceCurrencyObject;
               }
            );

            // Clearing IsAccountDifferent resets the expense account to the trade's account.
            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.IsAccountDifferent,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false && argITradeWindow.SelectedTradeExpenseObject.IsAccountDifferent == false,
               () =>
               {
                   argITradeWindow.SelectedTradeExpenseObject.AccountObject = argITradeWindow.TradeObject.AccountObject;
               }
            );

            // The expense currency becomes the source of both of its conversion rates.
            // SetTradeExpenseRateState may later point the to-account source at the trade currency
            // instead.
            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.CurrencyObject,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false,
               () =>
               {
                   argITradeWindow.SelectedTradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.SourceCurrencyObject = argITradeWindow.SelectedTradeExpenseObject.CurrencyObject;
                   argITradeWindow.SelectedTradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.SourceCurrencyObject = argITradeWindow.SelectedTradeExpenseObject.CurrencyObject;
               }
            );

            // The expense account's currency becomes the target of its to-account rate; with no
            // account, the target is whatever the SelectOrDefault chain yields.
            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.AccountObject,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false,
               () =>
               {
                   argITradeWindow.SelectedTradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.TargetCurrencyObject = ChainExtensions.SelectOrDefault(ChainExtensions.SelectOrDefault(argITradeWindow.SelectedTradeExpenseObject, TradeExpense => TradeExpense.AccountObject), Account => Account.CurrencyObject);
               }
            );

            // Any TradeState change recomputes the rate routing for every expense in the session,
            // not only the selected one, and then pushes the currency conversion state into the UI
            // state.
            argPropertyChangedLinks.Subscribe(
               argITradeWindow.CurrencyState.TradeState,
               TradeState => TradeState,
               () =>
               {
                   foreach (TradeExpenseObject Iterator in argITradeWindow.TradeExpensesSession.DatabaseModelObjectCollection)
                   {
                       SetTradeExpenseRateState(argITradeWindow.CurrencyState.TradeState, Iterator);
                   }

                   TradeFormStateUpdater.ApplyCurrencyConversionState(argITradeWindow.CurrencyState, argITradeWindow.UserInterfaceState);
               }
            );

            // TradeExpenseState changes recompute only the selected expense, and only while one is
            // selected.
            argPropertyChangedLinks.Subscribe(
               argITradeWindow.CurrencyState.TradeExpenseState,
               TradeExpenseState => TradeExpenseState,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false,
               () =>
               {
                   SetTradeExpenseRateState(argITradeWindow.CurrencyState.TradeState, argITradeWindow.SelectedTradeExpenseObject);

                   TradeFormStateUpdater.ApplyCurrencyConversionState(argITradeWindow.CurrencyState, argITradeWindow.UserInterfaceState);
               }
            );

            // The expense part of the currency state is enabled exactly while an expense is
            // selected.
            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject,
               () =>
               {
                   argITradeWindow.CurrencyState.TradeExpenseState.IsEnabled = argITradeWindow.SelectedTradeExpenseObject is null == false;
               }
            );

            // The next links copy the selected expense's fields into TradeExpenseState one at a
            // time, so that state tracks the expense being edited.
            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.IsAccountDifferent,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false,
               () =>
               {
                   argITradeWindow.CurrencyState.TradeExpenseState.IsAccountDifferent = argITradeWindow.SelectedTradeExpenseObject.IsAccountDifferent;
               }
            );

            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.AccountObject,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false,
               () =>
               {
                   // Same account-to-currency chain as above, applied to the selected expense
                   // rather than the trade.
                   argITradeWindow.CurrencyState.TradeExpenseState.AccountCurrencyObject = ChainExtensions.SelectOrDefault(ChainExtensions.SelectOrDefault(argITradeWindow.SelectedTradeExpenseObject, TradeExpense => TradeExpense.AccountObject), Account => Account.CurrencyObject);
               }
            );

            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.CurrencyObject,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false,
               () =>
               {
                   argITradeWindow.CurrencyState.TradeExpenseState.CurrencyObject = argITradeWindow.SelectedTradeExpenseObject.CurrencyObject;
               }
            );

            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.IsTransactionDateTimeDifferent,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false,
               () =>
               {
                   argITradeWindow.CurrencyState.TradeExpenseState.IsTransactionDateTimeDifferent = argITradeWindow.SelectedTradeExpenseObject.IsTransactionDateTimeDifferent;
               }
            );

            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.IsToTradeCurrencyCurrencyConversionRateAvailable,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false,
               () =>
               {
                   argITradeWindow.CurrencyState.TradeExpenseState.IsToTradeCurrencyCurrencyConversionRateAvailable = argITradeWindow.SelectedTradeExpenseObject.IsToTradeCurrencyCurrencyConversionRateAvailable;
               }
            );

            argPropertyChangedLinks.SubscribeLazy(
               argITradeWindow,
               TradeWindow => TradeWindow.SelectedTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateAvailable,
               () => argITradeWindow.SelectedTradeExpenseObject is null == false,
               () =>
               {
                   argITradeWindow.CurrencyState.TradeExpenseState.IsToAccountCurrencyCurrencyConversionRateAvailable = argITradeWindow.SelectedTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateAvailable;
               }
            );
        }

        /// <summary>
        /// Decides whether an expense's to-account rate starts from the expense currency or from
        /// the trade currency, chaining through the to-trade rate. It returns without changes while
        /// TradeState is disabled or invalid, or while the expense lacks a currency or an account.
        /// </summary>
        private static void SetTradeExpenseRateState(TradeState argTradeState, TradeExpenseObject argTradeExpenseObject)
        {
            if (argTradeState.IsEnabled == false)
            {
                return;
            }

            if (argTradeState.IsValid == false)
            {
                return;
            }

            if (argTradeExpenseObject.CurrencyObject is null)
            {
                return;
            }

            if (argTradeExpenseObject.AccountObject is null)
            {
                return;
            }

            // Both flags use CurrencyObject's != operator; the rules below act only when the
            // expense currency differs from both the trade currency and the account currency.
            bool IsTradeCurrencyDifferentToTradeExpenseCurrencyObject = argTradeExpenseObject.CurrencyObject != argTradeState.CurrencyObject;
            bool IsAccountCurrencyDifferentToTradeExpenseCurrencyObject = argTradeExpenseObject.CurrencyObject != argTradeExpenseObject.AccountObject.CurrencyObject;

            // Routing through the trade currency needs all of these: the expense is in a third
            // currency, shares the trade's date and account, has a rate to the trade currency and
            // has no direct rate to the account currency. Example: trade in USD, account in EUR,
            // expense in GBP with GBP→USD available and GBP→EUR not; the to-account source becomes
            // USD. In any other case the source is the expense currency.
            if (IsTradeCurrencyDifferentToTradeExpenseCurrencyObject && IsAccountCurrencyDifferentToTradeExpenseCurrencyObject && argTradeExpenseObject.IsTransactionDateTimeDifferent == false && argTradeExpenseObject.IsAccountDifferent == false && argTradeExpenseObject.IsToTradeCurrencyCurrencyConversionRateAvailable && argTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateAvailable == false)
            {
                argTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate = true;
                argTradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.SourceCurrencyObject = argTradeState.CurrencyObject;
            }
            else
            {
                argTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate = false;
                argTradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.SourceCurrencyObject = argTradeExpenseObject.CurrencyObject;
            }

            // This block runs after the routing choice above, so any flag it sets changes the
            // routing only on the next call. It only ever sets the direct-rate flag to true, never
            // false. Example: a GBP expense in a USD trade with a EUR account, on the trade's
            // date, with no GBP→USD rate, gets the direct GBP→EUR rate marked available.
            if (IsTradeCurrencyDifferentToTradeExpenseCurrencyObject && IsAccountCurrencyDifferentToTradeExpenseCurrencyObject && argTradeExpenseObject.IsTransactionDateTimeDifferent == false && argTradeExpenseObject.IsToTradeCurrencyCurrencyConversionRateAvailable == false)
            {
                argTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateAvailable = true;
            }
            else if (IsTradeCurrencyDifferentToTradeExpenseCurrencyObject && IsAccountCurrencyDifferentToTradeExpenseCurrencyObject)
            {
                // An expense with its own date or account cannot reuse the trade's rate, so it
                // needs the direct rate.
                if (argTradeExpenseObject.IsTransactionDateTimeDifferent || argTradeExpenseObject.IsAccountDifferent)
                {
                    argTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateAvailable = true;
                }
            }
        }

        /// <summary>
        /// Enables TradeState, taking the account currency from the trade's account and the trade
        /// currency from the ticker's currency.
        /// </summary>
        public static void ApplyTradeAccountAndCurrency(TradeState argTradeState, ITradeObject argTradeObject)
        {
            argTradeState.IsEnabled = true;
            argTradeState.AccountCurrencyObject = ChainExtensions.SelectOrDefault(ChainExtensions.SelectOrDefault(argTradeObject, Trade => Trade.AccountObject), Account => Account.CurrencyObject);
            argTradeState.CurrencyObject = ChainExtensions.SelectOrDefault(ChainExtensions.SelectOrDefault(argTradeObject, Trade => Trade.TickerBaseObject), Ticker => Ticker.CurrencyObject);
        }

        /// <summary>
        /// Shows a modal error box owned by the given element, using the persist-failure text and
        /// caption; the OK result is not used.
        /// </summary>
        public static void ShowErrorMessage(FrameworkElement argFrameworkElement)
        {
            MessageBoxResult MessageBoxResult = DXMessageBox.Show(argFrameworkElement, TradeResources.FailedToPersistTextResource, TradeResources.FailedToPersistResource, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Returns true at the first repeated name. The default string comparer is case-sensitive,
        /// so "Fee" and "fee" differ while "Fee" twice repeats; two null names also count as a
        /// repeat. Empty input gives false.
        /// </summary>
        public static bool HasDuplicateExpenseNames(IEnumerable<TradeExpenseObject> argTradeExpenseObjectEnumerable)
        {
            HashSet<string> UniqueNameHashSet = new HashSet<string>();
            foreach (TradeExpenseObject Iterator in argTradeExpenseObjectEnumerable)
            {
                if (UniqueNameHashSet.Add(Iterator.Name) == false)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Evaluates the expense formulas in ascending Order. Each numeric result is written into
        /// the expense of the same name, or a new one, and is added to the evaluation map under the
        /// formula's name. That lets a later formula use an earlier result, so the Order values
        /// decide what each formula can reference.
        /// </summary>
        public static void UpdateTradeExpenseFormulas(FrameworkElement argFrameworkElement, UserSession argSession, IEnumerable<TradeExpenseFormulaObject> argTradeExpenseFormulaObjectReadOnlyCollection, IObjectCollection<TradeExpenseObject> argTradeExpensesSession, Dictionary<string, object> argEditorMap, params object[] argCreateArguments)
        {
            Dictionary<string, object> TradeExpenseEditorSessionMap;
            Dictionary<string, TradeExpenseObject> TradeExpenseDictionary;
            // The formula variable is named oid here; it is each TradeExpenseFormulaObject, and
            // its Order sets the sequence.
            IOrderedEnumerable<TradeExpenseFormulaObject> TradeExpenseFormulaObjectOrderedEnumerable = argTradeExpenseFormulaObjectReadOnlyCollection.OrderBy(oid => oid.Order);
            ReadOnlyCustomBindingList<TradeExpenseObject> TradeExpenseReadOnlyCollection = argTradeExpensesSession.DatabaseModelObjectCollection;
            // ToDictionary throws if two existing expenses share a name or if a name is null.
            TradeExpenseDictionary = TradeExpenseReadOnlyCollection.ToDictionary(TradeExpenseObject => TradeExpenseObject.Name);
            // A copy, so results added during the loop do not alter the caller's argEditorMap.
            TradeExpenseEditorSessionMap = new Dictionary<string, object>(argEditorMap);
            BusinessModelStateImpl BusinessModelState = new BusinessModelStateImpl(argSession, argTradeExpensesSession.GetSession());

            foreach (TradeExpenseFormulaObject Iterator in TradeExpenseFormulaObjectOrderedEnumerable)
            {
                FormulaQuery FormulaQuery = new FormulaQuery(BusinessModelState, Iterator.FormulaObject);
                FormulaQuery.UpdateForTradeExpense(Iterator);
                // A failed evaluation shows its errors and the loop moves on; a successful but
                // non-numeric value shows a general error instead. Either way, the formulas that
                // follow are still evaluated.
                Result<FormulaValue> ValueCaseDictionaryResolvedExpression = FormulaQuery.Evaluate(TradeExpenseEditorSessionMap);
                if (ValueCaseDictionaryResolvedExpression.ResultType == ResultType.Success)
                {
                    if (ValueCaseDictionaryResolvedExpression.Value.IsNumber())
                    {
                        decimal? AmountDecimalNullable;
                        // A double goes through DecimalConverter to a nullable decimal; a null
                        // amount is stored as 0 below.
                        if (ValueCaseDictionaryResolvedExpression.Value.IsDouble())
                        {
                            AmountDecimalNullable = DecimalConverter.ToNullableDecimal(ValueCaseDictionaryResolvedExpression.Value.GetDouble());
                        }
                        else
                        {
                            AmountDecimalNullable = ValueCaseDictionaryResolvedExpression.Value.GetDecimal();
                        }

                        // The whole Result is stored under the formula name, not the decimal; this
                        // overwrites any editor entry of the same name.
                        TradeExpenseEditorSessionMap[Iterator.Name] = ValueCaseDictionaryResolvedExpression;

                        // When no existing expense has this name, a new one is taken from the
                        // session with GetByKeys(argCreateArguments) and given the formula's name.
                        if (TradeExpenseDictionary.TryGetValue(Iterator.Name, out TradeExpenseObject TradeExpenseObject) == false)
                        {
                            TradeExpenseObject = argTradeExpensesSession.GetByKeys<TradeExpenseObject>(argCreateArguments);
                            TradeExpenseObject.Name = Iterator.Name;
                        }

                        TradeExpenseObject.Amount = AmountDecimalNullable.HasValue ? AmountDecimalNullable.Value : 0;

                        // The override flag is always copied. Currency and rate sources are
                        // overwritten only when it is set; otherwise the expense keeps the
                        // currency it already has.
                        TradeExpenseObject.IsCurrencyDifferent = Iterator.IsCurrencyDifferent;
                        if (Iterator.IsCurrencyDifferent)
                        {
                            TradeExpenseObject.CurrencyObject = Iterator.CurrencyObject;
                            TradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.SourceCurrencyObject = TradeExpenseObject.CurrencyObject;
                            TradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.SourceCurrencyObject = TradeExpenseObject.CurrencyObject;
                        }
                    }
                    else
                    {
                        ValidationDialogs.ShowError(argFrameworkElement);
                    }
                }
                else
                {
                    ValidationDialogs.ShowErrors(argFrameworkElement, ValueCaseDictionaryResolvedExpression.Error);
                }
            }
        }
    }
}
