/*
 * Keeps eight running totals over a set of trade expenses: all, brokerage, margin and other, each
 * once in the account currency and once in the trade currency. Every total is a DeferredValue
 * built in Initialize. Each one sums the items of BusinessModels whose amount is not NaN and wraps
 * the sum in a Money of the matching currency. Each DeferredValue also gets a callback that
 * subscribes property-change links on the items; those links call Reset on the total and name the
 * public property to notify. The two currencies are also deferred, so neither is looked up until a
 * total or a currency property is first read.
 */
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.PropertyChangedLinker;

namespace PortfolioManager.BusinessModel
{
    /// <summary>
    /// Abstract; a subclass picks one of the two constructors depending on whether it holds
    /// currency records or already-built Currency objects.
    /// </summary>
    public abstract class AssociatedTradeExpensesBaseList : TradeExpenseDateFilter
    {
		/// <summary>
		/// Resolved on first read of TradeCurrency, and the result is reused by every
		/// trade-currency total.
		/// </summary>
		private readonly DeferredValue<Currency> _tradeCurrencyLazy;
		private readonly DeferredValue<Currency> _accountCurrencyLazy;

        /// <summary>
        /// The currency objects are captured here, not resolved; the business model cache is only
        /// asked for them on first read.
        /// </summary>
        protected AssociatedTradeExpensesBaseList(IBusinessModelState businessModelState, IEnumerable<ITradeExpense> tradeExpenses,
            CurrencyObject tradeCurrencyObject, CurrencyObject accountCurrencyObject) : base(businessModelState, tradeExpenses)
        {
			// Goes through the BusinessModelState property set by the base constructor, not
			// through the constructor argument.
			_tradeCurrencyLazy = new DeferredValue<Currency>(() => BusinessModelState.BusinessModelCache.GetCurrency(tradeCurrencyObject));
			_accountCurrencyLazy = new DeferredValue<Currency>(() => BusinessModelState.BusinessModelCache.GetCurrency(accountCurrencyObject));

            // Must run before any total is read, since the eight deferred fields stay null until
            // Initialize assigns them.
            Initialize();
        }

		protected AssociatedTradeExpensesBaseList(IBusinessModelState businessModelState, IEnumerable<ITradeExpense> tradeExpenses,
			Currency tradeCurrency, Currency accountCurrency) : base(businessModelState, tradeExpenses)
		{
			// Wraps an already-known currency so TradeCurrency reads the same way for both
			// constructors.
			_tradeCurrencyLazy = new DeferredValue<Currency>(() => tradeCurrency);
			_accountCurrencyLazy = new DeferredValue<Currency>(() => accountCurrency);

			Initialize();
		}

		/// <summary>
		/// Protected so subclasses can build their own amounts with the same lazily resolved
		/// currency.
		/// </summary>
		protected Currency TradeCurrency => _tradeCurrencyLazy.Value;

		protected Currency AccountCurrency => _accountCurrencyLazy.Value;

		/// <summary>
		/// Sums every expense type. For brokerage amounts 10, NaN and 5 plus a margin amount of 3
		/// it gives 18 in the account currency, and zero when the list is empty.
		/// </summary>
		public Money TotalTradeExpenseAmountInAccountCurrency => _totalTradeExpenseAmountInAccountCurrencyLazy.Value;

		/// <summary>
		/// With the same items this gives 15, because only brokerage entries pass the filter and
		/// the NaN is skipped.
		/// </summary>
		public Money TotalBrokerageTradeExpenseAmountInAccountCurrency => _totalBrokerageTradeExpenseAmountInAccountCurrencyLazy.Value;

		public Money TotalMarginTradeExpenseAmountInAccountCurrency => _totalMarginTradeExpenseAmountInAccountCurrencyLazy.Value;

		public Money TotalOtherTradeExpenseAmountInAccountCurrency => _totalOtherTradeExpenseAmountInAccountCurrencyLazy.Value;

        /// <summary>
        /// Sums AmountInTradeCurrency of each item, so it can differ from the account-currency
        /// total by whatever conversion the items apply.
        /// </summary>
        public Money TotalTradeExpenseAmountInTradeCurrency => _totalTradeExpenseAmountInTradeCurrencyLazy.Value;

		public Money TotalBrokerageTradeExpenseAmountInTradeCurrency => _totalBrokerageTradeExpenseAmountInTradeCurrencyLazy.Value;

		public Money TotalMarginTradeExpenseAmountInTradeCurrency => _totalMarginTradeExpenseAmountInTradeCurrencyLazy.Value;

		public Money TotalOtherTradeExpenseAmountInTradeCurrency => _totalOtherTradeExpenseAmountInTradeCurrencyLazy.Value;

