/*
 * Summarizes one income base as a filterable list of its payouts, each resolved through the
 * business model cache. The income model and the total amount in the base currency are both
 * computed on first read. When the list moves to another dispatcher, the income model is rebound
 * only if it was already loaded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class IncomeBaseSummary : FilterableBusinessModelList<IncomePayout> {
    private readonly IncomeBaseObject incomeBaseObject;
    /// <summary>
    /// Loaded from the cache on first read of IncomeBase.
    /// </summary>
    private DeferredValue<IncomeModel> incomeBase;
    private readonly Currency baseCurrency;
    private DeferredValue<Money> totalAmount;

    public IncomeBaseSummary(IBusinessModelState state, IncomeBaseObject incomeBaseObject, CurrencyObject currencyObject) : base(state) {
        this.incomeBaseObject = incomeBaseObject;
        baseCurrency = state.BusinessModelCache.GetCurrency(currencyObject);
        // Each payout object is resolved through the cache, so repeated objects resolve the same
        // way as elsewhere.
        IEnumerable<IncomePayout> payouts = MapPayouts(state, incomeBaseObject);
        AddBusinessModelRange(payouts);
        // Only delegates are created here, so the total reflects the list's contents at the first
        // read of TotalAmount, not at construction.
        InitializeDeferredValues();
    }

    public static IEnumerable<IncomePayout> MapPayouts(IBusinessModelState state, IncomeBaseObject incomeBaseObject) {
        return incomeBaseObject.PayoutObjects.Select(payout => state.BusinessModelCache.GetPayout(state, payout));
    }

    private void InitializeDeferredValues() {
        incomeBase = new DeferredValue<IncomeModel>(() => BusinessModelState.BusinessModelCache.GetIncomeBase(BusinessModelState, incomeBaseObject));
        totalAmount = new DeferredValue<Money>(() => {
            // Nullable sum: if any conversion returns null, the lifted addition makes the total
            // null and it stays null. For example, 10 + null gives null, and Money is then built
            // with a null amount.
            decimal? total = decimal.Zero;
            foreach (IncomePayout payout in BusinessModels) {
                decimal? converted = BusinessModelState.CurrencyConverter.Convert(payout.Amount, BaseCurrency, payout.PayoutDate);
                total = total + converted;
            }
            return new Money(BaseCurrency, total);
        });
    }

    public IncomeModel IncomeBase => incomeBase.Value;

    public Currency BaseCurrency => baseCurrency;

    public Money TotalAmount => totalAmount.Value;

    protected override void OnTransitionFromThread(Dispatcher dispatcher, ConditionalWeakTable<IDispatcherBinding, object> visited) {
        base.OnTransitionFromThread(dispatcher, visited);
        // Checking creation first avoids forcing a cache lookup just to rebind.
        if (incomeBase.IsValueCreated()) {
            IncomeBase.BindDispatcher(dispatcher, visited);
        }
    }
}
