// AccountTransaction.cs

using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

public sealed class AccountTransaction : BusinessModelMember, IAccountTransaction, IBusinessModelMember, IDispatcherBinding
{
    /// <summary>
    /// Kept so that the deferred account lookup can resolve it from the business model cache later.
    /// </summary>
    private readonly AccountObject _accountObject;

    /// <summary>
    /// Together with _objectIndex, this forms the whole identity that Equals and GetHashCode
    /// compare.
    /// </summary>
    private readonly AccountKey _accountKey;

    /// <summary>
    /// The Oid of the payout, open trade, close trade or trade expense that the public constructor
    /// was given.
    /// </summary>
    private readonly long _objectIndex;

    /// <summary>
    /// Resolved on the first read of Account. OnTransitionFromThread checks whether it has been
    /// created yet.
    /// </summary>
    private readonly DeferredValue<Account> _lazyAccount;

    private readonly DateTime _transactionDate;

    private readonly ICurrencyConversion _currencyConversionRate;

    private readonly Money _amount;

    private readonly Money _amountInAccountCurrency;

    private readonly string _category;

    private readonly string _description;

    /// <summary>
    /// Each public constructor takes a typed id for one kind of source object and passes only its
    /// Oid to the private constructor.
    /// </summary>
    public AccountTransaction(IBusinessModelState state, TypeSafeObjectID<PayoutObject> payoutId, AccountObject account, DateTime transactionDate, ICurrencyConversion currencyConversionRate, decimal amount, string category, string description)
        : this(state, payoutId.Oid, account, transactionDate, currencyConversionRate, amount, category, description)
    {
    }

    public AccountTransaction(IBusinessModelState state, TypeSafeObjectID<OpenTradeBaseObject> openTradeId, AccountObject account, DateTime transactionDate, ICurrencyConversion currencyConversionRate, decimal amount, string category, string description)
        : this(state, openTradeId.Oid, account, transactionDate, currencyConversionRate, amount, category, description)
    {
    }

    public AccountTransaction(IBusinessModelState state, TypeSafeObjectID<CloseTradeBaseObject> closeTradeId, AccountObject account, DateTime transactionDate, ICurrencyConversion currencyConversionRate, decimal amount, string category, string description)
        : this(state, closeTradeId.Oid, account, transactionDate, currencyConversionRate, amount, category, description)
    {
    }

    public AccountTransaction(IBusinessModelState state, TypeSafeObjectID<TradeExpenseObject> tradeExpenseId, AccountObject account, DateTime transactionDate, ICurrencyConversion currencyConversionRate, decimal amount, string category, string description)
        : this(state, tradeExpenseId.Oid, account, transactionDate, currencyConversionRate, amount, category, description)
    {
    }

    /// <summary>
    /// The amount is signed as booked (money out is negative) and given in the rate's base
    /// currency; the account-currency amount is it times the rate, e.g. -100 at 0.75 gives -75.
    /// </summary>
    private AccountTransaction(IBusinessModelState state, long objectIndex, AccountObject account, DateTime transactionDate, ICurrencyConversion currencyConversionRate, decimal amount, string category, string description)
        : base(state)
    {
        _accountObject = account;
        _accountKey = new AccountKey(account.Oid);
        _objectIndex = objectIndex;
        // The lambda reads BusinessModelState when Account is first read, not during construction,
        // so building a transaction does no cache lookup.
        _lazyAccount = new DeferredValue<Account>(() => BusinessModelState.BusinessModelCache.GetAccount(BusinessModelState, _accountObject));
        _transactionDate = transactionDate;
        _currencyConversionRate = currencyConversionRate;
        // The booked amount is tagged with the rate's base currency, so the caller must give the
        // amount in that currency.
        _amount = new Money(currencyConversionRate.BaseCurrency, amount);
        // The product is not rounded here, so 33.33 at a rate of 0.7 gives 23.331 in the rate's
        // quote currency.
        _amountInAccountCurrency = new Money(currencyConversionRate.QuoteCurrency, amount * currencyConversionRate.ConversionRate);
        _category = category;
        _description = description;
    }

    /// <summary>
    /// Gets the Account for the AccountTransaction.
    /// </summary>
    public Account Account { get { return _lazyAccount.Value; } }

    /// <summary>
    /// Gets the TransactionDate for the AccountTransaction.
    /// </summary>
    public DateTime TransactionDate { get { return _transactionDate; } }

    /// <summary>
    /// Gets the CurrencyConversionRate for the AccountTransaction.
    /// </summary>
    public ICurrencyConversion CurrencyConversionRate { get { return _currencyConversionRate; } }

    /// <summary>
    /// Gets the Amount for the AccountTransaction.
    /// </summary>
    public Money Amount { get { return _amount; } }

    /// <summary>
    /// Gets the AmountInAccountCurrency for the AccountTransaction.
    /// </summary>
    public Money AmountInAccountCurrency { get { return _amountInAccountCurrency; } }

    /// <summary>
    /// Gets the Category for the AccountTransaction.
    /// </summary>
    public string Category { get { return _category; } }

    /// <summary>
    /// Gets the Description for the AccountTransaction.
    /// </summary>
    public string Description { get { return _description; } }

    /// <summary>
    /// Requires the exact same runtime type, then compares only the source Oid and the account key.
    /// Two transactions with different amounts, dates or descriptions are therefore equal if they
    /// share both.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj != null && GetType() == obj.GetType())
        {
            var accountTransaction = (AccountTransaction)obj;

            return _objectIndex == accountTransaction._objectIndex && _accountKey == accountTransaction._accountKey;
        }

        return false;
    }

    /// <summary>
    /// Hashes the same two fields that Equals compares, so equal transactions always get equal hash
    /// codes.
    /// </summary>
    public override int GetHashCode() => HashCodeHelper.CombineHash(_accountKey.GetHashCode(), _objectIndex.GetHashCode());

    /// <summary>
    /// The base class rebinds first. The account is rebound only if it has already been loaded, so
    /// switching threads never forces the cache lookup.
    /// </summary>
    protected override void OnTransitionFromThread(Dispatcher dispatcher, ConditionalWeakTable<IDispatcherBinding, object> alreadyConvertedInstances)
    {
        base.OnTransitionFromThread(dispatcher, alreadyConvertedInstances);

        if (_lazyAccount.IsValueCreated())
            Account.BindDispatcher(dispatcher, alreadyConvertedInstances);
    }
}