		/// <summary>
		/// Only builds the deferred values; no sum is computed and no link is subscribed here.
		/// </summary>
		private void Initialize()
		{
			#region TotalTradeExpenseAmountInAccountCurrency

			// The first lambda computes the sum and skips NaN amounts, so one NaN item does not
			// spoil the whole total. The third lambda registers a link on each item's
			// AmountInAccountCurrency.
			_totalTradeExpenseAmountInAccountCurrencyLazy = new DeferredValue<Money>(() =>
				new Money(
					AccountCurrency,
					BusinessModels
						.Where(a => !a.AmountInAccountCurrency.IsNaN)
						.Sum(a => a.AmountInAccountCurrency.Value)
				),
				null,
				() =>
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).AmountInAccountCurrency,
						() => _totalTradeExpenseAmountInAccountCurrencyLazy.Reset(),
						() => TotalTradeExpenseAmountInAccountCurrency)
			);

			#endregion

			#region TotalBrokerageTradeExpenseAmountInAccountCurrency

			// Type-specific totals need a second link on TradeExpenseType, since changing an
			// item's type moves its amount from one category total to another.
			_totalBrokerageTradeExpenseAmountInAccountCurrencyLazy = new DeferredValue<Money>(() =>
				new Money(
					AccountCurrency,
					BusinessModels
					    .Where(a => a.TradeExpenseType == TradeExpenseType.Brokerage && !a.AmountInAccountCurrency.IsNaN)
						.Sum(a => a.AmountInAccountCurrency.Value)
				),
				null,
				() =>
				{
				    // The lambda refers to its own field; this works because it runs only after
				    // the assignment has finished.
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).TradeExpenseType,
						() => _totalBrokerageTradeExpenseAmountInAccountCurrencyLazy.Reset(),
						() => TotalBrokerageTradeExpenseAmountInAccountCurrency);
				    // Second link for the same total; both call Reset on the same deferred value
				    // and name the same property.
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).AmountInAccountCurrency,
						() => _totalBrokerageTradeExpenseAmountInAccountCurrencyLazy.Reset(),
						() => TotalBrokerageTradeExpenseAmountInAccountCurrency);
				}
			);

			#endregion

			#region TotalMarginTradeExpenseAmountInAccountCurrency

			// Same pattern as brokerage, filtered to Margin. An item whose type is none of
			// Brokerage, Margin or Other counts only in the overall total.
			_totalMarginTradeExpenseAmountInAccountCurrencyLazy = new DeferredValue<Money>(() =>
				new Money(
					AccountCurrency,
					BusinessModels
					    .Where(a => a.TradeExpenseType == TradeExpenseType.Margin && !a.AmountInAccountCurrency.IsNaN)
						.Sum(a => a.AmountInAccountCurrency.Value)
				),
				null,
				() =>
				{
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).TradeExpenseType,
						() => _totalMarginTradeExpenseAmountInAccountCurrencyLazy.Reset(),
						() => TotalMarginTradeExpenseAmountInAccountCurrency);
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).AmountInAccountCurrency,
						() => _totalMarginTradeExpenseAmountInAccountCurrencyLazy.Reset(),
						() => TotalMarginTradeExpenseAmountInAccountCurrency);
				}
			);

			#endregion

			#region TotalOtherTradeExpenseAmountInAccountCurrency

			// Filtered to Other. The type is compared when the sum is computed, so the result
			// reflects an item's type at that moment.
			_totalOtherTradeExpenseAmountInAccountCurrencyLazy = new DeferredValue<Money>(() =>
				new Money(
					AccountCurrency,
					BusinessModels
					    .Where(a => a.TradeExpenseType == TradeExpenseType.Other && !a.AmountInAccountCurrency.IsNaN)
						.Sum(a => a.AmountInAccountCurrency.Value)
				),
				null,
				() =>
				{
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).TradeExpenseType,
						() => _totalOtherTradeExpenseAmountInAccountCurrencyLazy.Reset(),
						() => TotalOtherTradeExpenseAmountInAccountCurrency);
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).AmountInAccountCurrency,
						() => _totalOtherTradeExpenseAmountInAccountCurrencyLazy.Reset(),
						() => TotalOtherTradeExpenseAmountInAccountCurrency);
				}
			);

			#endregion

			#region TotalTradeExpenseAmountInTradeCurrency

			// The trade-currency totals use the same change links as the account-currency totals.
			// Only the NaN-filtered and summed amount and the result currency differ.
			_totalTradeExpenseAmountInTradeCurrencyLazy = new DeferredValue<Money>(() =>
				new Money(
					TradeCurrency,
					BusinessModels
						.Where(a => !a.AmountInTradeCurrency.IsNaN)
						.Sum(a => a.AmountInTradeCurrency.Value)
				),
				null,
				() =>
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).AmountInAccountCurrency,
						() => _totalTradeExpenseAmountInTradeCurrencyLazy.Reset(),
						() => TotalTradeExpenseAmountInTradeCurrency)
			);

			#endregion

			#region TotalBrokerageTradeExpenseAmountInTradeCurrency

			// Same filter as the account-currency brokerage total, but it sums
			// AmountInTradeCurrency and tags the result with TradeCurrency. NaN trade-currency
			// amounts are skipped independently of the account-currency ones.
			_totalBrokerageTradeExpenseAmountInTradeCurrencyLazy = new DeferredValue<Money>(() =>
				new Money(
					TradeCurrency,
					BusinessModels
					    .Where(a => a.TradeExpenseType == TradeExpenseType.Brokerage && !a.AmountInTradeCurrency.IsNaN)
						.Sum(a => a.AmountInTradeCurrency.Value)
				),
				null,
				() =>
				{
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).TradeExpenseType,
						() => _totalBrokerageTradeExpenseAmountInTradeCurrencyLazy.Reset(),
						() => TotalBrokerageTradeExpenseAmountInTradeCurrency);
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).AmountInAccountCurrency,
						() => _totalBrokerageTradeExpenseAmountInTradeCurrencyLazy.Reset(),
						() => TotalBrokerageTradeExpenseAmountInTradeCurrency);
				}
			);

			#endregion

			#region TotalMarginTradeExpenseAmountInTradeCurrency

			// Margin in trade currency; an item with a NaN account amount but a valid trade amount
			// still counts here.
			_totalMarginTradeExpenseAmountInTradeCurrencyLazy = new DeferredValue<Money>(() =>
				new Money(
					TradeCurrency,
					BusinessModels
					    .Where(a => a.TradeExpenseType == TradeExpenseType.Margin && !a.AmountInTradeCurrency.IsNaN)
						.Sum(a => a.AmountInTradeCurrency.Value)
				),
				null,
				() =>
				{
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).TradeExpenseType,
						() => _totalMarginTradeExpenseAmountInTradeCurrencyLazy.Reset(),
						() => TotalMarginTradeExpenseAmountInTradeCurrency);
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).AmountInAccountCurrency,
						() => _totalMarginTradeExpenseAmountInTradeCurrencyLazy.Reset(),
						() => TotalMarginTradeExpenseAmountInTradeCurrency);
				}
			);

			#endregion

			#region TotalOtherTradeExpenseAmountInTradeCurrency

			// Last of the eight; its links follow the same pair as the other trade-currency type
			// totals.
			_totalOtherTradeExpenseAmountInTradeCurrencyLazy = new DeferredValue<Money>(() =>
				new Money(
					TradeCurrency,
					BusinessModels
					    .Where(a => a.TradeExpenseType == TradeExpenseType.Other && !a.AmountInTradeCurrency.IsNaN)
						.Sum(a => a.AmountInTradeCurrency.Value)
				),
				null,
				() =>
				{
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).TradeExpenseType,
						() => _totalOtherTradeExpenseAmountInTradeCurrencyLazy.Reset(),
						() => TotalOtherTradeExpenseAmountInTradeCurrency);
				    GetPropertyChangedLinks().SubscribeLazy(this,
				        m => EnumerableExtensions.Reduce(m.BusinessModels).AmountInAccountCurrency,
						() => _totalOtherTradeExpenseAmountInTradeCurrencyLazy.Reset(),
						() => TotalOtherTradeExpenseAmountInTradeCurrency);
				}
			);

			#endregion
		}

        /// <summary>
        /// Declared after Initialize but assigned there; each field backs the public property with
        /// the matching name.
        /// </summary>
        private DeferredValue<Money> _totalTradeExpenseAmountInAccountCurrencyLazy;
		private DeferredValue<Money> _totalBrokerageTradeExpenseAmountInAccountCurrencyLazy;
		private DeferredValue<Money> _totalMarginTradeExpenseAmountInAccountCurrencyLazy;
        private DeferredValue<Money> _totalOtherTradeExpenseAmountInAccountCurrencyLazy;

	    /// <summary>
	    /// Trade-currency counterparts of the four fields above, read through the properties of
	    /// matching name.
	    /// </summary>
	    private DeferredValue<Money> _totalTradeExpenseAmountInTradeCurrencyLazy;
		private DeferredValue<Money> _totalBrokerageTradeExpenseAmountInTradeCurrencyLazy;
		private DeferredValue<Money> _totalMarginTradeExpenseAmountInTradeCurrencyLazy;
		private DeferredValue<Money> _totalOtherTradeExpenseAmountInTradeCurrencyLazy;
	}
}
