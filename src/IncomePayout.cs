/*
 * Wraps a stored payout record as a business model. It exposes the income, account and conversion
 * rate as values loaded through the business model cache on first access. It also exposes the
 * amount in the source currency and converted into the target currency. Equality compares payout
 * IDs. After a thread transition, the dispatcher is bound again on the already-loaded account and
 * income.
 */
using System;

using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class IncomePayout : BusinessModelMember
{
    private readonly PayoutObject _payoutObject;
    /// <summary>
    /// Lazy wrappers that are filled from BusinessModelCache on first read and then reused.
    /// </summary>
    private DeferredValue<IncomeModel> _lazyIncomeBase;
    private DeferredValue<Account> _lazyAccount;
    private DeferredValue<CurrencyConversionRateViewModel> _lazyCurrencyConversionRate;
    private Money _amount;
    private Money _amountInAccountCurrency;
    public IncomePayout(IBusinessModelState businessModelState, PayoutObject payoutObject)
        : base(businessModelState)
    {
        _payoutObject = payoutObject;
        Init();
    }

    /// <summary>
    /// Init reads CurrencyConversionRate to compute the converted amount, so the rate wrapper is
    /// always loaded during construction, unlike the account and income.
    /// </summary>
    private void Init()
    {
        _lazyIncomeBase = new DeferredValue<IncomeModel>(() => BusinessModelState.BusinessModelCache.GetIncomeBase(BusinessModelState, PayoutObject.IncomeBaseObject));
        _lazyAccount = new DeferredValue<Account>(() => BusinessModelState.BusinessModelCache.GetAccount(BusinessModelState, PayoutObject.AccountObject));
        _lazyCurrencyConversionRate = new DeferredValue<CurrencyConversionRateViewModel>(() => BusinessModelState.BusinessModelCache.GetCurrencyConversionRate(BusinessModelState, PayoutObject.CurrencyConversionRateObject));
        _amount = new Money(PayoutObject.CurrencyConversionRateObject.SourceCurrencyObject, PayoutObject.Amount);
        // Example: an amount of 100 at a conversion rate of 1.25 gives 125 in the rate's target
        // currency.
        _amountInAccountCurrency = new Money(PayoutObject.CurrencyConversionRateObject.TargetCurrencyObject, PayoutObject.Amount * CurrencyConversionRate.ConversionRate);
    }

    public PayoutObject PayoutObject { get { return _payoutObject; } }

    public IncomeModel IncomeBase { get { return _lazyIncomeBase.Value; } }
    public Account Account { get { return _lazyAccount.Value; } }
    public CurrencyConversionRateViewModel CurrencyConversionRate { get { return _lazyCurrencyConversionRate.Value; } }
    /// <summary>
    /// Read straight from the income record, so this does not load the lazy IncomeBase.
    /// </summary>
    public DateTime PayoutDate { get { return PayoutObject.IncomeBaseObject.IncomePaymentDate; } }
    public Money Amount { get { return _amount; } }
    public Money AmountInAccountCurrency { get { return _amountInAccountCurrency; } }

    public override bool Equals(object obj)
    {
        // Exact runtime type matching, so a derived type never equals an IncomePayout.
        if (obj == null || GetType() != obj.GetType()) return false;
        IncomePayout other = (IncomePayout)obj;
        return PayoutObject.TypeSafePayoutObjectID == other.PayoutObject.TypeSafePayoutObjectID;
    }

    public override int GetHashCode()
    {
        return PayoutObject.Oid.GetHashCode();
    }

    protected override void OnTransitionFromThread(System.Windows.Threading.Dispatcher sessionDispatcher, System.Runtime.CompilerServices.ConditionalWeakTable<IDispatcherBinding, object> oldDisconnectedObjects)
    {
        base.OnTransitionFromThread(sessionDispatcher, oldDisconnectedObjects);
        // Only values that have already been loaded are bound, so this step never loads the
        // account or income from the cache.
        if (_lazyAccount.IsValueCreated()) this.Account.BindDispatcher(sessionDispatcher, oldDisconnectedObjects);
        if (_lazyIncomeBase.IsValueCreated()) this.IncomeBase.BindDispatcher(sessionDispatcher, oldDisconnectedObjects);
    }
}
